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
    /// <summary>
    /// Run turns a length of time into a frame count by dividing by Step, so "wait 1" runs 50
    /// frames and the 0.1 s after each command runs 5.
    /// </summary>
    public const float Step = 0.02f;
    /// <summary>
    /// Set only by Host.QuitRequested; the input loop checks it before each read, so a quit ends
    /// the program after the current command's frames have run.
    /// </summary>
    static bool quit;

    public static void Main(string[] args)
    {
        // Scenes.Build is handed to Host before the first LoadScene below, so the start scene gets
        // its objects built.
        Host.BuildScene = Scenes.Build;
        Host.UrlOpened += url => Console.WriteLine("Open URL: " + url);
        Host.QuitRequested += () => quit = true;
        // The first argument names the start scene; with none it is "Menu".
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Menu");
        // 0.2 s is 10 frames, which lets the start scene's startup run before the first command is
        // read.
        Run(0.2f);
        string line;
        // The loop also ends at the end of input, when ReadLine returns null.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                // Empty entries are dropped, so "tap  Play" gives two words and a blank line gives
                // an empty array, which Command ignores.
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                // A missing argument, a bad number or an exception thrown by the game is only
                // logged, and the loop goes on with the next line.
                Debug.LogException(e);
            }
            Run(0.1f);
        }
        PlayerPrefs.Save();
    }

    public static void Run(float seconds)
    {
        // Math.Round works on the double value, so a fraction of a frame rounds to the nearest
        // even count: 0.01 s gives 0.5, which rounds to 0 frames.
        for (var i = 0; i < Math.Round(seconds / Step); i++)
            Host.Frame(Step);
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse with a dot in any locale; text that is not a number
    /// throws, and Main's catch logs it.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Command(string[] words)
    {
        // An empty command gives null here and does nothing; a missing argument throws an index
        // error that Main logs.
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "tap":
                Tap(words[1]);
                break;
            case "menu":
                RunContextMenu(words[1]);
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
                Console.WriteLine("Commands: tap Name[#n] | menu Type[#n].Method | drag x1 y1 x2 y2 | wait s | back | scene Name | screen");
                break;
        }
    }

    /// <summary>
    /// The suffix counts from 1: "Play#2" gives ("Play", 2) and "Play" gives ("Play", 1); text
    /// after '#' that is not a number throws.
    /// </summary>
    static (string name, int n) Numbered(string target)
    {
        var parts = target.Split('#');
        return (parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 1);
    }

    /// <summary>Clicks the n-th active button of that name as `screen` lists it.</summary>
    static void Tap(string target)
    {
        var (name, n) = Numbered(target);
        // FindObjectsOfType finds only active objects; ElementAtOrDefault gives null when fewer
        // than n match, and also for "#0", whose index is -1.
        var button = Object.FindObjectsOfType<Button>().Where(b => b.name == name).ElementAtOrDefault(n - 1);
        if (button == null)
        {
            Console.WriteLine("No active button " + target);
            return;
        }
        // Every click handler on the object is called, the Button among them, so its onClick
        // listeners run as on a real click.
        foreach (var handler in button.gameObject.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>Runs a [ContextMenu] method of the n-th active component of a type, as the editor's context menu does.</summary>
    static void RunContextMenu(string target)
    {
        // The last dot splits off the method, so "AimController#2.Clear" gives type
        // "AimController", n 2, method "Clear"; with no dot the type part is empty, nothing
        // matches, and the message below is printed.
        var dot = target.LastIndexOf('.');
        var (type, n) = Numbered(target.Substring(0, Math.Max(dot, 0)));
        var component = Object.FindObjectsOfType<Component>().Where(c => c.GetType().Name == type).ElementAtOrDefault(n - 1);
        // Only a public or non-public instance method with no parameters is looked up; a null
        // component leaves method null.
        var method = component?.GetType().GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (method?.GetCustomAttribute<ContextMenu>() == null)
        {
            Console.WriteLine("No context menu item " + target);
            return;
        }
        // DoNotWrapExceptions lets the method's own exception reach Main's catch instead of a
        // TargetInvocationException.
        method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    /// <summary>Touches the screen at x1,y1 (pixels of 1280x720), moves to x2,y2 and lifts.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // Each phase gets its own frame: press at the start point, move to the end point, then
        // lift there.
        foreach (var (phase, x, y) in new[] { (TouchPhase.Began, x1, y1), (TouchPhase.Moved, x2, y2), (TouchPhase.Ended, x2, y2) })
        {
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
            Host.Frame(Step);
        }
        // The touch list is emptied so later frames see no finger on the screen.
        Input.touches = new Touch[0];
    }

    static void PrintScreen()
    {
        // All active buttons in the scene, so the #n printed below counts the same way Tap does.
        var buttons = Object.FindObjectsOfType<Button>().ToList();
        foreach (var canvas in Object.FindObjectsOfType<Canvas>())
        {
            Console.WriteLine(canvas.name);
            foreach (var text in canvas.GetComponentsInChildren<Text>().Where(t => t.text != ""))
                Console.WriteLine("  \"" + text.text + "\"");
            foreach (var button in canvas.GetComponentsInChildren<Button>())
            {
                var named = buttons.Where(b => b.name == button.name).ToList();
                // The #n suffix is shown only when more than one button has that name; a button
                // that is not interactable is marked disabled.
                Console.WriteLine("  [" + button.name + (named.Count > 1 ? "#" + (named.IndexOf(button) + 1) : "") + (button.interactable ? "]" : ", disabled]"));
            }
        }
    }
}
