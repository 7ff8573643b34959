/*
 * Runs the game from text commands. Main builds and loads the first scene through Start, then
 * passes each standard input line to Run, and stops at end of input or once EngineHost reports a
 * quit. Run splits a line into a command word and its arguments and checks how many numbers it
 * needs. It then either drives input through EngineHost frames or changes UI components found by
 * name, printing a short message when nothing matches.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's start: registers the scene builders, loads Splash, then reads commands from standard
/// input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // QuitRequested is checked before each read, so no line is read after a command that
        // quits.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Start()
    {
        Scenes.Register();
        EngineHost.LoadScene("Splash");
    }

    public static void Run(string line)
    {
        // Runs of spaces collapse: "select  Quality   High" gives three words, and rest rejoins
        // the tail with single spaces.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = string.Join(" ", words.Skip(1));
        // Every argument yields a number, and a non-numeric one gives 0. So "tap 10 abc" gives
        // [10, 0], and "wait x" passes the check and waits 0.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
        int needs = words[0] == "wait" ? 1 : words[0] == "tap" ? 2 : 0;
        // wait needs one argument and tap needs two. With fewer, the switch takes "usage", which
        // no case matches, so the help line prints; the other commands have no minimum.
        switch (numbers.Length < needs ? "usage" : words[0])
        {
            case "wait":
                EngineHost.Run(numbers[0]);
                break;
            case "click":
                // A visible button is matched by object name first, then a visible label by its
                // text, taking the button on that label or on its parent. Scenes.Button gives each
                // button a label holding its own name, so both routes find those buttons.
                UIButton button = Active<UIButton>().FirstOrDefault(b => b.name == rest && Visible(b.transform))
                    ?? Active<UILabel>().Where(l => l.text == rest && Visible(l.transform)).Select(l => l.GetComponent<UIButton>() ?? l.transform.parent.GetComponent<UIButton>()).FirstOrDefault(b => b != null);
                if (button == null)
                    Console.WriteLine("No button " + rest);
                else
                    button.SendMessage("OnClick");
                break;
            case "key":
                if (!Enum.TryParse(rest, true, out KeyCode key))
                    Console.WriteLine("No key " + rest);
                else
                {
                    EngineHost.PressKey(key);
                    EngineHost.Frame();
                }
                break;
            case "swipe":
                // Walks the numbers in pairs and drops an odd last one. The first pair presses at
                // its point for five frames. Later pairs move from where Input reports the pointer
                // in steps of 0.2, so "swipe 0 0 100 0" holds (0,0), then passes 20, 40, 60 and 80
                // to reach 100 and releases there.
                for (int i = 0; i + 1 < numbers.Length; i += 2)
                {
                    var to = new Vector2(numbers[i], numbers[i + 1]);
                    Vector2 from = i == 0 ? to : (Vector2)Input.mousePosition;
                    for (int f = 1; f <= 5; f++)
                    {
                        EngineHost.Mouse(Vector2.Lerp(from, to, f / 5f), true);
                        EngineHost.Frame();
                    }
                }
                EngineHost.Mouse(Input.mousePosition, false);
                EngineHost.Frame();
                break;
            case "tap":
                EngineHost.Mouse(new Vector2(numbers[0], numbers[1]), true);
                EngineHost.Frame();
                EngineHost.Mouse(new Vector2(numbers[0], numbers[1]), false);
                EngineHost.Frame();
                break;
            case "select":
                string listName = words.Skip(1).FirstOrDefault();
                // With only a list name, item is empty and is looked up like any other item.
                string item = string.Join(" ", words.Skip(2));
                UIPopupList popup = Active<UIPopupList>().FirstOrDefault(p => p.name == listName);
                if (popup == null)
                    Console.WriteLine("No list " + listName);
                else if (!popup.items.Contains(item))
                    Console.WriteLine("No item " + item);
                else
                    popup.value = item;
                break;
            case "toggle":
                // Flipping always changes the value, so the toggle's setter runs its onChange
                // handlers.
                UIToggle toggle = Active<UIToggle>().FirstOrDefault(p => p.name == rest);
                if (toggle == null)
                    Console.WriteLine("No toggle " + rest);
                else
                    toggle.value = !toggle.value;
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Commands: wait S, click NAME, key NAME, swipe X Y X Y ..., tap X Y, select NAME VALUE, toggle NAME, show");
                break;
        }
    }

    static T[] Active<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }

    // A label shows unless a page it sits on has faded out.
    static bool Visible(Transform t)
    {
        // Climbs from t through every parent up to the root, so a page at alpha 0 anywhere above
        // hides everything under it.
        for (; t != null; t = t.parent)
        {
            UIPanel panel = t.GetComponent<UIPanel>();
            if (panel != null && panel.alpha <= 0)
                return false;
        }
        return true;
    }

    static void Show()
    {
        foreach (Progress progress in Active<Progress>())
            Console.WriteLine("Progress: " + progress.progress.ToString(CultureInfo.InvariantCulture));
        foreach (UILabel label in Active<UILabel>())
        {
            if (!Visible(label.transform))
                continue;
            Transform parent = label.transform.parent;
            // A label in a list row is printed with the row's name in front, as in
            // ClubsListTemplate/Label.
            string name = parent != null && parent.GetComponent<MenuListItem>() != null ? parent.name + "/" + label.name : label.name;
            Console.WriteLine(name + ": " + label.text);
        }
        if (Game.currentLevel != null)
            Console.WriteLine("Level score: " + Game.currentLevel.scorePlayer + " : " + Game.currentLevel.scoreKeeper);
        if (Game.Current != null)
            Console.WriteLine("Options: quality " + Game.Current.optQuality + ", sound " + (Game.Current.optSoundEnabled ? "on" : "off"));
    }
}
