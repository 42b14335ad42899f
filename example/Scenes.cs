// The game's three scenes, built in code from src/'s components with their fields set as the Unity
// scenes set them. Sprites, clips and textures are blank named placeholders; prefabs sit under an
// inactive root object ("Prefabs") so they never run.
using System.Collections.Generic;
using System.Linq;
using BrunoMikoski.TextJuicer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SL = GameManager.SubLocation;
using Lang = LocalisationHelper.Language;
using R = FishingScript.Fishes.Rarity;

public static class Scenes
{
    /// <summary>
    /// Loading is what Host.Boot opens by default. LoadingScreenController is pointed at Game, and
    /// Look prints its game summary only in Game.
    /// </summary>
    public const string Loading = "Loading", Cinematic = "OpeningCinematic", Game = "TsukiAdventure";

    /// <summary>
    /// Pairs each scene name with the builder that fills it; Host.Boot calls this before its first
    /// LoadScene.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(Loading, BuildLoading);
        EngineHost.RegisterScene(Cinematic, BuildCinematic);
        EngineHost.RegisterScene(Game, BuildGame);
    }

    /// <summary>
    /// Parents with worldPositionStays false, then sets localPosition, so x and y are relative to
    /// the parent (world position for roots) and local z is always 0. The object is deactivated
    /// only after its parent and tag are set.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = null, float x = 0, float y = 0, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        if (tag != null) g.tag = tag;
        if (!active) g.SetActive(false);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, string tag = null) where T : Component => Make(name, parent, tag, x, y).AddComponent<T>();
    /// <summary>
    /// A blank sprite carrying only a name, so sprites can be told apart by name.
    /// </summary>
    static Sprite S(string name) => new Sprite { name = name };
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Text Txt(string name, Transform parent, string text = "") { var t = Add<Text>(name, parent); t.text = text; return t; }
    static Image Img(string name, Transform parent) { var i = Add<Image>(name, parent); i.sprite = S(name); return i; }
    static CanvasGroup Group(string name, Transform parent, float alpha = 1) { var c = Add<CanvasGroup>(name, parent); c.alpha = alpha; return c; }
    /// <summary>
    /// The ScrollRect's content is a new child named Content.
    /// </summary>
    static ScrollRect Scroll(string name, Transform parent) { var s = Add<ScrollRect>(name, parent); s.content = (RectTransform)Make("Content", s.transform).transform; return s; }
    static BoxCollider2D Box(GameObject g, float w = 1, float h = 1) { var b = g.AddComponent<BoxCollider2D>(); b.size = new Vector2(w, h); return b; }
    /// <summary>
    /// Builds the enum name from a prefix: V("Lake") parses MushroomVillage_Lake, and C("Mall")
    /// parses GreatCity_Mall. Enum.Parse throws on a name the enum lacks, so a misspelt place stops
    /// the scene build.
    /// </summary>
    static SL V(string s) => System.Enum.Parse<SL>("MushroomVillage_" + s);
    static SL C(string s) => System.Enum.Parse<SL>("GreatCity_" + s);
    /// <summary>
    /// One window of whole hours. The fishes below treat from greater than to, as in Hours(19, 7),
    /// as a night span.
    /// </summary>
    static CubicleSleepTime.Timing[] Hours(int from, int to) => new[] { new CubicleSleepTime.Timing { StartHour = from, EndHour = to } };

    /// <summary>
    /// The button sits on an Image whose sprite is named like the button. The listener is optional
    /// because some callers wire the button themselves afterwards.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction click = null) { var b = Add<Button>(Img(name, parent).gameObject); if (click != null) b.onClick.AddListener(click); return b; }
    static SpriteRenderer Spr(string name, Transform parent, float x = 0, float y = 0, string tag = null) { var r = Add<SpriteRenderer>(name, parent, x, y, tag); r.sprite = S(name); return r; }
    // Shows for 2 s, less than a cast or a deal (3 s); the clip's end event calls SetInactive.Destroy.
    static GameObject Fleeting(GameObject g) { Add<SetInactive>(g); Add<Animator>(g).State("Show", 2, null, (2f, "Destroy")); return g; }
    /// <summary>
    /// Tagged MainCamera so Camera.main in Host finds it; z -10 keeps it in front of sprites, which
    /// Make places at z 0.
    /// </summary>
    static Camera MainCamera() { var c = Add<Camera>("Main Camera", null, 0, 0, "MainCamera"); c.transform.position = new Vector3(0, 0, -10); return c; }
    /// <summary>
    /// The 1920 by 1080 root canvas that every page, popup and screen button hangs under.
    /// </summary>
    static Canvas UI() { var c = Add<Canvas>("UI", null); ((RectTransform)c.transform).sizeDelta = new Vector2(1920, 1080); return c; }

    /// <summary>
    /// English is always the first translation. Japanese is appended only when given, and ID stays
    /// null unless passed.
    /// </summary>
    static Dialogue.DialogueLine Line(string en, string ja = null, string id = null) => new Dialogue.DialogueLine
    {
        ID = id,
        translations = new[] { new Translation { text = en, language = Lang.English } }
            .Concat(ja == null ? new Translation[0] : new[] { new Translation { text = ja, language = Lang.Japanese } }).ToArray()
    };

    /// <summary>
    /// One English-only conversation of intro lines, with no IDs and no yes/no branch.
    /// </summary>
    static Dialogue.Conversation Say(params string[] intro) => new Dialogue.Conversation { introText = intro.Select(s => Line(s)).ToArray() };

    /// <summary>
    /// Conversations are kept in the order given.
    /// </summary>
    static Dialogue Talker(GameObject g, string character, params Dialogue.Conversation[] talks) { var d = Add<Dialogue>(g); d.characterName = character; d._dialogues = talks; return d; }

    // ---- the loading scene ----
    static void BuildLoading()
    {
        MainCamera();
        var ui = UI().transform;
        // The loading screen's target is the game scene, not the cinematic.
        var l = Add<LoadingScreenController>("LoadingScreen", ui);
        l.SceneName = Game;
        l.background = Add<RawImage>("Background", ui);
        l.background.rectTransform.sizeDelta = new Vector2(1920, 1080);
        var tip = Make("Tip", ui);
        l._tipsAnim = Add<Animator>(tip);
        l._tipsDescription = Txt("TipText", tip.transform);
        l._tipsSprite = Img("TipImage", tip.transform);
        // The bar's group starts at alpha 0, so it stays invisible until the controller raises it.
        l.loadingBar = Group("LoadingBar", ui, 0);
        l.loadingSlider = Add<Slider>("Slider", l.loadingBar.transform);
        l.fillSlide = Img("Fill", l.loadingSlider.transform);
        l.fillBg = Add<RawImage>("FillBackground", l.loadingSlider.transform);
        // The second tip has no image.
        l._tips = new[]
        {
            new LoadingScreenController.Tips { _tips = "Tap the carrot when it is ready to harvest it.", _tipsImage = S("TipCarrot") },
            new LoadingScreenController.Tips { _tips = "Tsuki lives her own life: come back to see what she is up to." },
        };
        l.bgTextures = new[] { new Texture2D(8, 8) { name = "PatternCarrots" }, new Texture2D(8, 8) { name = "PatternStars" } };
        l.bgColors = new[] { new Color(1f, 0.8f, 0.6f), new Color(0.6f, 0.8f, 1f) };
        // BuildGame reuses a LocalisationHelper it finds rather than making a second one.
        Add<LocalisationHelper>(Make("LocalisationHelper"));
    }

    // ---- the opening cinematic ----
    static void BuildCinematic()
    {
        MainCamera();
        var ui = UI().transform;
        var go = Make("Manager");
        var m = Add<Manager>(go);
        // The states chain as follows: Scene1Animation (3 s) and Scene2Animation (2 s) reach
        // Scene2Loop after 5 s, which is 300 frames at 60 a second. After both Continue triggers,
        // Scene3Animation, Scene4 and Scene5 take 6 s more, with LoadNextScene at Scene5's 2 s
        // mark.
        m.scene = Add<Animator>(go);
        // The letter loop waits for the Letter tap (Continue), the opened letter for the Continue tap.
        m.scene.State("Scene1Animation", 3, "Scene2Animation").State("Scene2Animation", 2, "Scene2Loop").State("Scene2Loop", 1).State("Scene2Continue", 1)
            .State("Scene3Animation", 2, "Scene4").State("Scene4", 2, "Scene5").State("Scene5", 2, null, (2f, "LoadNextScene"))
            .Transition("Scene2Loop", "Scene2Continue", "Continue").Transition("Scene2Continue", "Scene3Animation", "Continue", false, atEnd: true);
        // Eleven blank clips, Cutscene0 to Cutscene10.
        Add<CutSceneAudioManager>(go).clip = Enumerable.Range(0, 11).Select(i => Clip("Cutscene" + i)).ToArray();
        // Look reads dayObject.activeSelf to report day or night scenery.
        m.dayObject = Make("DayScenery");
        m.nightObject = Make("NightScenery");
        m.nightMat = new Material { name = "NightTint" };
        m.skySprites = new[] { S("SkyDay"), S("SkyNight") };
        m.sky = new[] { Spr("Sky", null, 0, 3) };
        // Skip calls Manager.Skip; Look reports whether this button's object is active.
        m.Skipbutton = Btn("Skip", ui, m.Skip).gameObject;
        // World colliders for Host's tap. Letter covers x -2 to 2 and y -1 to 2; Continue covers x
        // -1.5 to 1.5 and y -4 to -3. The two never overlap, so OverlapPoint finds at most one of
        // them.
        Box(Make("Letter", null, "Letter", 0, 0.5f), 4, 3);
        Box(Make("Continue", null, "Continue", 0, -3.5f), 3, 1);
    }

    // ---- the game scene ----
    static void BuildGame()
    {
        var canvas = UI();
        var ui = canvas.transform;
        var uic = Add<UIController>("UIController", ui);  // first: GameManager.Awake uses UIController.instance
        var gm = Add<GameManager>(Make("GameManager"));
        // An inactive root named Prefabs. Objects under it never run, and Host.Press ranks them
        // last.
        var prefabs = Make("Prefabs", null, null, 0, 0, false).transform;
        var cam = MainCamera();
        var cm = Add<CameraManager>(cam.gameObject);
        cm.thisCam = cam;
        gm.cameraManager = cm;
        // A child of the camera, so it moves with the view. Make leaves local z at 0, which is
        // world z -10, so the position is set again with z 10, giving world z 0.
        var pouch = Make("CarrotPouch", cam.transform, "carrotPos", 7, 4);
        pouch.transform.localPosition = new Vector3(7, 4, 10);
        Add<Pouch>(pouch);
        gm._carrotpos = pouch;
        // Same placement for the item pouch, on the left instead of the right.
        Make("ItemPouch", cam.transform, "itemPouch", -7, 4).transform.localPosition = new Vector3(-7, 4, 10);

        // Items: name|price|stall location (V village, C city, T train station, - none), u = usable.
        gm._items = ("Nothing|0|-,Straw Hat|120|V,Flower Pot|80|V,Paper Lantern|150|V,Wool Scarf|200|V,Teapot|90|V,Bookshelf|300|V,Kite|60|V," +
            "Umbrella|150|C,Headphones|400|C,City Map|50|C,Sneakers|250|C,Bento|40|Tu,Train Ticket|30|Tu,Snow Globe|120|T,Novel|100|Vu," +
            "Sardine|20|-,Carp|30|-,Koi|80|-,Catfish|60|-,Golden Trout|300|-,Lake Dragon|1000|-,Old Boot|2|-,Tin Can|2|-," +
            "Shell|10|-,Pine Cone|10|-,Acorn|10|-,Feather|10|-,Pebble|10|-,Leaf|10|-,Marble|10|-,Button|10|-,Carrot Mail|0|-").Split(',')
            .Select(s => s.Split('|')).Select(f => new GameManager.Item
            {
                name = f[0], description = "A " + f[0].ToLower() + ".", icon = S(f[0]), price = int.Parse(f[1]),
                location = (ShopUIPage.ShopLocation)"-VCT".IndexOf(f[2][0]), stallItem = f[2][0] != '-', usableItem = f[2].EndsWith("u"),
            }).ToArray();
        // Item indices follow the list above, counting from Nothing at 0: 6 Bookshelf, 12 Bento,
        // 13 Train Ticket, 15 Novel, 16 to 23 the fishes and garbage, 32 Carrot Mail. The first
        // letter of the third field indexes "-VCT" to give the ShopLocation, so '-' is 0 and T is
        // 3. "Tu" means station stall and usable. The Bookshelf's visibleItem is this sprite.
        gm._items[6].visibleItem = Spr("BookshelfAtHome", null, -3, -2).gameObject;
        gm._Characters = new[] { "Mori", "Yori", "Kai", "Fox" }.Select(n => new GameManager.Characters { name = n }).ToArray();

        // Activities: every index up to 199; the plain ones have no object and are never picked.
        var acts = Make("Activities").transform;
        // 200 placeholder activities, so any index up to 199 is valid. Each lasts 60 minutes with
        // no hours and no friendships until Act fills it.
        gm._activitiesList = Enumerable.Range(0, 200).Select(i => new GameManager.ActivitiesList
        {
            activityName = "Activity " + i, _activitiesTime = 60, timings = new CubicleSleepTime.Timing[0],
            _friendships = new GameManager.ActivitiesList.Friendships[0],
        }).ToArray();
        // Fills one index: an object named "n name" under Activities, with Tsuki's sprite and a
        // collider at (x, -2.5) inside it. When from equals to (the default 0, 0), the empty
        // timings are kept. For example, Act(3, "Fishing", V("Lake"), 24, 60, 5, 21) makes "3
        // Fishing" with hours 5 to 21.
        GameObject Act(int n, string name, SL loc, float x, int minutes, int from = 0, int to = 0, int item = 0, int min = 0, int max = 0)
        {
            var a = gm._activitiesList[n];
            var go = a._activities = Make(n + " " + name, acts);
            (a.activityName, a._activitiesTime, a.location, a.requiredItem, a.requiredCarrots, a.maximumCarrots) = (name, minutes, loc, item, min, max);
            // Decided by the sublocation's name: anything starting with GreatCity is City, the
            // rest MushroomVillage. For example, GreatCity_CubicleHotel gives City.
            a.mainLocation = loc.ToString().StartsWith("GreatCity") ? GameManager.Location.City : GameManager.Location.MushroomVillage;
            if (from != to) a.timings = Hours(from, to);
            Box(Spr("Tsuki", go.transform, x, -2.5f, "Tsuki").gameObject);
            return go;
        }
        // Tsuki's x stays inside her place's camera borders, e.g. Garden at 12 within 5 to 25 and
        // Lake at 24 within 15 to 35. Sleeping's 19 to 7 crosses midnight.
        Act(0, "Sleeping", V("Home"), 0, 120, 19, 7);
        var home = Act(1, "At home", V("Home"), 0, 60, 7, 19);
        var garden = Act(2, "Gardening", V("Garden"), 12, 60, 7, 19);
        var lake = Act(3, "Fishing", V("Lake"), 24, 60, 5, 21);
        var kyudo = Act(4, "Kyudo", V("Kyudo"), 45, 60, 8, 17);
        // Kyudo is the only activity with a friendship: 1 with Yori.
        gm._activitiesList[4]._friendships = new[] { new GameManager.ActivitiesList.Friendships { name = "Yori", friendship = 1 } };
        // min and max fill requiredCarrots and maximumCarrots. The card game takes 50, Stargazing
        // caps at 3000, and the two city hotels split at 1000: the cubicle hotel has a maximum,
        // the grand hotel a minimum.
        var cards = Act(5, "Card game", V("TownHub"), -20, 60, 19, 24, min: 50);
        // Requires item 15, the Novel.
        Act(6, "Reading", V("Home"), 0, 60, 0, 24, item: 15);
        Act(7, "Stargazing", V("Lake"), 24, 60, 21, 5, max: 3000);
        Act(8, "Picnic", V("Garden"), 12, 60, 7, 19, item: 12);
        // Town (21) and Town at night (23) share TownHub and split the day at 7 and 19.
        var town = Act(21, "Town", V("TownHub"), -20, 60, 7, 19);
        var townNight = Act(23, "Town at night", V("TownHub"), -20, 60, 19, 7);
        // No hours: activities 32, 37 and 97, and the train and arrival activities, keep the empty
        // timings.
        var moriHouse = Act(32, "Mori's house", V("Garden"), 12, 120);
        var visit = Act(37, "Mori's visit", V("Home"), 0, 30);
        var station = Act(97, "Train station", V("TrainStation"), -50, 30);
        Act(98, "Train to the City", V("TrainOut"), -80, 60, item: 13);
        Act(99, "Arrived in the City", C("TrainStation"), -200, 30);
        var cubicles = Act(100, "Cubicle hotel at night", C("CubicleHotel"), -180, 120, 20, 8, max: 1000);
        Act(101, "Cubicle hotel", C("CubicleHotel"), -180, 60, 8, 20, max: 1000);
        Act(106, "Grand hotel at night", C("GrandHotel"), -240, 120, 20, 8, min: 1000);
        Act(108, "Grand hotel", C("GrandHotel"), -240, 60, 8, 20, min: 1000);
        var cityHub = Act(123, "City hub", C("CityHub"), -150, 60, 0, 24);
        Act(131, "Mall", C("Mall"), -216, 60, 10, 20);
        Act(198, "Train home", C("TrainOut"), -260, 60);
        Act(199, "Back in the village", V("TrainIn"), -70, 30);

        // What lives in the activities.
        void Use(string name, Transform parent, float x, int activity) => Add<UseItem>(Box(Spr(name, parent, x, -2.8f, "Item").gameObject).gameObject).activityNum = activity;
        // Each usable-item sprite is tagged Item, has a collider, and names the activity it leads
        // to. Novel leads to 6 Reading (requires item 15), PicnicBasket to 8 Picnic (item 12,
        // Bento), and TrainTicket to 98 (item 13).
        Use("Novel", home.transform, 3, 6);
        Use("PicnicBasket", garden.transform, 9, 8);
        Use("TrainTicket", station.transform, -47, 98);
        // Mori starts inactive inside the Mori's visit activity and is kept on GameManager.Mori.
        var mori = Make("Mori", visit.transform, "interactableObject", 3, -2.5f, false);
        Box(mori);
        gm.Mori = mori;
        // The only lines here with Japanese translations and IDs.
        Talker(mori, "Mori", new Dialogue.Conversation
        {
            introText = new[]
            {
                Line("Good morning, Tsuki! Welcome to Mushroom Village.", "おはよう、ツキ！キノコ村へようこそ。", "mori_0"),
                Line("Come and see my house, your carrot is waiting in the garden.", "うちに来てね。畑でニンジンが待ってるよ。", "mori_1"),
            },
        });
        // The house sprite holds two conversations, kept in this order.
        Talker(Spr("MoriHouse", moriHouse.transform, 9, -2).gameObject, "Mori",
            Say("This is my house. Your carrot looks ready: tap it to harvest it!"),
            Say("What a carrot! Now go and see Yori in town."));
        var kai = Spr("Kai", town.transform, -16, -2.5f, "interactableObject").gameObject;
        Box(kai);
        // Yes and no are the choice labels, and each answer has its own response lines.
        var secret = Say("Hi Tsuki! Lovely day, isn't it?", "Want to hear a secret?");
        secret.yes = Line("Yes!");
        secret.no = Line("No, thanks.");
        secret.yesResponse = new[] { Line("The fox opens his shop at night.") };
        secret.noResponse = new[] { Line("Maybe next time then.") };
        secret.yesButNoResponse = new[] { new Dialogue.DialogueLine { text = "Oh? You changed your mind." } };
        Talker(kai, "Kai", secret);
        // The cat gets hours 7 to 19 and an ItemSleepModifier listing item 2, the Flower Pot.
        var cat = Spr("Cat", town.transform, -13, -3).gameObject;
        Add<CubicleSleepTime>(cat).timings = Hours(7, 19);
        Add<ItemSleepModifier>(cat).itemsRequired = new[] { 2 };
        // The fox lives in the night town activity, and its hours, 19 to 7, match that activity's.
        var fox = Spr("Fox", townNight.transform, -16, -2.5f, "interactableObject").gameObject;
        Box(fox);
        Talker(fox, "Fox", Say("Psst... my shop is open at night."));
        Add<CubicleSleepTime>(fox).timings = Hours(19, 7);
        // Sleeper i gets hours 20+i to 6+i at x -183+3i. So Sleeper0 has 20 to 6 at -183, Sleeper1
        // 21 to 7 at -180, and Sleeper2 22 to 8 at -177.
        for (int i = 0; i < 3; i++)
            Add<CubicleSleepTime>(Spr("Sleeper" + i, cubicles.transform, -183 + i * 3, -1).gameObject).timings = Hours(20 + i, 6 + i);
        // Yori is a root object, not under any activity, at x -24, inside TownHub's -35 to -10.
        // The four conversations stay in this order on GameManager.yoriTutorialDialogue.
        var yori = Spr("Yori", null, -24, -2.5f).gameObject;
        gm.yoriTutorialDialogue = Talker(yori, "Yori",
            Say("Hello Tsuki! I am Yori, I run the village shop.", "Come and have a look at my stall!"),
            Say("Good evening Tsuki! I am Yori, I run the village shop.", "Come and have a look at my stall!"),
            Say("Everything here costs carrots. Tap an item to see it."),
            Say("Come back any time, the stall changes every four hours!"));

        // Fishing at the lake: fishes of every rarity (index 16's name is FishingScript's) and garbage.
        var fs = Add<FishingScript>("FishingScript", lake.transform, 23, -3);
        // The line is cast every 3 s (Fish); the CaughtFish trigger reels a catch in (CaughtFish).
        Add<Animator>(fs.gameObject).State("Fishing", 3, null, (3f, "Fish")).State("Catch", 1, "Fishing", (1f, "CaughtFish")).Transition("Fishing", "Catch", "CaughtFish");
        fs.percentage = 60;
        fs.garbagePercentage = 10;
        // The bite notice and the caught fish are both prefabs under the inactive root. The fish
        // gets a Rigidbody2D for its FishMovement.
        fs._Notification = Fleeting(Spr("FishBite", prefabs).gameObject);
        var fish = Spr("CaughtFish", prefabs).gameObject;
        Add<FishMovement>(fish).rigid = Add<Rigidbody2D>(fish);
        fs._fish = fish;
        // Starts empty.
        fs._fishList = new List<int>();
        // Name, icon and price are copied from the item at that index. When from equals to, the
        // entry is garbage with no hours. Otherwise a 24-hour span is DayAndNight and from after
        // to is Night: (17, 19, 7) is Night and (16, 0, 24) is DayAndNight. Garbage (0, 0) falls
        // to Day.
        fs._fishes = new (int item, R r, int from, int to)[]
        {
            (16, R.Common, 0, 24), (17, R.Common, 19, 7),
            (18, R.Uncommon, 0, 24), (19, R.Uncommon, 18, 6),
            (20, R.Rare, 0, 24), (21, R.Legendary, 0, 24),
            (22, R.Common, 0, 0), (23, R.Common, 0, 0),
        }.Select(f => new FishingScript.Fishes
        {
            _name = gm._items[f.item].name, _fishIcon = gm._items[f.item].icon, _rarity = f.r, price = gm._items[f.item].price,
            garbage = f.from == f.to, timings = f.from == f.to ? new CubicleSleepTime.Timing[0] : Hours(f.from, f.to),
            _time = f.to - f.from == 24 ? FishingScript.Fishes.Time.DayAndNight : f.from > f.to ? FishingScript.Fishes.Time.Night : FishingScript.Fishes.Time.Day,
        }).ToArray();

        // Kyudo arrows and their target; the card game.
        for (int i = 0; i < 2; i++)
        {
            // Two arrows at x 47, at y 0.5 and -3.5, each with a 0.3 collider and a Rigidbody2D.
            // The Target's 1 by 8 box at (53, -2) spans y -6 to 2, which covers both heights.
            var arrow = Add<Arrow>(Box(Spr("Arrow" + i, kyudo.transform, 47, 0.5f - i * 4).gameObject, 0.3f, 0.3f).gameObject);
            arrow.rgbd = Add<Rigidbody2D>(arrow.gameObject);
        }
        Box(Spr("Target", kyudo.transform, 53, -2).gameObject, 1, 8);
        // Carrot-change popups: prefab sprites with lerpUp that also pass through Fleeting.
        GameObject Popup(string name) { var g = Spr(name, prefabs).gameObject; Add<lerpUp>(g); return Fleeting(g); }
        var gamble = Add<Gambling>(Spr("Gambling", cards.transform, -17, -2.5f).gameObject);
        gamble.percentage = 60;
        // A single Cards state whose 3 s event calls CardPlayed.
        Add<Animator>(gamble.gameObject).State("Cards", 3, null, (3f, "CardPlayed"));
        gamble._Notification = Fleeting(Spr("CardOffer", prefabs).gameObject);
        gamble._Addcarrots = Popup("PlusCarrots");
        gamble._Minuscarrots = Popup("MinusCarrots");

        // The world outside the activities.
        // Camera borders by sublocation (equal ends: a fixed position).
        cm.borders = new (SL loc, float min, float max)[]
        {
            (SL.None, 0, 0), (V("Home"), 0, 0), (V("Garden"), 5, 25), (V("Lake"), 15, 35), (V("TownHub"), -35, -10),
            (V("TrainStation"), -60, -40), (V("Kyudo"), 40, 60), (V("TrainIn"), -70, -70), (V("TrainOut"), -80, -80), (C("CityHub"), -165, -137),
            (C("CubicleHotel"), -180, -180), (C("Mall"), -226, -207), (C("GrandHotel"), -240, -240), (C("TrainStation"), -212, -193), (C("TrainOut"), -260, -260),
        }.Select(b => new CameraManager.LocationBorders { subLocation = b.loc, minX = b.min, maxX = b.max, fixedPosition = b.min == b.max }).ToArray();
        (gm.nightMat, gm.lightMat) = (new Material { name = "NightTint" }, new Material { name = "LightGlow" });
        // Four sky sprites: day and night for the plain sky and for the purple sky.
        gm.skySprites = new[] { S("SkyDay"), S("SkyNight"), S("PurpleSkyDay"), S("PurpleSkyNight") };
        // One sky over the village at x 0 and one over the city at x -200.
        gm.sky = new[] { Spr("Sky", null, 0, 3), Spr("CitySky", null, -200, 3) };
        gm.PurpleSky = new[] { Spr("PurpleSky", null, 45, 3) };
        gm._lakeSkyRenderer = Spr("LakeReflection", null, 24, -4);
        gm._dayObject = Spr("Butterflies", null, 10, 0).gameObject;
        gm.FoxShopDoor = Spr("FoxShopDoor", null, -22, -3.391f).gameObject;
        var lamps = Make("Lights").transform;
        // Three lamps tagged Light at x -30, -18 and -6.
        for (int i = 0; i < 3; i++) Make("Lamp" + i, lamps, "Light", -30 + i * 12, -1);
        var clouds = Add<ScrollingBG>("Clouds", null, 0, 4);
        clouds.offset = 20;
        clouds.speed = 0.3f;
        clouds.childObjects = Enumerable.Range(0, 4).Select(i => Spr("Cloud" + i, clouds.transform).transform).ToArray();
        Add<SceneData>(Make("SceneData"));
        // Hearts live in the scene; Dust and the flying carrot are prefabs to copy.
        gm._heart = Add<ParticleSystem>("Hearts", null);
        gm._dust = Add<ParticleSystem>("Dust", prefabs).gameObject;
        var flying = Spr("FlyingCarrot", prefabs).gameObject;
        Add<Rigidbody2D>(flying);
        Add<CarrotMovement>(flying);
        gm._carrot = flying;

        // The farm sits at x 15, inside the Garden borders. Its carrot child is tagged carrot and
        // has a 1 by 2 collider spanning x 14.5 to 15.5 and y -3.5 to -1.5, so tapping world (15,
        // -2.5) hits it.
        var farmGo = Make("CarrotFarm", null, null, 15, -2.5f);
        var farm = gm.farm = Add<CarrotFarm>(farmGo);
        var carrot = Make("Carrot", farmGo.transform, "carrot");
        farm.bigCarrot = Add<SpriteRenderer>(carrot);
        farm.carrotColl = Box(carrot, 1, 2);
        // Five sprites, from idle to giant.
        farm.carrotSprites = new[] { S("CarrotIdle"), S("Carrot60Idle"), S("CarrotGrowing"), S("CarrotReady"), S("CarrotGiant") };
        (farm.farmGrowParticles, farm.starParticles) = (Add<ParticleSystem>("GrowDust", farmGo.transform), Add<ParticleSystem>("StarBurst", farmGo.transform));
        farm.carrotUIBar = Add<UIWorldItem>("CarrotBar", ui);
        // The bar follows world point (15, -3.53), just below the carrot's collider.
        farm.carrotUIBar.worldPos = new Vector3(15, -3.53f, 0);
        // The stars start invisible at alpha 0.
        farm.starsGroup = Group("Stars", farm.carrotUIBar.transform, 0);
        farm.stars = Enumerable.Range(0, 5).Select(i => Img("Star" + i, farm.starsGroup.transform)).ToArray();
        farm.carrotTimer = Add<JuicedText>("CarrotTimer", farm.carrotUIBar.transform);
        // The JuicedText gets a Text on its own object as its TextComponent.
        farm.carrotTimer.TextComponent = Add<Text>(farm.carrotTimer.gameObject);
        (farm.starColor, farm.starIdleColor) = (new Color(1f, 0.85f, 0.2f), new Color(0.3f, 0.3f, 0.3f, 0.5f));
        var fert = gm.fertiliserSystem = Add<FertiliserSystem>(Make("FertiliserSystem"));
        // The bag is tagged fertiliser and has a collider at (17.5, -3), beside the carrot.
        fert.bag = Spr("FertiliserBag", null, 17.5f, -3, "fertiliser").gameObject;
        Box(fert.bag);
        // Each animal prefab keeps x between -162 and -139.813, inside City hub's -165 to -137
        // borders, at speeds 1.5, 1 and 2.
        var animals = gm.cityAnimals = Add<CityAnimal>("CityAnimals", null, -150, -3.5f);
        animals.animalPrefabs = new[] { ("Pigeon", 1.5f), ("Crow", 1f), ("Dog", 2f) }
            .Select(a => { var m = Add<AnimalMoving>(Spr(a.Item1, prefabs).gameObject); m.speed = a.Item2; m.boundsMinX = -162; m.boundsMaxX = -139.813f; return m; }).ToArray();
        // The capsule machine stands at x -28 near the town. maxBalls is 10, and created balls are
        // kept in createdBalls.
        var machine = Add<GachaMachine>("GachaMachine", null, -28, -2);
        (machine.ballPrefab, machine.rareBallPrefab) = (Spr("GachaBall", prefabs).gameObject, Spr("RareBall", prefabs).gameObject);
        (machine.maxBalls, machine.createdBalls) = (10, new List<GameObject>());

        var sm = gm.shareManager = Add<ShareManager>(Make("ShareManager"));
        // The share camera starts inactive at y 50, away from the play area, with the two share
        // layouts as its children.
        var shareCam = Make("ShareCamera", null, null, 0, 50, false);
        sm.shareCam = Add<Camera>(shareCam);
        sm.shareTex = new RenderTexture(512, 512, 24) { name = "ShareTexture" };
        (sm.gachaShare, sm.diaryShare) = (Make("GachaShare", shareCam.transform), Make("DiaryShare", shareCam.transform));
        (sm.gachaText, sm.gachaImage, sm.diaryImage) = (Txt("GachaShareName", sm.gachaShare.transform), Img("GachaShareArt", sm.gachaShare.transform), Img("DiarySharePhoto", sm.diaryShare.transform));
        Add<AdManager>(Make("AdManager"));
        var am = Add<AudioManager>(Make("AudioManager"));
        am._MusicSource = Add<AudioSource>(am.gameObject);
        // Each sound title gets a blank clip of the same name, at volume and pitch 1.
        am._sounds = new[] { "Village", "CubicleHotel", "CityHub", "City", "Rain", "Pop", "Birds", "Train", "GrandHotel" }
            .Select(t => new AudioManager.Sound { title = t, clip = Clip(t), volume = 1, pitch = 1 }).ToArray();
        var nm = Add<Notification_Manager>(Make("Notification_Manager"));
        LocalNotification.NotificationData N(string title, string message) => new LocalNotification.NotificationData { title = title, message = message };
        nm.Words = new[] { "Tsuki is waiting for you!", "What will Tsuki do today?" };
        nm.carrotNotifications = new[] { N("Carrot ready!", "Tsuki's carrot is ready."), N("Harvest time!", "A carrot waits in the garden.") };
        nm.mailNotifications = new[] { N("Carrot mail!", "The village sent carrots."), N("You've got mail!", "Carrots came by mail.") };
        (nm.carrotNotCollected, nm.carrotLate, nm.carrotVeryLate) = (N("Forgot something?", "Your carrot is still there."), N("Carrot waiting", "Ready for 12 hours."), N("Lonely carrot", "Ready for 18 hours."));
        (nm.mailNotCollected, nm.mailLate, nm.mailVeryLate) = (N("Mail waiting", "Your carrot mail is here."), N("Mail waiting", "Waiting for 12 hours."), N("Mail piling up", "Waiting for 18 hours."));
        nm.notifColor = new Color(1f, 0.6f, 0.2f);
        // Reuses any LocalisationHelper already present, else makes one. It is given the fishing
        // script and GameManager here, and the gacha manager and its sprites below.
        var lh = Object.FindObjectsOfType<LocalisationHelper>().FirstOrDefault() ?? Add<LocalisationHelper>(Make("LocalisationHelper"));
        lh.fishing = fs;
        lh.gameManager = gm;

        // Pages (hidden until opened) and the rest of the UI.
        GameObject Page(string name) => Make(name, ui, null, 0, 0, false);
        // A slot prefab: an Image, a Button that calls the slot's Open, an icon, and a quantity
        // badge with its text. Pages made by Page start inactive until opened.
        GameObject Slot(string name)
        {
            var s = Add<InventorySlot>(name, prefabs);
            Add<Image>(s.gameObject);
            Add<Button>(s.gameObject).onClick.AddListener(s.Open);
            s.item = Img("Icon", s.transform);
            s.quantityDisplay = Make("QuantityBadge", s.transform);
            s.quantity = Txt("Quantity", s.quantityDisplay.transform);
            return s.gameObject;
        }
        var inv = gm.inventory = Add<ItemDisplay>(Page("Inventory"));
        inv.inventoryTransform = Scroll("InventoryScroll", inv.transform);
        inv.inventoryPagePrefab = Make("InventoryPage", prefabs);
        inv.inventorySlotPrefab = Slot("InventorySlot");
        // Starts empty.
        inv.inventorySlot = new List<InventorySlot>();
        (inv.buttonLeft, inv.buttonRight) = (Btn("PageLeft", inv.transform), Btn("PageRight", inv.transform));
        var im = uic.itemsMenu = Add<ItemsMenu>("ItemsMenu", ui);
        im.itemsMenu = Img("Bag", im.transform);
        // Only the bag image starts hidden; the ItemsMenu object itself stays active.
        im.itemsMenu.gameObject.SetActive(false);
        im.itemsScroll = Scroll("BagScroll", im.itemsMenu.transform);
        im.itemsPage = Make("BagPage", prefabs);
        im.itemSlotPrefab = Slot("ItemSlot");
        (im.openBag, im.closedBag) = (S("BagOpen"), S("BagClosed"));

        // A shop page with three stall buttons and a clock. Select's i is a fresh lambda parameter
        // on each call, so Stall0 to Stall2 buy items 0 to 2.
        ShopUIPage Shop(string name, ShopUIPage.ShopLocation loc)
        {
            var s = Add<ShopUIPage>(Page(name));
            s.shopLocation = loc;
            s.stallItems = Enumerable.Range(0, 3).Select(i =>
            {
                var b = Btn("Stall" + i, s.transform, () => s.BuyItem(i));
                return new ShopUIPage.StallItem { itemButton = b, soldIcon = Img("Sold", b.transform).gameObject, priceTag = Txt("Price", b.transform) };
            }).ToArray();
            var clock = Add<ShopClock>("ShopClock", s.transform);
            (clock.shop, clock.minuteHand, clock.hourHand, clock.shopHand) = (s, Img("MinuteHand", clock.transform), Img("HourHand", clock.transform), Img("ShopHand", clock.transform));
            return s;
        }
        // Each stall button lives in an activity object and opens its shop page. "Yori's Shop"
        // contains a space, so Host needs quotes around it. Every shop has its own Stall0 to
        // Stall2, so Host's press tells them apart with NAME#N.
        Btn("YoriStall", town.transform, Shop("Yori's Shop", ShopUIPage.ShopLocation.VILLAGE).Open);
        Btn("CityStall", cityHub.transform, Shop("City Shop", ShopUIPage.ShopLocation.CITY).Open);
        Btn("StationStall", station.transform, Shop("Station Shop", ShopUIPage.ShopLocation.TRAINSTATION).Open);
        // The popup's CanvasGroup starts at alpha 0, so Shown hides its texts from Look, which
        // lists it through itemPopup.visible instead.
        var pop = uic.itemPopup = Add<ShopPopup>("ShopPopup", ui);
        pop.group = Add<CanvasGroup>(pop.gameObject);
        pop.group.alpha = 0;
        var pt = pop.transform;
        pop.itemIcon = Img("ItemIcon", pt);
        pop.itemName = Txt("ItemName", pt);
        pop.descriptionText = Txt("ItemDescription", pt);
        pop.priceBox = Img("PriceBox", pt);
        pop.price = Txt("ItemPrice", pop.priceBox.transform);
        // "Not enough carrots!" starts hidden.
        pop._youBrokeBoy = Txt("Broke", pt, "Not enough carrots!").gameObject;
        pop._youBrokeBoy.SetActive(false);
        pop.buyButton = Btn("Buy", pt, pop.Buy).gameObject;
        pop.sellButton = Btn("Sell", pt, pop.Sell).gameObject;
        pop.quantityUI = Make("QuantityPicker", pt);
        pop.quantityText = Txt("SellQuantity", pop.quantityUI.transform);
        // More and Less call AddQuantity and SubtractQuantity on the popup.
        Btn("More", pop.quantityUI.transform, pop.AddQuantity);
        Btn("Less", pop.quantityUI.transform, pop.SubtractQuantity);
        Btn("ClosePopup", pt, pop.Close);

        var gp = uic.gachaManager = Add<GachaponManager>(Page("GachaponManager"));
        lh.gachaManager = gp;
        gp.pagesView = Scroll("Album", gp.transform);
        // The roll button calls GachaMachine.Roll directly.
        Btn("RollButton", gp.transform, () => machine.Roll());
        gp.pages = new List<GachaPage>();
        var gpage = Add<GachaPage>("GachaPage", prefabs);
        gpage.pageTransform = (RectTransform)gpage.transform;
        gpage.shelves = Enumerable.Range(0, 3).Select(i => Make("Shelf" + i, gpage.transform).transform).ToArray();
        gp.genericGachaPage = gpage;
        var tile = gp.genericGachaPrefab = Add<GachaPrefab>("GachaTile", prefabs);
        tile.gachaArt = Add<Image>(tile.gameObject);
        // The tile art starts fully clear.
        tile.gachaArt.color = Color.clear;
        tile.silhouette = Add<RawImage>("Silhouette", tile.transform);
        tile.newGacha = Add<ParticleSystem>("NewSparkle", tile.transform);
        gp.gachaItems = new GachaponManager.GachaList();
        // Item2 and Item3 are cast by number to GameManager.Location and GachaRarity. Golden
        // Rabbit and Neon Cat have rarity 1; all the others have 0.
        foreach (var t in new[] { ("Acorn Toy", 0, 0), ("Mushroom Toy", 0, 0), ("Frog Toy", 0, 0), ("Golden Rabbit", 0, 1), ("Taxi Toy", 1, 0), ("Pigeon Toy", 1, 0), ("Robot Toy", 1, 0), ("Neon Cat", 1, 1) })
            gp.gachaItems.Add(new GachaponManager.GachaItem
            {
                name = t.Item1, description = "A little " + t.Item1.ToLower() + " from the capsule machine.", art = S(t.Item1),
                location = (GameManager.Location)t.Item2, rarity = (GachaponManager.GachaRarity)t.Item3,
            });
        // Sprites in the same order as gachaItems.
        lh.gachaSprites = gp.gachaItems.array.Select(g => g.art).ToArray();
        var roll = gp.roll = Add<GachaponRoll>("GachaponRoll", ui);
        roll.gachaAnim = Add<Animator>(roll.gameObject);
        // The roll's group starts hidden and takes no input. Until something changes that, Host's
        // press on Capsule reports "under a CanvasGroup that takes no input".
        roll.group = Add<CanvasGroup>(roll.gameObject);
        roll.group.alpha = 0;
        roll.group.interactable = roll.group.blocksRaycasts = false;
        roll.gachaArt = Img("GachaArt", roll.transform);
        Btn("Capsule", roll.transform, roll.Wriggle);
        roll.confettiParticles = Add<ParticleSystem>("Confetti", roll.transform);
        roll.ballRenderers = new[] { Img("BallTop", roll.transform), Img("BallBottom", roll.transform) };
        (roll.ballSprites, roll.rareBallSprites) = (new[] { S("BallTop"), S("BallBottom") }, new[] { S("RareBallTop"), S("RareBallBottom") });
        roll.toyPrefab = Add<Toy>("Toy", prefabs);
        roll.toyPrefab.sr = Add<SpriteRenderer>(roll.toyPrefab.gameObject);
        // The description group is also not interactable, which blocks ShareToy for Host in the
        // same way.
        roll.descGroup = Group("GachaDescription", roll.transform, 0);
        roll.descGroup.interactable = false;
        (roll.gTitle, roll.gDesc) = (Txt("GachaTitle", roll.descGroup.transform), Txt("GachaText", roll.descGroup.transform));
        Btn("ShareToy", roll.descGroup.transform, roll.Share);

        var diary = uic.diaryManager = Add<DiaryPage>(Page("DiaryPage"));
        var dt = diary.transform;
        // 52 entries. Entry i shows activity earned[i], so entry 0 is 37, Mori's visit. Entries 24
        // to 50 are "Memory i" with activity -1, and entry 51 is the giant carrot, also -1.
        int[] earned = { 37, 32, 21, 23, 0, 1, 2, 3, 4, 5, 6, 7, 8, 97, 98, 99, 100, 101, 106, 108, 123, 131, 198, 199 };
        diary.diaries = Enumerable.Range(0, 52).Select(i => new DiaryPage.Diary
        {
            name = i == 51 ? "A giant carrot!" : i < earned.Length ? gm._activitiesList[earned[i]].activityName : "Memory " + i,
            _photo = S("DiaryPhoto" + i), activityNumber = i < earned.Length ? earned[i] : -1,
        }).ToArray();
        diary.entryList = Make("Entries", dt).transform;
        diary.entryPrefab = Btn("DiaryRow", prefabs);
        Txt("RowText", diary.entryPrefab.transform);
        (diary.photo, diary.entryName, diary.entryDate) = (Img("Photo", dt), Txt("EntryName", dt), Txt("EntryDate", dt));
        Btn("ShareDiary", dt, diary.Share);
        var cal = Add<CalenderUpdate>("Calendar", dt);
        (cal._day, cal._month) = (Txt("CalendarDay", cal.transform), Txt("CalendarMonth", cal.transform));
        // MonthNames holds 13 strings, the last one empty; Take(12) keeps January to December.
        cal._months = System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.MonthNames.Take(12).ToArray();
        // Starts inactive; Look reports it through activeSelf.
        var entry = diary.newEntryPopup = Make("NewDiaryEntry", ui, null, 0, 0, false);
        (diary.newEntryPhoto, diary.newEntryName, diary.newEntryDate) = (Img("NewEntryPhoto", entry.transform), Txt("NewEntryName", entry.transform), Txt("NewEntryDate", entry.transform));
        // Closing deactivates the popup through its own SetInactive.
        Btn("CloseNewEntry", entry.transform, Add<SetInactive>(entry).SetAactiveFalse);

        var opt = Add<OptionsUIPage>(Page("OptionsUIPage"));
        (opt.musicSlider, opt.sfxSlider, opt.notificationsEnabled) = (Add<Slider>("MusicVolume", opt.transform), Add<Slider>("SfxVolume", opt.transform), Add<Toggle>("Notifications", opt.transform));
        // Unity's UI raises onValueChanged when value or isOn is set, so Host's press with
        // set_value or set_isOn reaches these handlers.
        opt.musicSlider.onValueChanged.AddListener(opt.AdjustMusicVolume);
        opt.sfxSlider.onValueChanged.AddListener(opt.AdjustSFXVolume);
        opt.notificationsEnabled.onValueChanged.AddListener(opt.ToggleNotifications);
        Btn("RateButton", opt.transform, () => EPPZ.Rate.Plugin.Rate.NativePluginInstance().OpenAppStoreRatingPage());
        (EPPZ.Rate.Rate.androidAppID, EPPZ.Rate.Rate.iOSAppID) = ("com.example.game", "0000000000");
        var cash = uic.cashShopManager = Add<CashShopUIPage>(Page("CashShopUIPage"));
        // A cash-shop button that calls Purchase. Its id is the lowered name, e.g. carrots1000,
        // which keys its price in BillingStore.Prices. reward holds the action to run for it.
        IAPItem Iap(string name, string price, UnityAction reward)
        {
            var it = Add<IAPItem>(Btn(name, cash.transform).gameObject);
            it.GetComponent<Button>().onClick.AddListener(it.Purchase);
            it.id = name.ToLower();
            it.priceText = Txt("Price", it.transform);
            it.reward = new UnityEvent();
            it.reward.AddListener(reward);
            BillingStore.Prices[it.id] = price;
            return it;
        }
        // The fertiliser pack adds 3 to the save, then calls UpdateFertiliser and SaveGame.
        cash.items = new[]
        {
            Iap("Carrots1000", "$0.99", () => gm.AddCarrots(1000)),
            Iap("Carrots5000", "$3.99", () => gm.AddCarrots(5000)),
            Iap("Fertiliser3", "$1.99", () => { gm._save.fertiliser += 3; gm.fertiliserSystem.UpdateFertiliser(); gm.SaveGame(); }),
        };

        var help = uic.helpPage = Add<HelpPage>("HelpPage", ui);
        help.group = Add<CanvasGroup>(help.gameObject);
        help.group.alpha = 0;
        // Help starts hidden and takes no input.
        help.group.interactable = help.group.blocksRaycasts = false;
        help.popup = Img("HelpPopup", help.transform);
        Txt("HelpText", help.popup.transform, "Tsuki lives her own life. Harvest carrots, shop, and see what she does each day!");
        var dm = uic.dialogueManager = Add<DialogueManager>("DialogueManager", ui);
        // The dialogue box starts inactive; Look lists the manager through its showing flag.
        dm.box = Make("DialogueBox", dm.transform, null, 0, 0, false);
        dm.text = Txt("DialogueText", dm.box.transform);
        (dm.nextButton, dm.yesButton, dm.noButton) = (Btn("Next", dm.box.transform, dm.Next), Btn("Yes", dm.box.transform, dm.Yes), Btn("No", dm.box.transform, dm.No));
        (dm.yesText, dm.noText) = (Txt("YesText", dm.yesButton.transform), Txt("NoText", dm.noButton.transform));

        var daily = gm._dailyRewardPopUp = Make("DailyReward", ui, null, 0, 0, false);
        gm._dailyPopUpAnim = Add<Animator>(daily);
        // Ten buttons, Reward1 to Reward10, all call DailyPopUpCollect. Button i is labelled
        // (i+1)*10 carrots, so 10 to 100, and its Collected text follows the same order.
        gm._rewardbtn = Enumerable.Range(1, 10).Select(i => Btn("Reward" + i, daily.transform, gm.DailyPopUpCollect)).ToArray();
        for (int i = 0; i < 10; i++) Txt("Reward", gm._rewardbtn[i].transform, (i + 1) * 10 + " carrots");
        gm._rewardCollected = gm._rewardbtn.Select(b => Txt("Collected", b.transform, "collected").gameObject).ToArray();
        (gm.dailyArrow, gm._goldTicket) = (Img("DailyArrow", daily.transform).gameObject, Img("GoldTicket", daily.transform).gameObject);
        Btn("CloseDaily", daily.transform, Add<SetInactive>(daily).SetAactiveFalse);
        var bubble = gm.useItem = Add<UIWorldItem>("UseItemBubble", ui);
        Add<Animator>(bubble.gameObject);
        Btn("UseButton", bubble.transform, gm.StartUseItem);
        // Scale zero keeps the use-item bubble invisible until it is scaled up.
        bubble.transform.localScale = Vector3.zero;

        // The counter, the menu and the buttons on the screen.
        uic.uiCanvas = canvas;
        // The black screen starts opaque at alpha 1, and the carrot counter starts invisible at 0.
        uic.blackScreen = Group("BlackScreen", ui, 1);
        uic.coins = Group("Coins", ui, 0);
        uic._currency = Txt("CarrotCount", uic.coins.transform);
        var menu = Make("Menu", ui, "Menu");
        uic.menu = Add<CanvasGroup>(menu);
        uic._currency2 = Txt("MenuCarrotCount", menu.transform);
        Add<ScrollingRawImage>("MenuPattern", menu.transform).texture = new Texture2D(8, 8) { name = "MenuPattern" };
        var mt = menu.transform;
        uic.itemsBtn = Btn("ItemsButton", mt, im.ToggleItems);
        uic.mailBtn = Btn("MailButton", mt, gm.CollectMail);
        // Carrot Mail, item 32, uses the mail button as its visible item.
        gm._items[32].visibleItem = uic.mailBtn.gameObject;
        var townBtn = Btn("TownButton", mt, gm.ToTown);
        // The town hint's SetInactiveOnFocus names activity 21, Town.
        Add<SetInactiveOnFocus>(Img("TownHint", townBtn.transform).gameObject).activityNum = 21;
        var gachaBtn = Btn("GachaButton", mt, gp.Open);
        gp.gachaNotification = Img("NewToyBadge", gachaBtn.transform).gameObject;
        gp.gachaNotification.SetActive(false);
        // The menu's buttons, in this order.
        uic.menuButtons = new[]
        {
            Btn("HomeButton", mt, gm.ToHome), townBtn, Btn("CityButton", mt, gm.ToCity), Btn("MallButton", mt, gm.ToMall),
            Btn("HotelButton", mt, gm.ToHotel), Btn("TrainButton", mt, gm.ToTrain), uic.itemsBtn, uic.mailBtn, gachaBtn,
            Btn("DiaryButton", mt, diary.Open), Btn("OptionsButton", mt, opt.Open), Btn("CashShopButton", mt, cash.Open),
        };
        uic.backButton = Btn("BackButton", ui, uic.Back);
        var hb = gm.helpButton = Add<HelpButton>(Btn("HelpButton", ui, help.Open).gameObject);
        hb.icon = hb.GetComponent<Image>();
        hb.glow = Img("HelpGlow", hb.transform);
        hb.glowing = true;
        // Rises to 1.1 at 0.7, then settles at 1: a small overshoot.
        uic.bounceCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 1.1f), new Keyframe(1, 1));
        uic._rarityIcon = Img("RarityIcon", ui);
        // One sprite per rarity, in Common, Uncommon, Rare, Legendary order.
        uic.rarity = new[] { S("Common"), S("Uncommon"), S("Rare"), S("Legendary") };
        var caught = uic.NewFishCaught = Make("NewFishCaught", ui, null, 0, 0, false);
        uic.fishIcon = Img("FishIcon", caught.transform);
        uic.fishName = Txt("FishName", caught.transform);
        Btn("CloseFish", caught.transform, Add<SetInactive>(caught).SetAactiveFalse);
        // Runs last, so every button built above, including inactive ones and prefabs, gets the
        // click sound after its own listener. Buttons created later get none.
        foreach (var b in Resources.FindObjectsOfTypeAll<Button>()) b.onClick.AddListener(am.SfxPlay);
    }
}
