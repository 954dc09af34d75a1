/*
 * Shows one shop item and sells it for saved money. Owned skins are stored as a single PlayerPrefs
 * integer, HasSkins, equal to the product of the owned ids. An item counts as owned when HasSkins
 * divides evenly by its id, so each id should be a prime that differs from the other ids. Init
 * shows either the buy button or the owned sign, and Buy calls Init again after a purchase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Goods : MonoBehaviour
{
    //每件商品拥有自己的名称、特性描述、价格、id
    public string name;
    public string description;
    public int price;
    public int id;
    public int picId;

    public GameObject Name;
    public GameObject Description;
    public GameObject Price;


    //是否拥有
    public GameObject OwnSign;
    //toast
    public GameObject toastContent;
    //金币值
    public GameObject Money;
    //购买按钮
    public GameObject BuyBtn;
    //音效
    public GameObject ClickVoice;
    
    void Start()
    {
       
        Init();
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void Buy()
    {
        int originMoney = PlayerPrefs.GetInt("Money");
        
        
        // When money is short, only a toast is shown, and the click sound below plays in both
        // cases.
        if (originMoney >= price)
        {
            //减
            PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - price);
            
            // Counts the money label down from the old amount to the new one over 2 seconds.
            DOTween.To(value =>
                {
                    Money.GetComponent<Text>().text = Mathf.Floor(value).ToString();
                }, 
                originMoney, 
                PlayerPrefs.GetInt("Money"), 
                2);
            
            //增
            int ownSkins = PlayerPrefs.GetInt("HasSkins");
            // Adds this item to the owned set by multiplying, for example 2 owned and buying id 3
            // gives 6, which both 2 and 3 divide.
            ownSkins *= id;
            PlayerPrefs.SetInt("HasSkins", ownSkins);
            
            Init();
        }
        else
        {
            toastContent.GetComponent<Toast>().CreateToast("金币不足");
        }
        //点击音效
        ClickVoice.GetComponent<AudioSource>().Play();
    }

    public void Init()
    {
       
        Name.GetComponent<Text>().text = name;
        Description.GetComponent<Text>().text = description;
        Price.GetComponent<Text>().text = price.ToString();
        // Loads the preview sprite from Resources/Sprites by the number picId; the file must exist
        // or the sprite becomes null.
        GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/bg_"+picId);
        
        //是否拥有
        if (PlayerPrefs.GetInt("HasSkins")%id==0)
        {
            BuyBtn.SetActive(false);
            OwnSign.SetActive(true);
        }
        else
        {
            BuyBtn.SetActive(true);
            OwnSign.SetActive(false);
        }
    }
}
