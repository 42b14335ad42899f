/*
 * Drives the capsule opening screen. LoadGachaItem fills in the item's text and art, resets the
 * state and picks normal or rare capsule sprites. Each Wriggle call then plays two wriggles and
 * opens the capsule on the third; once the capsule has been open more than two seconds, the next
 * call spawns the toy and hides the screen. Update fades the screen according to loaded and, once
 * opened, plays confetti and fades in the description.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaponRoll : MonoBehaviour
{
    public Image gachaArt;
    public Animator gachaAnim;


    public GachaponManager.GachaItem loadedGacha;


    public int wriggles;

    public bool loaded;
    public bool opened;
    public bool particlesPlayed;
    public float openTimer;

    public CanvasGroup group;
    public ParticleSystem confettiParticles;

    public Sprite[] ballSprites;
    public Sprite[] rareBallSprites;
    public Image[] ballRenderers;
    public Toy toyPrefab;
    public Text gTitle;
    public Text gDesc;
    public CanvasGroup descGroup;

    public void LoadGachaItem(GachaponManager.GachaItem item)
    {
        descGroup.alpha = 0;
        descGroup.interactable = false;
        gTitle.text = item.name;
        gDesc.text = item.description;

        gachaAnim.SetTrigger("start");

        loadedGacha = item;
        gachaArt.sprite = item.art;

        // Two wriggle taps come before the tap that opens the capsule.
        wriggles = 2;
        loaded = true;
        opened = false;
        particlesPlayed = false;
        group.interactable = group.blocksRaycasts = true;

        if (item.rarity == GachaponManager.GachaRarity.NORMAL)
        {
            for (int i = 0; i < ballRenderers.Length; i++)
            {
                // Renderers are matched to sprites by index, so each sprite array needs at least
                // as many entries as ballRenderers.
                ballRenderers[i].sprite = ballSprites[i];
            }
        }
        else
        {
            for (int i = 0; i < ballRenderers.Length; i++)
            {
                ballRenderers[i].sprite = rareBallSprites[i];
            }
        }
    }

    public void SpawnGacha(GachaponManager.GachaItem _gacha)
    {
        UIController.instance.OpenMenu();
        Toy toy = Instantiate(toyPrefab, Camera.main.transform);
        toy.sr.sprite = _gacha.art;
        toy.transform.position = Camera.main.transform.position;
    }

    public void Share()
    {
        StartCoroutine(GameManager.instance.shareManager.ShareGacha(loadedGacha));
    }

    public void Wriggle()
    {
        if (wriggles > 0)
        {
            gachaAnim.SetTrigger("wriggle");
            wriggles -= 1;
        }
        else
        {
            if (!opened)
            {
                Open();
            }
            else if (openTimer > 2)
            {
                group.interactable = group.blocksRaycasts = loaded = false;

                SpawnGacha(loadedGacha);
            }
        }
    }

    public void Open()
    {
        gachaAnim.SetTrigger("open");

        // particlesPlayed takes the old collected flag, so confetti plays only for an item not
        // held before; this line must run before collected is set.
        particlesPlayed = loadedGacha.collected;
        loadedGacha.collected = true;

        // taggedPrefab is set by GachaPrefab.LoadGachaItem, so the collection screen must have
        // been set up for this item.
        loadedGacha.taggedPrefab.Collected();

        opened = true;
        openTimer = 0;
    }

    void Update()
    {
        if (loaded)
        {
            // Lerp with Time.deltaTime * 5 closes a frame-rate dependent share of the gap, for
            // example about 0.083 of it per frame at 60 frames per second.
            group.alpha = Mathf.Lerp(group.alpha, 1, Time.deltaTime * 5f);
        }
        else
        {
            group.alpha = Mathf.Lerp(group.alpha, 0, Time.deltaTime * 5f);
        }

        if (opened)
        {
            openTimer += Time.deltaTime;

            // Confetti fires once, on the first frame after one second has passed. Because of the
            // else, the description fade skips that frame.
            if (openTimer > 1.0f && !particlesPlayed)
            {
                if (loadedGacha.rarity == GachaponManager.GachaRarity.RARE)
                {
                    confettiParticles.Emit(500);
                }
                else
                {
                    confettiParticles.Emit(200);
                }
                particlesPlayed = true;
            }
            else if (openTimer > 1.2f && openTimer < 2.7f)
            {
                // Alpha rises by 2 per second from 1.2 seconds and reaches 1 at 1.7; updates stop
                // after 2.7, leaving the last value set.
                descGroup.alpha = (openTimer - 1.2f) * 2f  ;
                descGroup.interactable = true;

            }

        }
    }
}
