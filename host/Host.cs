// The engine's part for the game's scripts: loads a scene (Scenes.cs builds them in code), runs the frame
// loop of the stand-in in stubs/ and turns typed lines into the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    const float FrameLength = 0.02f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? int.Parse(args[0]) : 0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>
    /// Empties the engine and loads the scene of that build index.
    /// </summary>
    public static void Start(int sceneIndex)
    {
        Engine.Reset();
        Engine.buildScene = Scenes.Build;
        SceneManager.LoadScene(sceneIndex);
        Engine.Step(0);
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string rest = words.Length > 1 ? words[1] : "";
        (string path, string value) = Split(rest, words[0] == "type" ? rest.IndexOf(' ') : rest.LastIndexOf(' '));
        try
        {
            switch (words[0])
            {
                case "wait":
                    for (int i = (int)Math.Round(Number(rest) / FrameLength); i > 0 && !Engine.quit; i--)
                    {
                        Engine.Step(FrameLength);
                    }
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(rest));
                    Engine.Step(FrameLength);
                    break;
                case "axis":
                    Input.SetAxis(path, Number(value));
                    break;
                case "click":
                    Control<Button>(rest).onClick.Invoke();
                    break;
                case "slide" when Find(path)?.GetComponent<Scrollbar>() is Scrollbar scrollbar:
                    scrollbar.value = Number(value);
                    break;
                case "slide":
                    Control<Slider>(path).value = Number(value);
                    break;
                case "toggle":
                    Toggle toggle = Control<Toggle>(rest);
                    toggle.isOn = !toggle.isOn;
                    break;
                case "select":
                    Control<TMP_Dropdown>(path).value = int.Parse(value);
                    break;
                case "type":
                    value.ToList().ForEach(Control<TMP_InputField>(path).Append);
                    break;
                case "show" when rest == "":
                    Engine.objects.Where(o => o.transform.parent == null).ToList().ForEach(o => Show(o, 0));
                    break;
                case "show":
                    Show(Control<Transform>(rest).gameObject, 0);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
            // Each input takes a frame, as it would in play.
            if (words[0] is "click" or "slide" or "toggle" or "select" or "type")
            {
                Engine.Step(FrameLength);
            }
        }
        catch (Exception e) when (e is FormatException or ArgumentException or OverflowException)
        {
            Console.WriteLine("cannot read: " + line);
        }
        catch (MissingControlException)
        {
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    static (string, string) Split(string text, int at) => at < 0 ? (text, "") : (text.Substring(0, at), text.Substring(at + 1));

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    class MissingControlException : Exception
    {
    }

    /// <summary>
    /// The component of the active object at that path; a one-line message where there is none.
    /// </summary>
    static T Control<T>(string path) where T : Component
    {
        GameObject o = Find(path);
        T c = o?.GetComponent<T>();
        if (c == null)
        {
            Console.WriteLine(o == null ? "no such active object: " + path : path + " has no " + typeof(T).Name);
            throw new MissingControlException();
        }
        return c;
    }

    /// <summary>
    /// Object names from a root joined by "/", each active.
    /// </summary>
    static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = Engine.objects.Find(o => o.transform.parent == null && o.activeSelf && o.name == names[0]);
        foreach (string name in names.Skip(1))
        {
            Transform child = found?.transform.Find(name);
            found = child != null && child.gameObject.activeSelf ? child.gameObject : null;
        }
        return found;
    }

    /// <summary>
    /// Prints an active object and its active children, each with what a player would see of it.
    /// </summary>
    static void Show(GameObject o, int depth)
    {
        if (!o.activeSelf)
        {
            return;
        }
        List<string> seen = new List<string>();
        Transform t = o.transform;
        if (t.localScale.x != 1 || t.localScale.y != 1 || t.localScale.z != 1)
        {
            seen.Add("scale " + t.localScale);
        }
        if (o.GetComponent<Rigidbody>() != null || o.GetComponent<Collider>() != null)
        {
            seen.Add("at " + t.position);
        }
        See<Button>(o, seen, c => "button");
        See<TextMeshProUGUI>(o, seen, c => "\"" + c.text?.Replace("\n", " | ") + "\"");
        See<Slider>(o, seen, c => "slider " + c.value.ToString("0.##"));
        See<Scrollbar>(o, seen, c => "scrollbar " + c.value.ToString("0.##"));
        See<ScrollRect>(o, seen, c => "scrolled to " + c.verticalNormalizedPosition.ToString("0.##"));
        See<Toggle>(o, seen, c => "toggle " + (c.isOn ? "on" : "off"));
        See<CanvasGroup>(o, seen, c => "alpha " + c.alpha.ToString("0.##"));
        See<AudioSource>(o, seen, c => "audio " + c.clip?.name + " volume " + c.volume.ToString("0.##") + (c.isPlaying ? " playing" : " stopped"));
        See<Animator>(o, seen, c => "animator " + string.Join(" ", c.values.Select(v => v.Key + "=" + v.Value)));
        See<TMP_Dropdown>(o, seen, c => "dropdown " + c.value);
        See<TMP_InputField>(o, seen, c => "input \"" + c.text + "\"");
        Console.WriteLine(new string(' ', depth * 2) + o.name + (seen.Count > 0 ? ": " + string.Join(", ", seen) : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i).gameObject, depth + 1);
        }
    }

    static void See<T>(GameObject o, List<string> seen, Func<T, string> describe) where T : Component
    {
        T c = o.GetComponent<T>();
        if (c != null)
        {
            seen.Add(describe(c));
        }
    }
}
