/*
 * Fills one achievement row of the UI from its public fields on every frame. It writes the name
 * and description texts, colors the description by quality, and sets a completion label from the
 * PlayerPrefs key "Achievement" followed by id.
 */
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
    public int id;
    public int quality;
    public string name;
    public string desc;
    public GameObject Name;
    public GameObject Desc;
    public GameObject IsComplete;
    Color orange;
    Color puple;
    Color blue;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshing every frame lets a PlayerPrefs change show up without any other script
        // calling Refresh.
        Refresh();
    }

    public void Refresh()
    {
        Name.GetComponent<Text>().text = name;
        Desc.GetComponent<Text>().text = desc;
        // Only qualities 1 to 5 set a color; any other value leaves the description with its
        // previous color.
        switch(quality)
        {
            case 1: Desc.GetComponent<Text>().color = Color.white;break;
            case 2:Desc.GetComponent<Text>().color=new Color32(98,171,1,255);break;
            case 3: Desc.GetComponent<Text>().color = Color.blue; break;
            case 4: Desc.GetComponent<Text>().color = new Color32(255,1,164,255); break;
            case 5: Desc.GetComponent<Text>().color = new Color32(255, 160, 1, 255); break;

        }

        // For id 7 the key read is "Achievement7"; only a stored 1 selects the first label, while
        // a missing key reads as 0.
        if(PlayerPrefs.GetInt("Achievement"+id)==1)
        {
            IsComplete.GetComponent<Text>().text = "已达成";
            IsComplete.GetComponent<Text>().color = new Color32(250, 117, 11, 255);
        }
        else
        {
            IsComplete.GetComponent<Text>().text = "未达成";
            IsComplete.GetComponent<Text>().color =Color.gray;
        }
    }

}
