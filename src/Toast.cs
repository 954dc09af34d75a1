/*
 * Shows a message by instantiating the toast prefab under this object and sizing it to the text.
 * It then fades the image and its first child's text to transparent, and destroys the toast once
 * the image fade completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{

    public GameObject toastPrefab;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CreateToast(string text) {
        int length = text.Length;
        GameObject toast=Instantiate(toastPrefab, this.transform);
        // The box is 100 units wide per character, so 5 characters give a 500 by 100 box.
        toast.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(100*length, 100);
        toast.transform.GetChild(0).gameObject.GetComponent<Text>().text = text;
        toast.transform.GetChild(0).gameObject.GetComponent<Text>().DOFade(0, 2);
        toast.GetComponent<Image>().DOFade(0, 2).OnComplete(() => {
            Destroy(toast);
        });
    }
    /// <summary>
    /// Same as the overload above, which always fades over 2 seconds, but this one takes the fade
    /// time in seconds.
    /// </summary>
    public void CreateToast(string text,float time)
    {
        int length = text.Length;
        GameObject toast = Instantiate(toastPrefab, this.transform);
        toast.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(100 * length, 100);
        toast.transform.GetChild(0).gameObject.GetComponent<Text>().text = text;
        toast.transform.GetChild(0).gameObject.GetComponent<Text>().DOFade(0, time);
        toast.GetComponent<Image>().DOFade(0, time).OnComplete(() => {
            Destroy(toast);
        });
    }
}
