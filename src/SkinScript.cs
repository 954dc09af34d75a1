/*
 * Applies the saved skin when the scene starts: it loads the matching background sprite and music
 * clip from Resources and plays the music, muted unless the saved music flag is exactly 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinScript : MonoBehaviour
{
    public GameObject background;
    public GameObject BGM;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, which gives bg_0 and bgm_0.
        int id = PlayerPrefs.GetInt("Skin");
        background.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/bg_" + id);
        BGM.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Voices/bgm_" + id);
        BGM.GetComponent<AudioSource>().Play();
        if (PlayerPrefs.GetInt("MusicOn") == 1)
        {
            BGM.GetComponent<AudioSource>().volume = 1;
        }
        else
        {
            BGM.GetComponent<AudioSource>().volume = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
