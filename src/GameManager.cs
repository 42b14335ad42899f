/*
 * Central singleton that owns the persisted Save record, the table of timed activities and the
 * item catalogue, and drives the scene from them. Awake publishes the instance and loads the save
 * file, or creates a new one and starts the tutorial coroutine. Start then runs one check pass and
 * shows the current activity. Each check pass sets day or night from the clock and shows scenery
 * for owned items. When the current activity's duration has passed, it moves to the queued
 * activity, or else to a random one whose location, item, carrot, timing and friendship rules all
 * pass. Inventory, carrot, tutorial and daily-reward changes rewrite the whole save file at once,
 * and world taps are routed by collider tag in Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Serialization;

/// <summary>
/// Awake overwrites the static instance, and the nested Item, InventoryItem and ActivitiesList
/// helpers read their tables through it, so those helpers only work once Awake has run.
/// </summary>
public class GameManager : MonoBehaviour
{

    public GameObject Mori;
    public Dialogue yoriTutorialDialogue;

    /// <summary>
    /// Activity number of the last world item tapped: Update stores it when the item popup opens,
    /// and StartUseItem or a tap on a UseItem-tagged object reads it.
    /// </summary>
    public int itemactivitynum;
    /// <summary>
    /// Popup shown above a tapped item; Update treats a local scale magnitude above 0.1 as "open"
    /// and closes it on the next world tap.
    /// </summary>
    public UIWorldItem useItem;

    public Animator _dailyPopUpAnim;
    public GameObject _dailyRewardPopUp;
    /// <summary>
    /// _rewardCollected and _rewardbtn are parallel arrays indexed by reward slot; DailyPrizePopUp
    /// loops over _rewardCollected.Length and indexes _rewardbtn with the same index, so _rewardbtn
    /// needs at least as many entries.
    /// </summary>
    public GameObject[] _rewardCollected;
    public Button[] _rewardbtn;
    public bool _rewardOfTheDayCollected;
    public GameObject _goldTicket;

    public TimeSpan awaySpan;

    //Lighting and dynamic sky
    public Material nightMat;
    public Material lightMat;
    /// <summary>
    /// Day uses entries 0 and 2 and Night uses entries 1 and 3, so at least four sprites are
    /// required.
    /// </summary>
    public Sprite[] skySprites;
    /// <summary>
    /// Gets sprite 2 by day and sprite 1 by night, unlike the sky renderers, which get 0 and 1.
    /// </summary>
    public SpriteRenderer _lakeSkyRenderer;
    public SpriteRenderer[] PurpleSky;
    public SpriteRenderer[] sky;
    public GameObject _dayObject;
    /// <summary>
    /// Awake replaces any inspector value with every object tagged "Light"; Unity's tag search
    /// returns only active objects, so a light that is inactive at that moment is never toggled by
    /// LightsOn or LightsOff.
    /// </summary>
    public GameObject[] _lights;

    /// <summary>
    /// Catalogue addressed by index: activities name their requirement as an index here, and
    /// HasInventoryItem(int) treats index 0 as always owned.
    /// </summary>
    public Item[] _items;
    public GameObject FoxShopDoor;
    public GameObject _carrotpos;
    /// <summary>
    /// Prefab instanced by SpawnCarrots and DailyPopUpCollect; each copy is parented under
    /// _carrotpos.
    /// </summary>
    public GameObject _carrot;

    public int _tempoActivity;
    /// <summary>
    /// Activity number in force before the most recent change; NewActivity and SetActivity both
    /// write it before switching.
    /// </summary>
    public int prevActivity;

    //Heart 
    public ParticleSystem _heart;
    /// <summary>
    /// Tsuki emits hearts and increments this only while it is below 5, and Start sets it to 5.
    /// </summary>
    public int _heartCollected;

    //Dust
    public GameObject _dust;

    // Help menu
    public HelpButton helpButton;

    /// <summary>
    /// Written only by Day and Night, which CheckTime picks from the clock hour; ToHome, ToTown,
    /// ToHotel and the tutorial dialogue branch on it.
    /// </summary>
    public enum Cycle { Day, Night }
    /// <summary>
    /// Random selection only offers activities whose mainLocation equals the save's current
    /// location.
    /// </summary>
    public enum Location { MushroomVillage, City }
    public enum SubLocation
    {
        None,
        MushroomVillage_Home,
        MushroomVillage_Garden,
        MushroomVillage_Lake,
        MushroomVillage_TownHub,
        MushroomVillage_TrainStation,
        MushroomVillage_Kyudo,
        MushroomVillage_TrainIn,
        MushroomVillage_TrainOut,
        GreatCity_CityHub,
        GreatCity_CubicleHotel,
        GreatCity_Mall,
        GreatCity_GrandHotel,
        GreatCity_TrainStation,
        GreatCity_TrainOut,
    }

    // Array of Activities
    [System.Serializable]
    public class ActivitiesList
    {
        /// <summary>
        /// GetActivityNum matches on this name and returns the first hit, so two entries with the
        /// same name resolve to the earlier index.
        /// </summary>
        public string activityName;
        public GameObject _activities;
        /// <summary>
        /// Duration in minutes; ActivityOver and CountDown compare it with whole minutes elapsed
        /// since the save's _activityStartTime.
        /// </summary>
        public int _activitiesTime;
        [HideInInspector] public int startHour;
        [HideInInspector] public int endHour;
        [HideInInspector] public int startHour2;
        [HideInInspector] public int endHour2;

        /// <summary>
        /// An activity is eligible for random selection only if at least one Timing.Check() returns
        /// true, so an empty array makes it never eligible.
        /// </summary>
        public CubicleSleepTime.Timing[] timings;

        public SubLocation location;
        public Location mainLocation;

        /// <summary>
        /// Index into _items; 0 counts as "no requirement" because HasInventoryItem(0) is always
        /// true. When the referenced item is usable, SetActivity consumes one on entry.
        /// </summary>
        public int requiredItem;
        /// <summary>
        /// Minimum carrots needed; maximumCarrots, when above zero, rejects the activity once
        /// carrots reach it. Example: max 500 with 500 carrots is rejected, with 499 it passes.
        /// </summary>
        public int requiredCarrots;
        public int maximumCarrots;

        /// <summary>
        /// Minimum friendship level per character name; every entry must be met for
        /// CheckRequirement to pass.
        /// </summary>
        public Friendships[] _friendships;

        /// <summary>
        /// Linear search of the live table by activityName, returning the position. RandomActivity
        /// needs it because it works on a shuffled copy whose positions differ from the real ones.
        /// Throws when the name is absent.
        /// </summary>
        public int GetActivityNum()
        {
            for (int i = 0; i < GameManager.instance._activitiesList.Length; i++)
            {
                if (GameManager.instance._activitiesList[i].activityName == activityName)
                {
                    return i;
                }
            }
            throw new Exception("activity not in array");
        }


        [Serializable]
        public struct Friendships
        {
            /// <summary>
            /// Matched against Characters.name in CheckFriendship; a name with no matching
            /// character is skipped, not treated as failing.
            /// </summary>
            public string name;
            public int friendship;
        }
    }
    public ActivitiesList[] _activitiesList;

    /// <summary>
    /// Gathered once in Awake; RandomAppearance reseeds Unity's random generator and calls Random()
    /// on each entry.
    /// </summary>
    private CubicleSleepTime[] sleepTimes;

    // Array of Characters
    [System.Serializable]
    public class Characters
    {
        /// <summary>
        /// friendShiplevel and virginBroke persist through Save.friendship and Save._virginBroke by
        /// array position, so reordering _Characters attaches loaded values to different
        /// characters.
        /// </summary>
        public string name;
        public bool _lastTalk;
        public int friendShiplevel;
        public bool virginBroke;
    }
    public Characters[] _Characters;

    /// <summary>
    /// Moved onto the reward button for the current _dailyPrizeNum by DailyPrizePopUp.
    /// </summary>
    public GameObject dailyArrow;

    // Save files
    private DateTime _currentTime;
    /// <summary>
    /// When true, CurrentTime returns _currentTime, which NextHour advances; otherwise it asks
    /// UnbiasedTime for the real time.
    /// </summary>
    public bool simulatedTime;
    /// <summary>
    /// Every timer in this class reads this, so switching simulatedTime changes activity rollover,
    /// day and night, travel and the daily reward together.
    /// </summary>
    public DateTime CurrentTime
    {
        get
        {
            if (simulatedTime)
                return _currentTime;
            else return UnbiasedTime.Instance.Now();
        }
    }

    /// <summary>
    /// The whole object graph is written with BinaryFormatter, so Save and every type it contains
    /// must be marked serializable.
    /// </summary>
    [System.Serializable]
    public class Save
    {
        // Carrot Counter
        public int _dailyPrizeNum;
        public bool _collectCarrot;
        public string _firstDiaryDate;
        public string _SecondDiaryDate;
        /// <summary>
        /// Harvest timer origin: reset on carrot collection and mail collection. New saves set it
        /// 24 hours back.
        /// </summary>
        public DateTime _CarrotStartTime;
        public DateTime _ShopStartTime;

        /// <summary>
        /// Holds the time the daily reward was last collected, since DailyPopUpCollect writes it.
        /// New saves set it 48 hours back, so the first DailyPrize check sees a gap of more than
        /// one day.
        /// </summary>
        public DateTime _GameStartTime;
        //Timer starter on ending the current activity;
        public DateTime _activityStartTime;
        /// <summary>
        /// Written on pause and on quit, just before saving.
        /// </summary>
        public DateTime _AwayTime;
        /// <summary>
        /// Set to City when activity 98 runs and back to MushroomVillage when an activity ends
        /// while activity 199 is current.
        /// </summary>
        public Location _location;

        /// <summary>
        /// Set by CountDown to whether the current activity's duration has elapsed.
        /// </summary>
        public bool Free = true;
        /// <summary>
        /// Index into _activitiesList; negative requests are clamped to 0 by SetActivity.
        /// </summary>
        public int _currentActivity;
        /// <summary>
        /// Queued activity for the next rollover. 0 means nothing is queued and a random one is
        /// picked, so activity 0 itself cannot be queued. NextActivity clears it after use.
        /// </summary>
        public int _NextActivity;

        public bool[] _itemsbought;
        public int[] ShopCurrent;
        /// <summary>
        /// Legacy int array; on start load it is converted into inventoryItems and replaced by a
        /// one-element array, so the Length &gt; 1 test stops the conversion from running again.
        /// </summary>
        public int[] inventory;
        public int carrots;
        /// <summary>
        /// _diaryNum and _diaryDate are parallel legacy lists, and each date string is split on '/'
        /// and read as day, month, year.
        /// </summary>
        public List<int> _diaryNum;
        public List<string> _diaryDate;
        public Mail[] savedMail;

        /// <summary>
        /// Parallel to _Characters and rebuilt in full by every SaveGame.
        /// </summary>
        public int[] friendship;
        public bool[] _virginBroke;

        //Options Save
        public bool _notification;
        public float _volumn;
        public float _sfx;

        /// <summary>
        /// LoadGame forces this to 100 on every load of an existing file.
        /// </summary>
        public int _happiness;
        public int _hunger;

        public DateTime _travelStartTime;
        /// <summary>
        /// Hours the city stay lasts before NewActivity queues activity 198; RunActivity picks it
        /// when activity 98 starts.
        /// </summary>
        public int _travelTime;

        public List<CubicleSleepTime.SleepSave> savedSleep;

        public bool reviewed;

        public bool helpViewed;

        public List<InventoryItem> inventoryItems;

        /// <summary>
        /// Indices into the gacha manager's gachaItems, which LoadGame marks collected.
        /// </summary>
        public List<int> gachaCollected;

        public LocalisationHelper.Language language;

        /// <summary>
        /// Update only calls UseFertiliser on a fertiliser tap while this is above zero.
        /// </summary>
        public int fertiliser;

        public List<int> fishVirginity;
        /// <summary>
        /// Tutorial stage: 0 at start, 1 after StartTutorial3, 2 after StartTutorial4, 5 when
        /// finished. Below 5, pause handling and the daily prize are skipped.
        /// </summary>
        public int tutorialProgress;
        public List<ShopUIPage.ShopSave> shopSaveStates;
        public List<DiaryPage.DiarySave> diarySaves;
        /// <summary>
        /// Each point adds 10 carrots to a harvest and is reset to 0 by CollectCarrot.
        /// </summary>
        public int carrotFertilised;
    }

    [System.Serializable]
    public struct Mail
    {
        public int MailNum;
        // 0 -> Daily
        // 1 -> Diary
        public int MailType;
    }

    //Shared Info

    [System.Serializable]
    public class Item
    {
        /// <summary>
        /// Lookup key for GetNum, GetItem and inventory matching; inventory entries store only this
        /// name.
        /// </summary>
        public string name;

        /// <summary>
        /// The attribute tells Unity to load data serialized under the listed name into this field.
        /// </summary>
        [FormerlySerializedAs("ItemDetails")]
        public string description;

        public Sprite icon;
        public int price;
        public bool stallItem;

        [FormerlySerializedAs("inStal")]
        public bool inStall;
        public bool bought;
        /// <summary>
        /// CheckItems shows this object while the item is owned and hides it otherwise; null is
        /// allowed.
        /// </summary>
        public GameObject visibleItem;

        /// <summary>
        /// A usable item is consumed, one unit, when an activity that requires it starts.
        /// </summary>
        [FormerlySerializedAs("UseableItem")]
        public bool usableItem;

        public ShopUIPage.ShopLocation location;

        /// <summary>
        /// Returns the position of the first catalogue entry with this name. "Sardine" and "Small
        /// Fish" fall back to 16 when no entry matches, and any other unknown name throws.
        /// </summary>
        public int GetNum()
        {
            for (int i = 0; i < GameManager.instance._items.Length; i++)
            {
                if (GameManager.instance._items[i].name == name)
                {
                    return i;
                }
            }
            if (name == "Sardine" || name == "Small Fish")
            {
                return 16;
            }
            throw new Exception("item not found");
        }
    }

    [Serializable]
    public class InventoryItem
    {
        public string name;
        public int quantity;

        /// <summary>
        /// New entries start at quantity 1; only the name is kept, so later lookups go back through
        /// the catalogue.
        /// </summary>
        public InventoryItem(Item _item)
        {
            name = _item.name;
            quantity = 1;
        }

        /// <summary>
        /// Same search as GetNum, returning the catalogue entry itself, with the same
        /// "Sardine"/"Small Fish" fallback to entry 16.
        /// </summary>
        public Item GetItem()
        {
            for (int i = 0; i < GameManager.instance._items.Length; i++)
            {
                if (GameManager.instance._items[i].name == name)
                {
                    return GameManager.instance._items[i];
                }
            }
            if (name == "Sardine" || name == "Small Fish")
            {
                return GameManager.instance._items[16];
            }
            throw new Exception("item not found:" +name);
        }

        public int GetNum()
        {
            for (int i = 0; i < GameManager.instance._items.Length; i++)
            {
                if (GameManager.instance._items[i].name == name)
                {
                    return i;
                }
            }
            if (name == "Sardine" || name == "Small Fish")
            {
                return 16;
            }
            throw new Exception("item not found");
        }
    }

    /// <summary>
    /// Live game state; SaveGame writes it whole and LoadGame replaces it whole.
    /// </summary>
    public Save _save;

    /// <summary>
    /// Set by SetActivity(int, bool) when refreshChars is false; nothing in this class clears it.
    /// </summary>
    public bool dontRefreshCharacters;
    public float timeLapseTimer;
    /// <summary>
    /// When true, SetActivity runs the new activity at once instead of raising the UI blackout.
    /// </summary>
    public bool timelapseMode;

    public Cycle _cycle;

    public static GameManager instance;

    /// <summary>
    /// Order matters: instance is set before LoadGame because the Save initializers call
    /// instance.CurrentTime and LoadGame migration uses the nested helpers, and sleepTimes is
    /// filled before any RandomAppearance.
    /// </summary>
    private void Awake()
    {

        instance = this;
        sleepTimes = FindObjectsOfType<CubicleSleepTime>();
        gameTime = 0;
        // true enables the legacy inventory migration and the tutorial-restart branch, which only
        // the startup load uses.
        LoadGame(true);
 
      _lights = GameObject.FindGameObjectsWithTag("Light");
    }

    /// <summary>
    /// Seconds of scaled time since Awake, accumulated in Update.
    /// </summary>
    public float gameTime;

    /// <summary>
    /// Whole days since the first diary entry; the cast drops the fraction, so 2.9 days becomes 2.
    /// </summary>
    public int daysPlayed;

    public CarrotFarm farm;
    public FertiliserSystem fertiliserSystem;
    public CityAnimal cityAnimals;
    public CameraManager cameraManager;
    public ItemDisplay inventory;
    public ShareManager shareManager;

    // Use this for initialization
    void Start()
    {
        // Base that NextHour advances; only read once simulatedTime is on.
        _currentTime = DateTime.Now;
        _heartCollected = 5;
        // The check pass may roll over to a new activity before RunActivity shows the current one;
        // SetActivity raises the blackout while doing so, and the next line lowers it for the
        // first frame.
        RunChecks(false);
        RunActivity();

        UIController.instance.blackOut = false;
        UIController.instance.coinsOpened = true;

        UIController.instance.cashShopManager.InitializePurchasing();

        farm.UpdateCarrot();

        Application.targetFrameRate = 60;
    }

    void OnApplicationFocus(bool focus)
    {
    }

    /// <summary>
    /// Skipped entirely during the tutorial. Pausing records the away time and saves. Resuming
    /// closes open pages and runs a full check pass, which can switch to a new activity if it ended
    /// while away.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (_save.tutorialProgress < 5)
            return;
        if (pause)
        {
            _save._AwayTime = instance.CurrentTime;
            SaveGame();
        }
        else
        {
            UIController.instance.TurnOffPages(true);
            RunChecks(true);
        }
    }

    /// <summary>
    /// Order matters: CheckTime fixes day or night first, inventory slots and visible items follow,
    /// then the activity may roll over. Hour-seeded appearances, item markers, fertiliser and the
    /// farm are refreshed last.
    /// </summary>
    public void RunChecks(bool checkDiary = true)
    {
        CheckTime();
        inventory.InventorySlotIn();
        CheckItems();
        if (ActivityOver())
        {
            NewActivity();
        }

        RandomAppearance();

        var items = GameObject.FindObjectsOfType<UseItem>();
        foreach (var item in items)
        {
            item.CheckItem();
        }

        fertiliserSystem.UpdateFertiliser();
        farm.UpdateCarrot();
    }



    /// <summary>
    /// Updates both currency labels but, unlike UseCarrots, does not call SaveGame.
    /// </summary>
    public void AddCarrots(int num)
    {
        _save.carrots += num;
        UIController.instance._currency.text = _save.carrots.ToString();
        UIController.instance._currency2.text = _save.carrots.ToString();
    }

    /// <summary>
    /// Clamps at zero: 30 carrots minus 50 leaves 0. Then updates both labels and saves.
    /// </summary>
    public void UseCarrots(int num)
    {
        _save.carrots -= num;
        if (_save.carrots <= 0)
            _save.carrots = 0;
        UIController.instance._currency.text = _save.carrots.ToString();
        UIController.instance._currency2.text = _save.carrots.ToString();
        SaveGame();
    }

    // Save Game to device
    public void SaveGame()
    {
        // Copies per-character state into fresh arrays sized to the current _Characters before
        // writing, so the file always matches the scene's character count.
        _save.friendship = new int[_Characters.Length];
        _save._virginBroke = new bool[_Characters.Length];

        for (int i = 0; i < _Characters.Length; i++)
        {
            _save._virginBroke[i] = _Characters[i].virginBroke;
            _save.friendship[i] = _Characters[i].friendShiplevel;
        }

        // File.Create truncates, so each call replaces savedGames.gd in persistentDataPath with
        // the current _save.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/savedGames.gd");
        bf.Serialize(file, _save);
        file.Close();
    }

    /// <summary>
    /// Entries with no scene object are skipped.
    /// </summary>
    public void SetAllActivitiesActive(bool active = true)
    {
        for (int i = 0; i < _activitiesList.Length; i++)
        {
            if (_activitiesList[i]._activities != null)
            {
                _activitiesList[i]._activities.SetActive(active);
            }
        }
    }

    // Load Game from Device
    public void LoadGame(bool startLoad = false)
    {
        // With no file, the else branch builds a fresh save and starts the tutorial.
        if (File.Exists(Application.persistentDataPath + "/savedGames.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream file = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open))
                _save = (Save)bf.Deserialize(file);

            _save._happiness = 100;

            //Diary Migration from string to save file
            if (_save.diarySaves == null && _save._diaryNum != null)
            {
                // Builds DiarySave entries from the legacy parallel lists, marking each triggered;
                // numbers without a matching date string are dropped.
                _save.diarySaves = new List<DiaryPage.DiarySave>();
                for (int i = 0; i < _save._diaryNum.Count; i++)
                {
                    if (i < _save._diaryDate.Count)
                    {
                        var dateString = _save._diaryDate[i].Split('/');
                        _save.diarySaves.Add(new DiaryPage.DiarySave() { diaryNumber = _save._diaryNum[i], dateAchieved = new DateTime(int.Parse(dateString[2]), int.Parse(dateString[1]), int.Parse(dateString[0])), triggered = true });
                    }
                }
            }
            else if (_save.diarySaves != null && _save.diarySaves.Count > 0)
            {
                // Counted from the first diary entry.
                daysPlayed = (int)CurrentTime.Subtract(_save.diarySaves[0].dateAchieved).TotalDays;
                //Case for upgrading from older version
                for (int i = 0; i < _save.diarySaves.Count; i++)
                {
                    if (_save.diarySaves[i].activityNumber > 0 && _save.diarySaves[i].diaryNumber == 0)
                    {
                        // Relies on UIController.instance already existing, since this can run
                        // during Awake.
                        _save.diarySaves[i].diaryNumber = UIController.instance.diaryManager.GetDiaryNumFromActivity(_save.diarySaves[i].activityNumber);
                    }
                }
            }

            // Load values to active values
            if (_save.friendship != null && _save._virginBroke != null)
            {
                // Bounded by both lengths; _virginBroke is written alongside friendship in
                // SaveGame, so the two arrays share a length.
                for (int i = 0; i < _Characters.Length && i < _save.friendship.Length; i++)
                {
                    _Characters[i].friendShiplevel = _save.friendship[i];
                    _Characters[i].virginBroke = _save._virginBroke[i];
                }
            }

            // Only the Awake call passes true.
            if (startLoad)
            {
                //Go to Tutorial
                if (_save.inventory != null && _save.inventory.Length > 1)
                {
                    //Migration
                    _save.inventoryItems = new List<InventoryItem>();
                    // Non-zero legacy slots go through AddInventoryItem(int), which stacks
                    // repeated numbers and saves on each add.
                    for (int i = 0; i < _save.inventory.Length; i++)
                    {
                        if (_save.inventory[i] != 0)
                        {
                            AddInventoryItem(_save.inventory[i]);
                        }
                    }
                    _save.inventory = new int[1];
                }

                // With fewer than three items and the tutorial unfinished, the loaded save is
                // discarded and the tutorial restarts. With three or more items, the tutorial is
                // marked finished regardless of the stored stage.
                if (_save.inventoryItems == null || _save.inventoryItems.Count < 3)
                {
                    if (_save.tutorialProgress < 5)
                    {
                        // Same starting values as a first install: 500 carrots, activity 37
                        // queued, the harvest timer 24 hours back, the reward timer 48 hours back
                        // and one shop state.
                        _save = new Save
                        {
                            _CarrotStartTime = instance.CurrentTime.AddHours(-24),
                            _GameStartTime = instance.CurrentTime.AddHours(-48),
                            _ShopStartTime = instance.CurrentTime,
                            _AwayTime = instance.CurrentTime,
                            carrots = 500,
                            _NextActivity = 37,
                            ShopCurrent = new int[3],

                            _diaryNum = new List<int>(),
                            _diaryDate = new List<string>(),
                            savedMail = new Mail[5],

                            _notification = true,
                            _volumn = 0.5f,
                            _sfx = 0.5f,
                            _happiness = 100,
                            _hunger = 100,

                            inventoryItems = new List<InventoryItem>(),
                            fishVirginity = new List<int>(),

                            shopSaveStates = new List<ShopUIPage.ShopSave>
                            {
                                new ShopUIPage.ShopSave
                                {
                                    shopName = "Yori's Shop",
                                    shopItems = new int[]{1,7,6},
                                    lastRolled = instance.CurrentTime
                                }
                            }
                        };
                        // Coins and menu stay locked until StartTutorial5 unlocks the menu and a
                        // carrot harvest unlocks the coins.
                        UIController.instance.coinsLocked = UIController.instance.menuLocked = true;

                        Mori.SetActive(true);
                        StartCoroutine(StartTutorial());

                        SaveGame();

                        UIController.instance._currency.text = _save.carrots.ToString();
                        UIController.instance._currency2.text = _save.carrots.ToString();
                        // Leaves LoadGame early, so gacha restoration and the inventory
                        // initialisation below are skipped on this path.
                        return;
                    }
                }
                else
                {
                    _save.tutorialProgress = 5;
                }
            }

            // Legacy path: derives daysPlayed from the first stored date string when one exists.
            if (_save._diaryDate != null && _save._diaryDate.Count > 0)
            {
                var dateString = _save._diaryDate[0].Split('/');
                var date = new DateTime(int.Parse(dateString[2]),int.Parse(dateString[1]),int.Parse(dateString[0]));
                daysPlayed = (int)(instance.CurrentTime.Subtract(date).TotalDays);
            }

            // A null list from an older file is replaced with an empty one so later code can add
            // to it.
            if (_save.gachaCollected != null)
            {
                for (int i = 0; i < _save.gachaCollected.Count; i++)
                {
                    UIController.instance.gachaManager.gachaItems[_save.gachaCollected[i]].collected = true;
                }
            }
            else
            {
                _save.gachaCollected = new List<int>();
            }

            // init guards InitializeInventory so the call after the branches does not repeat it.
            if (!inventory.init)
            {
                inventory.InitializeInventory();
            }

            UIController.instance._currency.text = _save.carrots.ToString();
            UIController.instance._currency2.text = _save.carrots.ToString();
        }
        else
        {
            // First install: builds the default save, locks the menu and starts the tutorial.
            Debug.Log("NewSave");
            // New Save
            _save = new Save
            {
                _CarrotStartTime = instance.CurrentTime.AddHours(-24),
                _GameStartTime = instance.CurrentTime.AddHours(-48),
                _ShopStartTime = instance.CurrentTime,
                _AwayTime = instance.CurrentTime,
                carrots = 500,
                _NextActivity = 37,
                ShopCurrent = new int[3],

                _diaryNum = new List<int>(),
                _diaryDate = new List<string>(),
                savedMail = new Mail[5],

                _notification = true,
                _volumn = 0.5f,
                _sfx = 0.5f,
                _happiness = 100,
                _hunger = 100,

                inventoryItems = new List<InventoryItem>(),
                fishVirginity = new List<int>(),
                shopSaveStates = new List<ShopUIPage.ShopSave>
                {
                    new ShopUIPage.ShopSave
                    {
                        shopName = "Yori's Shop",
                        shopItems = new int[]{1,7,6},
                        lastRolled = instance.CurrentTime
                    }
                }
            };
            UIController.instance.coinsLocked = UIController.instance.menuLocked = true;

            Mori.SetActive(true);
            StartCoroutine(StartTutorial());

            SaveGame();
        }
        // Runs after both branches.
        if (!inventory.init)
        {
            inventory.InitializeInventory();
        }

        UIController.instance._currency.text = _save.carrots.ToString();
        UIController.instance._currency2.text = _save.carrots.ToString();
    }

    /// <summary>
    /// Runs from Awake on a new or restarted save: disables menu buttons, locks the camera, waits
    /// one second of scaled time, centres on Mori, waits half a second, then opens Mori's dialogue.
    /// </summary>
    public IEnumerator StartTutorial()
    {
        print("tutorial boys!");
        UIController.instance.DisableMenuButtons();
        cameraManager.camMode = CameraManager.CamMode.Locked;
        yield return new WaitForSeconds(1);
        cameraManager.Focus(Mori.transform.position.x);
        yield return new WaitForSeconds(.5f);
        Mori.GetComponent<Dialogue>().InitiateConvo();
    }

    /// <summary>
    /// Started by RunActivity when activity 32 runs; uses the first Dialogue under that activity's
    /// scene object.
    /// </summary>
    public IEnumerator StartTutorial2()
    {
        //MORI HOUSE
        Dialogue moriHouse = GetCurrentActivity()._activities.GetComponentInChildren<Dialogue>();
        cameraManager.camMode = CameraManager.CamMode.Locked;
        yield return new WaitForSeconds(1);
        cameraManager.Focus(moriHouse.transform.position.x);
        yield return new WaitForSeconds(.5f);
        moriHouse.InitiateConvo();
    }

    /// <summary>
    /// Started by RunActivity when activity 21 runs with tutorialProgress 0. It sets progress to 1
    /// before waiting, so a second start is not triggered, and picks conversation 0 by day or 1 by
    /// night. This stage does not save.
    /// </summary>
    public IEnumerator StartTutorial3()
    {
        cameraManager.camMode = CameraManager.CamMode.Locked;
        _save.tutorialProgress = 1;
        yield return new WaitForSeconds(1);
        if (_cycle == Cycle.Day)
        {
            yoriTutorialDialogue.InitiateConvo(0);
        }
        else if (_cycle == Cycle.Night)
        {
            yoriTutorialDialogue.InitiateConvo(1);
        }
    }

    /// <summary>
    /// Advances the tutorial to stage 2 and saves.
    /// </summary>
    public IEnumerator StartTutorial4()
    {
        yield return new WaitForSeconds(1);
        cameraManager.camMode = CameraManager.CamMode.Locked;
        yoriTutorialDialogue.InitiateConvo(2);
        _save.tutorialProgress = 2;
        SaveGame();
    }

    /// <summary>
    /// Finishes the tutorial: frees the camera, unlocks and enables the menu buttons and sets stage
    /// 5, which turns on pause handling and the daily prize, then saves.
    /// </summary>
    public IEnumerator StartTutorial5()
    {
        yield return new WaitForSeconds(1);
        cameraManager.camMode = CameraManager.CamMode.Free;
        yoriTutorialDialogue.InitiateConvo(3);
        _save.tutorialProgress = 5;
        UIController.instance.menuLocked = false;
        foreach (Button button in UIController.instance.menuButtons)
            button.interactable = true;
        SaveGame();
    }

    // Update is called once per frame
    void Update()
    {
        gameTime += Time.deltaTime;

        // World taps are handled on release and ignored while any UI page is active.
        if (Input.GetMouseButtonUp(0))
        {
            if (!UIController.instance.UIActive())
            {

                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector2 mousePos2D = new Vector2(mousePos.x, mousePos.y);

                // OverlapPoint returns one collider, so only one object responds to a tap where
                // colliders overlap.
                Collider2D hit = Physics2D.OverlapPoint(mousePos2D);

                // Closes the item popup on any world tap before the hit is handled, so tapping a
                // second item closes the popup and then reopens it there.
                if (useItem.transform.localScale.magnitude > 0.1f)
                {
                    useItem.GetComponent<Animator>().SetTrigger("Close");
                }

                // Tags are tested independently, not as an else chain.
                if (hit != null)
                {
                    if (hit.tag == "carrot")
                    {
                        CollectCarrot();
                    }
                    if (hit.tag == "Tsuki")
                    {
                        Tsuki();
                    }
                    if (hit.tag == "interactableObject")
                    {
                        UIController.instance.dialogueManager.InitiateConvo(hit.gameObject.GetComponent<Dialogue>());
                    }

                    // Opens the popup only when the tapped item's activity is not already current,
                    // and remembers which activity it leads to.
                    if (hit.tag == "Item" && _save._currentActivity != hit.gameObject.GetComponent<UseItem>().activityNum)
                    {
                        useItem.worldPos = hit.transform.position + Vector3.up * 0.4f;
                        useItem.GetComponent<Animator>().SetTrigger("Open");
                        itemactivitynum = hit.gameObject.GetComponent<UseItem>().activityNum;
                    }

                    if (hit.tag == "UseItem")
                    {
                        // Queues the remembered activity and moves the current start time 8 hours
                        // back. Example: an activity of 120 minutes started 10 minutes ago now
                        // counts 490 minutes elapsed, so ActivityOver is true and the next
                        // rollover takes the queued activity.
                        _save._NextActivity = itemactivitynum;
                        _save._activityStartTime = _save._activityStartTime.AddHours(-8);
                        Destroy(hit.gameObject);
                        SaveGame();
                        UIController.instance.blackOut = true;

                    }

                    // Taps on the fertiliser do nothing when the save has none.
                    if (hit.tag == "fertiliser" && _save.fertiliser > 0)
                    {
                        fertiliserSystem.UseFertiliser();
                    }
                }
            }
        }

    }

    public void Night()
    {
        _cycle = Cycle.Night;
        // Tints the night material grey-blue; Day restores it to white.
        nightMat.color = new Color(0.49f, 0.545f, 0.596f);
        foreach (var item in sky)
        {
            item.sprite = skySprites[1];
        }
        foreach (var item in PurpleSky)
        {
            item.sprite = skySprites[3];
        }
        _lakeSkyRenderer.sprite = skySprites[1];
        // Only the x position differs between night and day: -22.19 here and -21.871 in Day.
        FoxShopDoor.transform.position = new Vector3(-22.19f, -3.391f, 0.01f);
        LightsOn();
        _dayObject.SetActive(false);
    }

    public void Day()
    {
        _cycle = Cycle.Day;
        nightMat.color = Color.white;
        foreach (var item in sky)
        {
            item.sprite = skySprites[0];
        }
        foreach (var item in PurpleSky)
        {
            item.sprite = skySprites[2];
        }
        _lakeSkyRenderer.sprite = skySprites[2];
        FoxShopDoor.transform.position = new Vector3(-21.871f, -3.391f, 0.01f);
        LightsOff();
        _dayObject.SetActive(true);
    }

    /// <summary>
    /// Same elapsed-minutes test as ActivityOver, stored in Free instead of returned.
    /// </summary>
    public void CountDown()
    {
        TimeSpan ts = instance.CurrentTime.Subtract(_save._activityStartTime);

        if (ts.TotalMinutes >= _activitiesList[_save._currentActivity]._activitiesTime)
        {
            _save.Free = true;
        }
        else
        {
            _save.Free = false;
        }
    }

    /// <summary>
    /// Example: started at 10:00 with _activitiesTime 90, at 11:30 the elapsed 90 minutes is not
    /// less than 90, so it returns true.
    /// </summary>
    public bool ActivityOver()
    {
        TimeSpan ts = CurrentTime.Subtract(_save._activityStartTime);

        if (ts.TotalMinutes >= _activitiesList[_save._currentActivity]._activitiesTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles travel before choosing. Away from the village, once _travelTime hours have passed
    /// since travel began, activity 198 is queued unless 198 or 199 is already current. Ending 199
    /// sets the location back to the village. Example: travel time 54 and 60 hours elapsed queues
    /// 198. A queued number then wins over a random pick.
    /// </summary>
    public void NewActivity()
    {
        prevActivity = _save._currentActivity;
        TalkedWith();
        if (_save._location != Location.MushroomVillage && _save._currentActivity != 198 && _save._currentActivity != 199)
        {
            if (CurrentTime.Subtract(_save._travelStartTime).TotalHours >= _save._travelTime)
            {
                _save._NextActivity = 198;
            }
        }
        else if(_save._currentActivity == 199)
        {
            _save._location = Location.MushroomVillage;
        }
        if (_save._NextActivity != 0)
        {
            NextActivity(_save._NextActivity);
        }
        else
        {
            RandomActivity();
        }
        // Reports the current clock hour as the screen name of an Analytics screen-visit event.
        AnalyticsEvent.ScreenVisit(CurrentTime.TimeOfDay.Hours.ToString(), null);
    }

    /// <summary>
    /// Tests a shuffled copy so ties between eligible activities are broken at random; the first
    /// candidate passing CheckRequirement is chosen by its real index. If none pass, nothing
    /// changes, the start time stays old and the next check pass tries again.
    /// </summary>
    public void RandomActivity()
    {
        var list = new ActivitiesList[_activitiesList.Length];
        _activitiesList.CopyTo(list, 0);
        list.Shuffle();
        for (int i = 0; i < list.Length; i++)
        {
        
            if (CheckRequirement(list[i]))
            {
                SetActivity(list[i].GetActivityNum());      
                break;
            }
        }
    }

    /// <summary>
    /// Negative numbers map to activity 0. The queue is cleared and the save written after
    /// SetActivity, which has already saved once.
    /// </summary>
    public void NextActivity(int nextActivity)
    {
        if (nextActivity <0)
        {
            SetActivity(0);        
        }
        else
        {
            SetActivity(nextActivity);
        }            
        _save._NextActivity = 0;
        SaveGame();
    }
   
    /// <summary>
    /// Records the old activity, frees the camera, clamps negatives to 0, restarts the timer and
    /// consumes the required item when it is usable, then saves. The scene is not switched here: in
    /// timelapse mode RunActivity runs at once, otherwise the UI blackout is raised.
    /// </summary>
    public void SetActivity(int activityNum)
    {
        prevActivity = _save._currentActivity;
        cameraManager.FreeCam();
        
        if (activityNum < 0)
            _save._currentActivity = 0;
        else
            _save._currentActivity = activityNum;

        _save._activityStartTime = instance.CurrentTime;

        if (_items[GetCurrentActivity().requiredItem].usableItem)
        {
            RemoveInventoryItem(_items[_activitiesList[_save._currentActivity].requiredItem]);
        }
        SaveGame();
        
        if (timelapseMode)
            RunActivity();
        else
        {
            UIController.instance.blackOut = true;
        }
    }

    /// <summary>
    /// Only ever sets dontRefreshCharacters to true; passing true leaves the flag as it was.
    /// </summary>
    public void SetActivity(int activityNum, bool refreshChars = true)
    {
        if (!refreshChars)
        {
            dontRefreshCharacters = true;
        }
        SetActivity(activityNum);
    }

    /// <summary>
    /// Takes the number as text; int.Parse throws on text that is not an integer.
    /// </summary>
    public void SetActivity(string activityNum)
    {
        SetActivity(int.Parse(activityNum));
    }

    /// <summary>
    /// Deactivates every activity object, activates the current one and checks its diary entry. It
    /// then applies per-activity side effects, refreshes camera target, animals, fertiliser, item
    /// markers and appearances, and shows the daily prize once the tutorial is done.
    /// </summary>
    public void RunActivity()
    {
        SetAllActivitiesActive(false);
        GetCurrentActivity()._activities.SetActive(true);
        UIController.instance.diaryManager.CheckDiary(_save._currentActivity);

        if (_save._currentActivity == 98)
        {
            _save._NextActivity = 99; 
            // Unity's integer Random.Range excludes the upper bound, so travel lasts 54 to 71
            // hours.
            _save._travelTime = UnityEngine.Random.Range(54, 72);
            _save._travelStartTime = instance.CurrentTime;
            _save._location = Location.City;
            // Activity 98 also queues 99 and records the travel start and City location.
            Notification_Manager.instance.FarmCountdown();
        }
        else if (_save._currentActivity == 198)
        {
            // Leaving 198 always leads to 199, whose end returns the location to the village in
            // NewActivity.
            _save._NextActivity = 199;
        }
        else if (_save._currentActivity == 32)
        {
           
            StartCoroutine(StartTutorial2());
        }
        else if (_save._currentActivity == 21 && _save.tutorialProgress == 0)
        {
            StartCoroutine(StartTutorial3());
        }

        cameraManager.FindTsuki();
        cityAnimals.ResetAnimalPositions();

        fertiliserSystem.UpdateFertiliser();

        var items = GameObject.FindObjectsOfType<UseItem>();
        foreach (var item in items)
        {
            item.CheckItem();
        }

        RandomAppearance();

        if (_save.tutorialProgress >= 5)
            DailyPrize();

    }

    /// <summary>
    /// Seeds Unity's generator from year, month, day and hour so every call within the same clock
    /// hour produces the same sleep choices and first spawn. It then reseeds from a new Guid so
    /// later random calls are not tied to the hour.
    /// </summary>
    public void RandomAppearance()
    {
        UnityEngine.Random.InitState(instance.CurrentTime.Year * 1000000 + instance.CurrentTime.Month * 10000 + instance.CurrentTime.Day * 100 + instance.CurrentTime.Hour);
        for (int i = 0; i < sleepTimes.Length; i++)
        {
            sleepTimes[i].Random();
        }
        // Animals spawn only once; later calls leave them where they are.
        if (!cityAnimals.spawned)
            cityAnimals.SpawnAnimals();
        UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
    }

    /// <summary>
    /// Marks every character's _lastTalk true, not just the ones in the ending activity.
    /// </summary>
    public void TalkedWith()
    {
        for (int i = 0; i < _Characters.Length; i++)
        {
            _Characters[i]._lastTalk = true;
        }
    }

    /// <summary>
    /// Indexes the table directly, so an out-of-range _currentActivity throws
    /// IndexOutOfRangeException.
    /// </summary>
    public ActivitiesList GetCurrentActivity()
    {
        return _activitiesList[_save._currentActivity];
    }

    /// <summary>
    /// Checks run in order and the first failure returns false: main location, existing scene
    /// object, required item and minimum carrots, maximum carrots, at least one matching timing,
    /// then friendship. Example: minimum 200 and maximum 500 passes at 350 carrots and fails at
    /// 500.
    /// </summary>
    public bool CheckRequirement(ActivitiesList activity)
    {
        if (activity.mainLocation != _save._location)
        {
            return false;
        }

        if (activity._activities != null)
        {
            //Check if has item or requirement met
            if (HasInventoryItem(activity.requiredItem) && _save.carrots >= activity.requiredCarrots)
            {
                if (activity.maximumCarrots > 0 && _save.carrots >= activity.maximumCarrots)
                {
                    return false;
                }
                //Check if time is right
                bool valid = false;
                for (int i = 0; i < activity.timings.Length; i++)
                {
                    if (activity.timings[i].Check())
                    {
                        valid = true;
                        break;
                    }
                }

                if (valid)
                {
                    //Check friendship
                    if (CheckFriendship(activity))
                    {
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Goes through SetActivity(int, bool) with false, so dontRefreshCharacters is set as well.
    /// </summary>
    public void StartUseItem()
    {
        SetActivity(itemactivitynum, false);
    }

    /// <summary>
    /// Every requirement must be met; an empty requirement list passes. Example: requirement 3
    /// against a level of 2 fails at once.
    /// </summary>
    public bool CheckFriendship(ActivitiesList activity)
    {
        for (int i = 0; i < activity._friendships.Length; i++)
        {
            for (int j = 0; j < _Characters.Length; j++)
            {
                if (activity._friendships[i].name == _Characters[j].name)
                {
                    if (_Characters[j].friendShiplevel < activity._friendships[i].friendship)
                        return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Throws for an unknown name; unlike the nested lookups, it has no "Sardine"/"Small Fish"
    /// fallback.
    /// </summary>
    public Item GetItem(string name)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            if (_items[i].name == name)
            {
                return _items[i];
            }
        }
        throw new Exception("no such item:" + name);
    }

    /// <summary>
    /// Stacks onto an existing entry with the same name, otherwise adds a new entry at quantity 1;
    /// GetItem throws for a name missing from the catalogue before anything is added.
    /// </summary>
    public void AddInventoryItem(string name)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if(_save.inventoryItems[i].name == name)
            {
                _save.inventoryItems[i].quantity++;
                SaveGame();
                return;
            }
        }

        _save.inventoryItems.Add(new InventoryItem(GetItem(name)));
        SaveGame();
    }

    /// <summary>
    /// Matches through InventoryItem.GetNum, so a stored "Sardine" absent from the catalogue counts
    /// as number 16; a new entry takes its name from _items[Num].
    /// </summary>
    public void AddInventoryItem(int Num)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].GetNum()== Num)
            {
                _save.inventoryItems[i].quantity++;
                SaveGame();
                return;
            }
        }

        _save.inventoryItems.Add(new InventoryItem(_items[Num]));
        SaveGame();
    }

    /// <summary>
    /// Refreshes the inventory slots only when stacking onto an existing entry.
    /// </summary>
    public void AddInventoryItem(Item item)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].name == item.name)
            {
                _save.inventoryItems[i].quantity++;
                inventory.InventorySlotIn();
                SaveGame();
                return;
            }
        }

        _save.inventoryItems.Add(new InventoryItem(item));
        SaveGame();
    }

    /// <summary>
    /// Acts on the first matching entry only, drops it once its quantity reaches zero and saves;
    /// when nothing matches it neither changes nor saves anything.
    /// </summary>
    public void RemoveInventoryItem(int itemNum)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].GetNum() == itemNum)
            {
                if (_save.inventoryItems[i].quantity > 0)
                {
                    _save.inventoryItems[i].quantity--;
                    if (_save.inventoryItems[i].quantity <= 0)
                    {
                        _save.inventoryItems.RemoveAt(i);
                    }
                }
                SaveGame();
                return;
            }
        }
    }

    /// <summary>
    /// Removing more than is held removes the entry: quantity 3 minus 5 gives -2, which is at or
    /// below zero.
    /// </summary>
    public void RemoveInventoryItem(int itemNum, int numRemove = 1)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].GetNum() == itemNum)
            {
                if (_save.inventoryItems[i].quantity > 0)
                {
                    _save.inventoryItems[i].quantity -= numRemove;
                    if (_save.inventoryItems[i].quantity <= 0)
                    {
                        _save.inventoryItems.RemoveAt(i);
                    }
                }
                SaveGame();
                return;
            }
        }
    }

    /// <summary>
    /// Matches by name and refreshes the inventory slots after the change.
    /// </summary>
    public void RemoveInventoryItem(Item item, int numRemove = 1)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].name == item.name)
            {
                if (_save.inventoryItems[i].quantity > 0)
                {
                    _save.inventoryItems[i].quantity -= numRemove;
                    if (_save.inventoryItems[i].quantity <= 0)
                    {
                        _save.inventoryItems.RemoveAt(i);
                    }
                }
                inventory.InventorySlotIn();
                SaveGame();
                return;
            }
        }
    }

    /// <summary>
    /// Presence by name only; entries are removed when their quantity reaches zero, so a listed
    /// entry has a positive quantity unless set elsewhere.
    /// </summary>
    public bool HasInventoryItem(Item item)
    {
        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].name == item.name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Item 0 always counts as owned, which is how activities with no required item pass
    /// CheckRequirement.
    /// </summary>
    public bool HasInventoryItem(int itemNum)
    {
        if (itemNum == 0)
        {
            return true;
        }

        for (int i = 0; i < _save.inventoryItems.Count; i++)
        {
            if (_save.inventoryItems[i].GetNum() == itemNum)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Consumes one of the current activity's required item when that item is usable, the same step
    /// SetActivity performs on entry.
    /// </summary>
    public void UseItem()
    {
        if (_items[_activitiesList[_save._currentActivity].requiredItem].usableItem)
        {
            RemoveInventoryItem(_items[_activitiesList[_save._currentActivity].requiredItem]);
        }
    }

    //Activate Lights
    public void LightsOff()
    {
        for (int i = 0; i < _lights.Length; i++)
        {
            _lights[i].SetActive(false);
        }
    }

    public void LightsOn()
    {
        for (int i = 0; i < _lights.Length; i++)
        {
            _lights[i].SetActive(true);
        }
    }

    /// <summary>
    /// The help page takes priority over everything else until it has been viewed. Otherwise the
    /// integer parts of ToOADate count calendar days since the last collection. Two or more days
    /// shows the reward; exactly one day shows it only from 08:00; the same day shows a new diary
    /// entry instead.
    /// </summary>
    public void DailyPrize()
    {
        if (!_save.helpViewed)
        {
            UIController.instance.helpPage.Open();
            return;
        }

        int lastCollectedDay = (int)_save._GameStartTime.Date.ToOADate();
        if ((int)CurrentTime.ToOADate() - lastCollectedDay  > 1)
        {
            DailyPrizePopUp();
        }
        else if ((int)CurrentTime.ToOADate() - lastCollectedDay == 1)
        {
            if (CurrentTime.TimeOfDay.Hours >= 8)
            {
                DailyPrizePopUp();
            }
            else
            {
                UIController.instance.diaryManager.ShowNewDiaryEntry();
            }

        }
        else
        {
            UIController.instance.diaryManager.ShowNewDiaryEntry();
        }
    }

    /// <summary>
    /// Slots below _dailyPrizeNum show as collected and disabled, the current slot is enabled with
    /// the arrow on it, and later slots are white but disabled. Example: at 3, slots 0 to 2 are
    /// greyed and slot 3 is active.
    /// </summary>
    public void DailyPrizePopUp()
    {
        _dailyRewardPopUp.SetActive(true);
        _dailyPopUpAnim.SetBool("DailyPopIndisplay", true);
        for (int i = 0; i < _rewardCollected.Length; i++)
        {
            if (_save._dailyPrizeNum > i)
            {
                _rewardbtn[i].image.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
                _rewardCollected[i].SetActive(true);
                _rewardbtn[i].enabled = false;
            }
            if (_save._dailyPrizeNum == i)
            {
                dailyArrow.transform.position = _rewardbtn[i].transform.position;
                _rewardbtn[i].image.color = Color.white;
                _rewardbtn[i].enabled = true;
                _rewardCollected[i].SetActive(false);
            }
            else if (_save._dailyPrizeNum < i)
            {
                _rewardbtn[i].image.color = Color.white;
                _rewardCollected[i].SetActive(false);
                _rewardbtn[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Records the collection time, which DailyPrize compares against the next day, and marks the
    /// current slot collected.
    /// </summary>
    public void DailyPopUpCollect()
    {
        Vector3 PopUpBtnTap = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _save._GameStartTime = CurrentTime;
        UIController.instance._menuCountDown = 0;
        _rewardOfTheDayCollected = true;
        _rewardbtn[_save._dailyPrizeNum].image.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
        _rewardbtn[_save._dailyPrizeNum].enabled = false;
        _rewardCollected[_save._dailyPrizeNum].SetActive(true);
        // Spawns (_dailyPrizeNum + 1) × 10 carrot objects at the tapped point, so slot 3 gives 40.
        for (int i = 0; i < (_save._dailyPrizeNum + 1) * 10; i++)
        {
            GameObject Carrot = Instantiate(_carrot, new Vector3(PopUpBtnTap.x, PopUpBtnTap.y, PopUpBtnTap.z + 5), transform.rotation);
            Carrot.transform.SetParent(_carrotpos.transform);
        }
        // Advances through slots 0 to 9 and wraps from 9 back to 0; values above 9 are left
        // unchanged.
        if (_save._dailyPrizeNum <= 8)
        {
            _save._dailyPrizeNum += 1;
        }
        else if (_save._dailyPrizeNum == 9)
        {
            _save._dailyPrizeNum = 0;
        }

        Notification_Manager.instance.DailyNotif();
        SaveGame();
    }

    /// <summary>
    /// Harvest: unlocks the coin display and spawns 25 + 10 × carrotFertilised carrots below the
    /// farm, 45 when fertilised twice. The spawn uses carrotFertilised before it is reset further
    /// down.
    /// </summary>
    public void CollectCarrot()
    {
        UIController.instance.coinsLocked = false;
        UIController.instance.coinsOpened = true;

        SpawnCarrots(25 + _save.carrotFertilised * 10, new Vector3(farm.transform.position.x, farm.transform.position.y -1, -1));

        // During activity 32 the harvest timer is set 115 minutes back instead of to now, and the
        // activity's dialogue continues at conversation 1.
        if (GetCurrentActivity().GetActivityNum() == 32)
        {
            GetCurrentActivity()._activities.GetComponentInChildren<Dialogue>().InitiateConvo(1);
            _save._CarrotStartTime = instance.CurrentTime.AddMinutes(-115);
        }
        else
        {
            _save._CarrotStartTime = instance.CurrentTime;
        }

        // A harvest at size 5 records diary entry 51 and shows it.
        if(farm.carrotSize == 5)
        {
            UIController.instance.diaryManager.SaveDiary(51);
            UIController.instance.diaryManager.ShowNewDiaryEntry();
        }

        farm.carrotSize = _save.carrotFertilised = 0;
        farm.UpdateCarrot();
        Notification_Manager.instance.FarmCountdown();
        SaveGame();

    }

    /// <summary>
    /// Consumes one of item 32, refreshes visible items, spawns 25 carrots at the mail button and
    /// restarts the harvest timer, then saves.
    /// </summary>
    public void CollectMail()
    {
        print("collected mail");
        RemoveInventoryItem(32);
        CheckItems();
        SpawnCarrots(25, new Vector3(UIController.instance.mailBtn.transform.position.x, UIController.instance.mailBtn.transform.position.y, -1));
        _save._CarrotStartTime = instance.CurrentTime;
        farm.UpdateCarrot();
        Notification_Manager.instance.FarmCountdown();
        SaveGame();
    }

    /// <summary>
    /// Every copy shares one position and no rotation and is parented under _carrotpos.
    /// </summary>
    public void SpawnCarrots(int numSpawn, Vector3 pos)
    {
        for (int i = 0; i < numSpawn; i++)
        {
            GameObject Carrot = Instantiate(_carrot, pos, Quaternion.identity);
            Carrot.transform.SetParent(_carrotpos.transform);
        }
    }

    public void Tsuki()
    {
        // Places the heart emitter 5 units further along z from the tapped point.
        Vector3 TsukinWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (_heartCollected < 5)
        {
            _heart.transform.position = new Vector3(TsukinWorldPos.x, TsukinWorldPos.y, TsukinWorldPos.z + 5);
            _heart.Emit(UnityEngine.Random.Range(4, 6));
            _heartCollected++;
        }
    }


    /// <summary>
    /// Unlike pause, this runs during the tutorial too: it warns about a ready farm, records the
    /// away time and saves.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (farm.Ready())
        {
            Notification_Manager.instance.ForgotCarrots();
        }
        _save._AwayTime = instance.CurrentTime;
        SaveGame();
    }


    // Quickaccess Buttons
    public void ToHome()
    {
        // At night -1 is passed, which SetActivity clamps to activity 0; by day activity 1 is
        // used.
        switch (_cycle)
        {
            case Cycle.Night:
                SetActivity(-1, false);
                break;
            case Cycle.Day:
                SetActivity( 1, false);
                break;
        }
    }

    /// <summary>
    /// Night uses activity 23 and day uses activity 21.
    /// </summary>
    public void ToTown()
    {
        switch (_cycle)
        {
            case Cycle.Night:
                SetActivity(23,false);
                break;
            case Cycle.Day:
                SetActivity(21, false);
                break;
        }
    }

    /// <summary>
    /// Both cycles lead to the same activity.
    /// </summary>
    public void ToCity()
    {
        switch (_cycle)
        {
            case Cycle.Night:
                SetActivity(123, false);
                break;
            case Cycle.Day:
                SetActivity(123, false);
                break;
        }
    }

    public void ToMall()
    {
        switch (_cycle)
        {
            case Cycle.Night:
                SetActivity(131, false);
                break;
            case Cycle.Day:
                SetActivity(131, false);
                break;
        }
    }

    /// <summary>
    /// The choice depends on 1000 carrots: at night 106 or 100, by day 108 or 101.
    /// </summary>
    public void ToHotel()
    {
        switch (_cycle)
        {
            case Cycle.Night:
                if (_save.carrots >= 1000)
                {
                    SetActivity(106, false);
                }
                else
                {
                    SetActivity(100, false);
                }
                break;
            case Cycle.Day:
                if (_save.carrots >= 1000)
                {
                    SetActivity(108, false);
                }
                else
                {
                    SetActivity(101, false);
                }
                break;
        }
    }

    public void ToTrain()
    {
        SetActivity(97, false);
    }

    /// <summary>
    /// Because HasInventoryItem(0) is always true, a visible object on catalogue entry 0 is always
    /// shown.
    /// </summary>
    public void CheckItems()
    {
        for (int i = 0; i < _items.Length; i++)
        {
            if (HasInventoryItem(i))
            {
                if (_items[i].visibleItem)
                {
                    _items[i].visibleItem.SetActive(true);
                }
            }
            else if (_items[i].visibleItem)
            {
                _items[i].visibleItem.SetActive(false);
            }
        }
    }

    public void CheckTime()
    {
        // Day runs from 07:00 up to 18:59; 19:00 and 06:59 both count as night.
        if ( CurrentTime.TimeOfDay.Hours >= 7 && CurrentTime.TimeOfDay.Hours < 19)
        {
            Day();
        }
        else
        {
            Night();
        }

        // Keeps daysPlayed in step with the first diary entry on every check pass.
        if (_save.diarySaves != null && _save.diarySaves.Count > 0)
        {
            daysPlayed = (int)(instance.CurrentTime.Subtract(_save.diarySaves[0].dateAchieved).TotalDays);
        }
    }

    /// <summary>
    /// Saves first, then switches to simulated time for good and moves it 30 minutes forward per
    /// call, so three calls put the clock 90 minutes past the time Start recorded. The check pass
    /// that follows can roll activities and flip day and night.
    /// </summary>
    public void NextHour()
    {
        SaveGame();
        simulatedTime = true;
        _currentTime = _currentTime.AddMinutes(30);
        Debug.Log(CurrentTime.ToString());
        RunChecks(true);
    }

   
}
