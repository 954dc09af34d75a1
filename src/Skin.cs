/*
 * Backs one button in the skin picker. Update calls RefreshButton every frame, which shows the
 * invalid sign when HasSkins does not divide evenly by skinId, and otherwise marks the button
 * selected when it matches the saved Skin. SelectSkin saves the choice, swaps the menu background
 * and music, and closes the picker.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Skin : MonoBehaviour
{
    //皮肤id
    public int skinId;
    //选定标志
    public GameObject selected;
    //失效标志
    public GameObject invalid;
    //皮肤盘
    public GameObject content;
    public GameObject background;
    //click音效
    public GameObject ClickVoice;
    public GameObject BGM;
    public GameObject skin;
    void Start()
    {
      
    }

    private void Update()
    {
        // Checked every frame, so the buttons update as soon as another button or a shop purchase
        // changes the saved values.
        RefreshButton();
    }

    //选择皮肤
    public void SelectSkin()
    {
        PlayerPrefs.SetInt("Skin",skinId);
        
        //BG
        background.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/bg_"+skinId);
        
        BGM.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Voices/bgm_"+skinId);

        
        skin.transform.DOScale(Vector3.zero, 0.3f);
        // The new clip must be assigned before Play is called, or the old track would restart.
        BGM.GetComponent<AudioSource>().Play();
        ClickVoice.GetComponent<AudioSource>().Play();
    }

    //刷新按钮状态
    public void RefreshButton()
    {
        // Ownership is a divisibility test on the HasSkins product. When the skin is not owned,
        // the selected sign is left as it was.
        if (PlayerPrefs.GetInt("HasSkins")%skinId==0)
        {
            invalid.SetActive(false);

            if (skinId==PlayerPrefs.GetInt("Skin"))
            {
                selected.SetActive(true);
            }
            else
            {
                selected.SetActive(false);
            }
        }
        else
        {
            invalid.SetActive(true);
        }
    }
}
