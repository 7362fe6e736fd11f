// The start: does Unity's part for the game's scripts. It loads a scene, builds what the scene holds,
// runs its frames and forwards a player's taps and keys, printing what the player sees after each.
// dotnet run --project example -- SCENE COMMAND...   (SCENE: Home, garage or PlayOne)
// COMMAND: a component's public method by name (with :ARG where it takes one), Escape, or a number of seconds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// One frame is 0.02 s of game time at timeScale 1, so a command of 30 seconds runs 1500
    /// frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: dotnet run --project example -- Home|garage|PlayOne COMMAND...");
            return;
        }
        LoadScene(args[0]);
        Print(args[0]);
        foreach (var command in args.Skip(1))
        {
            if (Run(command))
            {
                Print(command);
            }
        }
    }

    // Loads the scene, builds what it holds as the inspector wires it, and runs its first frame.
    public static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        // The ad managers each have an object of their own: a second one destroys its whole object.
        Wire(new GameObject("Admob_Consent").AddComponent<Admob_Consent>());
        Wire(new GameObject("chart_Ads").AddComponent<chart_Ads>());
        var game = new GameObject("Game");
        // AddComponent runs each Awake at once, so every instance read below is already set.
        foreach (var type in new[] { typeof(StartPromp), typeof(UIAnimation), typeof(PlayManager), typeof(UnityAdsExample), typeof(TImerScript), typeof(NewDropPoint) })
        {
            Wire(game.AddComponent(type));
        }
        // These come after the Wire calls, which give every reference field a fresh object and
        // would undo them.
        UIAnimation.instance.FadePanel.hasOnComplete = true;
        UIAnimation.instance.FadeSettingPanel.hasOnComplete = true;
        PlayManager.instance.GoodsDamageSlider.maxValue = 100;
        NewDropPoint.instance._toRb._rewards = 300;
        Engine.Step(FrameTime);
    }

    // Each reference field gets an object of its own, named after it; PlayManager's panels start hidden.
    static void Wire(Component component)
    {
        foreach (var field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
            if (!typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                continue;
            }
            // Panels gets 17 entries, Panels[0] to Panels[16], the ones the tests look for; every
            // other array gets one.
            var items = Array.CreateInstance(type, field.Name == "Panels" ? 17 : 1);
            for (int i = 0; i < items.Length; i++)
            {
                var go = new GameObject(items.Length > 1 ? field.Name + "[" + i + "]" : field.Name);
                // PlayManager's GameObject fields, Panels included, start hidden; every other
                // object starts shown.
                go.SetActive(!(component is PlayManager && type == typeof(GameObject)));
                // A component field gets a component added to its object, which runs its Awake
                // there.
                items.SetValue(type == typeof(GameObject) ? go : go.AddComponent(type), i);
            }
            field.SetValue(component, field.FieldType.IsArray ? items : items.GetValue(0));
        }
    }

    // Runs one command as a player gives it, then its frames; false when nothing answers to it.
    public static bool Run(string command)
    {
        if (float.TryParse(command, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The bound is rounded, so 0.9 runs 45 frames; a value under 0.01 runs none yet still
            // counts as answered.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Engine.Step(FrameTime);
            }
            return true;
        }
        if (command == "Escape")
        {
            Input.held.Add(KeyCode.Escape);
            Engine.Step(FrameTime);
            Input.held.Clear();
            return true;
        }
        var words = command.Split(':');
        // Only the game's scripts, in the global namespace, are searched, in the order their
        // objects were made; the first match takes the command.
        foreach (var component in Engine.objects.SelectMany(go => go.components).Where(c => c.GetType().Namespace == null))
        {
            // DeclaredOnly keeps inherited members such as StartCoroutine from answering.
            var method = component.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method != null && method.GetParameters().Length == words.Length - 1)
            {
                // The text after the colon is converted with the invariant culture, so true, 1 or
                // 0.5 read the same on any locale.
                method.Invoke(component, method.GetParameters().Select(p => Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                Engine.Step(FrameTime);
                return true;
            }
        }
        Console.WriteLine("No component answers to " + command + "; skipped.");
        return false;
    }

    static void Print(string command)
    {
        var play = PlayManager.instance;
        var timer = TImerScript.instance;
        Console.WriteLine("> " + command);
        Console.WriteLine("  shown: " + string.Join(", ", Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.name)));
        Console.WriteLine("  tweens at end: " + string.Join(", ", Engine.objects.Where(go => go.components.Any(c => c is DOTweenAnimation t && t.atEnd)).Select(go => go.name)));
        Console.WriteLine($"  timeScale {Time.timeScale}, screenNum {UIAnimation.instance.screenNum}, PauseGame {play.PauseGame}, SteeringGet {play.SteeringGet}, AdAvailable {play.AdAvailable}");
        Console.WriteLine($"  GoldText '{play.GoldText.text}', goods damage {play.GoodsDamageSlider.value}/{play.GoodsDamageSlider.maxValue}, timer {timer.minutes}m {timer.seconds:0.0}s {(timer.startCounter ? "running" : "stopped")}, drop reward {NewDropPoint.instance._toRb._rewards}");
        Console.WriteLine("  " + string.Join(", ", new[] { "MyMoney", "startupoffer", "btnindex", "Start_popup" }.Select(key => key + " " + PlayerPrefs.GetInt(key))));
    }
}
