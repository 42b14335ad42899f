/*
 * Runs the intro cutscene. It preloads the TsukiAdventure scene with activation held back, sets up
 * day or night from the local clock, and drives an Animator both from clicks on tagged colliders
 * and from the Skip button. The next scene appears only once allowSceneActivation is set, either
 * from LoadNextScene or by skipping past Scene5. Both of those need async to exist, and Start
 * makes sure of that by starting the load before anything else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Manager : MonoBehaviour
{
    public AsyncOperation async;
    public GameObject dayObject;
    public Material nightMat;
    public Animator scene;
    public GameObject nightObject;
    public Sprite[] skySprites;
    public GameObject Skipbutton;
    public SpriteRenderer[] sky;

    void Start()
    {
        StartCoroutine(LoadOldScene());
        // Local hours 19 through 6 count as night, so 06:59 gives Night, 07:00 gives Day and 19:00
        // gives Night.
        if (System.DateTime.Now.Hour < 7 || System.DateTime.Now.Hour >= 19)
        {
            Night();
        }
        else
        {
            Day();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 hit = new Vector2(v.x, v.y);
            // OverlapPoint looks for a 2D collider under the click's world position, so only
            // objects with a Collider2D react.
            Collider2D objHit = Physics2D.OverlapPoint(hit);
            if (objHit != null)
            {
                if (objHit.tag == "Letter")
                {
                    AudioSource.PlayClipAtPoint(gameObject.GetComponent<CutSceneAudioManager>().clip[10], Camera.main.transform.position, 1f);
                    scene.SetBool("Continue", true);
                }
                if (objHit.tag == "Continue")
                {
                    AudioSource.PlayClipAtPoint(gameObject.GetComponent<CutSceneAudioManager>().clip[10], Camera.main.transform.position, 1f);
                    scene.SetBool("Continue", false);
                }
            }
        }
        // The skip button is hidden while layer 0 is in Scene2Loop or Scene2Continue, and it is
        // shown in every other state.
        if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene2Loop") || scene.GetCurrentAnimatorStateInfo(0).IsName("Scene2Continue"))
        {
            Skipbutton.SetActive(false);
        }
        else
        {
            Skipbutton.SetActive(true);
        }
    }

    IEnumerator LoadOldScene()
    {
        async = SceneManager.LoadSceneAsync("TsukiAdventure");
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        async.allowSceneActivation = false;
        // With activation turned off, the load stops short of done, so this coroutine keeps
        // waiting until activation is allowed.
        yield return async;
    }

    public void Night()
    {
        nightObject.SetActive(true);
        dayObject.SetActive(false);
        // nightMat is a material asset, so the tint reaches every renderer that shares it. Day
        // resets it to white.
        nightMat.color = new Color(0.49f, 0.545f, 0.596f, 1);
        foreach (SpriteRenderer s in sky)
        {
            s.sprite = skySprites[1];
        }
    }
    public void Day()
    {
        nightObject.SetActive(false);
        dayObject.SetActive(true);
        nightMat.color = Color.white;
        foreach (SpriteRenderer s in sky)
        {
            s.sprite = skySprites[0];
        }
    }
    public void LoadNextScene()
    {
        async.allowSceneActivation = true;
    }

    public void Skip()
    {
        // Each press jumps to the next state, from Scene1Animation through Scene5, with a
        // zero-length crossfade. A press in Scene5 lets the preloaded scene activate, and a press
        // in any other state does nothing.
        if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene1Animation"))
        {
            scene.CrossFade("Scene2Animation", 0);
        }
        else if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene2Animation"))
        {
            scene.CrossFade("Scene2Continue", 0);
        } else if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene2Continue"))
        {
            scene.CrossFade("Scene3Animation", 0);
        }
        else if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene3Animation"))
        {
            scene.CrossFade("Scene4", 0);
        }
        else if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene4"))
        {
            scene.CrossFade("Scene5", 0);
        }
        else if (scene.GetCurrentAnimatorStateInfo(0).IsName("Scene5"))
        {
            async.allowSceneActivation = true;
        }
    }
}
