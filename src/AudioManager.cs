/*
 * Plays background music chosen from the save's location and the current activity's sub-location,
 * plus a one-shot sound effect. The start flag is raised at Start and whenever the app regains
 * focus. The next Update then picks a clip index, loads that entry's clip and pitch into the music
 * source and restarts it. The music volume follows the saved setting every frame.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public int _currentSound = 0;
    public static AudioManager instance;


    [System.Serializable]
    public class Sound
    {
        public string title;
        public AudioClip clip;

        /// <summary>
        /// Range only limits the inspector slider; values set from code are not clamped.
        /// </summary>
        [Range(0, 1)]
        public float volume;

        [Range(0.1f, 3f)]
        public float pitch;
    }

    public Sound[] _sounds;

    public bool start;

    public AudioSource _MusicSource;
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        start = true;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            start = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Volume is reapplied every frame so a change to the saved setting is heard immediately,
        // not only when a track starts.
        _MusicSource.volume = GameManager.instance._save._volumn;
        if (start)
        {
            // The flag is cleared first so the track is restarted once per trigger, not every
            // frame.
            start = false;
            // The broad location only sets a fallback index; the sub-location switch below
            // overrides it for every listed sub-location.
            if (GameManager.instance._save._location == GameManager.Location.MushroomVillage)
            {
                _currentSound = 0;
            }
            else if (GameManager.instance._save._location == GameManager.Location.City)
            {
                _currentSound = 3;
            }

            switch (GameManager.instance.GetCurrentActivity().location)
            {
                case GameManager.SubLocation.MushroomVillage_TrainOut:
                    _currentSound = 7;
                    break;
                case GameManager.SubLocation.MushroomVillage_Home:
                    _currentSound = 0;
                    break;
                case GameManager.SubLocation.MushroomVillage_TownHub:
                    _currentSound = 0;
                    break;
                case GameManager.SubLocation.MushroomVillage_TrainStation:
                    _currentSound = 0;
                    break;
                case GameManager.SubLocation.GreatCity_CubicleHotel:
                    _currentSound = 1;
                    break;
                case GameManager.SubLocation.GreatCity_GrandHotel:
                    _currentSound = 8;
                    break;
                case GameManager.SubLocation.GreatCity_CityHub:
                    _currentSound = 2;
                    break;
                case GameManager.SubLocation.GreatCity_TrainStation:
                    _currentSound = 7;
                    break;
                case GameManager.SubLocation.GreatCity_TrainOut:
                    _currentSound = 7;
                    break;
                case GameManager.SubLocation.GreatCity_Mall:
                    _currentSound = 3;
                    break;
            }

            // _currentSound is used as a raw index, so _sounds needs at least nine entries to
            // cover index 8.
            _MusicSource.clip = _sounds[_currentSound].clip;
            _MusicSource.volume = GameManager.instance._save._volumn;
            _MusicSource.pitch = _sounds[_currentSound].pitch;

            _MusicSource.Play();
        }
    }

    public void SfxPlay()
    {
        // Plays _sounds entry 5 at the camera using the saved sfx level as volume; PlayClipAtPoint
        // uses its own temporary source, so the music keeps playing.
        AudioSource.PlayClipAtPoint(_sounds[5].clip, Camera.main.transform.position, GameManager.instance._save._sfx);
    }
}
