using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: opens Scene1, then turns each typed line into input and frames, one line a command.
/// </summary>
public static class Program
{
    const float Frame = 0.02f;
    const string Usage = "commands: move X Y | aim X Y | fire | release | wave | pause | key E | click | wait S"
        + " | press NAME | select A B | scene NAME | show\n";

    static Program() => Scenes.Register();

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Console.Write(Command("scene Scene1") + Usage);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Command(line));
        if (Application.quitRequested) Console.WriteLine("quit");
    }

    /// <summary>Carries out one command and returns what it prints; input is followed by one frame.</summary>
    public static string Command(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        try
        {
            switch (a.FirstOrDefault())
            {
                case "move" when a.Length == 3: player?.SendMessage("OnMove", new InputValue(new Vector2(F(1), F(2)))); break;
                case "aim" when a.Length == 3: Input.mousePosition = new Vector3(F(1), F(2), 0); break;
                case "fire": player?.SendMessage("OnFire", new InputValue(true)); break;
                case "release": player?.SendMessage("OnFire", new InputValue(false)); break;
                case "wave": player?.SendMessage("OnShockWave", new InputValue(true)); break;
                case "pause": GameObject.FindGameObjectWithTag("Manager")?.SendMessage("OnPause", new InputValue(true)); break;
                case "key" when a.Length == 2 && a[1] == "E": Input.Press(KeyCode.E); break;
                case "click": Input.Press(KeyCode.Mouse0); break;
                case "wait" when a.Length == 2: Engine.Run(F(1), Frame); return "";
                case "press" when a.Length == 2:
                    if (!Scenes.buttons.TryGetValue(a[1], out var button) || !button.shown || !button.shown.activeInHierarchy)
                        return $"no button {a[1]} is shown\n";
                    button.click();
                    break;
                case "select" when a.Length == 3:
                    var dropdowns = Engine.sceneObjects.Select(o => o.GetComponent<TMP_Dropdown>()).Where(d => d != null).ToArray();
                    if (dropdowns.Length < 2) return "this scene has no dropdowns\n";
                    dropdowns[0].value = (int)F(1);
                    dropdowns[1].value = (int)F(2);
                    break;
                case "scene" when a.Length == 2:
                    if (!SceneManager.CanLoad(a[1])) return $"no scene {a[1]}; scenes: Scene1, DropdownSample\n";
                    SceneManager.LoadScene(a[1]);
                    break;
                case "show": return Show();
                default: return Usage;
            }
        }
        catch (FormatException)
        {
            return Usage;
        }
        Engine.Frame(Frame);
        return "";
    }

    /// <summary>The game state and time scale, each shown text, and each active object with its health and bar.</summary>
    static string Show()
    {
        var s = new StringBuilder();
        var manager = GameObject.FindGameObjectWithTag("Manager")?.GetComponent<ProjManager>();
        s.AppendLine($"state: {(manager != null ? manager.currentState.ToString() : "-")}, timeScale: {Time.timeScale}");
        foreach (GameObject go in Engine.sceneObjects.Where(o => o.activeInHierarchy))
        {
            var text = go.GetComponent<TextMeshProUGUI>();
            if (text != null) s.AppendLine($"  {go.name}: {text.text}");
            else if (go.transform.parent == null) s.AppendLine($"{go.name} {(Vector2)go.transform.position}{Health(go)}");
        }
        return s.ToString();
    }

    static string Health(GameObject go)
    {
        var alive = go.GetComponent<ProjAlive>();
        string health = alive != null ? $" health {alive.healthPoints}" : "";
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var bar = go.transform.GetChild(i).gameObject;
            if (bar.activeInHierarchy && bar.GetComponent<Slider>() is Slider slider)
                health += $" bar {slider.value}/{slider.maxValue}";
        }
        return health;
    }
}
