using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in's state is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the example's scenes in its own save folder, at an hour it chooses, and reads
// what the console shows.
public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "tsuki-tests", Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        At(10);
        LocalNotification.Scheduled.Clear();
        BillingStore.AnswerPaidForTest(false);
        Advertisement.ResultForTest = ShowResult.Skipped;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        EngineHost.Reset();
        try { Directory.Delete(dir, true); } catch (IOException) { }
    }

    protected string Output => output.ToString();

    protected static GameManager Gm => GameManager.instance;

    protected static GameManager.Save Save => GameManager.instance._save;

    protected static UIController Ui => UIController.instance;

    // An inventory entry of item n, q of them.
    protected static GameManager.InventoryItem Item(int n, int q = 1) => new GameManager.InventoryItem(Gm._items[n]) { quantity = q };

    // The clock (UnbiasedTime) stands at that hour today.
    protected static void At(double hour) => UnbiasedTime.Offset = DateTime.Today.AddHours(hour) - DateTime.Now;

    protected void Boot(string scene = Scenes.Game, int frames = 2)
    {
        Host.Boot(dir, scene);
        Steps(frames);
    }

    // A game past the tutorial (help seen, today's reward taken), loaded from its save.
    protected void Veteran(Action<GameManager.Save> edit = null)
    {
        Boot();
        Save.tutorialProgress = 5;
        Save.helpViewed = true;
        Save._GameStartTime = Gm.CurrentTime;
        edit?.Invoke(Save);
        Gm.SaveGame();
        Boot();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Host.Command(command);
    }

    protected static void Steps(int frames) => Run("wait " + frames);

    // A world tap where nothing stands: past the tutorial it opens the menu.
    protected static void Menu() => Run("tap 100 1000");

    // Runs the activity set by a travel button: the blackout fades in, then runs it.
    protected static void Travel(string button) => Run("press GameManager " + button, "wait 40");

    protected static T The<T>() where T : UnityEngine.Object => Resources.FindObjectsOfTypeAll<T>().First();

    protected static T The<T>(string name) where T : Component => Resources.FindObjectsOfTypeAll<T>().First(c => c.name == name);

    // Taps the screen point where a world position shows.
    protected static void TapWorld(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        Run($"tap {p.x} {p.y}");
    }

    protected static void NoErrors(string output) => Assert.DoesNotContain("Exception", output);
}
