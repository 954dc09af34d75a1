using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the player on fresh PlayerPrefs in the menu, as a new user would.
/// </summary>
public abstract class PlayerTest
{
    protected const string EmptyBoard = "board:\n  .    .    .    .\n  .    .    .    .\n  .    .    .    .\n  .    .    .    .\npiece:";
    protected static readonly string[] Full = { "abcd", "efgh", "ijkl", "mnop" };
    protected readonly Player player = new Player();
    protected string screen;

    protected PlayerTest()
    {
        PlayerPrefs.DeleteAll();
        screen = player.Start();
    }

    protected string Run(string line)
    {
        return screen = player.Run(line);
    }

    protected void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        player.Wait(Player.secondsAfterCommand);
        screen = player.Screen();
    }

    protected void StartGame()
    {
        PlayerPrefs.SetInt("Introduce", 1);
        Run("click StartGame");
    }

    /// <summary>
    /// A game with this score on a full board, waited past the game-over check of a new piece.
    /// </summary>
    protected void EndGame(int score)
    {
        StartGame();
        Game.score = score;
        SetBoard(0, Full);
        Spawn(Area.blocks1Prefab);
        Run("wait 1");
    }

    protected static GameController Game
    {
        get { return GameObject.FindWithTag("Canvas").GetComponent<GameController>(); }
    }

    protected static BlockArea Area
    {
        get { return GameObject.FindWithTag("BlockArea").GetComponent<BlockArea>(); }
    }

    protected static Blocks Piece(int child = 0)
    {
        return Area.transform.GetChild(child).GetComponent<Blocks>();
    }

    protected static GameObject Named(string name, Transform parent = null)
    {
        parent = parent ?? Engine.roots[0].transform;
        if (parent.gameObject.name == name)
        {
            return parent.gameObject;
        }
        foreach (Transform child in parent.children)
        {
            GameObject found = Named(name, child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    protected static SlotScript Slot(int r, int c)
    {
        return Game.slots[r, c].GetComponent<SlotScript>();
    }

    /// <summary>
    /// The pointer that holds the piece's centre over slot (r, c).
    /// </summary>
    protected static string Drop(int r, int c)
    {
        return "drag " + (150 + 100 * c) + " " + (550 - 100 * r);
    }

    /// <summary>
    /// Replaces the current piece by one of this prefab and returns its first icon.
    /// </summary>
    protected int Spawn(GameObject prefab)
    {
        Area.blockPrefabs = new[] { prefab };
        Area.DestroyAllChildren();
        Area.CreateBlocks();
        player.Wait(0.6f);
        foreach (Transform cell in Piece().transform.children)
        {
            if (cell.GetComponent<BlockScript>().hasIcon)
            {
                return cell.GetComponent<BlockScript>().itemID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Rows of the board: '.' empty, 'x' the given icon, any other character an icon of its own.
    /// </summary>
    protected static void SetBoard(int id, params string[] rows)
    {
        for (int r = 0; r < 4; r++)
        {
            for (int c = 0; c < 4; c++)
            {
                SlotScript slot = Slot(r, c);
                slot.Reset();
                if (rows[r][c] != '.')
                {
                    slot.isOccupied = true;
                    slot.itemID = rows[r][c] == 'x' ? id : 9000 + rows[r][c];
                    slot.icon = slot.itemID.ToString();
                }
            }
        }
        Game.RefreshAllSlots();
    }
}
