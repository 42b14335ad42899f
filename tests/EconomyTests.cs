/*
 * Drives the shop, gacha, fishing, card game, notifications, options and audio end to end. Each
 * test sets up a save through the GameTest base and feeds scripted commands to Run: presses, taps,
 * waits, quit and resume. It then checks the save, scene objects, scheduled notifications and the
 * logged output. Randomness is pinned with Seed, so the code under test must make its draws in the
 * same order as the predicate does. The carrot figures agree with a veteran save that starts at
 * 500: 380 after a 120-carrot hat, 400 after a 100-carrot roll, and 545 after a 45-carrot sale.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;
using Loc = GameManager.Location;

public class EconomyTests : GameTest
{
    /// <summary>
    /// Gp and N read live state on each use, and Yori finds the shop page object by that name.
    /// </summary>
    static GachaponManager Gp => Ui.gachaManager;
    static System.Collections.Generic.Dictionary<int, LocalNotification.Entry> N => LocalNotification.Scheduled;
    static ShopUIPage Yori => The<ShopUIPage>("Yori's Shop");
    /// <summary>
    /// Command strings for Run. W presses the Capsule button, which the gacha tests use as the tap
    /// that advances a rolled capsule.
    /// </summary>
    const string Open = "press \"Yori's Shop\" Open", W = "press Capsule onClick";

    /// <summary>
    /// Tries seeds 0, 1, 2 and so on until the predicate holds on freshly seeded draws, then
    /// reseeds with that seed so the next calls replay those same draws; a predicate that never
    /// holds loops forever. Example: with Range(0, 2) == 1 twice, the next two Range(0, 2) draws
    /// both give 1.
    /// </summary>
    static void Seed(Func<bool> ok)
    {
        for (int s = 0; ; s++) { Random.InitState(s); if (ok()) { Random.InitState(s); return; } }
    }

    /// <summary>
    /// Returns the last logged line of a track starting; Last throws if no track has played.
    /// </summary>
    string Track() => Output.Split('\n').Last(l => l.Contains("[Audio] AudioManager plays"));

    /// <summary>
    /// A hand turned clockwise by deg has the z of Euler(0, 0, -deg), and only that component is
    /// compared, to three decimals. Example: 10.5 h gives 10.5 / 12 * 360 = 315 degrees.
    /// </summary>
    static void Hand(double deg, UnityEngine.UI.Image hand) => Assert.Equal(Quaternion.Euler(0, 0, -(float)deg).z, hand.transform.localRotation.z, 3);

    /// <summary>
    /// Lists the album as indexes into gachaPrefabs: the children of each shelf of page 0, taken
    /// shelf by shelf; a child with no matching prefab gives -1.
    /// </summary>
    static int[] Album() => Gp.pages[0].shelves.SelectMany(s => s.Cast<Transform>()).Select(t => Array.IndexOf(Gp.gachaPrefabs, t.GetComponent<GachaPrefab>())).ToArray();

    [Fact]
    public void ShopSellsAStallItemForCarrots()
    {
        Veteran();
        Travel("ToTown");
        Run("press YoriStall onClick", "press Stall0 onClick", "press Buy onClick", "wait 2");
        // 500 - 120 = 380, where 120 is the hat's price as the broke-message test finds it.
        Assert.Equal((380, "Straw Hat"), (Save.carrots, Save.inventoryItems.Single().name));
        Assert.False(Yori.stallItems[0].itemButton.interactable || !Yori.stallItems[0].soldIcon.activeSelf);
        NoErrors(Output);
    }

    [Fact]
    public void StallKeepsItsStockUnderFourHoursShowsSoldAndTheNextRoll()
    {
        // The clock is 10:30 and the stock was rolled at 06:31, so it is 3 h 59 min old and is
        // kept; item 3 is already owned, so slot 1 shows as sold.
        At(10.5);
        var rolled = DateTime.Today.AddHours(6.5).AddMinutes(1);
        Veteran(s =>
        {
            s.inventoryItems = new() { Item(3) };
            s.shopSaveStates[0] = new ShopUIPage.ShopSave { shopName = "Yori's Shop", shopItems = new[] { 2, 3, 4 }, lastRolled = rolled };
        });
        Run(Open, "wait 2");
        var slots = Yori.stallItems;
        Assert.Equal(new[] { 2, 3, 4 }, slots.Select(x => x.itemNumber));
        Assert.True(slots[0].itemButton.interactable && !slots[0].soldIcon.activeSelf);
        Assert.False(slots[1].itemButton.interactable || !slots[1].soldIcon.activeSelf);
        var clock = Yori.GetComponentInChildren<ShopClock>();
        // The shop hand points at the next roll, 06:31 + 4 h = 10:31, that is (10.5 + 1/60) / 12 *
        // 360, about 315.5 degrees.
        Hand((6.5 + 4 + 1 / 60.0) / 12 * 360, clock.shopHand);
        Hand(10.5 / 12 * 360, clock.hourHand);
        Run("press \"Yori's Shop\" Close", "press \"City Shop\" Open");
        // Opening another shop leaves Yori's roll time untouched, while City Shop gets its own
        // stock from items 8 to 11.
        Assert.Equal(rolled, Save.shopSaveStates[0].lastRolled);
        Assert.All(Save.shopSaveStates.Single(x => x.shopName == "City Shop").shopItems, i => Assert.InRange(i, 8, 11));
    }

    [Fact]
    public void RerollStocksUnownedLocalItemsAndEmptiesTheRest()
    {
        Veteran(s => s.inventoryItems = new[] { 1, 2, 3, 4, 5, 15 }.Select(i => Item(i)).ToList());
        Run(Open, "press \"Yori's Shop\" Close");
        At(14.1);
        Run(Open, "wait 3", "press Stall2 onClick");
        Assert.False(Yori.stallItems[2].itemButton.interactable || Ui.itemPopup.visible);
        // The later clock makes the second opening reroll; with items 1 to 5 and 15 owned, the
        // expected stock is 6, 7 and the empty entry 0, whose slot cannot be clicked.
        Assert.Equal(new[] { 0, 6, 7 }, Save.shopSaveStates.Single().shopItems.OrderBy(i => i));
        Run("quit");
        Boot();
        Run(Open, "wait 3");
        // After quit and Boot the same stock reloads in its saved order, and the empty third slot
        // stays unloaded.
        Assert.Equal(Save.shopSaveStates.Single().shopItems, Yori.stallItems.Select(x => x.itemNumber));
        Assert.False(Yori.stallItems[2].loaded || Yori.stallItems[2].itemButton.interactable);
    }

    [Fact]
    public void BuyingNeedsTheWholePriceElseShowsTheBrokeMessage()
    {
        // 119 is one short of the 120 price, so nothing is bought and the broke message shows; at
        // exactly 120 the purchase goes through and the popup closes.
        Veteran(s => s.carrots = 119);
        Run(Open, "press Stall0 onClick", "press Buy onClick");
        var pop = Ui.itemPopup;
        Assert.True(pop._youBrokeBoy.activeSelf && pop.visible);
        Assert.Equal((119, 0), (Save.carrots, Save.inventoryItems.Count));
        Save.carrots = 120;
        Run("press Buy onClick");
        Assert.False(pop._youBrokeBoy.activeSelf || pop.visible);
        Assert.Equal((0, "Straw Hat"), (Save.carrots, Save.inventoryItems.Single().name));
    }

    [Fact]
    public void SellPaysHalfPriceRoundedDownTimesQuantityNotForStallItems()
    {
        Veteran(s => s.inventoryItems = new() { Item(1), Item(17, 3) });
        Gm._items[17].price = 31;
        var pop = Ui.itemPopup;
        Run("press ShopPopup OpenSell 0");
        // Item 1 is the stall's Straw Hat, so its sell view has no button or price; item 17 is
        // priced 31, which gives 31 / 2 = 15 each.
        Assert.False(pop.sellButton.activeSelf || pop.priceBox.gameObject.activeSelf);
        Run("press ClosePopup onClick", "press ShopPopup OpenSell 1");
        Assert.Equal("15", pop.price.text);
        Run("press More onClick", "press More onClick", "press More onClick");
        // Three presses from 1 stop at the stack's 3, so the price is 3 * 15 = 45 and the sale
        // leaves 500 + 45 = 545.
        Assert.Equal(("3", "45"), (pop.quantityText.text, pop.price.text));
        Run("press Sell onClick");
        Assert.Equal((545, "Straw Hat"), (Save.carrots, Save.inventoryItems.Single().name));
    }

    [Fact]
    public void GachaRollOpensAVillageToyAndSpawnsIt()
    {
        Veteran();
        The<GachaMachine>().createdBalls.ForEach(b => b.name = "GachaBall");
        Menu();
        Run(W, "press ShareToy onClick", "press GachaButton onClick");
        // Pins a fresh-toy draw (the first draw is not 0 out of 10) followed by village toy 2, the
        // Frog Toy; the roll costs 100, leaving 400.
        Seed(() => Random.Range(0, 10) > 0 && Random.Range(0, 3) == 2);
        Run("press RollButton onClick", W, W, W, "wait 130", W);
        Assert.Equal((400, "Frog Toy", 2), (Save.carrots, Gp.roll.gTitle.text, Save.gachaCollected.Single()));
        // The opened toy's sprite must be the one spawned as a child of the main camera.
        Assert.Same(Gp.gachaItems[2].art, Resources.FindObjectsOfTypeAll<Toy>().Single(t => t.transform.parent == Camera.main.transform).sr.sprite);
        NoErrors(Output);
    }

    [Fact]
    public void RollCostsAHundredAndTakesTheLowestBall()
    {
        Veteran(s => s.carrots = 199);
        var m = The<GachaMachine>();
        var low = m.createdBalls[4];
        low.name = "RareBall";
        // Ball 4, moved to the local origin, is expected to be the one taken, and its RareBall
        // name to load the Golden Rabbit and the rare sprite.
        low.transform.localPosition = Vector3.zero;
        Run("press GachaMachine Roll");
        Assert.Equal((99, 9), (Save.carrots, m.createdBalls.Count));
        Assert.DoesNotContain(low, m.createdBalls);
        Assert.Equal("Golden Rabbit", Gp.roll.loadedGacha.name);
        Assert.Same(Gp.roll.rareBallSprites[0], Gp.roll.ballRenderers[0].sprite);
        // With 99 carrots left, a second roll is refused and nothing changes.
        Run("press GachaMachine Roll");
        Assert.Equal((99, 9), (Save.carrots, m.createdBalls.Count));
    }

    [Fact]
    public void PickFavoursUncollectedLocalToysElseRepeats()
    {
        Veteran(s => s.gachaCollected = new() { 0, 1 });
        // The first three toys are the village ones; 0 and 1 are collected, so a fresh pick must
        // be 2.
        var village = Gp.gachaItems.array.Take(3).ToList();
        for (int s = 0; s < 20; s++)
        {
            Random.InitState(s);
            // Reading the first draw and then reseeding predicts the branch: 0 out of 10 allows
            // any village toy, and anything else gives the uncollected one.
            bool repeat = Random.Range(0, 10) == 0;
            Random.InitState(s);
            var g = Gp.GetGachaItem();
            Assert.True(repeat ? village.Contains(g) : g == village[2]);
        }
        Assert.True(Gp.gachaNotification.activeSelf);
        Gp.gachaNotification.SetActive(false);
        // Once all three are collected every pick is a repeat, and the new-toy notification is not
        // raised again.
        village[2].collected = true;
        for (int s = 0; s < 20; s++)
            Assert.Contains(Gp.GetGachaItem(), village);
        Assert.False(Gp.gachaNotification.activeSelf);
    }

    [Fact]
    public void OpenCollectsSortsFirstAndCelebratesOnceAfterASecond()
    {
        Veteran();
        var roll = Gp.roll;
        var rabbit = Gp.gachaItems[3];
        roll.LoadGachaItem(rabbit);
        // Two taps do not open the capsule. The third does, and 54 waits later toy 3 is collected
        // and its prefab sorted to the first shelf slot.
        Run(W, W);
        Assert.False(roll.opened);
        Run(W, "wait 54");
        Assert.Equal(3, Save.gachaCollected.Single());
        Assert.Same(rabbit.taggedPrefab.transform, Gp.pages[0].shelves[0].GetChild(0));
        Assert.DoesNotContain("Confetti emits", Output);
        // Confetti comes only after 12 further waits, with 500 particles, while the description
        // stays hidden until later waits and a tap.
        Run("wait 12");
        Assert.Contains("Confetti emits 500", Output);
        Assert.Equal(0, roll.descGroup.alpha);
        Run("wait 24", W);
        Assert.True(roll.descGroup.alpha > 0 && roll.loaded);
        // Opening the same toy again adds no confetti and no second collected entry.
        roll.LoadGachaItem(rabbit);
        Run(W, W, W, "wait 80");
        Assert.Single(Output.Split("Confetti emits").Skip(1));
        Assert.Equal(3, Save.gachaCollected.Single());
    }

    [Fact]
    public void AlbumShowsCollectedToysFirstInStableOrder()
    {
        // Collected toys come first in ascending index, then the rest ascending; collecting 1 puts
        // it at the front, and sorting twice keeps the same order.
        Veteran(s => s.gachaCollected = new() { 2, 5, 7 });
        Assert.Equal(new[] { 2, 5, 7, 0, 1, 3, 4, 6 }, Album());
        Gp.gachaItems[1].collected = true;
        Gp.SortGacha();
        Gp.SortGacha();
        Assert.Equal(new[] { 1, 2, 5, 7, 0, 3, 4, 6 }, Album());
    }

    // Fails: ShiftGachaOrder(i, i) empties slot i (noted in requests).
    [Fact]
    public void CollectingTheFirstToyKeepsTheAlbumWhole()
    {
        Veteran();
        Gp.roll.LoadGachaItem(Gp.gachaItems[0]);
        Run(W, W, W);
        NoErrors(Output);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, Album());
    }

    [Fact]
    public void FishingBitesByItselfAndATapCatchesAFish()
    {
        Veteran();
        Travel("SetActivity 3");
        var fs = The<FishingScript>();
        fs.percentage = 100;
        // At 100 percent a bite comes within 200 steps but not in the first 100.
        Steps(100);
        Assert.Null(fs._newNotif);
        Steps(100);
        Assert.NotNull(fs._newNotif);
        // The catch lands some steps after the tap, not within the 50 waits.
        Run("tap 960 900", "wait 50");
        Assert.Empty(Save.inventoryItems);
        Steps(20);
        string fish = Save.inventoryItems.Single().name;
        // The caught fish's index into _fishes becomes the only first catch recorded, and the
        // new-fish panel names it.
        Assert.Equal(new[] { Array.FindIndex(fs._fishes, f => f._name == fish) }, Save.fishVirginity);
        Assert.True(Ui.NewFishCaught.activeSelf && Ui.fishName.text == fish);
        // The next bite (a cast after the catch) is the only one, and a tap once it has gone catches nothing.
        Run("press CloseFish onClick", "wait 180");
        Assert.Single(Resources.FindObjectsOfTypeAll<SetInactive>(), b => b.name == "FishBite(Clone)");
        Run("wait 150", "tap 960 900", "wait 80");
        Assert.Equal(1, Save.inventoryItems.Single().quantity);
        NoErrors(Output);
    }

    [Fact]
    public void BitesAndCardOffersNeverShowAtZeroPercent()
    {
        Veteran();
        var (fs, g) = (The<FishingScript>(), The<Gambling>());
        fs.percentage = g.percentage = 0;
        // 300 chances each, with both rates at 0 percent, must raise no offer and no bite.
        for (int i = 0; i < 300; i++) { fs.Fish(); g.CardPlayed(); }
        Assert.True(fs._newNotif == null && g._newNotif == null);
    }

    // At 10:00 Carp and Catfish are out of their hours.
    [Theory]
    [InlineData(0f, .1f, 10, 3, "Lake Dragon")]
    [InlineData(.1f, .3f, 10, 2, "Golden Trout")]
    [InlineData(2f, 2.5f, 10, 1, "Koi")]
    [InlineData(10f, 11f, -1, 0, "Sardine")]
    [InlineData(10f, 11f, 100, 0, "Old Boot|Tin Can")]
    public void CatchFollowsRarityBandsOpenHoursAndGarbage(float above, float upTo, int garbage, int rarity, string fishes)
    {
        Veteran();
        var fs = The<FishingScript>();
        fs.garbagePercentage = garbage;
        // Each row pins the first 0 to 100 draw inside (above, upTo]: up to 0.1 gives rarity 3,
        // 0.1 to 0.3 rarity 2, 2 to 2.5 rarity 1 and 10 to 11 rarity 0. Garbage -1 gives a fish,
        // and 100 gives Old Boot or Tin Can.
        Seed(() => Random.Range(0, 100f) is var v && v > above && v <= upTo);
        fs.CaughtFish();
        Assert.Same(Ui.rarity[rarity], Ui._rarityIcon.sprite);
        Assert.Contains(Save.inventoryItems.Single().name, fishes.Split('|'));
    }

    [Fact]
    public void AKnownFishStacksUnannouncedAndAnEmptyRarePoolFallsBackOneRarity()
    {
        Veteran(s => { s.fishVirginity = new() { 0 }; s.inventoryItems = new() { Item(16) }; });
        Travel("SetActivity 3");
        var fs = The<FishingScript>();
        fs.garbagePercentage = -1;
        // Fish 0 is already known and held as item 16, so the common catch expected here stacks to
        // 2 without the new-fish panel.
        Seed(() => Random.Range(0, 100f) > 10);
        fs.CaughtFish();
        Assert.False(Ui.NewFishCaught.activeSelf);
        Assert.Equal((0, 2), (Save.fishVirginity.Single(), Save.inventoryItems.Single().quantity));
        // With fish 4 given no timings, a draw in (0.1, 2] is expected to fall back one rarity, to
        // Koi.
        fs._fishes[4].timings = new CubicleSleepTime.Timing[0];
        Seed(() => Random.Range(0, 100f) is var v && v > .1f && v <= 2);
        fs.CaughtFish();
        Assert.Contains(Save.inventoryItems, i => i.name == "Koi");
    }

    [Fact]
    public void CardGameTapWinsOrLosesFiftySaved()
    {
        Veteran();
        Travel("SetActivity 5");
        var g = The<Gambling>();
        g.percentage = 100;
        // At 100 percent an offer is up by 180 waits, and the tap bets 50 either way from 500.
        Run("wait 180", "tap 960 900");
        int carrots = Save.carrots;
        Assert.Contains(carrots, new[] { 450, 550 });
        Assert.Contains(Resources.FindObjectsOfTypeAll<lerpUp>(), l => l.name == (carrots > 500 ? "Plus" : "Minus") + "Carrots(Clone)");
        // The next offer goes after 2 s: a tap then gambles nothing, and no offer or popup is left in town.
        Run("wait 310", "tap 960 900", "wait 2");
        Assert.Equal(carrots, Save.carrots);
        // Going to town must clear every spawned offer and popup clone, and Boot shows that the
        // result was saved.
        Run("press GameManager ToTown", "wait 240");
        Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<SetInactive>(), o => o.name.EndsWith("(Clone)"));
        Boot();
        Assert.Equal(carrots, Save.carrots);
        NoErrors(Output);
    }

    [Fact]
    public void CardLossesStopAtZero()
    {
        Veteran(s => s.carrots = 50);
        // Both pinned draws give 1; the expected 0 means two losses, and the second finds no
        // carrots left to take.
        Seed(() => Random.Range(0, 2) == 1 && Random.Range(0, 2) == 1);
        The<Gambling>().Gamble();
        The<Gambling>().Gamble();
        Assert.Equal(0, Save.carrots);
    }

    [Fact]
    public void HarvestSchedulesTheFarmCountdown()
    {
        Veteran();
        Travel("SetActivity 2");
        // Tapping the farm schedules reminders 69, 70 and 71 at 2, 14 and 20 hours from the game
        // clock, each within 5 seconds.
        TapWorld(Gm.farm.transform.position);
        var now = Gm.CurrentTime;
        foreach (var (id, h) in new[] { (69, 2), (70, 14), (71, 20) })
            Assert.Equal(now.AddHours(h), N[id].due, TimeSpan.FromSeconds(5));
        Assert.Equal("Carrot waiting", N[70].title);
        // Quitting right after a harvest leaves no 666 reminder, unlike quitting after
        // FarmCountdown alone in the next test.
        Run("quit");
        Assert.False(N.ContainsKey(666));
        NoErrors(Output);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemindersSpeakOfCarrotsAtHomeAndOfMailAway(bool city)
    {
        Veteran(s => s._location = city ? Loc.City : Loc.MushroomVillage);
        var nm = Notification_Manager.instance;
        // The texts follow the location: mail in the city and carrots in the village; the 666
        // reminder is set on quit with a 5-minute delay.
        nm.FarmCountdown();
        Run("quit");
        Assert.Contains(N[69].message, (city ? nm.mailNotifications : nm.carrotNotifications).Select(n => n.message));
        Assert.Equal((city ? nm.mailLate : nm.carrotLate).message, N[70].message);
        Assert.Equal((city ? nm.mailVeryLate : nm.carrotVeryLate).message, N[71].message);
        Assert.Equal((city ? nm.mailNotCollected : nm.carrotNotCollected).message, N[666].message);
        Assert.Equal(TimeSpan.FromMinutes(5), N[666].delay);
    }

    [Fact]
    public void NotificationsOffCancelsAllAndOnRestoresThemWithTheDailyOne()
    {
        Veteran();
        Menu();
        // Turning notifications off empties the schedule. Turning them on restores the three farm
        // reminders plus 777, due at today + 32 h, that is 08:00 tomorrow.
        Run("press OptionsButton onClick", "press Notifications set_isOn false");
        Assert.Empty(N);
        Run("press Notifications set_isOn true");
        Assert.Equal(new[] { 69, 70, 71, 777 }, N.Keys.OrderBy(k => k));
        Assert.Equal(DateTime.Today.AddHours(32), N[777].due, TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void OptionsShowTheSaveAndSaveChanges()
    {
        Veteran(s => (s._volumn, s._sfx, s._notification) = (.3f, .8f, false));
        Menu();
        // The music slider is moved before the options page opens, yet opening it must still show
        // the saved .3, .8 and off.
        Run("press MusicVolume set_value 0.9", "press OptionsButton onClick");
        var o = The<OptionsUIPage>();
        Assert.Equal((.3f, .8f, false), (o.musicSlider.value, o.sfxSlider.value, o.notificationsEnabled.isOn));
        Run("press MusicVolume set_value 0.6", "press SfxVolume set_value 0.1");
        // Moving the music slider updates the MUSIC_LEVEL pref and the music source volume at
        // once, and both slider values survive Boot.
        Assert.Equal((.6f, .6f), (PlayerPrefs.GetFloat("MUSIC_LEVEL"), The<AudioManager>()._MusicSource.volume));
        Boot();
        Menu();
        Run("press OptionsButton onClick");
        o = The<OptionsUIPage>();
        Assert.Equal((.6f, .1f), (o.musicSlider.value, o.sfxSlider.value));
    }

    [Fact]
    public void MusicPlaysAtTheSavedVolumeAndSfxPlaysThePop()
    {
        Veteran(s => (s._volumn, s._sfx) = (.3f, .7f));
        // The village track starts at the saved music volume. A newly saved volume reaches the
        // source within one step, and the help button's pop plays at the saved sfx volume.
        Assert.EndsWith("plays Village (volume 0.3, pitch 1)", Track());
        Save._volumn = .9f;
        Steps(1);
        Assert.Equal(.9f, The<AudioManager>()._MusicSource.volume);
        Run("press HelpButton onClick");
        Assert.Contains("[Audio] one shot Pop (volume 0.7)", Output);
    }

    // CityHub overrides by sublocation.
    [Fact]
    public void TrackFollowsLocationThenSublocationOnFocus()
    {
        // The save starts in the city with activity 2 under way. After the location changes,
        // resume gives the village track, and travelling to the city then gives CityHub.
        Veteran(s => (s._location, s._currentActivity, s._activityStartTime) = (Loc.City, 2, Gm.CurrentTime));
        Assert.Contains("plays City (", Track());
        Save._location = Loc.MushroomVillage;
        Run("resume");
        Assert.Contains("plays Village (", Track());
        Travel("ToCity");
        Run("resume");
        Assert.Contains("plays CityHub (", Track());
    }

    [Fact]
    public void GachaToyIsSharedAsAPicture()
    {
        Veteran();
        // Rolls a toy, opens it with three taps and shares it. The image must be written with the
        // expected leading bytes and passed to the share sheet with the toy's description, and the
        // share camera must be switched off again.
        Run("press GachaMachine Roll", W, W, W, "wait 80", "press ShareToy onClick", "wait 3");
        string png = Path.Combine(dir, "share.png");
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(png).Take(4));
        Assert.Contains($"[NativeShare] share sheet gets file {png}, subject \"New Toy!\", text \"{Gp.roll.loadedGacha.description}\"", Output);
        Assert.False(The<ShareManager>().shareCam.gameObject.activeSelf);
        NoErrors(Output);
    }
}
