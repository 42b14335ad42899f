/*
 * Builds a share image by turning on a hidden camera with either the gacha panel or the diary
 * panel, copying one rendered frame from shareTex into a PNG, and passing that file to
 * NativeShare. Both methods are coroutines and must be run with StartCoroutine. Each one deletes
 * any earlier share.png first and turns the camera off again one frame after sharing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ShareManager : MonoBehaviour
{
    public Camera shareCam;
    public RenderTexture shareTex;

    public GameObject gachaShare;
    public GameObject diaryShare;

    public Text gachaText;
    public Image gachaImage;

    public Image diaryImage;

    public IEnumerator ShareGacha(GachaponManager.GachaItem gachaItem)
    {
        string sharePath = Path.Combine(Application.persistentDataPath, "share.png");
        if (File.Exists(sharePath)) {
            File.Delete(sharePath);
        }

        shareCam.gameObject.SetActive(true);
        gachaShare.SetActive(true);
        diaryShare.SetActive(false);
        gachaImage.sprite = gachaItem.art;
        gachaText.text = gachaItem.name;
        // Waiting until the end of the frame lets the panel be rendered into shareTex before it is
        // read.
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(shareTex.width, shareTex.height);
        // ReadPixels copies from whichever RenderTexture is active, so shareTex is made active
        // first. Apply then uploads the copied pixels.
        RenderTexture.active = shareTex;
        tex.ReadPixels(new Rect(0, 0, shareTex.width, shareTex.height), 0, 0);
        tex.Apply();
        string filePath = CastleTools.SaveTexture(tex, "share.png");
        // The texture is only needed to write the file, so it is freed straight after.
        Destroy(tex);
        new NativeShare()
            .AddFile(filePath)
            .SetSubject("New Toy!").SetText(gachaItem.description).Share();
        yield return new WaitForEndOfFrame();
        shareCam.gameObject.SetActive(false);
    }
    public IEnumerator ShareDiary(DiaryPage.Diary diary)
    {
        string sharePath = Path.Combine(Application.persistentDataPath, "share.png");
        if (File.Exists(sharePath))
        {
            File.Delete(sharePath);
        }
        
        shareCam.gameObject.SetActive(true);
        gachaShare.SetActive(false);
        diaryShare.SetActive(true);
        diaryImage.sprite = diary._photo;
        yield return new WaitForEndOfFrame();
        Texture2D tex = new Texture2D(shareTex.width, shareTex.height);
        RenderTexture.active = shareTex;
        tex.ReadPixels(new Rect(0, 0, shareTex.width, shareTex.height), 0, 0);
        tex.Apply();
        string filePath = CastleTools.SaveTexture(tex, "share.png");
        Destroy(tex);
        new NativeShare()
            .AddFile(filePath)
            .SetSubject("New Diary Entry!").SetText(diary.name).Share();
        yield return new WaitForEndOfFrame();
        shareCam.gameObject.SetActive(false);
    }
}
