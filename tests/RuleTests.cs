/*
 * These tests check the game's rules by calling GameController, BlockArea and the slots directly
 * after PlayerTest starts a game. They cover which cells form a line to clear, how clearing
 * scores, where a piece may go and when the game is over. They also check that achievements are
 * counted once and that saved settings survive a reload.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the game's features rest on, related cases grouped.
/// </summary>
public class RuleTests : PlayerTest
{
    [Fact]
    public void NeedRemove_ThreeInALineButNotTwoOrAGap()
    {
        StartGame();
        // Three in a row, in a column, on a diagonal or on an anti-diagonal, anywhere on the 4 × 4
        // board, should mark exactly its cells; i walks the board row by row as (i / 4, i % 4).
        foreach (string[] rows in new[]
        {
            new[] { ".xxx", "....", "....", "...." },
            new[] { "....", "x...", "x...", "x..." },
            new[] { "x...", ".x..", "..x.", "...." },
            new[] { "...x", "..x.", ".x..", "...." },
        })
        {
            SetBoard(1001, rows);
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(rows[i / 4][i % 4] == 'x', Game.NeedRemove(i / 4, i % 4));
            }
        }
        // Two in a row, three with a gap (xx.x) and a column broken at row 1 should mark nothing.
        foreach (string[] rows in new[] { new[] { "xx..", "....", "....", "...." }, new[] { "xx.x", "....", "....", "...." }, new[] { "x...", "....", "x...", "x..." } })
        {
            SetBoard(1001, rows);
            for (int i = 0; i < 16; i++)
            {
                Assert.False(Game.NeedRemove(i / 4, i % 4));
            }
        }
    }

    [Fact]
    public void Remove_ScoresByComboAndResetsOnNoClear()
    {
        StartGame();
        SetBoard(1001, "xxx.", "....", "....", "....");
        Game.Remove();
        player.Wait(1);
        Assert.Equal(3, Game.score);
        Assert.False(Slot(0, 1).isOccupied);
        Assert.Equal(0, Slot(0, 1).itemID);

        // A second clear in a row counts as a 2-combo: the score goes from 3 to 9, so three cells
        // earn 3 × 2 = 6.
        SetBoard(1002, "x...", "x...", "x...", "....");
        Game.Remove();
        player.Wait(0.7f);
        Assert.Contains("ContinuitySign: 2连消！", player.Screen());
        Assert.Equal(9, Game.score);
        player.Wait(1);

        // A single icon clears nothing: the combo drops back to 0, the score stays 9, PlaceVoice
        // plays and the icon stays in place.
        SetBoard(1002, "x...", "....", "....", "....");
        Game.Remove();
        Assert.Equal(0, Game.multiple);
        Assert.Equal(9, Game.score);
        Assert.Contains("sounds: PlaceVoice", player.Screen());
        Assert.True(Slot(0, 0).isOccupied);
    }

    [Fact]
    public void CanPlace_RefusesOffBoardAndOccupiedSlot()
    {
        StartGame();
        int id = Spawn(Area.blocks6Prefab);
        Blocks piece = Piece();
        SetBoard(id, "....", ".a..", "....", "....");
        // Tries an occupied slot, the corner slot (0,3) and a point far off the board; each time
        // the piece should return to its place without being placed.
        foreach (string drop in new[] { Drop(1, 1), Drop(0, 3), "drag 900 900" })
        {
            Run(drop);
            Assert.Same(piece, Piece());
            Assert.Equal(0f, piece.transform.localPosition.x);
            Assert.Equal(0f, piece.transform.localPosition.y);
            Assert.False(Slot(1, 0).isOccupied || Slot(0, 2).isOccupied);
        }
    }

    [Fact]
    public void IsOver_OnlyWhenNoTurnFits()
    {
        StartGame();
        Spawn(Area.blocks5Prefab);
        // Column 2 leaves two empty slots one above the other, which blocks5 should fit; two empty
        // slots touching only at a corner should not fit.
        SetBoard(0, "ab.c", "de.f", "ghij", "klmn");
        Assert.False(Game.isOver());
        Spawn(Area.blocks5Prefab);
        SetBoard(0, ".abc", "d.ef", "ghij", "klmn");
        Assert.True(Game.isOver());
    }

    [Fact]
    public void Achievements_GrantedOnceAtThresholdAndCountedOnce()
    {
        PlayerPrefs.SetInt("Money", 1990);
        StartGame();
        // Both passes set combo 9 before a clear, but Achievement3 and the count should be granted
        // only once.
        for (int i = 0; i < 2; i++)
        {
            Game.multiple = 9;
            SetBoard(1001, "xxx.", "....", "....", "....");
            Game.Remove();
            player.Wait(1);
            Assert.Equal(1, PlayerPrefs.GetInt("Achievement3"));
            Assert.Equal(1, PlayerPrefs.GetInt("AchieveNumber"));
        }
        Game.score = 10;
        SetBoard(0, Full);
        // Calling GameOver twice pays the score twice, so 1990 + 10 + 10 = 2010; that crosses 2000
        // for Achievement2 and raises the count to 2.
        Game.GameOver();
        Game.GameOver();
        Assert.Equal(2010, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement2"));
        Assert.Equal(2, PlayerPrefs.GetInt("AchieveNumber"));
    }

    [Fact]
    public void InitData_KeepsSavedValues()
    {
        PlayerPrefs.SetInt("Skin", 3);
        PlayerPrefs.SetInt("HasSkins", 6);
        PlayerPrefs.SetInt("Money", 40);
        PlayerPrefs.SetInt("MusicOn", -1);
        // Reloading the menu should keep the saved values rather than write defaults, and MusicOn
        // −1 gives volume 0.
        Load("Menu");
        Assert.Equal(3, PlayerPrefs.GetInt("Skin"));
        Assert.Equal(6, PlayerPrefs.GetInt("HasSkins"));
        Assert.Equal(40, PlayerPrefs.GetInt("Money"));
        Assert.StartsWith("[Menu] background bg_3, BGM bgm_3 volume 0", screen);
        Assert.Contains("Money: 40", screen);
    }
}
