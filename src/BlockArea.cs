/*
 * Spawns the piece the player drags and the copies that go with it. CreateBlocks picks a random
 * prefab and gives each icon cell a random item id from the set chosen by the "Skin" preference.
 * It then clones the piece twice: child 1 becomes the invisible placement ghost that Blocks.Move
 * looks up by index, and child 2 is a hidden copy. After a successful drop, Blocks.Place calls
 * DestroyAllChildren and then CreateBlocks, so child order starts fresh each time. The Z and X
 * keys trigger spawning and rotating directly.
 */
using DG.Tweening;
using UnityEngine;

public class BlockArea : MonoBehaviour
{
    public GameController gameController;
    public GameObject blocks1Prefab;
    public GameObject blocks2Prefab;
    public GameObject blocks3Prefab;
    public GameObject blocks4Prefab;
    public GameObject blocks5Prefab;
    public GameObject blocks6Prefab;
    public GameObject blocks7Prefab;
    public GameObject blocks8Prefab;
    public GameObject blocks9Prefab;
    
    public GameObject[] blockPrefabs;

    public int[] iconsInSkin1;
    public int[] iconsInSkin2;
    public int[] iconsInSkin3;

    public GameObject ClickVoice;

    // Start is called before the first frame update
    void Start()
    {
        // CreateBlocks draws its random index from this array, so only prefabs listed here can
        // appear.
        blockPrefabs=new GameObject[]{blocks1Prefab,
                                        blocks4Prefab,
                                        blocks5Prefab,
                                        blocks6Prefab,
                                        blocks7Prefab,
                                        blocks8Prefab,
                                        blocks9Prefab};

        // Skin 2 draws from this set, skin 3 from iconsInSkin2 and skin 5 from iconsInSkin3; with
        // any other skin, cells keep the itemID they had in the prefab.
        iconsInSkin1= new int[]{1001,1002,1003,1004,};
        iconsInSkin2 = new int[]{1101,1102,1103,1104,};
        iconsInSkin3 = new int[]{1301,1302,1303,1304};

    }
  
    // Update is called once per frame
    void Update()
    {
       
        if(Input.GetKeyDown(KeyCode.Z))
            CreateBlocks();
        if(Input.GetKeyDown(KeyCode.X))
            Rotate();
    }

    public void CreateBlocks()
    {
        // The controller is looked up by the "Canvas" tag on each call, so the delayed callback
        // below uses the one found at spawn time.
        gameController=GameObject.FindWithTag("Canvas").GetComponent<GameController>();

        int index= Random.Range(0,blockPrefabs.Length);
        // Parented to this area; when the area is empty, the new piece becomes child 0, which
        // Rotate and Blocks.Move rely on.
        GameObject newBlocks =GameObject.Instantiate(blockPrefabs[index],transform);

        // Only the real piece runs drag and placement logic in Blocks.Update.
        newBlocks.GetComponent<Blocks>().isReal=true;

        //随机元素

        for(int i = 0; i < newBlocks.transform.childCount; i++)
        {
            // Cells without an icon keep their prefab id and sprite.
            if(newBlocks.transform.GetChild(i).GetComponent<BlockScript>().hasIcon)
            {
                if(PlayerPrefs.GetInt("Skin")==2)
                {
                    int rand=Random.Range(0,iconsInSkin1.Length);
                    newBlocks.transform.GetChild(i).GetComponent<BlockScript>().itemID=iconsInSkin1[rand];
                }
                if(PlayerPrefs.GetInt("Skin")==3)
                {
                    int rand=Random.Range(0,iconsInSkin2.Length);
                    newBlocks.transform.GetChild(i).GetComponent<BlockScript>().itemID=iconsInSkin2[rand];
                }
                if(PlayerPrefs.GetInt("Skin")==5)
                {
                    int rand=Random.Range(0,iconsInSkin3.Length);
                    newBlocks.transform.GetChild(i).GetComponent<BlockScript>().itemID=iconsInSkin3[rand];
                }
                // The icon string is the id in decimal, so id 1102 makes BlockScript.Refresh load
                // "Sprites/1102".
                newBlocks.transform.GetChild(i).GetComponent<BlockScript>().icon = newBlocks.transform.GetChild(i).GetComponent<BlockScript>().itemID.ToString();

                newBlocks.transform.GetChild(i).GetComponent<BlockScript>().Refresh();
                
                
            }
        }

        //虚像
        GameObject fakeBlocks =GameObject.Instantiate(newBlocks,transform);
        
        //备份BlockArea
        GameObject bakBlocks=GameObject.Instantiate(newBlocks,transform);
        // The copies are cloned after the icons are assigned, so they carry the same ids and
        // sprites as the real piece.
        bakBlocks.GetComponent<CanvasGroup>().blocksRaycasts=false;
        bakBlocks.GetComponent<CanvasGroup>().alpha=0;
    


        // The clone copies isReal = true from newBlocks, so it must be reset here, or the ghost
        // would also follow the mouse.
        fakeBlocks.GetComponent<Blocks>().isReal=false;
        fakeBlocks.GetComponent<CanvasGroup>().blocksRaycasts=false;
        fakeBlocks.GetComponent<CanvasGroup>().alpha=0;


        //Create Anime
        newBlocks.transform.localScale=Vector3.zero;
        // The piece grows from zero to full size over 0.5 s.
        newBlocks.transform.DOScale(Vector3.one,0.5f).OnComplete(()=>
                                        {
                                                // Tweening to the scale it already has acts as a 1 s
                                                // wait, so GameOver runs 1.5 s after the piece is
                                                // created.
                                                newBlocks.transform.DOScale(Vector3.one,1f).OnComplete(()=>
                                                                                {
                                                                                            gameController.GameOver();
                                                                                });
                                        });
      
    }

    public void DestroyAllChildren()
    {
        int count=transform.childCount;
        for(int i = 0; i < count; i++)
        {
            // DestroyImmediate removes the child at once, so index 0 points to the next child on
            // each pass; the count is captured first because childCount shrinks.
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    public void Rotate()
    {
        
        // The real piece (child 0) and the ghost (child 1) are rotated together so the ghost keeps
        // the same shape; the hidden copy at child 2 is not rotated.
        transform.GetChild(0).GetComponent<Blocks>().Rotate();  
        transform.GetChild(1).GetComponent<Blocks>().Rotate();  
        ClickVoice.GetComponent<AudioSource>().Play();     
    }
}
