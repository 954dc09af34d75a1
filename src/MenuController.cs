/*
 * Runs the main menu. Awake fills in missing saved settings before Start reads them. Start then
 * shows the money, loads the background and music for the chosen skin from Resources, and applies
 * the music setting. The panel methods scale the shop, skin and achievement panels open or shut
 * with a click sound, and the music buttons save MusicOn and refresh the toggle.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    //内容级物体：内容有 商品，皮肤
    public GameObject shop;
    public GameObject money;
    public GameObject skin;
    public GameObject background;
    //music开关
    public GameObject musicOn;
    public GameObject musicOff;
    //toast
    public GameObject toastContent;
    //音效
    public GameObject BGM;
    public GameObject ClickVoice;
    //成就界面
    public GameObject achievement;

    private void Awake()
    {
        // Runs in Awake so that Skin and MusicOn have their defaults before Start, and other
        // scripts' Start calls, read them.
        InitData();

    }

    // Start is called before the first frame update
    void Start()
    {
        money.GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
        //所有图片背景设置
        int index = PlayerPrefs.GetInt("Skin");
        // Skin number N loads Sprites/bg_N and Voices/bgm_N, so every skin id needs both
        // resources.
        background.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/bg_"+index);
        BGM.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Voices/bgm_"+index);
        BGM.GetComponent<AudioSource>().Play();
        //音效设置
        RefreshMusicSetting();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //开始新的游戏
    public void StartGame()
    {
        ClickVoice.GetComponent<AudioSource>().Play();
        // Loads the game scene by name; that name must match a scene in the build settings.
        SceneManager.LoadScene("Game");
    }

    //关闭商城
    public void ExitShop()
    {
        shop.transform.DOScale(Vector3.zero, 0.3f);
        
        ClickVoice.GetComponent<AudioSource>().Play();
    }
    //打开商城
    public void EnterShop()
    {
        shop.transform.DOScale(Vector3.one, 0.3f);
        
        ClickVoice.GetComponent<AudioSource>().Play();
    }
    //打开皮肤界面
    public void EnterSkin()
    {
        skin.transform.DOScale(Vector3.one, 0.3f);
        
        ClickVoice.GetComponent<AudioSource>().Play();
  
    }
    //关闭皮肤界面
    public void ExitSkin()
    {
        skin.transform.DOScale(Vector3.zero, 0.3f);
        
        ClickVoice.GetComponent<AudioSource>().Play();
    }
    
    //打开成就界面
    public void EnterAchievement()
    {
        achievement.transform.DOScale(Vector3.one, 0.3f);
        
        ClickVoice.GetComponent<AudioSource>().Play();
  
    }
    //关闭成就界面
    public void ExitAchievement()
    {
        achievement.transform.DOScale(Vector3.zero, 0.3f);
        
        ClickVoice.GetComponent<AudioSource>().Play();
    }

 //打开音乐
 public void TurnOnMusic()
 {
     PlayerPrefs.SetInt("MusicOn",1);
     RefreshMusicSetting();
 }
 //关闭音乐
 public void TurnOffMusic()
 {
     // Off is saved as -1 because 0 means the key was never set, and InitData turns 0 back into
     // on.
     PlayerPrefs.SetInt("MusicOn",-1);
     RefreshMusicSetting();
 }
 //初始化数据：金币数、拥有的皮肤、当前使用皮肤、等等
 public void InitData()
 {
     // PlayerPrefs returns 0 for missing keys, so each check here fills in a default only on first
     // run.
     if (PlayerPrefs.GetInt("Skin")==0)
     {
         PlayerPrefs.SetInt("Skin",2);
     }
     if (PlayerPrefs.GetInt("HasSkins")==0)
     {
         //基础皮肤【极简蓝】 和 跟随黄色
         PlayerPrefs.SetInt("HasSkins",2);
     }
     if (PlayerPrefs.GetInt("Money")==0)
     {
         PlayerPrefs.SetInt("Money",0);
     }
     
     if (PlayerPrefs.GetInt("MusicOn")==0)
     {
         PlayerPrefs.SetInt("MusicOn",1);
     }
 }

 //刷新音乐设置
 public void RefreshMusicSetting()
 {
     // Any value other than 1 counts as off, and off mutes the music by setting the volume to 0
     // instead of stopping it.
     if (PlayerPrefs.GetInt("MusicOn")==1)
     {
         musicOn.SetActive(true);
         musicOff.SetActive(false);
         BGM.GetComponent<AudioSource>().volume = 1;
     }
     else
     {
         musicOn.SetActive(false);
         musicOff.SetActive(true);
         BGM.GetComponent<AudioSource>().volume = 0;
     }
 }
}
