/*
 * Grows a farm carrot through stages chosen by the minutes since a saved start time, and makes it
 * collectable at two hours. UpdateCarrot reloads that start time and the fertilised size from the
 * save and colours the stars. After that, LateUpdate re-runs the stage check every frame and
 * writes a countdown. CollectCarrot and Ready both depend on carrotLastFarmed, which only
 * UpdateCarrot refreshes from the save.
 */
using System;
using BrunoMikoski.TextJuicer;
using UnityEngine;
using UnityEngine.UI;

public class CarrotFarm : MonoBehaviour
{
    public DateTime carrotLastFarmed;
    public SpriteRenderer bigCarrot;
    public BoxCollider2D carrotColl;
    public Sprite[] carrotSprites;
    public UIWorldItem carrotUIBar;

    public Image[] stars;
    public CanvasGroup starsGroup;
    public JuicedText carrotTimer;
    public bool timerShown;
    public int carrotSize;
    public ParticleSystem farmGrowParticles;
    public ParticleSystem starParticles;
    public Color starColor;
    public Color starIdleColor;

    public void UpdateCarrot()
    {
        // Only the two-hour branch of CheckCarrot turns the collider back on, so collection stays
        // blocked until the carrot is grown.
        carrotColl.enabled = false;
        carrotLastFarmed = GameManager.instance._save._CarrotStartTime;


        TimeSpan timeSpan = GameManager.instance.CurrentTime.Subtract(carrotLastFarmed);

        print(timeSpan);
        print(carrotLastFarmed);
        print(GameManager.instance._save._CarrotStartTime);

        CheckCarrot(timeSpan);

        // Size is only ever raised here. Because this runs after CheckCarrot, the new scale and
        // sprite appear on the next LateUpdate.
        if (carrotSize < GameManager.instance._save.carrotFertilised)
        {
            carrotSize = GameManager.instance._save.carrotFertilised;
        }

        // With carrotSize 3 and five stars, stars 0–2 get starColor and stars 3–4 get
        // starIdleColor.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < carrotSize)
            {
                stars[i].color = starColor;
            }
            else
            {
                stars[i].color = starIdleColor;
            }
        }
    }

    public void CollectCarrot()
    {
        // The collider is enabled only at the final stage, so earlier calls do nothing.
        if (carrotColl.enabled == false) return;

        GameManager.instance.CollectCarrot();
    }

    public bool Ready()
    {
        TimeSpan timeSpan = GameManager.instance.CurrentTime.Subtract(carrotLastFarmed);
        // This uses the same 120-minute threshold as the last branch of CheckCarrot.
        if (timeSpan.TotalMinutes >= 120)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void CheckCarrot(TimeSpan timeSpan)
    {
        // Set when the carrot first appears or changes sprite, so the grow particles play once per
        // stage change rather than every frame.
        bool bounce = false;

        int n = 0;
        if (timeSpan.TotalMinutes <= 5)
        {
            bigCarrot.enabled = false;
            carrotUIBar.worldPos = new Vector3(carrotUIBar.worldPos.x, -3.53f, carrotUIBar.worldPos.z);
        }
        else if (timeSpan.TotalMinutes <= 30) //Idle Size
        {

            if (bigCarrot.enabled == false) bounce = true;
            bigCarrot.enabled = true;

            //0 = C idle 
            //1 = C60idle
            if (carrotSize == 5)
            {
                bigCarrot.sprite = carrotSprites[1];
            }
            else
            {

                bigCarrot.sprite = carrotSprites[0];
            }
            carrotUIBar.worldPos = new Vector3(carrotUIBar.worldPos.x, -3.15f, carrotUIBar.worldPos.z);
        }
        else if (timeSpan.TotalMinutes <= 60)
        {
            // Size 5 uses a sprite one index higher in every stage, so carrotSprites needs five
            // entries. At 45 minutes this picks 1 normally and 2 at size 5.
            if (carrotSize == 5)
            {
                n = 2;
            }
            else
            {
                n = 1;
            }

            if (bigCarrot.enabled == false || bigCarrot.sprite != carrotSprites[n]) bounce = true;
            bigCarrot.enabled = true;
            bigCarrot.sprite = carrotSprites[n];

            carrotUIBar.worldPos = new Vector3(carrotUIBar.worldPos.x, -2.45f, carrotUIBar.worldPos.z);
        }
        else if (timeSpan.TotalMinutes < 120)
        {
            if (carrotSize == 5)
            {
                n = 3;
            }
            else
            {
                n = 2;
            }

            if (bigCarrot.enabled == false || bigCarrot.sprite != carrotSprites[n]) bounce = true;
            bigCarrot.enabled = true;
            bigCarrot.sprite = carrotSprites[n];


            carrotUIBar.worldPos = new Vector3(carrotUIBar.worldPos.x, -2, carrotUIBar.worldPos.z);
        }
        else //2 Hours
        {
            if (carrotSize == 5)
            {
                n = 4;
            }
            else
            {
                n = 3;
            }
            if (bigCarrot.enabled == false || bigCarrot.sprite != carrotSprites[n]) bounce = true;
            bigCarrot.enabled = true;
            bigCarrot.sprite = carrotSprites[n];

            carrotUIBar.worldPos = new Vector3(carrotUIBar.worldPos.x, -0.5f, carrotUIBar.worldPos.z);
            carrotColl.enabled = true;
            // Adds item 32 at most once, since the HasInventoryItem check skips it when the item
            // is already held. It is never added in MushroomVillage.
            if (GameManager.instance._save._location != GameManager.Location.MushroomVillage && !GameManager.instance.HasInventoryItem(32))
            {
                GameManager.instance.AddInventoryItem(32);
                GameManager.instance.CheckItems();
            }

        }

        // Each size step adds 10% scale, so size 5 gives 1.5.
        bigCarrot.transform.localScale = Vector3.one + Vector3.one * .1f * carrotSize;

        if (bounce)
        {
            farmGrowParticles.Play();

        }
    }

    private void LateUpdate()
    {
        TimeSpan timeSpan = GameManager.instance.CurrentTime.Subtract(carrotLastFarmed);
        CheckCarrot(timeSpan);

        //UI
        string timeText = string.Empty;
        // The elapsed minutes are truncated first. With 30.5 minutes elapsed, mins is 89, which
        // shows "1h 29m".
        int mins = 119 - (int)timeSpan.TotalMinutes;

        // The star row is hidden until the carrot has any size.
        starsGroup.alpha = carrotSize > 0 ? 1 : 0;

        if (timeSpan.TotalMinutes >= 120)
        {
            timeText = "Ready!";
        }
        else if (mins > 60)
        {
            //Get Hour & Min
            timeText = "1h " + (mins - 60) + "m";
            
        }
        else if(mins >0)
        {
            //get Min & Second
            timeText = mins + "m " + (60 - timeSpan.Seconds) + "s";
        }
        else
        {
            timeText = (60 - timeSpan.Seconds) + "s";
        }

        carrotTimer.TextComponent.text = timeText;
    }
}
