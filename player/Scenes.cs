/*
 * Builds the Menu and Game scenes as trees of objects and wires each script's public fields to
 * them. Register only stores the builders in SceneManager.scenes; Engine.Frame runs one after it
 * destroys the old scene's roots. Build first empties the static registries, so they hold only the
 * new scene. Player reads those registries (buttons, panels and marks), along with background and
 * bgm, to act and to print the screen. The piece and toast prefabs leave the scene through
 * Engine.Prefab, so their scripts get no messages until they are cloned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes "Menu" and "Game" from plain objects, as the editor would have saved them:
/// every field the scripts read, the buttons and the prefabs.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// One entry per clickable name. Player tests gameObject for visibility, runs onClick directly,
    /// and refuses the click while cover is active.
    /// </summary>
    public class Button
    {
        public GameObject gameObject;
        public Action onClick;
        public GameObject cover;
    }

    /// <summary>
    /// Keyed by the name passed to AddButton; a repeated name replaces the earlier entry.
    /// </summary>
    public static readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();
    public static readonly List<GameObject> panels = new List<GameObject>();
    public static readonly List<GameObject> marks = new List<GameObject>();
    public static GameObject background;
    public static GameObject bgm;

    /// <summary>
    /// Parallel arrays in which entry i is achievement i + 1. The build loop runs over
    /// achievementNames, so the other two arrays must be at least as long.
    /// </summary>
    static readonly string[] achievementNames = { "初级入门", "第一桶金", "小有所成", "幸运", "进阶高手", "腰缠万贯", "技艺精湛", "运筹帷幄", "得分大师", "大富翁", "超凡脱俗", "神之洞察" };
    static readonly string[] achievementDescs = { "单局得分超过300", "金币达到2000", "达成10连消", "一次消除6个方块", "单局得分超过1000", "金币达到10000", "达成20连消", "一次消除7个方块", "单局得分超过3000", "金币达到50000", "达成30连消", "一次消除9个方块" };
    static readonly int[] achievementQualities = { 1, 2, 2, 1, 3, 3, 3, 4, 4, 5, 5, 5 };

    public static void Register()
    {
        SceneManager.scenes["Menu"] = () => Build(Menu);
        SceneManager.scenes["Game"] = () => Build(Game);
    }

    static void Build(Action scene)
    {
        buttons.Clear();
        panels.Clear();
        marks.Clear();
        scene();
    }

    static void Menu()
    {
        GameObject canvas = Make("Canvas", null);
        MenuController menu = canvas.AddComponent<MenuController>();
        Transform t = canvas.transform;
        menu.background = Background(t);
        menu.money = Label("Money", t);
        menu.BGM = bgm = Voice("BGM", t);
        menu.ClickVoice = Voice("ClickVoice", t);
        menu.toastContent = Toasts(t);
        AddButton("StartGame", t, menu.StartGame);
        AddButton("EnterShop", t, menu.EnterShop);
        AddButton("EnterSkin", t, menu.EnterSkin);
        AddButton("EnterAchievement", t, menu.EnterAchievement);
        menu.musicOn = AddButton("MusicOn", t, menu.TurnOffMusic);
        menu.musicOff = AddButton("MusicOff", t, menu.TurnOnMusic);

        menu.shop = Panel("Shop", t);
        AddButton("ExitShop", menu.shop.transform, menu.ExitShop);
        // AddGoods reads the shop panel, toast content, money label and click voice, so all of
        // these must be set before it is called.
        AddGoods(menu, 3, "清新绿", "消除时方块向上飞走", 500);
        AddGoods(menu, 5, "梦幻紫", "消除时方块淡出", 1000);

        menu.skin = Panel("Skins", t);
        AddButton("ExitSkin", menu.skin.transform, menu.ExitSkin);
        foreach (int id in new[] { 2, 3, 5 })
        {
            // AddButton needs the action before the Skin exists, so the lambda captures skin,
            // which is declared fresh each iteration and filled in on the next line. Each button
            // therefore selects its own Skin, and no click can run before the build ends.
            Skin skin = null;
            GameObject button = AddButton("Skin" + id, menu.skin.transform, () => skin.SelectSkin());
            skin = button.AddComponent<Skin>();
            skin.skinId = id;
            skin.selected = Mark("Selected" + id, button.transform);
            // The Invalid mark becomes the entry's cover, so Player refuses the click while the
            // mark is active. Marks start inactive.
            skin.invalid = buttons["Skin" + id].cover = Mark("Invalid" + id, button.transform);
            skin.content = skin.skin = menu.skin;
            skin.background = menu.background;
            skin.BGM = menu.BGM;
            skin.ClickVoice = menu.ClickVoice;
        }

        menu.achievement = Panel("Achievements", t);
        AddButton("ExitAchievement", menu.achievement.transform, menu.ExitAchievement);
        AchievementView view = menu.achievement.AddComponent<AchievementView>();
        view.AchievementNumberShow = Label("Achieved", menu.achievement.transform);
        view.AchievementContent = Make("AchievementContent", menu.achievement.transform);
        for (int i = 0; i < achievementNames.Length; i++)
        {
            Achievement row = Make("Achievement" + (i + 1), view.AchievementContent.transform).AddComponent<Achievement>();
            row.id = i + 1;
            row.name = achievementNames[i];
            row.desc = achievementDescs[i];
            row.quality = achievementQualities[i];
            row.Name = Label("Name", row.transform);
            row.Desc = Label("Desc", row.transform);
            row.IsComplete = Label("IsComplete", row.transform);
        }
    }

    static void AddGoods(MenuController menu, int id, string name, string description, int price)
    {
        GameObject item = Make("Goods" + id, menu.shop.transform);
        item.AddComponent<Image>();
        Goods goods = item.AddComponent<Goods>();
        goods.id = goods.picId = id;
        goods.name = name;
        goods.description = description;
        goods.price = price;
        goods.Name = Label("Name", item.transform);
        goods.Description = Label("Description", item.transform);
        goods.Price = Label("Price", item.transform);
        goods.OwnSign = Mark("Owned" + id, item.transform);
        goods.BuyBtn = AddButton("Buy" + id, item.transform, goods.Buy);
        goods.toastContent = menu.toastContent;
        goods.Money = menu.money;
        goods.ClickVoice = menu.ClickVoice;
    }

    static void Game()
    {
        GameObject canvas = Make("Canvas", null);
        // Player finds the GameController through this tag and finds the piece through the
        // BlockArea tag, so both tags must stay.
        canvas.tag = "Canvas";
        Transform t = canvas.transform;
        SkinScript skinScript = canvas.AddComponent<SkinScript>();
        skinScript.background = Background(t);
        skinScript.BGM = bgm = Voice("BGM", t);

        GameObject area = Make("BlockArea", t, 300, 150);
        area.tag = "BlockArea";
        BlockArea blockArea = area.AddComponent<BlockArea>();
        GameController game = canvas.AddComponent<GameController>();
        blockArea.gameController = game;
        blockArea.blocks1Prefab = Piece(1, "1");
        blockArea.blocks2Prefab = Piece(2, "1111");
        blockArea.blocks3Prefab = Piece(3, "111111111");
        blockArea.blocks4Prefab = Piece(4, "1110");
        blockArea.blocks5Prefab = Piece(5, "1100");
        blockArea.blocks6Prefab = Piece(6, "000111000");
        blockArea.blocks7Prefab = Piece(7, "111010000");
        blockArea.blocks8Prefab = Piece(8, "100100110");
        blockArea.blocks9Prefab = Piece(9, "1001");

        game.row = game.column = 4;
        game.Content = Make("Content", t);
        for (int i = 0; i < game.row * game.column; i++)
        {
            // Slots fill row by row from the top left, 100 apart. With 4 columns, slot 0 is at
            // (150, 650), slot 5 at (250, 550) and slot 15 at (450, 350). Content sits at the
            // canvas origin, so these are also world positions.
            GameObject slot = Make("Slot" + i, game.Content.transform, 150 + 100 * (i % game.column), 650 - 100 * (i / game.column));
            slot.AddComponent<Image>();
            GameObject icon = Make("Icon", slot.transform);
            icon.AddComponent<Image>();
            icon.SetActive(false);
            slot.AddComponent<SlotScript>().Icon = icon;
        }
        game.Score = Label("Score", t);
        game.BestScore = Label("BestScore", t);
        game.Money = Label("Money", t);
        game.continuitySign = Make("ContinuitySign", t);
        // Zero scale hides the sign and its text from Player until something scales it up.
        game.continuitySign.transform.localScale = Vector3.zero;
        Label("Text", game.continuitySign.transform);
        game.scoreSign = Label("ScoreSign", t);
        game.scoreSign.transform.localScale = Vector3.zero;
        game.ClickVoice = blockArea.ClickVoice = Voice("ClickVoice", t);
        game.getGoldVoice = Voice("GetGoldVoice", t);
        game.clearVoice = Voice("ClearVoice", t);
        game.placeVoice = Voice("PlaceVoice", t);
        game.toastContent = Toasts(t);

        AddButton("Rotate", t, blockArea.Rotate);
        AddButton("EnterExit", t, game.EnterExit);
        AddButton("EnterIntroduction", t, game.EnterIntroduction);
        game.gameOver = Panel("GameOver", t);
        AddButton("Reset", game.gameOver.transform, game.Reset);
        game.Exit = Panel("Exit", t);
        AddButton("BackToGame", game.Exit.transform, game.BackToGame);
        AddButton("BackToMenu", game.Exit.transform, game.BackToMenu);
        game.Introduction = Panel("Introduction", t);
        AddButton("ExitIntroduction", game.Introduction.transform, game.ExitIntroduction);
    }

    /// <summary>
    /// A square piece whose cells, one character each row by row ('1' holds an icon), lie 100
    /// apart around its centre.
    /// </summary>
    static GameObject Piece(int number, string cells)
    {
        // The side is the floored square root, and the strings here have 1, 4 or 9 characters.
        // With size 3, half is 1: cell 0 lies at (-100, 100), cell 4 at the centre and cell 8 at
        // (100, -100). With size 2 the cells sit 50 off each axis.
        int size = (int)Math.Sqrt(cells.Length);
        GameObject piece = new GameObject("Blocks" + number);
        piece.AddComponent<CanvasGroup>();
        Blocks blocks = piece.AddComponent<Blocks>();
        blocks.row = blocks.column = size;
        for (int i = 0; i < cells.Length; i++)
        {
            float half = (size - 1) / 2f;
            GameObject cell = Make("Cell" + i, piece.transform, (i % size - half) * 100, (half - i / size) * 100);
            cell.AddComponent<Image>();
            cell.AddComponent<CanvasGroup>();
            cell.AddComponent<BlockScript>().hasIcon = cells[i] == '1';
        }
        // The cells are children of the piece, so the whole prefab leaves the scene together.
        return Engine.Prefab(piece);
    }

    /// <summary>
    /// The new object first joins the roots. SetParent then moves it under parent, or with null
    /// leaves it a root, and the position is set relative to that parent afterwards.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, 0);
        return gameObject;
    }

    static GameObject Label(string name, Transform parent)
    {
        GameObject label = Make(name, parent);
        label.AddComponent<Text>();
        return label;
    }

    static GameObject Mark(string name, Transform parent)
    {
        GameObject mark = Make(name, parent);
        mark.AddComponent<Image>();
        // Marks start hidden; Player lists only the visible ones.
        mark.SetActive(false);
        marks.Add(mark);
        return mark;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Make(name, parent);
        // Panels start at zero scale and are listed for Player.
        panel.transform.localScale = Vector3.zero;
        panels.Add(panel);
        return panel;
    }

    static GameObject Voice(string name, Transform parent)
    {
        GameObject voice = Make(name, parent);
        // Player reports plays only for objects directly under a root, as these voices under the
        // canvas are.
        voice.AddComponent<AudioSource>();
        return voice;
    }

    static GameObject Background(Transform parent)
    {
        background = Make("Background", parent);
        background.AddComponent<Image>();
        return background;
    }

    static GameObject AddButton(string name, Transform parent, Action onClick)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Image>();
        button.AddComponent<CuteButton>();
        // The entry has no cover; only the skin buttons get one.
        buttons[name] = new Button { gameObject = button, onClick = onClick };
        return button;
    }

    static GameObject Toasts(Transform parent)
    {
        // The toast template is built as its own root and then removed by Engine.Prefab, so the
        // scene keeps only the Toasts container.
        GameObject toast = new GameObject("Toast");
        toast.AddComponent<Image>();
        Label("Text", toast.transform);
        GameObject content = Make("Toasts", parent);
        content.AddComponent<Toast>().toastPrefab = Engine.Prefab(toast);
        return content;
    }
}
