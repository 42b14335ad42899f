/*
 * Central UI state, reached through the static instance set in Awake. Each frame, Update fades the
 * black screen in while blackOut is set, runs the pending activity once the screen is fully black,
 * and then fades out again. It also shows the carrot counter and hides the menu after menuTime
 * seconds. Pages are tracked in openPages, which Back and TurnOffPages close from the end.
 * UIActive reports whether any page, popup, dialogue or blackout is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public static UIController instance;

    // Blackout
    public bool blackOut;
    public CanvasGroup blackScreen;
    /// <summary>
    /// Alpha units per second, so at 2 a full fade takes half a second.
    /// </summary>
    public float fadeSpeed = 2f;

    // Carrot counter
    public Text _currency;
    public Text _currency2;
    public CanvasGroup coins;
    public bool coinsOpened;
    public bool coinsLocked;

    // Menu
    public CanvasGroup menu;
    public Button[] menuButtons;
    public bool menuLocked;
    public bool menuOpened;
    public float _menuCountDown;
    /// <summary>
    /// Seconds the menu stays open after the last ToggleMenu call.
    /// </summary>
    public float menuTime = 5f;
    public Button itemsBtn;
    public ItemsMenu itemsMenu;
    public Button mailBtn;
    public AnimationCurve bounceCurve;

    // Pages
    public Canvas uiCanvas;
    public Button backButton;
    public List<UIPage> openPages = new List<UIPage>();

    public DiaryPage diaryManager;
    public GachaponManager gachaManager;
    public DialogueManager dialogueManager;
    public HelpPage helpPage;
    public ShopPopup itemPopup;
    public CashShopUIPage cashShopManager;

    // Fishing
    public Image _rarityIcon;
    public Image fishIcon;
    public Sprite[] rarity;
    public Text fishName;
    public GameObject NewFishCaught;

    void Awake()
    {
        instance = this;
    }

    // The gacha album is built once GameManager's load has marked what is collected.
    void Start()
    {
        gachaManager.SetupGachaItems();
    }

    void Update()
    {
        if (blackOut)
        {
            blackScreen.alpha = Mathf.Min(1f, blackScreen.alpha + Time.deltaTime * fadeSpeed);
            if (blackScreen.alpha >= 1f)
            {
                // blackOut is cleared right after, so RunActivity runs once per blackout.
                GameManager.instance.RunActivity();
                blackOut = false;
            }
        }
        else
        {
            blackScreen.alpha = Mathf.Max(0f, blackScreen.alpha - Time.deltaTime * fadeSpeed);
        }

        // coinsLocked overrides coinsOpened, and the counter switches on and off without fading.
        coins.alpha = coinsOpened && !coinsLocked ? 1f : 0f;
        // Eases the scale back to 1 after CoinBounce sets it to 1.2.
        coins.transform.localScale = Vector3.Lerp(coins.transform.localScale, Vector3.one, Time.deltaTime * 10f);

        if (menuOpened)
        {
            _menuCountDown += Time.deltaTime;
            // Example: with menuTime 5, the menu closes on the first frame more than 5 seconds
            // after the last ToggleMenu.
            if (_menuCountDown > menuTime)
                menuOpened = false;
        }
        menu.alpha = menuOpened ? 1f : 0f;
        // The hidden menu also takes no clicks or raycasts.
        menu.interactable = menu.blocksRaycasts = menuOpened;
    }

    public void CoinBounce()
    {
        coins.transform.localScale = Vector3.one * 1.2f;
    }

    public void DisableMenuButtons()
    {
        foreach (Button button in menuButtons)
            button.interactable = false;
    }

    public void ToggleMenu(bool open)
    {
        // While locked, the menu neither opens nor closes, and the countdown is not reset.
        if (menuLocked)
            return;
        menuOpened = open;
        _menuCountDown = 0;
    }

    public void OpenMenu()
    {
        ToggleMenu(true);
    }

    public bool UIActive()
    {
        return PagesActive() || itemPopup.visible || helpPage.visible || dialogueManager.showing || blackOut;
    }

    public bool PagesActive()
    {
        return openPages.Count > 0;
    }

    public void TurnOffPages(bool instant)
    {
        // The loop ends only if each Close removes its page from openPages.
        while (openPages.Count > 0)
            openPages[openPages.Count - 1].Close();
    }

    // Back button: closes the page opened last, with the pages opened along with it.
    public void Back()
    {
        if (openPages.Count == 0)
            return;
        // Find returns the first page in openPages with the last page's frame, so the earliest
        // page opened in that frame is the one closed.
        int frame = openPages[openPages.Count - 1].openedFrame;
        openPages.Find(p => p.openedFrame == frame).Close();
    }

    public float GetUIWidth()
    {
        // This is the canvas rect's width in its own units, not in screen pixels.
        return ((RectTransform)uiCanvas.transform).rect.width;
    }
}
