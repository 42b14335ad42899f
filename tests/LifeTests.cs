/*
 * Drives the game's life loop through the GameTest harness. Boot and Veteran load a fresh or an
 * edited save, At, Ago and Steps move game time and frames, and Run, TapWorld and The work the UI
 * and find scene objects. Each test checks what ends up in the save (Save), in the live
 * GameManager (Gm) and in the UI (Ui). Activities, travel, the carrot farm, fertiliser, mail,
 * daily prizes and the inventory are all reached through public GameManager calls or simulated
 * input, so a test fails when any link in that chain moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using C = GameManager.Cycle;
using L = GameManager.Location;

public class LifeTests : GameTest
{
    /// <summary>
    /// Counts children of the carrot-position transform, which is where flying carrots sit until
    /// they land. It drops back to 0 once they arrive, and harvests make 25 + 10 × carrot size of
    /// them: 35 at size 1, 75 at size 5.
    /// </summary>
    static int Flying => Gm._carrotpos.transform.childCount;

    /// <summary>
    /// Measured from the game clock rather than the wall clock, so start times made with it line up
    /// with Gm.CurrentTime even under simulated time. Ago(0.5) is thirty minutes before the game's
    /// now.
    /// </summary>
    static DateTime Ago(double hours) => Gm.CurrentTime.AddHours(-hours);

    /// <summary>
    /// The activities the random picker may choose in the village by day. The random-pick tests
    /// check membership because the exact pick varies.
    /// </summary>
    static readonly int[] VillageDay = { 1, 2, 3, 21 };

    [Fact]
    public void LoadBringsTheSaveBack()
    {
        // Veteran applies this edit to the save before loading it, so every assertion below checks
        // that a value survives into Save and into the scene or UI built from it.
        Veteran(s =>
        {
            s.carrots = 1234;
            s.inventoryItems.AddRange(new[] { Item(1), Item(2, 3), Item(6) });
            // Set on the live character rather than on the save, yet 4 is still expected after the
            // load.
            Gm._Characters[1].friendShiplevel = 4;
            (s.gachaCollected, s.fishVirginity) = (new List<int> { 2 }, new List<int> { 17 });
            // Appended after the shop a new game already saves, which is why the check reads
            // shopSaveStates[1].
            s.shopSaveStates.Add(new ShopUIPage.ShopSave { shopName = "City Shop", shopItems = new[] { 8, 9, 0 }, lastRolled = Gm.CurrentTime });
            (s._volumn, s._sfx, s._notification, s.language) = (0.2f, 0.3f, false, LocalisationHelper.Language.Japanese);
        });
        Assert.Equal((1234, "1234"), (Save.carrots, Ui._currency.text));
        // Item(id, qty) defaults to quantity 1, and names are resolved from the item ids on load.
        Assert.Equal(new[] { ("Straw Hat", 1), ("Flower Pot", 3), ("Bookshelf", 1) }, Save.inventoryItems.Select(i => (i.name, i.quantity)));
        // Owning item 6 must switch on its visible object in the world.
        Assert.True(Gm._items[6].visibleItem.activeSelf);
        Assert.Equal(4, Gm._Characters[1].friendShiplevel);
        Assert.True(Ui.gachaManager.gachaItems[2].collected);
        Assert.Equal(new[] { 17 }, Save.fishVirginity);
        Assert.Equal(new[] { 8, 9, 0 }, Save.shopSaveStates[1].shopItems);
        // tutorialProgress is not edited here, yet a veteran save is expected to load with 5, the
        // value the tutorial walk ends on.
        Assert.Equal((0.2f, 0.3f, false, 5), (Save._volumn, Save._sfx, Save._notification, Save.tutorialProgress));
        Assert.Equal(LocalisationHelper.Language.Japanese, LocalisationHelper.instance.language);
        NoErrors(Output);
    }

    [Fact]
    public void OldSavesMigrate()
    {
        // Boots once, then rewrites the save into older shapes (an int-array inventory, parallel
        // diary lists, tutorial at 0), saves, and boots again so the load has to convert them.
        Boot();
        (Save.tutorialProgress, Save.inventory, Save.inventoryItems) = (0, new[] { 0, 2, 2, 5, 7 }, null);
        for (int i = 0; i < 4; i++) Gm._Characters[i].friendShiplevel = new[] { 2, 3, 1, 0 }[i];
        // The save still holds four friendship levels while the scene now lists three characters,
        // and all four must be restored after the reboot.
        Gm._Characters = Gm._Characters[..3]; // a version with one character fewer
        (Save.diarySaves, Save._diaryNum, Save._diaryDate) = (null, new List<int> { 3 }, new List<string> { "05/02/2020" });
        Gm.SaveGame();
        Boot();
        Assert.Equal(new[] { ("Flower Pot", 2), ("Teapot", 1), ("Kite", 1) }, Save.inventoryItems.Select(i => (i.name, i.quantity)));
        Assert.Equal(new[] { 2, 3, 1, 0 }, Gm._Characters.Select(c => c.friendShiplevel));
        Assert.Equal(5, Save.tutorialProgress);
        var d = Save.diarySaves[0];
        Assert.Equal((3, new DateTime(2020, 2, 5), true), (d.diaryNumber, d.dateAchieved, d.triggered));
        // An entry that records only activity 21 must come back as diary 2, the same entry that
        // travelling to town writes.
        Save.diarySaves = new List<DiaryPage.DiarySave> { new() { activityNumber = 21, dateAchieved = Gm.CurrentTime } };
        Gm.SaveGame();
        Boot();
        Assert.Equal(2, Save.diarySaves[0].diaryNumber);
    }

    [Fact]
    public void TravelRunsTheActivityAfterTheBlackout()
    {
        Veteran();
        // Travel runs the named GameManager button and waits out the blackout, after which only
        // the town activity object may be active.
        Travel("ToTown");
        // The ?. skips list entries without an activity object, so they don't count as active.
        Assert.Equal(new[] { "21 Town" }, Gm._activitiesList.Where(a => a._activities?.activeSelf == true).Select(a => a._activities.name));
        Assert.Equal((21, false), (Save._currentActivity, Ui.blackOut));
        Assert.Contains(Save.diarySaves, d => d.diaryNumber == 2);
        // Town places the camera at x -20, checked to two decimals.
        Assert.Equal(-20, Camera.main.transform.position.x, 2);
        Assert.Equal("Town", Ui.diaryManager.newEntryName.text);
        NoErrors(Output);
    }

    [Fact]
    public void TravelButtonsPickByCycleAndCarrots()
    {
        Veteran();
        // Each row sets the cycle and the carrot count, then presses a travel button. The hotel
        // rows straddle 1000 carrots, so 999 and 1000 must choose different activities by both day
        // and night.
        foreach (var (c, carrots, button, act) in new[]
        {
            (C.Night, 0, "ToHome", 0), (C.Day, 0, "ToHome", 1), (C.Night, 0, "ToTown", 23), (C.Day, 0, "ToTown", 21), (C.Day, 0, "ToCity", 123),
            (C.Night, 0, "ToMall", 131), (C.Night, 999, "ToHotel", 100), (C.Night, 1000, "ToHotel", 106), (C.Day, 999, "ToHotel", 101),
            (C.Day, 1000, "ToHotel", 108), (C.Day, 0, "ToTrain", 97),
        })
        {
            (Gm._cycle, Save.carrots) = (c, carrots);
            // GetMethod with no binding flags finds public methods only, and Invoke with null
            // arguments needs each button to be parameterless.
            typeof(GameManager).GetMethod(button).Invoke(Gm, null);
            Assert.Equal(act, Save._currentActivity);
        }
    }

    [Fact]
    public void ActivityEndsIntoTheNextOrARandomEligibleOne()
    {
        // RunChecks ends an activity once it has lasted 30 minutes. After 29 minutes the current
        // activity stays 37, while at 30 minutes the queued 2 takes over and _NextActivity resets
        // to 0.
        Veteran();
        (Save._NextActivity, Save._activityStartTime) = (2, Ago(29 / 60.0));
        Gm.RunChecks();
        Assert.Equal(37, Save._currentActivity);
        Save._activityStartTime = Ago(0.5);
        Gm.RunChecks();
        Assert.Equal((2, 0), (Save._currentActivity, Save._NextActivity));
        // With nothing queued, each hour-old activity ends in a random village pick, and the one
        // it replaced must be recorded in prevActivity.
        for (int i = 0; i < 20; i++)
        {
            int before = Save._currentActivity;
            Save._activityStartTime = Ago(1);
            Gm.RunChecks();
            Assert.Contains(Save._currentActivity, VillageDay);
            Assert.Equal(before, Gm.prevActivity);
        }
        // NextActivity(-1) lands on activity 0.
        Gm.NextActivity(-1);
        Assert.Equal(0, Save._currentActivity);
    }

    [Fact]
    public void CheckRequirementGates()
    {
        Veteran();
        // Activity 8 needs item 12, so it fails until that item is in the inventory.
        var a = Gm._activitiesList[8];
        Assert.False(Gm.CheckRequirement(a));
        Save.inventoryItems.Add(Item(12));
        Assert.True(Gm.CheckRequirement(a));
        // Breaks one condition, checks that it fails, then restores it and checks that it passes
        // again, so each gate is tested alone from the same passing state.
        void No(Action edit, Action undo)
        {
            edit();
            Assert.False(Gm.CheckRequirement(a));
            undo();
            Assert.True(Gm.CheckRequirement(a));
        }
        No(() => a.mainLocation = L.City, () => a.mainLocation = L.MushroomVillage);
        // The veteran has 500 carrots: a requirement of 500 passes and 501 fails, while a maximum
        // of 501 passes and 500 fails, so carrots must stay strictly below the maximum.
        No(() => a.requiredCarrots = 501, () => a.requiredCarrots = 500);
        No(() => a.maximumCarrots = 500, () => a.maximumCarrots = 501);
        // A 19–7 window fails at the test's hour, and moving its start to 9 makes it pass. A start
        // later than the end wraps past midnight.
        No(() => a.timings = new[] { new CubicleSleepTime.Timing { StartHour = 19, EndHour = 7 } }, () => a.timings[0].StartHour = 9);
        // The friendship need is matched by name, and raising character index 1 to level 2
        // satisfies it.
        No(() => a._friendships = new[] { new GameManager.ActivitiesList.Friendships { name = "Yori", friendship = 2 } }, () => Gm._Characters[1].friendShiplevel = 2);
        a._activities = null;
        Assert.False(Gm.CheckRequirement(a));
    }

    [Fact]
    public void TripToTheCityAndBack()
    {
        Veteran();
        // Ages the current activity by a day, runs the end-of-activity check and gives the
        // blackout 40 frames to finish.
        void Over() { Save._activityStartTime = Ago(24); Gm.RunChecks(); Steps(40); }
        Gm.SetActivity(98);
        Steps(40);
        // Activity 98 moves to the city, queues 99 and rolls a travel time. The next assertion
        // bounds that time, and it is later fed to Ago, which takes hours.
        Assert.Equal((L.City, 99), (Save._location, Save._NextActivity));
        Assert.InRange(Save._travelTime, 54, 71);
        // Notification 69 is scheduled with one of two mail titles.
        Assert.Contains(LocalNotification.Scheduled[69].title, new[] { "Carrot mail!", "You've got mail!" });
        Over();
        Assert.Equal(99, Save._currentActivity);
        Over();
        // The city keeps picking city activities until the travel start is backdated by the full
        // travel time.
        Assert.Equal(L.City, Gm.GetCurrentActivity().mainLocation);
        Save._travelStartTime = Ago(Save._travelTime);
        Over();
        // Only once travel has run out does the return trip start, running 198 and then 199 before
        // Tsuki is back in the village on a day activity.
        Assert.Equal((198, 199), (Save._currentActivity, Save._NextActivity));
        Over();
        Assert.Equal(199, Save._currentActivity);
        Over();
        Assert.Equal(L.MushroomVillage, Save._location);
        Assert.Contains(Save._currentActivity, VillageDay);
        NoErrors(Output);
    }

    [Fact]
    public void NextHourMovesSimulatedTime()
    {
        Veteran();
        // Game time starts at the wall clock here, so the ±0.1-minute ranges absorb real time
        // passing.
        DateTime now = DateTime.Now;
        (Save._NextActivity, Save._activityStartTime) = (21, now.AddMinutes(-1));
        // Each NextHour moves game time 30 minutes. The activity started one minute earlier is
        // then 31 minutes old, so it ends into the queued 21.
        Gm.NextHour();
        Assert.InRange(Gm.CurrentTime, now.AddMinutes(29.9), now.AddMinutes(30.1));
        Assert.Equal(21, Save._currentActivity);
        Gm.NextHour();
        Assert.InRange(Gm.CurrentTime, now.AddMinutes(59.9), now.AddMinutes(60.1));
    }

    [Fact]
    public void TutorialIsWalkedWithTapsAndButtons()
    {
        Boot(frames: 120);
        var dm = Ui.dialogueManager;
        // "tap 100 1000" advances a dialogue line and "wait n" runs n frames. The waits cover
        // travel blackouts and panel animations.
        Run("tap 100 1000", "tap 100 1000", "wait 130");
        Assert.Equal((32, "This is my house. Your carrot looks ready: tap it to harvest it!"), (Save._currentActivity, dm.text.text));
        Run("tap 100 1000", "wait 2");
        TapWorld(Gm.farm.carrotColl.transform.position);
        Assert.Equal("What a carrot! Now go and see Yori in town.", dm.text.text);
        // The tutorial harvest restarts the carrot about 115 minutes in the past. With the
        // 120-minute growth seen in CarrotStages, the next carrot is ready about five minutes
        // later.
        Assert.InRange((Gm.CurrentTime - Save._CarrotStartTime).TotalMinutes, 115, 116);
        Run("tap 100 1000", "wait 100");
        Assert.Equal((21, 1, "Hello Tsuki! I am Yori, I run the village shop."), (Save._currentActivity, Save.tutorialProgress, dm.text.text));
        Run("tap 100 1000", "tap 100 1000", "wait 2", "press YoriStall onClick", "wait 70", "press BackButton onClick");
        Assert.Equal((2, "Everything here costs carrots. Tap an item to see it.", true), (Save.tutorialProgress, dm.text.text, The<ShopUIPage>("Yori's Shop").Visible));
        Run("tap 100 1000", "wait 2", "press BackButton onClick", "wait 70");
        Assert.Equal((5, "Come back any time, the stall changes every four hours!"), (Save.tutorialProgress, dm.text.text));
        // The diary button is ignored while this dialogue line is showing and only opens after one
        // more tap.
        Run("tap 100 1000", "wait 2", "press DiaryButton onClick");
        Assert.False(Ui.diaryManager.Visible);
        Run("tap 100 1000", "press DiaryButton onClick");
        Assert.True(Ui.diaryManager.Visible);
        // Rebooting shows that both the tutorial progress and the town activity were saved.
        Boot();
        Assert.Equal((5, 21), (Save.tutorialProgress, Save._currentActivity));
        NoErrors(Output);
    }

    [Theory]
    [InlineData(6 + 59 / 60.0, false)]
    [InlineData(7, true)]
    [InlineData(18 + 59 / 60.0, true)]
    [InlineData(19, false)]
    public void DayAndNightByHour(double hour, bool day)
    {
        // Hours run from 6:59 to 19:00, so day is 7 ≤ hour < 19.
        At(hour);
        Boot();
        Assert.Equal(day ? C.Day : C.Night, Gm._cycle);
        Assert.Equal(day ? "SkyDay" : "SkyNight", Gm.sky[1].sprite.name);
        Assert.Equal(day ? "PurpleSkyDay" : "PurpleSkyNight", Gm.PurpleSky[0].sprite.name);
        // The lake uses the purple day sky but the plain night sky.
        Assert.Equal(day ? "PurpleSkyDay" : "SkyNight", Gm._lakeSkyRenderer.sprite.name);
        Assert.Equal(day ? -21.871f : -22.19f, Gm.FoxShopDoor.transform.position.x, 3);
        // Three lights are off by day and three are on by night.
        Assert.Equal(3, Gm._lights.Count(l => l.activeSelf != day));
        Assert.Equal(day, Gm._dayObject.activeSelf);
        NoErrors(Output);
    }

    [Fact]
    public void FertiliseAndHarvestTheCarrot()
    {
        // One fertiliser in the bag, and a carrot started three hours ago, so it is already grown.
        Veteran(s => (s.fertiliser, s._CarrotStartTime, s._currentActivity) = (1, Ago(3), 2));
        TapWorld(Gm.fertiliserSystem.bag.transform.position);
        // Tapping the bag uses the fertiliser at once: the count falls to 0, size becomes 1 and
        // the bag hides.
        Assert.Equal((0, 1, 1, false), (Save.fertiliser, Save.carrotFertilised, Gm.farm.carrotSize, Gm.fertiliserSystem.bag.activeSelf));
        TapWorld(Gm.farm.carrotColl.transform.position);
        Assert.Equal(35, Flying);
        Steps(120);
        // 35 flying carrots raise the count from 500 to 570, each adding 2 when it lands. The
        // currency text follows the count.
        Assert.Equal((0, 570, "570"), (Flying, Save.carrots, Ui._currency.text));
        Assert.False(Gm.farm.bigCarrot.enabled || Gm.farm.carrotColl.enabled);
        // Harvesting resets both the fertiliser count and the carrot size.
        Assert.Equal((0, 0), (Save.carrotFertilised, Gm.farm.carrotSize));
        NoErrors(Output);
    }

    [Theory]
    [InlineData(3, 0, -1, "1h 56m")]
    [InlineData(20, 0, 0, "1h 39m")]
    [InlineData(20, 5, 1, "1h 39m")]
    [InlineData(45, 0, 1, "1h 14m")]
    [InlineData(45, 5, 2, "1h 14m")]
    [InlineData(90.5, 0, 2, "29m 30s")]
    [InlineData(90.5, 5, 3, "29m 30s")]
    [InlineData(119.5, 3, 2, "30s")]
    [InlineData(125, 3, 3, "Ready!")]
    [InlineData(125, 5, 4, "Ready!")]
    public void CarrotStages(double minutes, int size, int sprite, string timer)
    {
        Boot();
        // Pins game time at 10:00 today by writing the private _currentTime through reflection, so
        // Ago measures from a fixed moment. Renaming that field breaks this test.
        Gm.simulatedTime = true;
        typeof(GameManager).GetField("_currentTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Gm, DateTime.Today.AddHours(10));
        (Save._CarrotStartTime, Save.carrotFertilised) = (Ago(minutes / 60), size);
        // Without this UpdateCarrot call the carrot isn't redrawn for the new start time before
        // the frame step.
        Gm.farm.UpdateCarrot();
        Steps(1);
        var f = Gm.farm;
        // Sprite -1 means no carrot is drawn yet; it shows from 20 minutes. Stages then move at
        // 45, 90 and 120 minutes, and a full fertiliser (5) shifts the stage up one while 3 does
        // not: 45 minutes gives 1 unfertilised and 2 at size 5.
        Assert.Equal(sprite >= 0, f.bigCarrot.enabled);
        if (sprite >= 0) Assert.Equal(f.carrotSprites[sprite], f.bigCarrot.sprite);
        // The carrot can only be tapped from 120 minutes. The timer counts down to that point and
        // drops seconds while hours remain: 29.5 minutes left shows "29m 30s".
        Assert.Equal((minutes >= 120, timer), (f.carrotColl.enabled, f.carrotTimer.TextComponent.text));
        // Stars take starColor one per fertiliser level, and the star group shows only when the
        // size is above 0.
        Assert.Equal((size, size > 0 ? 1 : 0), (f.stars.Count(s => s.color.Equals(f.starColor)), f.starsGroup.alpha));
        // The carrot scales by 1 + size / 10, so size 5 draws it at 1.5.
        Assert.Equal(1 + size / 10f, f.bigCarrot.transform.localScale.x, 3);
    }

    [Fact]
    public void CarrotMailComesInTheCityAndIsUsedUp()
    {
        Veteran();
        // Carrot mail (item 32) is absent in the village, and a frame in the city brings exactly
        // one.
        Assert.False(Gm.HasInventoryItem(32) || Ui.mailBtn.gameObject.activeSelf);
        Save._location = L.City;
        Steps(1);
        for (int i = 1; i <= 2; i++)
        {
            Assert.Equal("Carrot Mail", Assert.Single(Save.inventoryItems).name);
            Menu();
            // Using the mail harvests at once: 25 flying carrots, the carrot restarted now, the
            // carrot and the mail button disabled, the item used up, and notification 70
            // scheduled.
            Run("press MailButton onClick");
            Assert.Equal(25, Flying);
            Assert.InRange((Gm.CurrentTime - Save._CarrotStartTime).TotalSeconds, 0, 1);
            Assert.False(Gm.farm.carrotColl.enabled || Ui.mailBtn.gameObject.activeSelf);
            Assert.Empty(Save.inventoryItems);
            Assert.Equal("Mail waiting", LocalNotification.Scheduled[70].title);
            Steps(120);
            // Moving the clock three hours on (to 13:00, then 16:00) must bring a fresh mail for
            // the next pass.
            At(10 + 3 * i);
            Steps(1);
        }
    }

    [Fact]
    public void ATicketBoughtAtTheStationTakesTsukiToTheCity()
    {
        Veteran();
        Menu();
        Run("press TrainButton onClick", "wait 40", "press StationStall onClick");
        // The station stall can list items in any slot, so the ticket (item 13) is located by item
        // number.
        int slot = Array.FindIndex(The<ShopUIPage>("Station Shop").stallItems, s => s.itemNumber == 13);
        Run($"press Stall{slot} onClick", "press Buy onClick", "press BackButton onClick", "wait 2");
        // Carrots fall from 500 to 470, so the ticket costs 30.
        Assert.Equal((470, "Train Ticket"), (Save.carrots, Save.inventoryItems.Single().name));
        Menu();
        Run("press TrainButton onClick", "wait 40");
        // World point of the ticket spot at the station; tapping it offers the held ticket for
        // use.
        TapWorld(new Vector3(-47, -2.8f, 0));
        Run("press UseButton onClick", "wait 40");
        // Using the ticket starts the city trip (98, then 99) and uses the ticket up.
        Assert.Equal((98, L.City, 99, false), (Save._currentActivity, Save._location, Save._NextActivity, Gm.HasInventoryItem(13)));
        At(11.1);
        // Pausing and resuming after the clock moves makes the game catch up and move on to 99.
        Run("pause", "resume", "wait 40");
        Assert.Equal(99, Save._currentActivity);
        NoErrors(Output);
    }

    [Fact]
    public void FertiliserCapsAtFiveAndAGiantCarrotIsADiaryEntry()
    {
        Veteran();
        (Save.fertiliser, Save.carrotFertilised, Save._CarrotStartTime) = (3, 4, Ago(3));
        Gm.fertiliserSystem.UseFertiliser();
        Gm.fertiliserSystem.UseFertiliser();
        Assert.Equal((1, 5, 5), (Save.fertiliser, Save.carrotFertilised, Gm.farm.carrotSize));
        Gm.CollectCarrot();
        // A size-5 harvest sends 75 flying carrots and writes diary entry 51.
        Assert.Equal(75, Flying);
        Assert.Contains(Save.diarySaves, d => d.diaryNumber == 51);
        Assert.Equal("A giant carrot!", Ui.diaryManager.newEntryName.text);
    }

    [Fact]
    public void DailyRewardCollects()
    {
        // Game started two days ago, with three prizes taken.
        Veteran(s => (s._GameStartTime, s._dailyPrizeNum) = (Ago(48), 3));
        Assert.True(Gm._dailyRewardPopUp.activeSelf);
        // The first three prizes show as collected, and only the fourth button can be pressed.
        Assert.Equal(new[] { true, true, true, false }, Gm._rewardCollected.Take(4).Select(g => g.activeSelf));
        Assert.Equal(new[] { "Reward4" }, Gm._rewardbtn.Where(b => b.enabled).Select(b => b.name));
        // Pressing a later prize does nothing.
        Run("press Reward5 onClick");
        Assert.Equal(0, Flying);
        Run("press Reward4 onClick");
        // Prize 4 sends 40 flying carrots, advances the counter and schedules notification 777.
        // After landing, carrots reach 580.
        Assert.Equal((40, 4, true), (Flying, Save._dailyPrizeNum, LocalNotification.Scheduled.ContainsKey(777)));
        Steps(120);
        Assert.Equal(580, Save.carrots);
        Save._dailyPrizeNum = 9;
        // At counter 9 the collect sends 100 flying carrots and wraps the counter to 0.
        Gm.DailyPopUpCollect();
        Assert.Equal((100, 0), (Flying, Save._dailyPrizeNum));
        NoErrors(Output);
    }

    [Theory]
    [InlineData(false, 10, 2, "help")]
    [InlineData(true, 7, 2, "popup")]
    [InlineData(true, 7.99, 1, "diary")]
    [InlineData(true, 8, 1, "popup")]
    [InlineData(true, 23, 0, "diary")]
    public void DailyPrizeByDay(bool helpSeen, double hour, int daysAgo, string shows)
    {
        At(hour);
        Boot();
        (Save.helpViewed, Save._GameStartTime) = (helpSeen, Gm.CurrentTime.Date.AddDays(-daysAgo).AddMinutes(30));
        // Unless help has been seen, the help page wins. Otherwise the rows straddle 8:00: one day
        // back shows the diary at 7:59 and the popup from 8:00, two days back already shows the
        // popup at 7:00, and the same day shows the diary.
        Gm.DailyPrize();
        Assert.Equal(shows == "help", Ui.helpPage.visible);
        Assert.Equal(shows == "popup", Gm._dailyRewardPopUp.activeSelf);
        Assert.Equal(shows == "diary", Ui.diaryManager.newEntryPopup.activeSelf);
    }

    [Fact]
    public void InventoryPagesAndItemPopup()
    {
        // Eleven items (ids 16–26), with item 17 held three times.
        Veteran(s => s.inventoryItems.AddRange(Enumerable.Range(16, 11).Select(i => Item(i, i == 17 ? 3 : 1))));
        var bag = Ui.itemsMenu;
        var pop = Ui.itemPopup;
        Menu();
        Run("press ItemsButton onClick", "wait 30");
        // The bag lays out pages of 12 slots, so 11 items fill slots 0–10 and leave slot 11 empty.
        Assert.Equal((true, 12), (bag.itemsMenu.gameObject.activeSelf, bag.slots.Count));
        // A quantity badge shows only above 1.
        Assert.Equal((false, true, "3"), (bag.slots[0].quantityDisplay.activeSelf, bag.slots[1].quantityDisplay.activeSelf, bag.slots[1].quantity.text));
        Assert.Equal((true, false), (bag.slots[10].item.enabled, bag.slots[11].item.enabled));
        Gm.AddInventoryItem(1);
        Gm.AddInventoryItem(2);
        // Closing and reopening the bag rebuilds it: 13 items need a second page, which gives 24
        // slots.
        Run("press ItemsButton onClick", "press ItemsButton onClick");
        Assert.Equal((24, true, false), (bag.slots.Count, bag.slots[12].item.enabled, bag.slots[13].item.enabled));
        bag.slots[1].GetComponent<Button>().onClick.Invoke();
        Steps(1);
        // Outside a shop, the popup shows the item but has no sell button and no price.
        Assert.Equal((true, "Carp", false, false), (pop.visible, pop.itemName.text, pop.sellButton.activeSelf, pop.priceBox.gameObject.activeSelf));
        Run("press ClosePopup onClick", "press \"Yori's Shop\" Open");
        Assert.Equal(24, Gm.inventory.inventorySlot.Count);
        Gm.inventory.inventorySlot[1].GetComponent<Button>().onClick.Invoke();
        Steps(1);
        // Inside a shop the same item gains selling, a quantity control and its price.
        Assert.Equal((true, true, "15"), (pop.sellButton.activeSelf, pop.quantityUI.activeSelf, pop.price.text));
        Run("press ClosePopup onClick", "wait 2");
        Gm.inventory.inventorySlot[13].GetComponent<Button>().onClick.Invoke();
        Steps(1);
        // An empty slot opens no popup.
        Assert.False(pop.visible);
        NoErrors(Output);
    }
}
