/*
 * Drives the game from text commands. The constructor clears the engine, seeds Random when asked,
 * registers the scenes, loads the start scene and runs one frame, so Start has run before any
 * command. Exec turns each command into queued input, a direct button message, a pause broadcast
 * or a printed report, and advances fixed 1/30 s frames. Show and Press share one position-based
 * visibility test, OnScreen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part: starts at the start scene, runs frames at 30 a second, feeds keys,
/// touches, button presses, pause and quit, and prints the screen as text. No game rule is here.
/// </summary>
public class Player
{
    const float FRAME = 1 / 30f;

    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> {
        { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "up", KeyCode.UpArrow },
        { "down", KeyCode.DownArrow }, { "space", KeyCode.Space } };

    public Player(int? seed = null)
    {
        // Reset empties the scene and resource registries, so it must come before Scenes.Register,
        // which fills them again.
        Engine.Reset();
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Scenes.Register();
        Engine.LoadScene("start");
        Engine.Frame(FRAME);
    }

    /// <summary>Runs one command; false after quit.</summary>
    public bool Exec(string line)
    {
        // Only the first two words count, and repeated spaces give no empty words, so "key  left
        // now" acts as "key left".
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        Engine.Print("> " + line.Trim());
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait":
                float seconds;
                // Parsing uses the invariant culture, so the decimal point is '.'; a time that
                // does not parse falls through to the unknown-command message.
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) break;
                // Seconds become rounded frames at 30 a second: "wait 0.5" runs 15 frames, and
                // "wait 0.01" rounds 0.3 down to none.
                for (int i = (int)Math.Round(seconds * 30); i > 0; i--) Engine.Frame(FRAME);
                return true;
            case "key":
                if (!keys.ContainsKey(arg)) break;
                Input.QueueKey(keys[arg]);
                Engine.Frame(FRAME);
                return true;
            case "touch":
                return Touch(arg);
            case "press":
                return Press(arg);
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                return true;
            case "show":
                Engine.Print(Show());
                return true;
            case "quit":
                Engine.Quit();
                return false;
        }
        Engine.Print("unknown command: " + line.Trim());
        return true;
    }

    bool Touch(string name)
    {
        GameObject go = GameObject.Find(name);
        // Only objects with a BoxCollider count, such as the block scene's controls; a bad name
        // prints a message and the run goes on.
        if (go == null || go.GetComponent<BoxCollider>() == null)
        {
            Engine.Print("nothing to touch named " + name);
            return true;
        }
        Vector3 p = go.transform.position;
        // World coordinates have their origin at the screen centre, so on a 640 by 960 screen the
        // object at (-240, -480) is touched at (80, 0).
        Vector2 screen = new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f);
        Input.QueueTouch(new UnityEngine.Touch { position = screen, phase = TouchPhase.Began });
        Engine.Frame(FRAME);
        Input.QueueTouch(new UnityEngine.Touch { position = screen, phase = TouchPhase.Ended });
        Engine.Frame(FRAME);
        return true;
    }

    bool Press(string message)
    {
        tk2dButton button = Buttons().FirstOrDefault(b => b.messageName == message);
        if (button == null)
        {
            Engine.Print("no button " + message + " on screen");
            return true;
        }
        button.targetObject.SendMessage(button.messageName);
        Engine.Frame(FRAME);
        return true;
    }

    /// <summary>Active, and neither it nor a parent (a panel) is moved off screen.</summary>
    static bool OnScreen(Component c)
    {
        if (!c.gameObject.activeInHierarchy) return false;
        // The object and every parent are tested, so moving a panel away hides all its children:
        // on a 640 by 960 screen the pause panel at (1000, 1000) fails.
        for (Transform t = c.transform; t != null; t = t.parent)
        {
            Vector3 p = t.position;
            if (Math.Abs(p.x) > Screen.width / 2f || Math.Abs(p.y) > Screen.height / 2f) return false;
        }
        return true;
    }

    static IEnumerable<T> Visible<T>() where T : Component
    {
        return Engine.SceneObjects.Select(o => o.GetComponent<T>()).Where(c => c != null && OnScreen(c));
    }

    static IEnumerable<tk2dButton> Buttons()
    {
        return Visible<tk2dButton>().Where(b => b.targetObject != null);
    }

    /// <summary>The screen as text: the board, the texts, the sprites and the buttons.</summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder("--- screen ---\n");
        GameObject slotsObj = GameObject.Find("Slots");
        if (slotsObj != null) Board(slotsObj.GetComponent<Slots>(), sb);
        foreach (tk2dTextMesh t in Visible<tk2dTextMesh>())
            if (t.shownText != "") sb.Append("text ").Append(t.name).Append(": ").Append(t.shownText).Append('\n');
        foreach (tk2dSprite s in Visible<tk2dSprite>())
            if (s.GetComponent<Block>() == null) sb.Append("sprite ").Append(s.name).Append(": ").Append(s.spriteName).Append('\n');
        foreach (string label in GUI.labels) sb.Append("gui: ").Append(label).Append('\n');
        sb.Append("buttons:");
        foreach (tk2dButton b in Buttons()) sb.Append(' ').Append(b.messageName);
        return sb.Append("\n---").ToString();
    }

    /// <summary>Settled blocks in capitals, the falling piece in small letters, a darkened block as #,
    /// a universe block as *; the preview below.</summary>
    static void Board(Slots slots, StringBuilder sb)
    {
        Vector3 origin = slots.transform.position;
        Dictionary<(int, int), char> cells = new Dictionary<(int, int), char>();
        List<char> next = new List<char>();
        // Top starts at the grid's top row, so an empty grid still prints whole; a block above the
        // grid raises top so that its row is printed too.
        int top = slots.row - 1;
        foreach (Block b in Engine.SceneObjects.Select(o => o.GetComponent<Block>()).Where(b => b != null))
        {
            BlockGroup group = b.transform.parent != null ? b.transform.parent.GetComponent<BlockGroup>() : null;
            // A universe block is '*'. A block whose sprite red is under 0.5, as toBlackColor's
            // 0.2 is, becomes '#'. Any other block takes its type's letter, so type C gives 'C'.
            char c = b is UniverseBlock ? '*' : b.GetComponent<tk2dSprite>().color.r < 0.5f ? '#' : (char)('A' + (int)b.type);
            // A block in a group that has no parent belongs to the preview piece, so it is listed
            // below the board rather than placed on a cell.
            if (group != null && group.transform.parent == null)
            {
                next.Add(char.ToLower(c));
                continue;
            }
            Vector3 p = b.transform.position - origin;
            // Offsets from the Slots origin round to the nearest cell: 2 × Slot.SIZE right and 5 ×
            // Slot.HEIGHT up give column 2, row 5.
            int col = (int)Math.Round(p.x / Slot.SIZE), row = (int)Math.Round(p.y / Slot.HEIGHT);
            cells[(col, row)] = group != null ? char.ToLower(c) : c;
            top = Math.Max(top, row);
        }
        for (int row = top; row >= 0; row--)
        {
            // Rows at or above slots.row lie over the grid and get no side walls; empty cells
            // there print a space instead of '.'.
            sb.Append(row.ToString().PadLeft(2)).Append(row < slots.row ? " |" : "  ");
            for (int col = 0; col < slots.column; col++)
                sb.Append(cells.TryGetValue((col, row), out char c) ? c : row < slots.row ? '.' : ' ').Append(col < slots.column - 1 ? " " : "");
            sb.Append(row < slots.row ? "|\n" : "\n");
        }
        sb.Append("next: ").Append(string.Join(" ", next)).Append(" (bottom first)\n");
    }
}
