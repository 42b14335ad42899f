/*
 * Runs the fishing loop. Fish rolls against percentage and, on success, places a notification near
 * this object; a later click outside the UI fires the CaughtFish animator trigger. CaughtFish
 * picks a rarity, chooses a fish index through GetFish, records first catches in the save, spawns
 * a fish sprite and adds the fish to the inventory. LoadFish restores which fish were caught
 * before from the saved index list at start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FishingScript : MonoBehaviour
{
    /// <summary>
    /// Chance used by Fish; Range(1, 100) yields 1..99, so a value of 99 or more always succeeds
    /// and 0 never does.
    /// </summary>
    public int percentage;
    /// <summary>
    /// Used only for Common rolls in GetFish: Range(0, 100) yields 0..99 and is compared with
    /// &lt;=, so even a value of 0 leaves garbage a 1 in 100 chance.
    /// </summary>
    public int garbagePercentage;
    public bool ready;
    public GameObject _Notification;
    public GameObject _newNotif;
    public GameObject _fish;
    public Fishes[] _fishes;
    /// <summary>
    /// Scratch list of candidate indices, reused by every GetFish call including recursive ones,
    /// each of which clears it first.
    /// </summary>
    public List<int> _fishList;

    [Serializable]
    public struct Fishes
    {
        public string _name;
        public Sprite _fishIcon;
        /// <summary>
        /// True once this fish has been caught at least once; set by CaughtFish and by LoadFish.
        /// </summary>
        public bool _virgin;
        public Time _time;
        public CubicleSleepTime.Timing[] timings;
        public Rarity _rarity;
        public bool garbage;
        public int price;

        public enum Rarity
        {
            Common,
            Uncommon,
            Rare,
            Legendary
        }

        public enum Time
        {
            Day,
            Night,
            DayAndNight
        }
    }

    // Use this for initialization
    void Start()
    {
        LoadFish();
    }

    // Update is called once per frame
    void Update()
    {
        // _newNotif doubles as the waiting flag: clearing it after the trigger makes one click
        // fire it once. The notification object itself is not destroyed here.
        if (_newNotif != null && Input.GetMouseButtonDown(0) && UIController.instance.UIActive() == false)
        {
            this.gameObject.GetComponent<Animator>().SetTrigger("CaughtFish");
            _newNotif = null;
        }
    }

    public void Fish()
    {
        int _randompercent = UnityEngine.Random.Range(1, 100);
        if (_randompercent <= percentage)
        {
            _newNotif = Instantiate(_Notification, new Vector3((this.gameObject.transform.position.x + 0.3f), (this.gameObject.transform.position.y + 0.3f), this.gameObject.transform.position.z), transform.rotation);
        }
    }

    public void CaughtFish()
    {
        // Float roll in 0..100: 0.1 or less is Legendary (about 0.1 percent), up to 2 is Rare, up
        // to 10 is Uncommon, and the rest is Common. For example, 5.3 gives Uncommon; the rarity
        // sprite array is indexed 3 down to 0 to match.
        float _fishperc = UnityEngine.Random.Range(0, 100f);
        int _actualfish = 0;
        if (_fishperc <= 0.1f)
        {
            UIController.instance._rarityIcon.sprite = UIController.instance.rarity[3];
            _actualfish = GetFish(Fishes.Rarity.Legendary);
        }
        else if (_fishperc <= 2)
        {
            UIController.instance._rarityIcon.sprite = UIController.instance.rarity[2];
            _actualfish = GetFish(Fishes.Rarity.Rare);
        }
        else if (_fishperc <= 10)
        {
            UIController.instance._rarityIcon.sprite = UIController.instance.rarity[1];
            _actualfish = GetFish(Fishes.Rarity.Uncommon);
        }
        else
        {
            UIController.instance._rarityIcon.sprite = UIController.instance.rarity[0];
            _actualfish = GetFish(Fishes.Rarity.Common);
        }
        // A first catch is written to the save list and shows the new fish panel; LoadFish later
        // reads the same indices back into _virgin.
        if (!_fishes[_actualfish]._virgin)
        {
            GameManager.instance._save.fishVirginity.Add(_actualfish);
            UIController.instance.fishIcon.sprite = _fishes[_actualfish]._fishIcon;
            UIController.instance.fishName.text = _fishes[_actualfish]._name;
            UIController.instance.NewFishCaught.SetActive(true);
            _fishes[_actualfish]._virgin = true;
        }
        // The caught fish sprite is spawned at a fixed world position, not near this object.
        GameObject _catched = Instantiate(_fish, new Vector3(23.74f, -3.86f, 0), transform.rotation);
        _catched.GetComponent<SpriteRenderer>().sprite = _fishes[_actualfish]._fishIcon;
        GameManager.instance.AddInventoryItem(_fishes[_actualfish]._name);
    }

    public int GetFish(Fishes.Rarity rarity)
    {
        if (_fishList == null)
            _fishList = new List<int>();
        _fishList.Clear();
        // A garbage pick ignores rarity and timings entirely.
        if (rarity == Fishes.Rarity.Common && UnityEngine.Random.Range(0, 100) <= garbagePercentage)
        {
            for (int i = 0; i < _fishes.Length; i++)
            {
                if (_fishes[i].garbage)
                    _fishList.Add(i);
            }
            return _fishList[UnityEngine.Random.Range(0, _fishList.Count)];
        }
        for (int i = 0; i < _fishes.Length; i++)
        {
            if (_fishes[i]._rarity == rarity)
            {
                bool addFish  = false;
                // A fish qualifies if any one of its timing windows passes Check; a fish with no
                // timings never qualifies here.
                for (int j = 0; j < _fishes[i].timings.Length; j++)
                {
                    if (_fishes[i].timings[j].Check())
                    {
                        addFish = true;
                        break;
                    }
                }
                if (addFish)
                    _fishList.Add(i);
            }
        }
        // An empty Common pool retries, which can reroll into garbage; if no garbage or open
        // Common fish exists this recurses without end. Other rarities fall back one rarity.
        if (_fishList.Count == 0)
        {
            if (rarity == Fishes.Rarity.Common)
                return GetFish(Fishes.Rarity.Common);

            return GetFish(rarity - 1);
        }
        return _fishList[UnityEngine.Random.Range(0, _fishList.Count)];
    }

    /// <summary>
    /// Each saved index marks the fish at that position in _fishes as caught, so the save refers to
    /// fish by array position and reordering the array changes their meaning.
    /// </summary>
    public void LoadFish()
    {
        if(GameManager.instance._save.fishVirginity != null)
        { 
            for (int i = 0; i < GameManager.instance._save.fishVirginity.Count; i++)
            {
                _fishes[GameManager.instance._save.fishVirginity[i]]._virgin = true;
            }
        }

    }



}
