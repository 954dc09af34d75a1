/*
 * A draggable piece built from a row × column grid of cells, each cell holding a BlockScript.
 * Pointer down and up toggle isDragging. Each frame, the real piece either follows the mouse and
 * positions the ghost, or tries to place itself. Placement checks every icon cell's world position
 * against GameController's slots. On success, it copies each cell's id and icon into the slot
 * under it, then has BlockArea clear the area and spawn a new piece. Rotation rewrites the cells'
 * data and sprites rather than moving any transforms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class Blocks : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
    public int row;
    public int column;

    public GameObject[,] blocks;

    public bool isDragging;

    public GameObject canvas;
    public GameController gameController;
    public BlockArea blockArea;
    public bool isReal=false;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Ghost and hidden copies have isReal false and do nothing per frame.
        if(isReal)
        {
            if(isDragging)
            Move();
            else
            Place();
        }
        
    }

    public void Init()
    {
        blocks=new GameObject[row,column];

        for(int i = 0; i<transform.childCount;i++)
        {
            // Children are read in row-major order: with column 3, child 4 goes to [1,1]. The grid
            // must have at least childCount cells.
            blocks[i/column,i%column]=transform.GetChild(i).gameObject;
        }
        canvas=GameObject.FindWithTag("Canvas");
        gameController=canvas.GetComponent<GameController>();
        blockArea=GameObject.FindWithTag("BlockArea").GetComponent<BlockArea>();
        
    }

    public void Rotate()
    {
        // Cell data is snapshotted first so every source cell is read before any cell is
        // overwritten.
        BlockData[,] tmpBlocks=new BlockData[row,column];
        
        for(int i = 0; i<row;i++)
        {
            for(int j = 0; j<column;j++)
            {
                // Cell (i,j) moves to (j,row-1-i), a clockwise quarter turn; in a 3×3 grid, (0,0)
                // goes to (0,2). The target index fits the row × column array when the grid is
                // square.
                tmpBlocks[j,row-1-i]=new BlockData(); 

                tmpBlocks[j,row-1-i].hasIcon=blocks[i,j].GetComponent<BlockScript>().hasIcon;
                tmpBlocks[j,row-1-i].itemID=blocks[i,j].GetComponent<BlockScript>().itemID;
   
            }
        }
        
        for(int i = 0; i<row;i++)
        {
            for(int j = 0; j<column;j++)
            {
                 blocks[i,j].GetComponent<BlockScript>().hasIcon=tmpBlocks[i,j].hasIcon;
                 
                blocks[i,j].GetComponent<BlockScript>().itemID=tmpBlocks[i,j].itemID;
      
                // The icon string and sprite are rebuilt from the new id so each cell's visual
                // matches its rotated data.
                blocks[i,j].GetComponent<BlockScript>().icon =  blocks[i,j].GetComponent<BlockScript>().itemID.ToString();

                blocks[i,j].GetComponent<BlockScript>().Refresh();
            }
        }

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isDragging=true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDragging=false;
    }

    private class BlockData
    {
        public bool hasIcon;
        public int itemID;
    }


    private void Move()
    {
        // The piece is drawn 100 units above the pointer.
        transform.position=Input.mousePosition+new Vector3(0,100,0);
        // The ghost is BlockArea's child 1, as set up in CreateBlocks.
        GameObject fakeBlocks=GameObject.FindWithTag("BlockArea").transform.GetChild(1).gameObject;
        if(CanPlace())
        {
            // The offset runs from an icon cell to the slot it overlaps; subtracting it snaps the
            // ghost onto slot positions. A cell at (510,300) over a slot at (500,300) gives
            // (10,0), moving the ghost 10 units left.
            Vector3 offset=PlaceOffset();
            fakeBlocks.GetComponent<CanvasGroup>().alpha=0.2f;
            fakeBlocks.transform.position=transform.position-offset;
        }
        else
        {
            fakeBlocks.GetComponent<CanvasGroup>().alpha=0f;
        }
        
    }


    private void Place()
    {
        if(isReal)
        {
         isDragging=false;

        if(CanPlace())
        {
            for(int i = 0;i<row;i++)
            {
                for(int j = 0; j<column;j++)
                {
                    if(blocks[i,j].GetComponent<BlockScript>().hasIcon)
                    {
                        // PositionInSlots is reliable here because CanPlace has just confirmed
                        // that every icon cell lies inside some slot.
                        Vector2Int tmp=PositionInSlots(blocks[i,j].transform.position);
                        gameController.slots[tmp.x,tmp.y].GetComponent<SlotScript>().isOccupied=true;
                        gameController.slots[tmp.x,tmp.y].GetComponent<SlotScript>().itemID=blocks[i,j].GetComponent<BlockScript>().itemID;
                         gameController.slots[tmp.x,tmp.y].GetComponent<SlotScript>().icon=blocks[i,j].GetComponent<BlockScript>().icon;
                    }
                }
            }
            // Clearing the area before CreateBlocks means the new piece lands at child 0 and its
            // ghost at child 1.
            blockArea.DestroyAllChildren();
            gameController.RefreshAllSlots();
            gameController.Remove();
            blockArea.CreateBlocks();
            
        }
        else
        {
           // A piece that cannot be placed returns to the origin of BlockArea.
           transform.localPosition=Vector3.zero;
        }
        }
        
    }

    /// <summary>
    /// Returns false as soon as any icon cell is off the board or over an occupied slot. Cells
    /// without icons are ignored, so a piece with no icon cells always passes.
    /// </summary>
    public bool CanPlace()
    {
      for(int i = 0;i<row;i++)
            {
                for(int j = 0; j<column;j++)
                {
                    if(blocks[i,j].GetComponent<BlockScript>().hasIcon)
                    {
                        if(!ContainsInSlots(blocks[i,j].transform.position))
                        return false;

                        Vector2Int tmp=PositionInSlots(blocks[i,j].transform.position);
                        
                        if(gameController.slots[tmp.x,tmp.y].GetComponent<SlotScript>().isOccupied)
                            return false;
                                  
                    }
                }
            }
        return true;
    }

    public bool CanPlace(Vector3 position)
    {
        // The piece moves to the given position and stays there, whatever the result.
        transform.position=position;
        if(CanPlace())
       {
            return true;
       }    
        return false;
    }

    private Vector3 PlaceOffset()
    {
        Vector3 result=new Vector3();
         for(int i = 0;i<row;i++)
            {
                for(int j = 0; j<column;j++)
                {
                    if(blocks[i,j].GetComponent<BlockScript>().hasIcon)
                    {
                        Vector2Int tmp=PositionInSlots(blocks[i,j].transform.position);
                        result=blocks[i,j].transform.position-gameController.slots[tmp.x,tmp.y].transform.position;
                        // This break leaves only the inner loop, so the result comes from the
                        // first icon cell of the last row that has one; with no icon cells it
                        // stays zero.
                        break;
                    }
                }
            }
       
         return result;
    }

    private bool ContainsInSlots(Vector3 position)
    {
         for(int i = 0;i< gameController.row;i++)
            {
                for(int j = 0; j< gameController.column;j++)
                {
                    // The slots are scanned in row-major order, and the first slot whose Contains
                    // accepts the point wins.
                    if(gameController.slots[i,j].GetComponent<SlotScript>().Contains(position))
                    {
                        return true;
                    }
                }
            }
            return false;
    }

    private Vector2Int PositionInSlots(Vector3 position)
    {
        Vector2Int result=new Vector2Int(0,0);

        for(int i = 0;i< gameController.row;i++)
            {
                for(int j = 0; j< gameController.column;j++)
                {
                    if(gameController.slots[i,j].GetComponent<SlotScript>().Contains(position))
                    {
                        result.x=i;
                        result.y=j;
                        return result;
                    }
                }
            }
         // (0,0) is also returned when no slot contains the point, which cannot be told apart from
         // slot [0,0]; callers check ContainsInSlots first.
         return result; 
    }
   

}
