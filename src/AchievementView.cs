using UnityEngine;
using UnityEngine.UI;

public class AchievementView : MonoBehaviour
{
    public int totalNumber;
    public int  achieveNumber;
    public GameObject AchievementNumberShow;
    public GameObject AchievementContent;
    Text AchievementNumber;

    // Start is called before the first frame update
    void Start()
    {
        // The total is the number of rows under the content object, read once at start.
        totalNumber = AchievementContent.transform.childCount;
        AchievementNumber=AchievementNumberShow.GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
       Refresh();
    }

    public void Refresh()
    {
        // Reads 0 when the key was never saved.
        achieveNumber = PlayerPrefs.GetInt("AchieveNumber");
        AchievementNumber.text ="已达成：" +  achieveNumber +"/"+ totalNumber;
    }
}
