using UnityEngine;

public class SkinSwitch : MonoBehaviour
{
    public GameObject select1;
    public GameObject select2;
    public GameObject select3;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Has an empty body, so calling it changes nothing.
    /// </summary>
    public void SelectSkin() { 
    
    }
}
