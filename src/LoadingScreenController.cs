/*
 * Scrolls a loading background with a random texture and tint. After two seconds it shows a random
 * tip and starts loading the next scene in the background, showing the progress on a slider. It
 * loads SceneName when a save file exists in persistent data and OpeningCinematic when none does.
 * The load flag makes the tip and the load start only once; after that the loading bar fades in.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenController : MonoBehaviour
{
	[System.Serializable]
	public struct Tips
	{
		public Sprite _tipsImage;
		public string _tips;
	}

	public string SceneName;

	public Animator _tipsAnim;

	public Text _tipsDescription;

	public Image _tipsSprite;

	public RawImage background;

	public Image fillSlide;

	public RawImage fillBg;

	public Slider loadingSlider;

	public CanvasGroup loadingBar;

	public Tips[] _tips;

	public Texture2D[] bgTextures;

	public Color[] bgColors;

	public float timer;

	public bool load;

	private void Start()
	{
		background.GetComponent<RectTransform>().sizeDelta = new Vector2(background.GetComponent<RectTransform>().rect.height, 0f);
		// The fill slider shares the random background tint, so the two always match.
		background.texture = bgTextures[Random.Range(0, bgTextures.Length)];
		fillSlide.color = background.color = bgColors[Random.Range(0, bgColors.Length)];
	}

	private void Update()
	{
		// Tiles the texture eight times on each axis and moves its offset diagonally by a tenth of
		// the elapsed seconds, so the pattern scrolls slowly.
		background.uvRect = new Rect(Vector2.one * (Time.time / 10f), Vector2.one * 8f);
		// The fill background tiles 16 times across, and its offset moves one UV unit per second.
		fillBg.uvRect = new Rect(Vector2.left * Time.time, new Vector2(16f, 1f));
		timer += Time.deltaTime;
		if (timer > 2f)
		{
			if (load)
			{
				loadingBar.alpha = Mathf.Lerp(loadingBar.alpha, 1f, Time.deltaTime * 15f);
			}
			else
			{
				RandomTip();
				LoadGame();
				load = true;
			}
		}
	}

	public void RandomTip()
	{
		int num = Random.Range(0, _tips.Length);
		_tipsDescription.text = _tips[num]._tips;
		if (_tips[num]._tipsImage != null)
		{
			_tipsSprite.sprite = _tips[num]._tipsImage;
		}
		else
		{
			// Tips with no image hide the sprite slot.
			_tipsSprite.enabled = false;
		}
		_tipsAnim.SetTrigger("Reveal");
	}

	private IEnumerator LoadOldScene(string sceneName)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
		// Low background-loading priority gives frame rate priority over loading speed while the
		// screen animates.
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		while (!async.isDone)
		{
			// Unity's progress value sits at about 0.9 while the scene activates, so the slider
			// stops there rather than at 1.
			loadingSlider.value = async.progress;
			yield return null;
		}
	}

	public void LoadGame()
	{
		// The same save path is read by the localisation helper; whether the file exists decides
		// which scene loads.
		if (File.Exists(Application.persistentDataPath + "/savedGames.gd"))
		{
			StartCoroutine(LoadOldScene(SceneName));
		}
		else
		{
			StartCoroutine(LoadNewScene());
		}
	}

	private IEnumerator LoadNewScene()
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("OpeningCinematic");
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		while (!async.isDone)
		{
			loadingSlider.value = async.progress;
			yield return null;
		}
	}
}
