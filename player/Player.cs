/*
 * Runs the game from text commands: Main points PlayerPrefs at a file, builds the Menu scene
 * through Start, then passes each input line to Run until input ends or a line reads quit. Command
 * either returns a refusal, which is printed at once with no frames run, or acts on the scene and
 * returns null. After a null, Run advances the engine by secondsAfterCommand and returns Screen.
 * Both Command and Screen read the button, panel and mark registries that Scenes refills for each
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start: does Unity's part around the scripts. Reads one command a line, runs the
/// frames and prints what the screen shows.
/// </summary>
public class Player
{
    /// <summary>
    /// With Engine.deltaTime at 0.05, Wait(0.75) runs 15 frames, because the loop stops once the
    /// summed time reaches 0.749.
    /// </summary>
    public const float secondsAfterCommand = 0.75f;
    /// <summary>
    /// Last object sent pointer-enter. While it is null, Handlers yields nothing, so the first
    /// hover sends no exit event.
    /// </summary>
    GameObject hovered;

    public static void Main()
    {
        PlayerPrefs.UseFile("playerprefs.txt");
        Player player = new Player();
        Console.WriteLine(player.Start());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(player.Run(line));
        }
    }

    public string Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Wait(secondsAfterCommand);
        return Screen();
    }

    public string Run(string line)
    {
        // Repeated spaces are dropped, so "click  StartGame" still names StartGame. A blank line
        // gives the refusal "", which is not null, so it prints an empty reply and runs no frames.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string refusal = words.Length == 0 ? "" : Command(words);
        if (refusal != null)
        {
            return refusal;
        }
        Wait(secondsAfterCommand);
        return Screen();
    }

    string Command(string[] words)
    {
        switch (words[0])
        {
            case "click":
                Scenes.Button button = Find(words);
                if (!Clickable(button))
                {
                    return "refused: no button " + string.Join(' ', words.Skip(1)) + " to click";
                }
                // The stored action is invoked directly; no pointer events reach the button's
                // components.
                button.onClick();
                return null;
            case "hover":
                Scenes.Button target = Find(words);
                if (target == null || !Visible(target.gameObject))
                {
                    return "refused: no button " + string.Join(' ', words.Skip(1)) + " to hover";
                }
                Handlers<IPointerExitHandler>(hovered).ForEach(h => h.OnPointerExit(new PointerEventData()));
                hovered = target.gameObject;
                Handlers<IPointerEnterHandler>(hovered).ForEach(h => h.OnPointerEnter(new PointerEventData()));
                return null;
            case "key":
                // Enum.TryParse takes any KeyCode name, matched case-sensitively, or a number, not
                // only the four keys listed. Engine.Frame clears Input.keysDown after the first
                // frame's Update, so one press lasts one frame.
                if (words.Length < 2 || !Enum.TryParse(words[1], out KeyCode key))
                {
                    return "refused: keys are A, S, X and Z";
                }
                Input.keysDown.Add(key);
                return null;
            case "drag":
                return Drag(words);
            case "wait":
                // Invariant culture makes 0.5 parse the same under any locale. wait 1 runs 20
                // frames, and Run then adds its own 15.
                if (words.Length < 2 || !Number(words[1], out float seconds))
                {
                    return "refused: wait SECONDS";
                }
                Wait(seconds);
                return null;
            default:
                return "commands: click NAME, hover NAME, key A|S|X|Z, drag X Y, wait SECONDS, quit";
        }
    }

    static Scenes.Button Find(string[] words)
    {
        return words.Length > 1 && Scenes.buttons.TryGetValue(words[1], out Scenes.Button button) ? button : null;
    }

    static bool Number(string word, out float value)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// The argument checks come first, so bad numbers are reported even when there is no piece. The
    /// piece is the first child of the BlockArea-tagged object.
    /// </summary>
    string Drag(string[] words)
    {
        GameObject area = GameObject.FindWithTag("BlockArea");
        if (words.Length < 3 || !Number(words[1], out float x) || !Number(words[2], out float y))
        {
            return "refused: drag X Y";
        }
        if (area == null || area.transform.childCount == 0 || !area.transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts)
        {
            return "refused: no piece takes the pointer";
        }
        GameObject piece = area.transform.GetChild(0).gameObject;
        // The pointer starts 100 below the piece and covers a fifth of the way each frame. From a
        // piece at (300, 150) to (150, 650), step 1 is (270, 170) and step 5 lands exactly on the
        // end point.
        Vector3 start = piece.transform.position - new Vector3(0, 100, 0);
        Vector3 end = new Vector3(x, y, 0);
        // The events carry no position, so handlers get the pointer only through
        // Input.mousePosition.
        Input.mousePosition = start;
        Handlers<IPointerDownHandler>(piece).ForEach(h => h.OnPointerDown(new PointerEventData()));
        for (int step = 1; step <= 5; step++)
        {
            Input.mousePosition = start + (end - start) * (step / 5f);
            Engine.Frame();
        }
        Handlers<IPointerUpHandler>(piece).ForEach(h => h.OnPointerUp(new PointerEventData()));
        return null;
    }

    public void Wait(float seconds)
    {
        // The 0.001 allowance keeps float drift from adding a frame: Wait(0.06) runs 2 frames,
        // Wait(0.01) runs 1, and zero or less runs none.
        for (float time = 0; time < seconds - 0.001f; time += Engine.deltaTime)
        {
            Engine.Frame();
        }
    }

    static List<T> Handlers<T>(GameObject gameObject)
    {
        return gameObject == null ? new List<T>() : gameObject.components.OfType<T>().ToList();
    }

    /// <summary>
    /// Active, and neither it nor a parent is scaled to zero.
    /// </summary>
    public static bool Visible(GameObject gameObject)
    {
        // Only the x scale is tested, on the object and on each ancestor. Scenes starts panels at
        // scale zero, which hides them and everything under them.
        for (Transform t = gameObject.transform; t != null; t = t.parent)
        {
            if (t.localScale.x == 0)
            {
                return false;
            }
        }
        return gameObject.activeInHierarchy;
    }

    /// <summary>
    /// Visible and not covered, as an unowned skin is by its invalid mark.
    /// </summary>
    static bool Clickable(Scenes.Button button)
    {
        return button != null && Visible(button.gameObject) && !(button.cover != null && button.cover.activeSelf);
    }

    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        AudioSource music = Scenes.bgm.GetComponent<AudioSource>();
        screen.AppendLine("[" + SceneManager.activeScene + "] background " + SpriteName(Scenes.background)
                          + ", BGM " + music.clip?.name + " volume " + music.volume);
        screen.AppendLine("panels: " + string.Join(' ', Scenes.panels.Where(Visible).Select(p => p.name)));
        screen.AppendLine("marks: " + string.Join(' ', Scenes.marks.Where(Visible).Select(m => m.name)));
        foreach (GameObject root in Engine.roots)
        {
            Texts(root, screen);
        }
        GameObject canvas = GameObject.FindWithTag("Canvas");
        // Only the Game scene tags its canvas, so the board appears only in that scene.
        GameController game = canvas == null ? null : canvas.GetComponent<GameController>();
        if (game != null && game.slots != null)
        {
            Board(game, screen);
        }
        List<string> sounds = new List<string>();
        // Only direct children of roots are searched, which is where Scenes puts the voices. Play
        // counts are reset here, so each play is reported on one screen only, and a second call
        // with no frames between reports none.
        foreach (GameObject root in Engine.roots)
        {
            foreach (Transform voice in root.transform.children)
            {
                AudioSource source = voice.GetComponent<AudioSource>();
                if (source != null && source.plays > 0 && voice.gameObject != Scenes.bgm)
                {
                    sounds.Add(voice.gameObject.name);
                    source.plays = 0;
                }
            }
        }
        screen.AppendLine("sounds: " + string.Join(' ', sounds));
        // A button whose x scale is not exactly 1 shows that scale, as in StartGame (x0.5).
        screen.Append("buttons: " + string.Join(' ', Scenes.buttons.Where(b => Clickable(b.Value)).Select(b => b.Key + (b.Value.gameObject.transform.localScale.x == 1 ? "" : " (x" + b.Value.gameObject.transform.localScale.x + ")"))));
        return screen.ToString();
    }

    /// <summary>
    /// Each visible text; those under the same parent share a line named after it.
    /// </summary>
    static void Texts(GameObject gameObject, StringBuilder screen)
    {
        if (!Visible(gameObject))
        {
            return;
        }
        List<string> line = new List<string>();
        foreach (Transform child in gameObject.transform.children)
        {
            Text text = child.GetComponent<Text>();
            if (text != null && Visible(child.gameObject))
            {
                // Text whose r + g + b is exactly 3, that is white, gets no colour note. Orange
                // (1, 0.5, 0) reads (#FF8000).
                string shown = text.text + (text.color.r + text.color.g + text.color.b == 3 ? "" : " (" + Hex(text.color) + ")");
                // A root's texts print one per line as name: text, such as Score: 120. Deeper
                // texts join one line named after their parent, with the parent's sprite in
                // brackets when it has one.
                if (gameObject.transform.parent == null)
                {
                    screen.AppendLine(child.gameObject.name + ": " + shown);
                }
                else
                {
                    line.Add(shown);
                }
            }
        }
        if (line.Count > 0)
        {
            string picture = SpriteName(gameObject);
            screen.AppendLine(gameObject.name + (picture == "" ? "" : " [" + picture + "]") + ": " + string.Join(" | ", line));
        }
        foreach (Transform child in gameObject.transform.children)
        {
            Texts(child.gameObject, screen);
        }
    }

    static void Board(GameController game, StringBuilder screen)
    {
        screen.AppendLine("board:");
        for (int r = 0; r < game.row; r++)
        {
            string[] row = new string[game.column];
            for (int c = 0; c < game.column; c++)
            {
                GameObject icon = game.slots[r, c].GetComponent<SlotScript>().Icon;
                row[c] = icon.activeInHierarchy && SpriteName(icon) != "" ? SpriteName(icon) : ".";
            }
            screen.AppendLine("  " + string.Join(' ', row.Select(s => s.PadRight(4))).TrimEnd());
        }
        Transform area = game.blockArea.transform;
        // The piece part needs the piece at child 0 and its preview at child 1.
        if (area.childCount < 2)
        {
            return;
        }
        Blocks piece = area.GetChild(0).GetComponent<Blocks>();
        screen.AppendLine("piece:");
        for (int i = 0; i < piece.row; i++)
        {
            string[] row = new string[piece.column];
            for (int j = 0; j < piece.column; j++)
            {
                // The row-by-row index i * column + j matches the order in which Scenes.Piece
                // creates the cells.
                BlockScript cell = area.GetChild(0).GetChild(i * piece.column + j).GetComponent<BlockScript>();
                row[j] = cell.hasIcon ? cell.itemID.ToString() : ".";
            }
            screen.AppendLine("  " + string.Join(' ', row.Select(s => s.PadRight(4))).TrimEnd());
        }
        Transform preview = area.GetChild(1);
        if (preview.GetComponent<CanvasGroup>().alpha > 0)
        {
            List<string> over = new List<string>();
            foreach (Transform cell in preview.children)
            {
                // An empty cell fails the loop condition and scans no slot. Slot i is (i / column,
                // i % column): with 4 columns, i = 6 is (1,2). A cell inside several slots lists
                // each of them.
                for (int i = 0; i < game.row * game.column && cell.GetComponent<BlockScript>().hasIcon; i++)
                {
                    if (game.slots[i / game.column, i % game.column].GetComponent<SlotScript>().Contains(cell.position))
                    {
                        over.Add("(" + i / game.column + "," + i % game.column + ")");
                    }
                }
            }
            screen.AppendLine("preview over slots " + string.Join(' ', over));
        }
    }

    static string SpriteName(GameObject gameObject)
    {
        Image image = gameObject.GetComponent<Image>();
        return image == null || image.sprite == null ? "" : image.sprite.name;
    }

    static string Hex(Color color)
    {
        return "#" + string.Concat(new[] { color.r, color.g, color.b }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
    }
}
