/*
 * Runs one game round on a grid of slot objects: it builds the grid, clears matched icons, keeps
 * score and combo count, and decides when the round ends. After a placement, Remove marks every
 * cell that NeedRemove says lies in a run of three equal icons in a row, column or diagonal. It
 * then scores those cells, starts a removal tween on each, and lets ResetAllRemoveSlots empty them
 * once the last tween finishes. GameOver asks isOver whether the waiting block fits anywhere in
 * any of four rotations; if not, it turns the score into saved money. Score, best score, money,
 * combo and achievement flags are kept in PlayerPrefs and in fields that several methods share.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameController : MonoBehaviour
{
    //Slots
    public GameObject[,] slots;
    /// <summary>
    /// Its children form the grid; Init reads them in child order, row by row, so their count
    /// should equal row times column.
    /// </summary>
    public GameObject Content;
    //可消除slot们
    private List<GameObject> removeSlots = new List<GameObject>();
    //Score
    public int score;
    /// <summary>
    /// Loaded from PlayerPrefs in Start and written back whenever the score goes past it, so the
    /// best score is saved during play, not only when the round ends.
    /// </summary>
    public int bestScore;
    public GameObject Score;
    public GameObject BestScore;
    //Money
    public GameObject Money;
    //Skin
    public int gameSkin;
    //Blockarea
    public GameObject blockArea;
    //Timer
    public int timer;
    //可摆放的slot的position "1"指的是中点位置。 "2"指的是左下位置
    public  List<Vector3> slotPositions1;
    /// <summary>
    /// Filled in Init in the same order as slotPositions1. Each entry is a slot's position shifted
    /// by half its rect width and half its rect height. isOver uses this list for blocks whose
    /// column count is even.
    /// </summary>
    public  List<Vector3> slotPositions2;
    //GameOver
    public GameObject gameOver;
    public GameObject getGoldVoice;
    public GameObject clearVoice;
    public GameObject placeVoice;
    //Multiple
    public int multiple;
    /// <summary>
    /// Shown only from the second clear in a row onward. It is scaled up, held, then scaled back to
    /// zero.
    /// </summary>
    public GameObject continuitySign;
    public GameObject scoreSign;
    //ClickVoice
    public GameObject ClickVoice;
    public GameObject Introduction;
    //Exit
    public GameObject Exit;
    /// <summary>
    /// row and column give the grid size; Init and every scan over slots read them, so set them
    /// before Start runs.
    /// </summary>
    public int row;
    public int column;
    
    //Toast
    public GameObject toastContent;
    /// <summary>
    /// Init runs first because the blocks and the later checks read the slots grid and the position
    /// lists it fills.
    /// </summary>
    void Start()
    {
        
        gameSkin = 1;
        multiple = 0;
        Init();
        
        blockArea = GameObject.FindWithTag("BlockArea");
        timer = 0;
        blockArea.GetComponent<BlockArea>().CreateBlocks();
        RefreshMoney();
        // GetInt returns 0 when the key has never been saved, so a first game starts with a best
        // score of 0.
        bestScore = PlayerPrefs.GetInt("BestScore");
        RefreshScore();
        //游戏介绍
        if (PlayerPrefs.GetInt("Introduce") != 1)
        {
            // The Introduce flag is saved right after the panel opens, so the introduction is
            // shown on the first game only.
            EnterIntroduction();
            PlayerPrefs.SetInt("Introduce",1);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        //测试用 随机换图刷新
        if (Input.GetKeyDown(KeyCode.A))
        {
            RefreshAllSlots();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            
            Remove();
        }
    }
    
    
    
    
    
    //初始方法
    public void Init()
    {
        // Builds a fresh array each call, but the two position lists below are only appended to,
        // so a second call would add a second copy of every position.
        slots = new GameObject[row,column];
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            // Fills the grid row-major from Content's children: with 4 columns, child 5 goes to slots[1,1].
            slots[i / column, i % column] = Content.transform.GetChild(i).gameObject;
        }

        //扫描16格子子物体（slos）获取它们position赋给数组，用于判定 生成block 随机位置（用到切块区域生成方法）
        for (int i = 0; i < row; i++)
        {
            // Both lists are filled row by row, so index i*column+j in either list belongs to
            // slots[i,j].
            for (int j = 0; j < column; j++)
            {
                //中间点坐标
                slotPositions1.Add(slots[i, j].transform.position);
                
                //左下角坐标
                slotPositions2.Add(slots[i, j].transform.position +
                                  new Vector3(slots[i, j].GetComponent<RectTransform>().rect.width / 2,
                                      slots[i, j].GetComponent<RectTransform>().rect.height / 2,0));
                
            }
        }
        
    }
    
    //消除方法
    public  void Remove()
    {
        
        // removeSlots is shared with ResetAllRemoveSlots, which empties these cells once their
        // removal tweens have finished.
        removeSlots.Clear();
        // Every cell is tested before any cell is emptied, so a cell that lies on two lines at
        // once is added only once and the lines do not affect each other's test.
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                if (NeedRemove(i, j))
                {
                    removeSlots.Add(slots[i, j]);
                }
            }
        }

        
        
        
        // A clear of any size raises the combo; a placement that clears nothing plays the place
        // sound and sets the combo back to 0.
        if (removeSlots.Count>0)
        {   
            // Each achievement has its own PlayerPrefs flag that is set to 1 the first time, so
            // its toast and its AchieveNumber increase happen once per save.
            if (removeSlots.Count>=6&&PlayerPrefs.GetInt("Achievement4")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【幸运】", 4f);
                PlayerPrefs.SetInt("Achievement4",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }

            if (removeSlots.Count>=7&&PlayerPrefs.GetInt("Achievement8")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【运筹帷幄】", 4f);
                PlayerPrefs.SetInt("Achievement8",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }

            if (removeSlots.Count>=9&&PlayerPrefs.GetInt("Achievement12")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【神之洞察】", 4f);
                PlayerPrefs.SetInt("Achievement12",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }
            
            //连续消除音效
            multiple++;
            // The combo count was raised just before this sound, so the first clear of a streak
            // gives multiple 1 and no combo sign.
            clearVoice.GetComponent<AudioSource>().Play();
            if (multiple>1)
            {
                continuitySign.transform.GetChild(0).gameObject.GetComponent<Text>().text = multiple+"连消！";
                // Scaling to Vector3.one a second time changes nothing and only waits 0.5 seconds,
                // so the sign appears, stays, then shrinks: about 1.5 seconds in all.
                continuitySign.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
                {
                    continuitySign.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
                    {
                        
                        continuitySign.transform.DOScale(Vector3.zero, 0.5f);
                    });
                });
            }

            // multiple rises by exactly one per clearing placement, so testing for equality is
            // enough to catch 10, 20 and 30.
            if (multiple==10&&PlayerPrefs.GetInt("Achievement3")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【小有所成】", 4f);
                PlayerPrefs.SetInt("Achievement3",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }

            if (multiple==20&&PlayerPrefs.GetInt("Achievement7")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【技艺精湛】", 4f);
                PlayerPrefs.SetInt("Achievement7",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }

            if (multiple==30&&PlayerPrefs.GetInt("Achievement11")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【超凡脱俗】", 4f);
                PlayerPrefs.SetInt("Achievement11",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }
           
            
            //得分提示角标动画
            scoreSign.GetComponent<Text>().text = "+" + removeSlots.Count * multiple;
            // The label shows the points this clear earns: for example 4 cleared cells at combo 3
            // shows +12, which matches 3 points added once for each of the 4 cells below.
            scoreSign.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
            {
                scoreSign.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>
                {
                    
                    scoreSign.transform.DOScale(Vector3.zero, 0.5f);
                });
            });
            
        }
        else
        {
            // When nothing is cleared, removeSlots is empty; the reset check at the end of the
            // method then refreshes the board straight away.
            multiple = 0;
            placeVoice.GetComponent<AudioSource>().Play();
        }
        
        // Each cleared cell adds multiple points and starts one removal tween. The Skin value
        // picks the kind of tween: shrink, move up or fade.
        for (int i = 0; i < removeSlots.Count; i++)
        {
            // A slot's first child is its icon image; the tween moves or fades this child, and
            // SlotScript.Reset later clears the slot itself.
            GameObject icon = removeSlots[i].transform.GetChild(0).gameObject;

            //缩小 并移除
            if (PlayerPrefs.GetInt("Skin") == 2)
            {
                // The tween ends by calling ResetAllRemoveSlots once. The slots are only emptied
                // when that call count reaches removeSlots.Count.
                icon.transform.DOScale(Vector3.zero, 0.6f).OnComplete(ResetAllRemoveSlots);
                //分数
                score+=multiple;
                // Best score follows the score after each cell, not only at the end of the clear.
                if (score>bestScore)
                {
                    bestScore = score;
                    PlayerPrefs.SetInt("BestScore",bestScore);
                }

                RefreshScore();


            }
            //往上移动 并移除
            if (PlayerPrefs.GetInt("Skin") == 3)
            {
                // Moves the icon to local Y 1100 over one second and then reports to
                // ResetAllRemoveSlots, just like the other two skins.
                icon.transform.DOLocalMoveY(1100f, 1f).OnComplete(ResetAllRemoveSlots);
                score+=multiple;
                if (score>bestScore)
                {
                    bestScore = score;
                    PlayerPrefs.SetInt("BestScore",bestScore);
                }
                RefreshScore();
            }
            
            //淡出消失 并移除
            if (PlayerPrefs.GetInt("Skin") == 5)
            {
                // Fades the icon's Image alpha to 0 over one second instead of moving it.
                icon.GetComponent<Image>().DOFade(0f, 1f).OnComplete(ResetAllRemoveSlots);
                score+=multiple;
                if (score>bestScore)
                {
                    bestScore = score;
                    PlayerPrefs.SetInt("BestScore",bestScore);
                }
                RefreshScore();
            }

            // Checked after every cleared cell, so the toast can show partway through a large
            // clear.
            if (score>300&&PlayerPrefs.GetInt("Achievement1")==0)
            {
               
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【初级入门】", 4f);
                PlayerPrefs.SetInt("Achievement1",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }

            if (score>1000&&PlayerPrefs.GetInt("Achievement5")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【进阶高手】", 4f);
                PlayerPrefs.SetInt("Achievement5",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }
            
            if (score>3000&&PlayerPrefs.GetInt("Achievement9")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【得分大师】", 4f);
                PlayerPrefs.SetInt("Achievement9",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }
        }
        
        // With nothing cleared there are no tween callbacks, so the reset is called directly; its
        // Count==0 branch then refreshes all slots.
        if (removeSlots.Count==0)
        {
            ResetAllRemoveSlots();
        }
        
    }

    //是否消除
    public bool NeedRemove(int row,int column)
    {
        //判断该格子图标存在且 是否需要被消除
        int icon = slots[row, column].GetComponent<SlotScript>().itemID;
        // Each counter matches the length of its list below. Only counts above 2 lead to the
        // adjacency checks.
        int searchTotalHo = 0;
        int searchTotalVe = 0;
        int searchTotalLe = 0;
        int searchTotalRi = 0;
        
        List<int> searchHorizontal = new List<int>();
        List<int> searchVertical = new List<int>();
        List<int> searchLeft = new List<int>();
        List<int> searchRight = new List<int>();
        
        // itemID 0 marks an empty slot, and empty slots are never matched to each other.
        if (icon == 0)
        {
            return false;
        }

        //水平搜索：
        for (int i = 0; i < this.column; i++)
        {
            // Stores column indices, so the checks below look for this cell's own column next to
            // matching neighbours.
            if (slots[row, i].GetComponent<SlotScript>().itemID == icon)
            {
                searchTotalHo++;
                searchHorizontal.Add(i);
                    
            }
        }
        //垂直搜索：
        for (int i = 0; i < this.row; i++)
        {
            // Stores row indices of matching cells in this column.
            if (slots[i, column].GetComponent<SlotScript>().itemID == icon)
            {
                searchTotalVe++;
                searchVertical.Add(i);
            }
        }
        
        //左上-右下对角相同搜索
        //上界
       int ub = Math.Min(this.row - 1-row, this.column - 1-column);
        //下界
        int lb = 0-Math.Min(row, column);
        
        // Offsets i from lb to ub reach the top-left-to-bottom-right diagonal without leaving the
        // grid. In a 4x4 grid at (1,2), lb=-1 and ub=1, giving (0,1), (1,2) and (2,3).
        for (int i = lb; i < ub+1; i++)
        {
            if (slots[row+i,column+i].GetComponent<SlotScript>().itemID == icon)
            {
                searchTotalLe++;
                searchLeft.Add(i);
            }
        }

        //右上-左下对角相同搜索
        //上界
        int upbd = Math.Min(this.row - 1-row, column);
        //下界
        int lowbd = Math.Max(0-row, column-(this.column-1));

        // Offsets reach the other diagonal, with the row going up as the column goes down. In a
        // 4x4 grid at (1,2), lowbd=-1 and upbd=2, giving (0,3), (1,2), (2,1) and (3,0).
        for (int i = lowbd; i < upbd+1; i++)
        {
            if (slots[row+i, column-i].GetComponent<SlotScript>().itemID == icon)
            {
                searchTotalRi++;
                searchRight.Add(i);
            }
        }

        //根据搜索结果判断是否需要被消除
        if (searchTotalHo > 2)
        {

            // The cell must be inside a run of three in a row: the middle (both neighbours), the
            // right end (two to the left) or the left end (two to the right). For example, a row
            // of [5,5,5,0] at column 0 matches through columns 1 and 2.
            if ((searchHorizontal.Contains(column - 1) && searchHorizontal.Contains(column + 1)) ||
                (searchHorizontal.Contains(column - 1) && searchHorizontal.Contains(column - 2)) ||
                (searchHorizontal.Contains(column + 1) && searchHorizontal.Contains(column + 2)))
            {
                return true;
            }
        }
        
        if (searchTotalVe > 2)
        {

            // The same three-in-a-run test, using row indices along the column.
            if ((searchVertical.Contains(row - 1) && searchVertical.Contains(row + 1)) ||
                (searchVertical.Contains(row - 1) && searchVertical.Contains(row - 2)) ||
                (searchVertical.Contains(row + 1) && searchVertical.Contains(row + 2)))
            {
                return true;
            }
        }
        if (searchTotalLe > 2)
        {

            // The diagonal lists hold offsets from this cell, so the test uses -2 to 2 rather than
            // grid indices.
            if ((searchLeft.Contains(-1) && searchLeft.Contains(1)) ||
                (searchLeft.Contains(-1) && searchLeft.Contains(-2)) ||
                (searchLeft.Contains(1) && searchLeft.Contains(2)))
            {
                return true;
            }
        }
        if (searchTotalRi > 2)
        {
 
            // Offsets along the other diagonal, tested the same way as the first diagonal.
            if ((searchRight.Contains(-1) && searchRight.Contains(1)) ||
                (searchRight.Contains(-1) && searchRight.Contains(-2)) ||
                (searchRight.Contains(1) && searchRight.Contains(2)))
            {
                return true;
            }
        }
        
        return false;
    }

    //刷新方法

    public void RefreshAllSlots()
    {
        // Calls Refresh on every slot. Remove and the reset paths call it after changing itemIDs
        // so every slot is updated.
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                slots[i, j].gameObject.GetComponent<SlotScript>().Refresh();
            }
        }
    }
    //重置
    public void ResetAllRemoveSlots()
    {
        // timer counts the tween callbacks that Remove started. Example: with 3 cleared cells, the
        // first two calls only raise timer and the third resets them.
        timer++;
        // Count==0 lets Remove call this directly when nothing was cleared; timer is then set back
        // to 0 below.
        if (timer ==removeSlots.Count||removeSlots.Count == 0 )
        {
            for (int i = 0; i < removeSlots.Count; i++)
            {
                removeSlots[i].GetComponent<SlotScript>().Reset();
            }

            RefreshAllSlots();
            timer = 0;
        } 
    }

    //刷新分数方法
    public void RefreshScore()
    {
        // Shows the score fields only; any code that changes score or bestScore calls this to
        // update the labels.
        Score.GetComponent<Text>().text = score.ToString();
        BestScore.GetComponent<Text>().text = bestScore.ToString();
    }
    public void RefreshMoney()
    {
        // Shows the saved Money value, not a field, so call it again after Money changes in
        // PlayerPrefs.
        Money.GetComponent<Text>().text = PlayerPrefs.GetInt("Money").ToString();
    }

    //重置所有数据
    public void ResetAllSlots()
    {
        // Clears every slot, not only the cleared ones, then refreshes the whole grid once.
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                slots[i, j].GetComponent<SlotScript>().Reset();
            }
        }

        RefreshAllSlots();
    }
    /// <summary>
    /// Starts a new round in the same scene. bestScore is kept, while score and combo go back to 0.
    /// </summary>
    public void Reset()
    {
        ResetAllSlots();
        score = 0;
        multiple = 0;
        RefreshScore();
        // The old blocks are destroyed before new ones are created, so the block area's children
        // are replaced rather than added to.
        blockArea.GetComponent<BlockArea>().DestroyAllChildren();
        blockArea.GetComponent<BlockArea>().CreateBlocks();
        gameOver.transform.DOScale( Vector3.zero, 0.5f);
        //点击音效
        ClickVoice.GetComponent<AudioSource>().Play();
    }

    //GameOver
    public void GameOver()
    {
        // When the waiting block still fits somewhere, nothing happens and the round goes on.
        if (isOver())
        {
            // Turns off raycasts on the block area's first child so it can no longer be picked up
            // while the game-over panel is shown.
            blockArea.transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts = false;
            gameOver.transform.DOScale( Vector3.one, 0.5f);
            Debug.Log("游戏结束~~~~~~~~~~~~~~~~~~~~~");
            int previousMoney = PlayerPrefs.GetInt("Money");
            // The round's score is added to the saved money. The money achievements below test the
            // new total.
            PlayerPrefs.SetInt("Money",PlayerPrefs.GetInt("Money")+score);
            int nowMoney = PlayerPrefs.GetInt("Money");

            if (nowMoney>=2000&&PlayerPrefs.GetInt("Achievement2")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【第一桶金】", 4f);
                PlayerPrefs.SetInt("Achievement2",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }

            if (nowMoney >= 10000 && PlayerPrefs.GetInt("Achievement6") == 0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【腰缠万贯】", 4f);
                PlayerPrefs.SetInt("Achievement6",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }
            
            if (nowMoney>=50000&&PlayerPrefs.GetInt("Achievement10")==0)
            {
                toastContent.GetComponent<Toast>().CreateToast("达成成就：【大富翁】", 4f);
                PlayerPrefs.SetInt("Achievement10",1);
                PlayerPrefs.SetInt("AchieveNumber",PlayerPrefs.GetInt("AchieveNumber")+1);
            }
            
            // Counts the money label up from the old total to the new one over 4 seconds, rounding
            // each frame's value down to a whole number.
            DOTween.To(value =>
            {
                Money.GetComponent<Text>().text = Mathf.Floor(value).ToString();
            }, 
            previousMoney, 
            PlayerPrefs.GetInt("Money"), 
            4);
            
            getGoldVoice.GetComponent<AudioSource>().Play();
        }
        
    }

    public bool isOver()
    {
        // Tests the block area's third child. Its transform is moved and rotated by the trials
        // below, and this method does not put it back.
        GameObject block = blockArea.transform.GetChild(2).gameObject;
        var component = block.GetComponent<Blocks>();
        // isReal is set to false before the trial placements, and this method does not set it
        // back.
        component.isReal = false;
        // Odd column counts use the slot centres and even ones use the shifted positions. The
        // parity is checked again after each Rotate, since a turn can change the column count.
        if (component.column % 2 == 1)
        {
            for (int i = 0; i < slotPositions1.Count; i++)
            {
                component.transform.position = slotPositions1[i];
        
                //当前块一次摆放
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        else
        {
            for (int i = 0; i < slotPositions2.Count; i++)
            {
                component.transform.position = slotPositions2[i];
                Debug.Log(block.GetComponent<Blocks>().CanPlace());
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        
        // After the first orientation fails everywhere, each Rotate call tries the next one; three
        // calls cover four orientations.
        component.Rotate();
        
        // Second orientation: every slot position is tried again.
        if (component.column % 2 == 1)
        {
            for (int i = 0; i < slotPositions1.Count; i++)
            {
                component.transform.position = slotPositions1[i];
        
                //当前块二次摆放
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        else
        {
            for (int i = 0; i < slotPositions2.Count; i++)
            {
                component.transform.position = slotPositions2[i];
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        
        // Third orientation.
        component.Rotate();
        
        if (component.column % 2 == 1)
        {
            for (int i = 0; i < slotPositions1.Count; i++)
            {
                component.transform.position = slotPositions1[i];
        
                //当前块三次摆放
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        else
        {
            for (int i = 0; i < slotPositions2.Count; i++)
            {
                component.transform.position = slotPositions2[i];
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        
        // Fourth and last orientation.
        component.Rotate();
        
        if (component.column % 2 == 1)
        {
            for (int i = 0; i < slotPositions1.Count; i++)
            {
                component.transform.position = slotPositions1[i];
        
                //当前块四次摆放
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        else
        {
            for (int i = 0; i < slotPositions2.Count; i++)
            {
                component.transform.position = slotPositions2[i];
                if (component.CanPlace())
                {
                    return false;
                }
            }
        }
        Debug.Log("~~~~~~~~");
        // Reached only when no orientation fits at any slot position.
        return true;
    }

    //该blocks能否搜索某个格子进行摆放
    public bool CanPlaceInASlot(Vector3  slotPosition)
    {
        // Works on a clone of the block area's second child, created under this object, so the
        // real block is not moved.
        GameObject block = UnityEngine.Object.Instantiate(blockArea.transform.GetChild(1).gameObject,transform);
        // The clone is made invisible with alpha 0 so the trial placement cannot be seen.
        block.GetComponent<CanvasGroup>().alpha = 0f;
        Blocks component = block.GetComponent<Blocks>();
        
        for (int j = 0; j < component.row; j++)
            {
                for (int k = 0; k < component.column; k++)
                {
                    if (component.blocks[j, k].GetComponent<BlockScript>().hasIcon)
                    {
                        // The first cell with an icon, in row-major order, is lined up with
                        // slotPosition. Both outcomes return, so no other cell is tried.
                        Vector3 cellOffset = component.blocks[j, k].transform.position -
                                       component.gameObject.transform.position;
                        // Moves the block so that this cell's position equals slotPosition.
                        component.gameObject.transform.position = slotPosition - cellOffset;
        
                        //当前块一次摆放
                        if (component.CanPlace())
                        {
                           // The clone is destroyed on every return path so trial copies do not
                           // build up.
                           Destroy(block);
                           Debug.Log("可以放置~~~~~~~~~~");
                            return true;
                        }
        
                        Destroy(block);
                        return false;
        
                    }
                }
            }
        Destroy(block);
        
        return false;
    }

    //随机创建方块
    public void CreateBlocks()
    {
        blockArea.GetComponent<BlockArea>().CreateBlocks();
    }

    //离开界面处理
    public void EnterExit()
    {
        ClickVoice.GetComponent<AudioSource>().Play();
        // Scales the exit panel open; BackToGame scales it back to zero.
        Exit.transform.DOScale(Vector3.one, 0.3f);
    }
    //回到游戏界面
    public void BackToGame()
    {
        ClickVoice.GetComponent<AudioSource>().Play();
        Exit.transform.DOScale(Vector3.zero, 0.3f);
    }
    
    //回到菜单
    public void BackToMenu()
    {
        ClickVoice.GetComponent<AudioSource>().Play();
        // Loads the menu scene by name; that name must match a scene in the build settings.
        SceneManager.LoadScene("Menu");
    }
    public void EnterIntroduction()
    {
        ClickVoice.GetComponent<AudioSource>().Play();
        // Start also calls this on the first game, so the click sound plays there too.
        Introduction.transform.DOScale(Vector3.one, 0.3f);
    }

    public void ExitIntroduction()
    {
        ClickVoice.GetComponent<AudioSource>().Play();
        Introduction.transform.DOScale(Vector3.zero, 0.3f);
    }
}
