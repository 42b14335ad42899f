/*
 * Covers the game's scenes and parts outside the life loop: ads, the store link, paid purchases,
 * the loading and cinematic scenes, camera dragging and borders, dialogue and localisation, the
 * diary, LocalisationHelper's editor helpers, sleep-time appearances and small animated objects.
 * It uses the same GameTest harness, reading the save through Save and the output log through
 * Output.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Lang = LocalisationHelper.Language;

public class WorldTests : GameTest
{
    /// <summary>
    /// Camera x; the town view sits at -20.
    /// </summary>
    static float X => Camera.main.transform.position.x;
    static DialogueManager Dm => UIController.instance.dialogueManager;
    static string Said => Dm.text.text;
    static string SceneNow => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Taps a world point rather than a screen point.
    /// </summary>
    static void Tap(float x, float y) => TapWorld(new Vector3(x, y, 0));
    /// <summary>
    /// A default start time makes the running activity look long expired, so the first check
    /// switches to the queued 21 and puts Tsuki in town.
    /// </summary>
    void Town() => Veteran(s => { s._activityStartTime = default; s._NextActivity = 21; });

    [Theory, InlineData(ShowResult.Skipped), InlineData(ShowResult.Finished)]
    public void RewardedAdPassesOnItsResult(ShowResult result)
    {
        Boot();
        // The harness feeds this result to the ad, and the callback must log it unchanged.
        Advertisement.ResultForTest = result;
        Run("press AdManager ShowAd", "wait 3");
        Assert.Contains("callback: " + result, Output);
        NoErrors(Output);
    }

    [Fact]
    public void RateOpensTheAndroidStorePage()
    {
        Veteran();
        Menu();
        Run("press OptionsButton onClick", "press RateButton onClick");
        // The rate button must open the app's store page, which the harness logs as an OpenURL
        // line.
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.game", Output);
    }

    [Fact]
    public void CashShopShowsPricesAndRewardsOnlyPaidPurchases()
    {
        Veteran();
        Menu();
        Run("press CashShopButton onClick");
        // The price text comes from the store's product data.
        Assert.Equal("$0.99", The<IAPItem>("Carrots1000").priceText.text);
        Run("press Carrots1000 onClick");
        // An unpaid purchase leaves carrots at 500 and logs why.
        Assert.Equal(500, Save.carrots);
        Assert.Contains("Purchase of carrots1000 not paid: no payment", Output);
        BillingStore.AnswerPaidForTest(true);
        Run("press Carrots1000 onClick");
        // Once the store answers paid, the same button adds 1000 carrots.
        Assert.Equal(1500, Save.carrots);
        NoErrors(Output);
    }

    [Theory, InlineData(false, Scenes.Cinematic), InlineData(true, Scenes.Game)]
    public void LoadingScreenShowsATipAndLoadsBySave(bool saved, string scene)
    {
        // Booting the game first leaves a save behind, so the loading scene moves on to the game
        // instead of the cinematic.
        if (saved) Boot();
        Boot(Scenes.Loading, 123);
        var l = The<LoadingScreenController>();
        // The shown description must match exactly one tip, and Single fails if it matches none or
        // several.
        var tip = l._tips.Single(t => t._tips == l._tipsDescription.text);
        Assert.Equal(tip._tipsImage != null, l._tipsSprite.enabled);
        Assert.Contains(l.background.texture, l.bgTextures);
        Assert.Equal(l.background.color, l.fillSlide.color);
        Assert.Equal(Scenes.Loading, SceneNow);
        // After 123 frames loading is still under way, and five more frames finish it.
        Assert.InRange(l.loadingSlider.value, 0.1f, 0.9f);
        Steps(5);
        Assert.Equal(scene, SceneNow);
        NoErrors(Output);
    }

    [Fact]
    public void CinematicSceneryByHourAndSkipToGame()
    {
        Boot(Scenes.Cinematic);
        var m = The<Manager>();
        // Reads the wall clock and uses the same day rule as the game (7 ≤ hour < 19).
        bool night = DateTime.Now.Hour < 7 || DateTime.Now.Hour >= 19;
        Assert.Equal((night, !night), (m.nightObject.activeSelf, m.dayObject.activeSelf));
        Assert.Equal(m.skySprites[night ? 1 : 0], m.sky[0].sprite);
        foreach (var s in new[] { "Scene2Animation", "Scene2Continue", "Scene3Animation", "Scene4", "Scene5" })
        {
            // Each skip moves one scene on, and the skip button hides only during Scene2Continue.
            Run("press Manager Skip");
            Assert.Equal(s, m.scene.state);
            Assert.Equal(s != "Scene2Continue", m.Skipbutton.activeSelf);
        }
        // Scene5 doesn't leave by itself within ten frames, and one more skip loads the game.
        Steps(10);
        Assert.Equal(Scenes.Cinematic, SceneNow);
        Run("press Manager Skip", "wait 2");
        Assert.Equal(Scenes.Game, SceneNow);
        NoErrors(Output);
    }

    [Fact]
    public void CinematicPlaysToTheLetterAndTapsCarryItIntoTheGame()
    {
        Boot(Scenes.Cinematic, 600);
        var m = The<Manager>();
        // Skipping the opening lands in Scene2Loop, which waits for a tap with the skip button
        // hidden.
        Run("press Skip onClick");
        Assert.Equal(("Scene2Loop", false), (m.scene.state, m.Skipbutton.activeSelf));
        // The tap must play the cutscene sound, which shows as a logged one-shot.
        Tap(0, 0.5f);
        Assert.Contains("one shot Cutscene10", Output);
        Steps(120);
        Assert.Equal(("Scene2Continue", false), (m.scene.state, m.Skipbutton.activeSelf));
        // A tap lower down carries the cutscene on through Scene5 into the game.
        Tap(0, -3.5f);
        Steps(400);
        Assert.Equal("Scene5", m.scene.state);
        Steps(40);
        Assert.Equal(Scenes.Game, SceneNow);
        NoErrors(Output);
    }

    [Fact]
    public void DragPansAndGlidesInTown()
    {
        Town();
        Assert.Equal(-20, X, 3);
        // Dragging the pointer right moves the camera left, so x drops below -20.
        Run("drag 900 900 1000 900");
        float x = X;
        Assert.True(x < -20);
        Steps(5);
        // After release the camera keeps gliding for a few frames.
        Assert.True(X < x);
        Run("drag 100 900 1800 900", "wait 60");
        // The long drag stops at the left border, -35 plus the half view width 5 × 16/9 ≈ 8.889,
        // which gives about -26.111.
        Assert.Equal(-35 + 5 * 16 / 9f, X, 3);
        NoErrors(Output);
    }

    [Fact]
    public void BorderCheckClampsLeftFirstThenRightOrPins()
    {
        Boot();
        var cm = Gm.cameraManager;
        // Half the view width: an orthographic size of 5 at 16:9.
        float w = 5 * 16 / 9f;
        void At(float x) => cm.transform.position = new Vector3(x, 0, -10);
        At(-7.5f);
        // At -7.5 the view spans about -16.39 to 1.39, past both -10 and -5. The left edge is
        // clamped first, giving -10 + w ≈ -1.11.
        Assert.True(cm.BorderCheck(-10, -5));
        Assert.Equal(-10 + w, X, 3);
        At(0);
        // Only the right edge (8.89) is past -5, so the camera moves to -5 - w ≈ -13.89.
        Assert.True(cm.BorderCheck(-40, -5));
        Assert.Equal(-5 - w, X, 3);
        At(0);
        // Inside wide borders nothing moves and the call returns false.
        Assert.False(cm.BorderCheck(-40, 40));
        Assert.Equal(0, X);
        // A fixed-position border pins x to minX whatever the view width.
        Assert.True(cm.BorderCheck(new CameraManager.LocationBorders { minX = 7, maxX = 9, fixedPosition = true }));
        Assert.Equal(7, X);
    }

    [Fact]
    public void TutorialLocksCameraFocusFindsTsuki()
    {
        Boot(frames: 100);
        Run("tap 100 100", "tap 100 100", "wait 2");
        Travel("ToTown");
        // During the tutorial a drag must not move the camera.
        Run("wait 60", "tap 100 100", "tap 100 100", "wait 2", "drag 600 900 1500 900");
        Assert.False(Dm.showing);
        Assert.Equal(-20, X, 3);
        Gm.cameraManager.Focus(-15);
        Steps(30);
        // Focus glides, so after 30 frames the camera lies strictly between -20 and -15.
        // FindTsuki, by contrast, snaps straight back.
        Assert.InRange(X, -19.9f, -15.1f);
        Gm.cameraManager.FindTsuki();
        Assert.Equal(-20, X, 3);
    }

    [Fact]
    public void KaiTalksAnswersAndBefriendsOnce()
    {
        Town();
        // World point where Kai stands in town.
        Tap(-16, -2.5f);
        Assert.Equal("Hi Tsuki! Lovely day, isn't it?", Said);
        Run("tap 100 100");
        Assert.Equal("Want to hear a secret?", Said);
        Run("tap 100 100");
        Assert.Equal("Yes!", Dm.yesText.text);
        Run("press DialogueManager Yes");
        Assert.Equal("The fox opens his shop at night.", Said);
        Run("tap 100 100", "wait 2");
        Assert.False(Dm.box.activeSelf);
        Tap(-16, -2.5f);
        // A second talk answered No gets a different line, and friendship stays at 1 both live and
        // in the save, so it is only granted once.
        Run("tap 100 100", "tap 100 100", "press DialogueManager No");
        Assert.Equal("Maybe next time then.", Said);
        Assert.Equal((1, 1), (Gm._Characters[2].friendShiplevel, Save.friendship[2]));
        NoErrors(Output);
    }

    [Theory, InlineData(Lang.Japanese, "おはよう、ツキ！キノコ村へようこそ。"), InlineData(Lang.Espanol, "Good morning, Tsuki! Welcome to Mushroom Village.")]
    public void LinesInSaveLanguageElseEnglish(Lang lang, string line)
    {
        Veteran(s => s.language = lang);
        Assert.Equal(lang, LocalisationHelper.instance.language);
        var l = Gm.Mori.GetComponent<Dialogue>()._dialogues[0].introText[0];
        // Translations are reversed so a line must be picked by its language rather than its
        // position. A language without a translation falls back to English.
        l.translations = l.translations.Reverse().ToArray();
        Run("press Mori InitiateConvo");
        Assert.Equal(line, Said);
    }

    [Fact]
    public void TownGoesInDiaryPageAndShare()
    {
        Town();
        var (e, now, cal) = (Save.diarySaves.Last(), Gm.CurrentTime, The<CalenderUpdate>());
        // Entering town writes diary 2 dated today.
        Assert.Equal((2, now.Date), (e.diaryNumber, e.dateAchieved.Date));
        Run("press DiaryPage Open");
        var d = UIController.instance.diaryManager;
        Assert.Equal("Town", d.entryName.text);
        // List rows read the name, two spaces and a dd/MM/yyyy date.
        Assert.Contains("Town  " + now.ToString("dd/MM/yyyy"), d.entryList.Cast<Transform>().Select(r => r.GetComponentInChildren<UnityEngine.UI.Text>().text));
        Assert.Equal((now.Day + "", now.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture)), (cal._day.text, cal._month.text));
        Run("press ShareDiary onClick", "wait 3");
        // Sharing writes share.png to the harness directory and logs the share call.
        Assert.Contains($"file {Path.Combine(dir, "share.png")}, subject \"New Diary Entry!\", text \"Town\"", Output);
        NoErrors(Output);
    }

    [Fact]
    public void DiarySavesOnceShowsOnce()
    {
        Veteran();
        var d = UIController.instance.diaryManager;
        d.CheckDiary(21);
        d.CheckDiary(21);
        d.CheckDiary(9);
        d.ShowNewDiaryEntry();
        Assert.Equal("Town", d.newEntryName.text);
        d.newEntryPopup.SetActive(false);
        d.ShowNewDiaryEntry();
        Assert.False(d.newEntryPopup.activeSelf);
        Boot();
        Assert.Equal(new[] { 0, 2 }, Save.diarySaves.Select(s => s.diaryNumber));
        Assert.False(UIController.instance.diaryManager.newEntryPopup.activeSelf);
    }

    string Export()
    {
        // ExportAll writes localisation.json to the harness directory, which is read back here.
        Run("press LocalisationHelper ExportAll");
        return File.ReadAllText(Path.Combine(dir, "localisation.json"));
    }

    /// <summary>
    /// IDs of the exported "dialogue" entries, sorted so the comparison ignores export order.
    /// </summary>
    static string[] Ids(string json) => JsonDocument.Parse(json).RootElement.GetProperty("dialogue").EnumerateArray().Select(e => e.GetProperty("ID").GetString()).Order().ToArray();

    [Fact]
    public void ExportAllWritesLinesWithIds()
    {
        Boot();
        // Before SetIDs only the two Mori lines carry IDs and get exported.
        Assert.Equal(new[] { "mori_0", "mori_1" }, Ids(Export()));
        Run("press LocalisationHelper SetIDs");
        var lines = Resources.FindObjectsOfTypeAll<Dialogue>().SelectMany(d => d._dialogues)
            .SelectMany(c => c.introText.Concat(c.yesResponse).Concat(c.noResponse).Concat(c.yesButNoResponse).Append(c.yes).Append(c.no));
        // After SetIDs every line with at least one translation is exported under its ID.
        Assert.Equal(lines.Where(l => l.translations.Length > 0).Select(l => l.ID).Order(), Ids(Export()));
        Assert.DoesNotContain("Oh? You changed your mind.", Export());
        // That response line only appears once ConvertAllDialogue has run and SetIDs has given it
        // an ID.
        Run("press LocalisationHelper ConvertAllDialogue", "press LocalisationHelper SetIDs");
        Assert.Contains("Oh? You changed your mind.", Export());
        NoErrors(Output);
    }

    [Fact]
    public void EditorButtonsConvertAndCopy()
    {
        Boot();
        var lh = LocalisationHelper.instance;
        var (cat, fox) = (The<CubicleSleepTime>("Cat"), The<CubicleSleepTime>("Fox"));
        (cat.A, cat.B, fox.A, fox.B, fox.C, fox.D) = (1, 2, 3, 4, 5, 6);
        // Turns the A/B field pairs into timing windows: Cat gets 1-2 and Fox gets 3-4 5-6, while
        // Sleeper0 keeps its own 20-6.
        lh.ConvertSleepTimes();
        string H(string n) => string.Join(" ", The<CubicleSleepTime>(n).timings.Select(t => t.StartHour + "-" + t.EndHour));
        Assert.Equal(("1-2", "3-4 5-6", "20-6"), (H("Cat"), H("Fox"), H("Sleeper0")));
        var fish = lh.fishing._fishes;
        fish[0].price = 999;
        // PullPrices overwrites fish prices from the item table (Sardine 20), and PushPrices
        // copies them back.
        lh.PullPrices();
        Assert.Equal(20, fish[0].price);
        fish[0].price = 55;
        lh.PushPrices();
        Assert.Equal(55, Gm.GetItem("Sardine").price);
        lh.CreateGachas();
        // Gacha items take their art from gachaSprites in order.
        Assert.Equal(lh.gachaSprites, lh.gachaManager.gachaItems.array.Select(g => g.art));
        var acts = Gm._activitiesList.Where(a => a._activities).Select(a => a._activities);
        lh.SetAllActivitiesActive();
        Assert.All(acts, a => Assert.True(a.activeSelf));
        lh.SetAllActivitiesInactive();
        Assert.All(acts, a => Assert.False(a.activeSelf));
    }

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects, so hidden ones count.
    /// </summary>
    static bool[] Shown => Resources.FindObjectsOfTypeAll<CubicleSleepTime>().Select(c => c.gameObject.activeSelf).ToArray();

    [Fact]
    public void AppearancesByHourHoldAllHour()
    {
        At(12.1);
        Boot();
        // No sleeper shows at noon.
        Assert.DoesNotContain(true, Shown);
        At(23.1);
        Gm.RandomAppearance();
        var shown = Shown;
        At(23.9);
        Gm.RandomAppearance();
        // A second draw within the same hour must keep the same set shown.
        Assert.Equal(shown, Shown);
    }

    static void Draw(CubicleSleepTime c)
    {
        int s = 0;
        // Finds the first seed from 1 whose first Range(0, 2) roll is not 0, then reseeds with it
        // so c.Random sees that same roll.
        do UnityEngine.Random.InitState(++s); while (UnityEngine.Random.Range(0, 2) != 0);
        UnityEngine.Random.InitState(s);
        c.Random();
    }

    [Fact]
    public void SleeperWindowAndItemModifier()
    {
        Boot();
        var sleeper = The<CubicleSleepTime>("Sleeper0");
        var cat = The<CubicleSleepTime>("Cat");
        At(21);
        Draw(sleeper);
        Assert.True(sleeper.gameObject.activeSelf);
        At(12);
        Draw(sleeper);
        Assert.False(sleeper.gameObject.activeSelf);
        Draw(cat);
        Assert.False(cat.gameObject.activeSelf);
        // Cat stays hidden until item 2 is held.
        Gm.AddInventoryItem(2);
        Draw(cat);
        Assert.True(cat.gameObject.activeSelf);
    }

    [Fact]
    public void TimingCheckWrapsAcrossMidnight()
    {
        Boot();
        var night = new CubicleSleepTime.Timing { StartHour = 22, EndHour = 6 };
        var day = new CubicleSleepTime.Timing { StartHour = 7, EndHour = 19 };
        // Windows include the start hour and exclude the end: 22–6 wraps past midnight and covers
        // 23, 3 and 22 but not 6, and 7–19 covers 7 but not 19.
        foreach (var (h, n, d) in new[] { (23, true, false), (3, true, false), (6, false, false), (7, false, true), (19, false, false), (22, true, false) })
        {
            At(h);
            Assert.Equal((n, d), (night.Check(), day.Check()));
        }
    }

    [Fact]
    public void ModifiersRegisterAndLeave()
    {
        Boot();
        var cat = The<CubicleSleepTime>("Cat");
        SleepTimeModifier first = cat.GetComponent<ItemSleepModifier>();
        Assert.Equal(new[] { first }, cat.modifiers);
        // Cat and its parent are switched on before the second modifier is added, so the new
        // component runs its startup on an active object.
        cat.transform.parent.gameObject.SetActive(true);
        cat.gameObject.SetActive(true);
        EngineHost.Editing = true;
        SleepTimeModifier second = cat.gameObject.AddComponent<ItemSleepModifier>();
        EngineHost.Editing = false;
        Assert.Equal(new[] { first, second }, cat.modifiers);
        Object.Destroy(first);
        // Destroy takes effect at the end of the frame, and only then does the modifier leave the
        // list.
        Steps(1);
        Assert.Equal(new[] { second }, cat.modifiers);
        Object.Destroy(second);
        Steps(1);
        // Once the last modifier has left, the list becomes null rather than empty.
        Assert.Null(cat.modifiers);
    }

    [Fact]
    public void TsukiGivesHeartsWhileFewerThanFive()
    {
        Veteran();
        Tap(0, -2.5f);
        // The veteran's first tap on Tsuki emits no hearts.
        Assert.DoesNotContain("Hearts emits", Output);
        Gm._heartCollected = 4;
        Tap(0, -2.5f);
        Tap(0, -2.5f);
        // At 4 the next tap emits once and reaches 5, after which taps emit nothing.
        Assert.Single(Output.Split('\n'), l => l.Contains("Hearts emits"));
        Assert.Equal(5, Gm._heartCollected);
    }

    [Fact]
    public void HeldNovelOpensBubbleAndMovesToReading()
    {
        Veteran();
        Travel("ToHome");
        // The novel can't be tapped until the item is held and CheckItem runs again.
        Assert.False(The<UseItem>("Novel").GetComponent<Collider2D>().enabled);
        Tap(3, -2.8f);
        var bubble = Gm.useItem.GetComponent<Animator>();
        // Tapping the novel without the item triggers no animation.
        Assert.Null(bubble.lastTrigger);
        Gm.AddInventoryItem(15);
        Run("press Novel CheckItem");
        Tap(3, -2.8f);
        Assert.Equal("Open", bubble.lastTrigger);
        Run("press UseButton onClick", "wait 40");
        // Using the novel starts reading (activity 6) and uses up item 15.
        Assert.Equal(6, Save._currentActivity);
        Assert.False(Gm.HasInventoryItem(15));
        Assert.True(Gm._activitiesList[6]._activities.activeSelf);
        NoErrors(Output);
    }

    [Fact]
    public void CityAnimalsWalkAndTurnAtBounds()
    {
        Veteran();
        Travel("ToMall");
        var a = Gm.cityAnimals.animals[0];
        Assert.Equal((-221f, -212f), (a.boundsMinX, a.boundsMaxX));
        a.SetDirection(1);
        a._entryTime = 0;
        Steps(30);
        // The animal starts at -220.5 and walks speed units a second, so after 30 frames, half a
        // second at 60 fps, it has moved speed / 2.
        Assert.Equal(-220.5f + a.speed / 2, a.transform.position.x, 2);
        a.transform.position = new Vector3(-212, -3.5f, 0);
        Steps(60);
        // Past the right bound it ends half a unit inside at -212.5, with direction 0 and its x
        // scale at 0.5.
        Assert.Equal((0, -212.5f, 0.5f), (a.direction, a.transform.position.x, a.transform.localScale.x));
        NoErrors(Output);
    }

    [Fact]
    public void ArrowsFlyAndStickInTheTarget()
    {
        Veteran();
        Run("press GameManager SetActivity 4", "wait 120");
        var arrows = Resources.FindObjectsOfTypeAll<Arrow>();
        // After 120 frames of activity 4 every arrow is unfired, has physics off and lies beyond x
        // 52.
        Assert.All(arrows, a => Assert.True(!a.fired && !a.rgbd.simulated && a.transform.position.x > 52));
        var at = arrows.Select(a => a.transform.position).ToArray();
        Steps(30);
        // Thirty more frames must not move them.
        Assert.Equal(at, arrows.Select(a => a.transform.position));
    }

    [Fact]
    public void CarrotsAndFishFlyHomeAndVanish()
    {
        Boot();
        Gm.SpawnCarrots(3, new Vector3(15, -3.5f, -1));
        var fish = Object.Instantiate(The<FishingScript>()._fish, new Vector3(24, -3, 0), Quaternion.identity);
        Steps(120);
        // Carrots end at 506, no flying carrot is left, and the fish has gone.
        Assert.Equal(506, Save.carrots);
        Assert.Equal(0, Gm._carrotpos.transform.childCount);
        // Unity's == treats a destroyed object as null, which Assert.Null would not.
        Assert.True(fish == null);
    }

    [Fact]
    public void ScrollingAndHelpGlow()
    {
        Boot();
        var bg = The<ScrollingBG>();
        bg.transform.position = new Vector3(25, 4, 0);
        Steps(1);
        // The background drifts 0.005 per frame, and moving it to 25 must reposition its first
        // child to -40.
        Assert.Equal(25.005f, bg.transform.position.x, 4);
        Assert.Equal(-40, bg.childObjects[0].localPosition.x);
        var raw = The<ScrollingRawImage>();
        // The raw image scrolls its UV x at 0.1 per second.
        Assert.Equal(Time.time * 0.1f, raw.uvRect.x, 4);
        var hb = Gm.helpButton;
        Steps(42);
        Assert.Equal(0.75f, hb.glow.color.a, 2);
        Steps(30);
        // While glowing, the help glow holds at alpha 0.75.
        Assert.Equal(0.75f, hb.glow.color.a, 2);
        hb.glowing = false;
        Steps(30);
        // Once glowing stops, the glow fades below 0.1 within 30 frames.
        Assert.InRange(hb.glow.color.a, 0, 0.1f);
    }

    [Fact]
    public void PopupsRiseCloseAndHintHidesInTown()
    {
        Veteran();
        Run("press Gambling Gamble");
        var up = Resources.FindObjectsOfTypeAll<lerpUp>().Single(l => l.name.EndsWith("(Clone)"));
        float y = up.transform.position.y;
        Steps(10);
        // The gamble popup clone rises 0.01 per frame.
        Assert.Equal(y + 0.1f, up.transform.position.y, 3);
        Gm._dailyRewardPopUp.SetActive(true);
        Run("press CloseDaily onClick");
        Assert.False(Gm._dailyRewardPopUp.activeSelf);
        var hint = The<SetInactiveOnFocus>().gameObject;
        Assert.True(hint.activeSelf);
        Travel("ToTown");
        // The hint hides once Tsuki is in town.
        Assert.False(hint.activeSelf);
    }
}
