using UnityEngine;
using UnityEngine.UI;

public class BlockScript : MonoBehaviour
{
    public bool hasIcon;
    public int itemID;
    public string icon;
    Image image;
    // Start is called before the first frame update
    void Start()
    {
       image=GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
      // Cells without an icon stay in the hierarchy but are hidden, so the row-by-column grid
      // keeps its shape.
      if(hasIcon==false)
      {
           GetComponent<CanvasGroup>().alpha=0;
      }
      else
      {
        GetComponent<CanvasGroup>().alpha=1;
      }
    }

    public void Refresh()
    {
        // Sprite name is the itemID as text; a missing sprite yields null.
        GetComponent<Image>().sprite=Resources.Load<Sprite>("Sprites/"+icon);
    }
}
