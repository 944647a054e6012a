// The host program: does Unity's part for the game. It loads the start scene, runs frames at 50 a
// second and reads one command a line from standard input (see the README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Object = UnityEngine.Object;

public static class Program
{
    public const float Step = 0.02f;
    static bool quit;

    public static void Main(string[] args)
    {
        Host.BuildScene = Scenes.Build;
        Host.UrlOpened += url => Console.WriteLine("Open URL: " + url);
        Host.QuitRequested += () => quit = true;
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Menu");
        Run(0.2f);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Run(0.1f);
        }
        PlayerPrefs.Save();
    }

    public static void Run(float seconds)
    {
        for (var i = 0; i < Math.Round(seconds / Step); i++)
            Host.Frame(Step);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Command(string[] words)
    {
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "tap":
                Tap(words[1], string.Join(" ", words.Skip(2)));
                break;
            case "drag":
                Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                break;
            case "wait":
                Run(Number(words[1]));
                break;
            case "back":
                Menu.Back();
                break;
            case "scene":
                SceneManager.LoadScene(words[1]);
                break;
            case "screen":
                PrintScreen();
                break;
            default:
                Console.WriteLine("Commands: tap Type[#n].Method [arg] | drag x1 y1 x2 y2 | wait s | back | scene Name | screen");
                break;
        }
    }

    /// <summary>Calls a public method of the n-th active component of a type, as a button does.</summary>
    static void Tap(string target, string arg)
    {
        var dot = target.LastIndexOf('.');
        var type = target.Substring(0, dot).Split('#');
        var n = type.Length > 1 ? int.Parse(type[1]) : 1;
        var component = Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == type[0]).ElementAtOrDefault(n - 1);
        if (component == null)
        {
            Console.WriteLine("No active " + target.Substring(0, dot));
            return;
        }
        var method = component.GetType().GetMethods().First(m => m.Name == target.Substring(dot + 1)
            && (m.GetParameters().Length == (arg == "" ? 0 : 1) || m.GetParameters().FirstOrDefault()?.ParameterType == typeof(PointerEventData)));
        var args = method.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData)
            ? new PointerEventData(EventSystem.current) : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    /// <summary>Touches the screen at x1,y1 (pixels of 1280x720), moves to x2,y2 and lifts.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        foreach (var (phase, x, y) in new[] { (TouchPhase.Began, x1, y1), (TouchPhase.Moved, x2, y2), (TouchPhase.Ended, x2, y2) })
        {
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
            Host.Frame(Step);
        }
        Input.touches = new Touch[0];
    }

    static void PrintScreen()
    {
        var buttons = Object.FindObjectsOfType<Button>().ToList();
        foreach (var canvas in Object.FindObjectsOfType<Canvas>())
        {
            Console.WriteLine(canvas.name);
            foreach (var text in canvas.GetComponentsInChildren<Text>().Where(t => t.text != ""))
                Console.WriteLine("  \"" + text.text + "\"");
            foreach (var button in canvas.GetComponentsInChildren<Button>())
                Console.WriteLine("  [Button#" + (buttons.IndexOf(button) + 1) + " " + button.name + (button.interactable ? "]" : ", disabled]"));
        }
    }
}
