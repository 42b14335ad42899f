// The console host: does Unity's part (loads the first scene, steps the player loop at 60 frames a
// second of game time) and turns typed commands, one a line, into input, button presses and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Resets EngineHost first, then creates the data folder and points persistentDataPath at it
    /// before any scene is built. Game code that reads that path during the first load therefore
    /// finds it. Scenes must be registered before LoadScene, and the first scene is Scenes.Loading
    /// unless a name is given.
    /// </summary>
    public static void Boot(string dataDir, string scene = null)
    {
        EngineHost.Reset();
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        Scenes.Register();
        EngineHost.LoadScene(scene ?? Scenes.Loading);
    }

    // Runs one typed command and prints what it did; false on quit.
    public static bool Command(string line)
    {
        // An empty or all-space line gives no words and is ignored without printing anything.
        var a = Split(line);
        if (a.Count == 0) return true;
        try
        {
            // Arguments are read by index, so a command missing one throws
            // ArgumentOutOfRangeException, which the catch below prints as "X failed". Bad numbers
            // fail the same way through F or int.Parse.
            switch (a[0])
            {
                case "tap":
                    // Screen coordinates, z 0. The world point and any 2D collider under it are
                    // printed before the touch, so the report shows what the tap was aimed at, not
                    // what it did.
                    var p = new Vector3(F(a[1]), F(a[2]), 0);
                    var w = Camera.main.ScreenToWorldPoint(p);
                    var hit = Physics2D.OverlapPoint(w);
                    Console.WriteLine($"tap ({p.x}, {p.y}) = world ({w.x:0.##}, {w.y:0.##})" + (hit != null ? " on " + hit.name : ""));
                    // Down on one frame and up on the next, so each tap takes two frames.
                    Touch(p, true);
                    Touch(p, false);
                    return true;
                case "drag":
                    Vector3 from = new Vector3(F(a[1]), F(a[2]), 0), to = new Vector3(F(a[3]), F(a[4]), 0);
                    // Holds the pointer for 21 frames at i/20 of the way, then releases at the end
                    // on a 22nd frame. For example, drag 0 0 100 0 moves in 5-pixel steps: 0, 5,
                    // ..., 100.
                    for (int i = 0; i <= 20; i++) Touch(Vector3.Lerp(from, to, i / 20f), true);
                    Touch(to, false);
                    // The camera's x after the release shows whether the drag moved the view.
                    Console.WriteLine($"drag ({from.x}, {from.y}) to ({to.x}, {to.y}); camera x {Camera.main.transform.position.x:0.##}");
                    return true;
                case "press":
                    Press(a[1], a[2], a.Count > 3 ? a[3] : null);
                    // One frame after the call lets whatever it set off run before the next
                    // command.
                    EngineHost.Step();
                    return true;
                case "wait":
                    // A zero or negative N steps nothing and only prints the time.
                    int n = int.Parse(a[1]);
                    for (int i = 0; i < n; i++) EngineHost.Step();
                    Console.WriteLine($"waited {n} frames (game time {Time.time:0.##} s)");
                    return true;
                case "look":
                    Look();
                    return true;
                case "pause":
                case "resume":
                    bool pause = a[0] == "pause";
                    // Pause sends focus false, then pause true. Resume mirrors that order: pause
                    // false, then focus true. One frame follows either way.
                    EngineHost.SendMessageToAll(pause ? "OnApplicationFocus" : "OnApplicationPause", false);
                    EngineHost.SendMessageToAll(pause ? "OnApplicationPause" : "OnApplicationFocus", true);
                    EngineHost.Step();
                    Console.WriteLine(pause ? "paused" : "resumed");
                    return true;
                case "quit":
                    // Only the message is sent here; returning false ends Main's read loop.
                    EngineHost.SendMessageToAll("OnApplicationQuit", null);
                    Console.WriteLine("quit (saved)");
                    return false;
            }
            // Reached for any first word not handled above; the loop carries on.
            Console.WriteLine("commands: tap X Y | drag X1 Y1 X2 Y2 | press OBJECT METHOD [ARG] | wait N | look | pause | resume | quit");
        }
        catch (Exception e)
        {
            // Methods that Press runs through reflection throw wrapped in
            // TargetInvocationException, so the inner exception is shown to report the game code's
            // own error.
            if (e is TargetInvocationException t) e = t.InnerException;
            Console.WriteLine($"{a[0]} failed: {e.GetType().Name}: {e.Message}");
        }
        return true;
    }

    /// <summary>
    /// Invariant culture, so "1.5" parses the same whatever the machine's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The pointer at p, held or not, for one frame.
    static void Touch(Vector3 p, bool held)
    {
        // Pointer and button state are set first, so the frame stepped right after reads them.
        Input.mousePosition = p;
        Input.SetMouseButton(held);
        EngineHost.Step();
    }

    // Words split by spaces; "double quotes" keep a name with spaces ("Yori's Shop").
    static List<string> Split(string line)
    {
        var r = new List<string>();
        bool q = false;
        // Null means no word is open. This keeps runs of spaces from making empty words, while ""
        // can still stand as an empty word.
        string cur = null;
        // The appended space closes the last word. For example, press "Yori's Shop" Open gives
        // press, Yori's Shop and Open.
        foreach (char c in line.Trim() + " ")
        {
            // Opening a quote starts a word even if nothing follows, so "" yields an empty
            // argument.
            if (c == '"') { q = !q; cur ??= ""; }
            else if (c == ' ' && !q) { if (cur != null) r.Add(cur); cur = null; }
            else cur += c;
        }
        return r;
    }

    // What a button's onClick does: a public method of a component on the named object (active
    // objects first, then inactive ones, prefabs last; else an object holding a component of that
    // type name); NAME#N takes the N-th of several (0 the first). "onClick" runs the object's Button,
    // and set_value and set_isOn move its Slider or Toggle, when a tap could reach it: active, enabled,
    // interactable, under no CanvasGroup that blocks it.
    static void Press(string objName, string method, string arg)
    {
        // Covers every GameObject, including inactive ones and assets. Ranks are 0 for active, 1
        // for inactive, and 2 for objects under the root named Prefabs. OrderBy is stable, so
        // objects of equal rank keep the order the search returned.
        var all = Resources.FindObjectsOfTypeAll<GameObject>().OrderBy(g => g.activeInHierarchy ? 0 : Root(g.transform).name == "Prefabs" ? 2 : 1).ToList();
        int n = 0, hash = objName.LastIndexOf('#');
        // A '#' at position 0 stays part of the name. If the suffix is not a whole number,
        // TryParse leaves n at 0 and the full name is used. For example, Stall0#2 looks for the
        // third Stall0.
        if (hash > 0 && int.TryParse(objName.Substring(hash + 1), out n)) objName = objName.Substring(0, hash);
        // The component-type fallback runs only when no object has that name, and N then counts
        // among the objects carrying that type.
        var go = all.Where(g => g.name == objName).Skip(n).FirstOrDefault()
            ?? all.Where(g => g.GetComponents<Component>().Any(c => c.GetType().Name == objName)).Skip(n).FirstOrDefault();
        if (go == null) { Console.WriteLine("no object " + objName); return; }
        // Only these three methods are tied to a control; any other method skips the reachability
        // checks.
        var control = method == "onClick" ? go.GetComponent<Button>() : method == "set_value" ? go.GetComponent<Slider>() : method == "set_isOn" ? go.GetComponent<Toggle>() : (Selectable)null;
        if (control != null)
        {
            // The checks run in this order, and only the first failing reason is printed.
            string why = !go.activeInHierarchy ? "not active" : !control.enabled ? "disabled" : !control.interactable ? "not interactable"
                : Blocked(go.transform) ? "under a CanvasGroup that takes no input" : null;
            if (why != null) { Console.WriteLine($"pressed {go.name} ({method}): {why}, nothing happens"); return; }
            // A Slider or Toggle that passes goes on to the search below, which finds its own
            // setter, set_value or set_isOn, among its public methods.
            if (control is Button button) { button.onClick.Invoke(); Console.WriteLine($"pressed {go.name} (onClick)"); return; }
        }
        // Tries each component's public methods of that name, fewest string parameters first. With
        // an int and a string overload, "5" goes to the int one. The first overload whose
        // arguments can be built runs, and the search ends there.
        foreach (var c in go.GetComponents<MonoBehaviour>())
            foreach (var m in c.GetType().GetMethods().Where(m => m.Name == method).OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))))
            {
                var ps = m.GetParameters();
                var args = new object[ps.Length];
                // A given argument needs at least one parameter to go into; parameterless
                // overloads are skipped when one is given.
                bool ok = arg == null || ps.Length > 0;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    // Only the first parameter takes the typed argument. Later parameters need a
                    // default value or a delegate type, otherwise this overload is skipped. With
                    // no argument, the first parameter follows the same rule.
                    if (i == 0 && arg != null) ok = TryParse(arg, ps[0].ParameterType, out args[0]);
                    else if (ps[i].HasDefaultValue) args[i] = ps[i].DefaultValue;
                    else if (typeof(Delegate).IsAssignableFrom(ps[i].ParameterType)) args[i] = Printer(ps[i].ParameterType);
                    else ok = false;
                }
                if (!ok) continue;
                var res = m.Invoke(c, args);
                string call = $"pressed {go.name}: {c.GetType().Name}.{method}({arg})";
                // Invoking an iterator method only creates the IEnumerator; starting it on the
                // same component runs its body.
                if (res is IEnumerator e) { c.StartCoroutine(e); Console.WriteLine(call + ", started as a coroutine"); }
                else Console.WriteLine(call + (m.ReturnType == typeof(void) ? "" : " = " + res));
                return;
            }
        Console.WriteLine($"no public method {method}({arg}) on {go.name}");
    }

    /// <summary>
    /// Climbs parents until it reaches the top-level object.
    /// </summary>
    static Transform Root(Transform t) => t.parent == null ? t : Root(t.parent);

    // A CanvasGroup above it that is not interactable or blocks no raycasts: no tap reaches it.
    static bool Blocked(Transform t) => t != null && (t.GetComponent<CanvasGroup>() is CanvasGroup g && !(g.interactable && g.blocksRaycasts) || Blocked(t.parent));

    static bool TryParse(string s, Type t, out object v)
    {
        v = null;
        // Only string, int, float (invariant culture), bool and enum types (names matched ignoring
        // case) are accepted. Any other type, or text that does not parse, gives false, and the
        // overload is skipped.
        if (t == typeof(string)) v = s;
        else if (t == typeof(int) && int.TryParse(s, out var i)) v = i;
        else if (t == typeof(float) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) v = f;
        else if (t == typeof(bool) && bool.TryParse(s, out var b)) v = b;
        else if (t.IsEnum && Enum.TryParse(t, s, true, out var en)) v = en;
        return v != null;
    }

    // A callback argument (AdManager.ShowAd's) that prints what it is given.
    static Delegate Printer(Type t)
    {
        // The parameter types of the delegate's Invoke close Print<T>. Print has one type
        // parameter and returns void, so only one-argument void delegate types fit.
        var args = t.GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
        return Delegate.CreateDelegate(t, typeof(Host).GetMethod(nameof(Print), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(args));
    }

    static void Print<T>(T value) => Console.WriteLine("callback: " + value);

    // Hidden: an inactive or disabled element, or one under a faded-out CanvasGroup.
    static bool Shown(Behaviour b)
    {
        // The element itself or any ancestor with alpha below 0.01 hides it, whatever its own
        // state.
        for (var t = b.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup g && g.alpha < 0.01f) return false;
        return b.isActiveAndEnabled;
    }

    static void Look()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        // FindObjectsOfType returns only active objects, Shown also drops faded ones, and empty
        // texts are skipped.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (Shown(t) && !string.IsNullOrEmpty(t.text)) Console.WriteLine($"  {t.name}: {t.text}");
        foreach (var s in UnityEngine.Object.FindObjectsOfType<Slider>()) if (Shown(s)) Console.WriteLine($"  {s.name}: {s.value:0.##}");
        foreach (var s in UnityEngine.Object.FindObjectsOfType<Toggle>()) if (Shown(s)) Console.WriteLine($"  {s.name}: {(s.isOn ? "on" : "off")}");
        // One line per Manager object, which only the cinematic scene builds.
        foreach (var m in UnityEngine.Object.FindObjectsOfType<Manager>())
            Console.WriteLine($"cinematic: {(m.dayObject.activeSelf ? "day" : "night")} scenery, {m.scene.state ?? m.scene.defaultState}, skip button {(m.Skipbutton.activeSelf ? "shown" : "hidden")}");
        var gm = GameManager.instance;
        // The game summary needs the game scene and a GameManager.instance; anywhere else Look
        // ends here.
        if (SceneManager.GetActiveScene().name != Scenes.Game || gm == null) return;
        var act = gm.GetCurrentActivity();
        // The tutorial step is shown only while tutorialProgress is below 5.
        Console.WriteLine($"carrots: {gm._save.carrots}; activity {gm._save._currentActivity} \"{act.activityName}\" at {act.location} ({gm._save._location}); " +
            $"{gm._cycle}, {gm.CurrentTime:yyyy-MM-dd HH:mm}; camera x {Camera.main.transform.position.x:0.##}" + (gm._save.tutorialProgress < 5 ? "; tutorial step " + gm._save.tutorialProgress : ""));
        // Items with quantity above 1 print as "name xN"; the others print by name alone.
        Console.WriteLine("inventory: " + string.Join(", ", gm._save.inventoryItems.Select(i => i.quantity > 1 ? $"{i.name} x{i.quantity}" : i.name)));
        var ui = UIController.instance;
        // Pages are found through UIPage.Visible. The popups and panels below are checked through
        // their own flags and added under fixed names.
        var open = UnityEngine.Object.FindObjectsOfType<UIPage>().Where(p => p.Visible).Select(p => p.name).ToList();
        if (ui.itemPopup.visible) open.Add("ShopPopup");
        if (ui.helpPage.visible) open.Add("HelpPage");
        if (ui.dialogueManager.showing) open.Add("DialogueManager");
        if (gm._dailyRewardPopUp.activeSelf) open.Add("DailyReward");
        if (ui.diaryManager.newEntryPopup.activeSelf) open.Add("NewDiaryEntry");
        Console.WriteLine("open: " + (open.Count > 0 ? string.Join(", ", open) : "none"));
    }
}

public static class Program
{
    // --data DIR: where the save lives (default: a folder named "save" under the current directory).
    public static void Main(string[] args)
    {
        // Finds "--data" anywhere in the arguments; if nothing follows it, the default folder is
        // used.
        int i = Array.IndexOf(args, "--data");
        string dir = i >= 0 && i + 1 < args.Length ? args[i + 1] : Path.Combine(Directory.GetCurrentDirectory(), "save");
        Host.Boot(dir);
        Console.WriteLine($"started ({SceneManager.GetActiveScene().name}), save in {dir}");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // When input comes from a file or pipe, non-blank lines are echoed so the output reads
            // as a transcript.
            if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
            // A quit command returns here and skips the final quit below, so OnApplicationQuit is
            // sent only once.
            if (!Host.Command(line)) return;
        }
        // Running out of input counts as quitting, so the game still receives OnApplicationQuit.
        Host.Command("quit");
    }
}
