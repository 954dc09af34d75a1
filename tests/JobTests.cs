/*
 * These tests drive the game through PlayerTest's player with text commands such as click, key,
 * drag, hover and wait, then check the screen text it returns and the values left in PlayerPrefs.
 * Each test starts in the menu with PlayerPrefs deleted, so a test that needs saved values sets
 * them and then reloads the Menu scene or starts a game. The tests treat skin ownership as a
 * product of skin ids: 10 means skins 2 and 5, and 30 means 2, 3 and 5. Some tests bypass the
 * commands and call pieces, slots and the toast component directly, waiting on the player's clock
 * for timed effects.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the game does for its user, through the player's scenes and commands.
/// </summary>
public class JobTests : PlayerTest
{
    [Fact]
    public void OpenMenu_FirstStartSavesDefaults()
    {
        // A first start should save skin 2 as chosen, HasSkins 2 (only skin 2 owned) and music on
        // as 1.
        Assert.Equal(2, PlayerPrefs.GetInt("Skin"));
        Assert.Equal(2, PlayerPrefs.GetInt("HasSkins"));
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        Assert.StartsWith("[Menu] background bg_2, BGM bgm_2 volume 1", screen);
        Assert.Contains("Money: 0", screen);
        Assert.Contains(" MusicOn", screen);
        Assert.DoesNotContain("MusicOff", screen);
    }

    [Fact]
    public void Music_OffAndOnFollowedByGame()
    {
        // Music is stored as 1 for on and -1 for off, and the Game scene should keep the menu's
        // volume.
        Run("click MusicOn");
        Assert.Equal(-1, PlayerPrefs.GetInt("MusicOn"));
        Assert.Contains("BGM bgm_2 volume 0", screen);
        Assert.Contains(" MusicOff", screen);
        StartGame();
        Assert.Contains("BGM bgm_2 volume 0", screen);
        Load("Menu");
        Run("click MusicOff");
        Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
        Assert.Contains("BGM bgm_2 volume 1", screen);
        StartGame();
        Assert.Contains("BGM bgm_2 volume 1", screen);
    }

    [Fact]
    public void Panels_OpenAndCloseWithClick()
    {
        // Each entry holds a panel name, its open button and its close button; both clicks should
        // play ClickVoice.
        foreach (string[] panel in new[] { new[] { "Shop", "EnterShop", "ExitShop" }, new[] { "Skins", "EnterSkin", "ExitSkin" }, new[] { "Achievements", "EnterAchievement", "ExitAchievement" } })
        {
            Run("click " + panel[1]);
            Assert.Contains("panels: " + panel[0] + "\n", screen);
            Assert.Contains("sounds: ClickVoice", screen);
            Run("click " + panel[2]);
            Assert.Contains("panels: \n", screen);
            Assert.Contains("sounds: ClickVoice", screen);
        }
    }

    [Fact]
    public void Shelf_ShowsItemsAndOwnership()
    {
        // 10 = 2 × 5 means skins 2 and 5 are owned, so Goods5 shows as owned with no buy button
        // while Goods3 still has one.
        PlayerPrefs.SetInt("HasSkins", 10);
        Load("Menu");
        Run("click EnterShop");
        Assert.Contains("Goods3 [bg_3]: 清新绿 | 消除时方块向上飞走 | 500", screen);
        Assert.Contains("Goods5 [bg_5]: 梦幻紫 | 消除时方块淡出 | 1000", screen);
        Assert.Contains("marks: Owned5", screen);
        Assert.Contains("Buy3", screen);
        Assert.DoesNotContain("Buy5", screen);
    }

    [Fact]
    public void Buy_TakesPriceOrToastsWhenShort()
    {
        // 700 − 500 leaves 200, and HasSkins 2 × 3 = 6 adds skin 3.
        PlayerPrefs.SetInt("Money", 700);
        Load("Menu");
        Run("click EnterShop");
        Run("click Buy3");
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(6, PlayerPrefs.GetInt("HasSkins"));
        Assert.Contains("marks: Owned3", screen);
        // Right after buying, the shown amount should lie between the old and new sums, counting
        // toward 200, and should reach 200 within two seconds.
        int shown = int.Parse(Named("Money").GetComponent<Text>().text);
        Assert.InRange(shown, 201, 699);
        Run("wait 2");
        Assert.Contains("Money: 200", screen);

        // Goods5 costs 1000, more than the 200 left, so only a toast should appear; money,
        // ownership and the Buy5 button stay as they were.
        Run("click Buy5");
        Assert.Contains("Toast(Clone): 金币不足", screen);
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(6, PlayerPrefs.GetInt("HasSkins"));
        Assert.Contains("Buy5", screen);
    }

    [Fact]
    public void ChooseSkin_OnlyOwnedByProductOfIds()
    {
        // With skins 2 and 5 owned, the default skin 2 should be marked selected and skin 3
        // invalid.
        PlayerPrefs.SetInt("HasSkins", 10);
        Load("Menu");
        Run("click EnterSkin");
        Assert.Contains("marks: Selected2 Invalid3", screen);
        // The command's output should start with refused because skin 3 is not owned.
        Assert.StartsWith("refused", Run("click Skin3"));
        // Choosing skin 5 should save it, switch the menu to bg_5 and bgm_5 and close the panel;
        // reopening the panel moves the Selected mark.
        Run("click Skin5");
        Assert.Equal(5, PlayerPrefs.GetInt("Skin"));
        Assert.StartsWith("[Menu] background bg_5, BGM bgm_5 volume 1", screen);
        Assert.Contains("panels: \n", screen);
        Run("click EnterSkin");
        Assert.Contains("marks: Invalid3 Selected5", screen);
    }

    [Fact]
    public void AchievementsPanel_ShowsSavedFlagsAndCount()
    {
        // Only the flag and the count are set here; the panel should read both, showing 1 of 12,
        // the reached entry in #FA750B and the others in #808080.
        PlayerPrefs.SetInt("Achievement4", 1);
        PlayerPrefs.SetInt("AchieveNumber", 1);
        Run("click EnterAchievement");
        Assert.Contains("Achievements: 已达成：1/12", screen);
        Assert.Contains("Achievement4: 幸运 | 一次消除6个方块 | 已达成 (#FA750B)", screen);
        Assert.Contains("Achievement1: 初级入门 | 单局得分超过300 | 未达成 (#808080)", screen);
        Assert.Contains("Achievement2: 第一桶金 | 金币达到2000 (#62AB01) | 未达成 (#808080)", screen);
        Assert.Contains("Achievement10: 大富翁 | 金币达到50000 (#FFA001) | 未达成 (#808080)", screen);
    }

    [Fact]
    public void StartGame_EmptyBoardPieceAndIntroductionOnce()
    {
        // Uses the raw click instead of StartGame(), which sets Introduce first, so the
        // introduction panel shows on this first game.
        PlayerPrefs.SetInt("BestScore", 42);
        Run("click StartGame");
        Assert.StartsWith("[Game] background bg_2, BGM bgm_2 volume 1", screen);
        Assert.Contains("panels: Introduction", screen);
        Assert.Contains("BestScore: 42", screen);
        Assert.Contains(EmptyBoard, screen);
        // Every cell of the new piece either has no icon or holds an item id from 1001 to 1004.
        foreach (Transform cell in Piece().transform.children)
        {
            BlockScript block = cell.GetComponent<BlockScript>();
            Assert.True(!block.hasIcon || block.itemID >= 1001 && block.itemID <= 1004);
        }
        // After going back to the menu and starting again, no panel should show, so the
        // introduction appears only once.
        Run("click EnterExit");
        Run("click BackToMenu");
        Run("click StartGame");
        Assert.Contains("panels: \n", screen);
    }

    [Fact]
    public void DragAndPlace_PreviewSnapsThenSlotTakesIcon()
    {
        StartGame();
        int id = Spawn(Area.blocks1Prefab);
        Blocks piece = Piece();
        // Calls the handlers directly rather than using the drag command, so the preview can be
        // checked between press and release.
        piece.OnPointerDown(null);
        // The point 262, 457 is 12 and 7 pixels off Drop(1,1), which is drag 250 450, and the
        // preview should still be over slot (1,1).
        Input.mousePosition = new Vector3(262, 457, 0);
        player.Wait(0.1f);
        Assert.Contains("preview over slots (1,1)", player.Screen());
        piece.OnPointerUp(null);
        // Waits the player's usual time after a command before reading the screen, as Run would.
        player.Wait(Player.secondsAfterCommand);
        screen = player.Screen();
        // Row 1 should show the piece's icon id in column 1 and the slot should hold it, and a new
        // piece should replace the placed one.
        Assert.Contains("  .    " + id + " .    .", screen);
        Assert.Equal(id, Slot(1, 1).itemID);
        Assert.NotSame(piece, Piece());
        Assert.Equal(3, Area.transform.childCount);
    }

    [Fact]
    public void Rotate_QuarterTurnClockwiseByButtonAndKey()
    {
        StartGame();
        Spawn(Area.blocks8Prefab);
        // The button should play ClickVoice and leave both pieces, children 0 and 1, in the same
        // shape.
        Run("click Rotate");
        Assert.Contains("sounds: ClickVoice", screen);
        foreach (int child in new[] { 0, 1 })
        {
            Assert.Equal("111100000", Cells(Piece(child)));
        }
        // Read row by row as a 3 × 3 grid, 111/100/000 turned a quarter clockwise is 011/001/001,
        // and child 1 turns along with child 0.
        Run("key X");
        Assert.Equal("011001001", Cells(Piece()));
        Assert.Equal("011001001", Cells(Piece(1)));
    }

    static string Cells(Blocks piece)
    {
        string cells = "";
        foreach (Transform cell in piece.transform.children)
        {
            cells += cell.GetComponent<BlockScript>().hasIcon ? "1" : "0";
        }
        return cells;
    }

    [Fact]
    public void ClearThree_EachSkinAnimatesThenEmpties()
    {
        // 30 = 2 × 3 × 5 owns all three skins; BestScore is reset at the end of each pass so that
        // each game's 3 points is again the best.
        PlayerPrefs.SetInt("HasSkins", 30);
        foreach (int skin in new[] { 2, 3, 5 })
        {
            PlayerPrefs.SetInt("Skin", skin);
            StartGame();
            int id = Spawn(Area.blocks1Prefab);
            // Two icons in row 0 plus the piece dropped on slot (0,2) make three in a row, worth 3
            // points.
            SetBoard(id, "xx..", "....", "....", "....");
            Run(Drop(0, 2));
            Transform icon = Slot(0, 0).Icon.transform;
            // Mid-animation, skin 2 hides the icon, skin 3 moves it up and skin 5 lowers its
            // alpha, matching the shop texts; a second later the icon should be back to full
            // alpha, zero height and scale 1.
            Assert.True(skin == 2 ? !icon.gameObject.activeSelf : skin == 3 ? icon.localPosition.y > 0 : icon.GetComponent<Image>().color.a < 1);
            Assert.Contains("ScoreSign: +3", screen);
            Assert.Contains("sounds: ClearVoice", screen);
            Run("wait 1");
            Assert.Contains("board:\n  .    .    .    .\n", screen);
            Assert.Contains("Score: 3", screen);
            Assert.Equal(3, PlayerPrefs.GetInt("BestScore"));
            Assert.Equal(1f, icon.GetComponent<Image>().color.a);
            Assert.Equal(0f, icon.localPosition.y);
            Assert.Equal(1f, icon.localScale.x);
            Run("click EnterExit");
            Run("click BackToMenu");
            PlayerPrefs.SetInt("BestScore", 0);
        }
    }

    [Fact]
    public void AchievementsInPlay_ScoreUnderSkin3AndCellCounts()
    {
        PlayerPrefs.SetInt("Skin", 3);
        StartGame();
        // 299 plus this clear passes 300, which grants Achievement1.
        Game.score = 299;
        int id = Spawn(Area.blocks1Prefab);
        // With the drop on (0,2), row 0, column 2 and the line from (2,0) to (0,2) are all full,
        // clearing seven cells at once, which is enough for Achievement4's six.
        SetBoard(id, "xx..", ".xx.", "x.x.", "....");
        Run(Drop(0, 2));
        Assert.Contains("达成成就：【幸运】", screen);
        Assert.Contains("达成成就：【运筹帷幄】", screen);
        Assert.Contains("达成成就：【初级入门】", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement1"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement4"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement8"));
        // Achievement12 should stay unset, and the count should rise by exactly the three
        // achievements granted.
        Assert.Equal(0, PlayerPrefs.GetInt("Achievement12"));
        Assert.Equal(3, PlayerPrefs.GetInt("AchieveNumber"));
    }

    [Fact]
    public void GameOver_NoFitOpensPanelAndPaysScore()
    {
        // 5 coins plus the score of 20 gives 25, and once the game is over a drag is refused.
        PlayerPrefs.SetInt("Money", 5);
        EndGame(20);
        Assert.Contains("panels: GameOver", screen);
        Assert.Contains("sounds: GetGoldVoice", screen);
        Assert.Equal(25, PlayerPrefs.GetInt("Money"));
        Assert.StartsWith("refused", Run("drag 250 450"));
        Run("wait 4");
        Assert.Contains("Money: 25", screen);
    }

    [Fact]
    public void PlayAgain_ClearsBoardAndScore()
    {
        // Reset should close the panel, zero the score, empty the board and leave the new piece
        // taking pointer input.
        EndGame(20);
        Run("click Reset");
        Assert.Contains("panels: \n", screen);
        Assert.Contains("Score: 0", screen);
        Assert.Contains(EmptyBoard, screen);
        Assert.True(Piece().GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void LeaveGame_DialogThenMenuWithCoins()
    {
        StartGame();
        Run("click EnterExit");
        Assert.Contains("panels: Exit", screen);
        Run("click BackToGame");
        Assert.Contains("panels: \n", screen);
        // Coins changed during the game should show in the menu after leaving.
        PlayerPrefs.SetInt("Money", 120);
        Run("click EnterExit");
        Run("click BackToMenu");
        Assert.StartsWith("[Menu]", screen);
        Assert.Contains("Money: 120", screen);
    }

    [Fact]
    public void Introduction_OpensAndCloses()
    {
        StartGame();
        // The introduction can be reopened during a game with its own button.
        Run("click EnterIntroduction");
        Assert.Contains("panels: Introduction", screen);
        Run("click ExitIntroduction");
        Assert.Contains("panels: \n", screen);
    }

    [Fact]
    public void TestKeys_RepaintClearAndSpawn()
    {
        StartGame();
        // Sets the slot's fields without refreshing the board, so only key A's repaint puts 1003
        // on the screen.
        Slot(2, 3).isOccupied = true;
        Slot(2, 3).icon = "1003";
        Run("key A");
        Assert.Contains("  .    .    .    1003", screen);
        // A column of three 1004 icons, which key S should clear for 3 points within a second; key
        // Z should then leave six children under the area.
        SetBoard(1004, "x...", "x...", "x...", "....");
        Run("key S");
        Run("wait 1");
        Assert.Contains("board:\n  .    .    .    .\n", screen);
        Assert.Contains("Score: 3", screen);
        Run("key Z");
        Assert.Equal(6, Area.transform.childCount);
    }

    [Fact]
    public void Toast_SizedByTextAndFadesOut()
    {
        Toast toasts = Named("Toasts").GetComponent<Toast>();
        // A four-character text gives a 400 × 100 toast; by default it is about half faded after
        // one second and gone after two.
        toasts.CreateToast("金币不足");
        Transform toast = toasts.transform.GetChild(0);
        Assert.Equal(400, toast.GetComponent<Image>().rectTransform.sizeDelta.x);
        Assert.Equal(100, toast.GetComponent<Image>().rectTransform.sizeDelta.y);
        player.Wait(1);
        Assert.InRange(toast.GetComponent<Image>().color.a, 0.4f, 0.6f);
        Assert.Contains("Toast(Clone): 金币不足", player.Screen());
        player.Wait(1);
        Assert.Equal(0, toasts.transform.childCount);

        // A lifetime of 4 keeps the toast past three seconds and removes it by four.
        toasts.CreateToast("达成成就", 4f);
        player.Wait(3);
        Assert.Equal(1, toasts.transform.childCount);
        player.Wait(1);
        Assert.Equal(0, toasts.transform.childCount);
    }

    [Fact]
    public void Hover_ScalesButtonWhileOver()
    {
        Transform start = Scenes.buttons["StartGame"].gameObject.transform;
        // The hovered button is scaled to 1.2 and goes back to 1 when the pointer moves to another
        // button.
        Run("hover StartGame");
        Assert.Equal(1.2f, start.localScale.x);
        Run("hover EnterShop");
        Assert.Equal(1f, start.localScale.x);
        Assert.Equal(1.2f, Scenes.buttons["EnterShop"].gameObject.transform.localScale.x);
    }
}
