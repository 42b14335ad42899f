/*
 * Keeps the player's diary. Entries are defined in diaries, and earned ones are stored as
 * DiarySave records in the game save. CheckDiary maps a finished activity to its entry, and
 * SaveDiary records it once with the current game time. ShowNewDiaryEntry pops up the oldest
 * record not yet shown and marks it. Open rebuilds the rows from the saves and shows the newest,
 * and Share hands the shown entry to the share manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiaryPage : UIPage
{
    [Serializable]
    public class Diary
    {
        public string name;
        public Sprite _photo;
        // The activity whose run earns this entry (-1 for none).
        public int activityNumber = -1;
    }

    [Serializable]
    public class DiarySave
    {
        public int diaryNumber;
        // Old saves kept the activity instead of the entry number.
        public int activityNumber;
        public DateTime dateAchieved;
        public bool triggered;
    }

    // Entry numbers are indexes in this array.
    public Diary[] diaries;

    // The page: a row per saved entry, and the entry shown.
    public Transform entryList;
    public Button entryPrefab;
    public Image photo;
    public Text entryName;
    public Text entryDate;

    // The new entry popup.
    public GameObject newEntryPopup;
    public Image newEntryPhoto;
    public Text newEntryName;
    public Text newEntryDate;

    public int shownEntry;

    List<DiarySave> Saves
    {
        // Creates the list in the save on first use, so callers never get null.
        get
        {
            if (GameManager.instance._save.diarySaves == null)
                GameManager.instance._save.diarySaves = new List<DiarySave>();
            return GameManager.instance._save.diarySaves;
        }
    }

    public int GetDiaryNumFromActivity(int activity)
    {
        // The first match wins, so if two entries share an activity only the lower index can be
        // earned.
        for (int i = 0; i < diaries.Length; i++)
        {
            if (diaries[i].activityNumber == activity)
                return i;
        }
        return -1;
    }

    public void CheckDiary(int activity)
    {
        int diaryNumber = GetDiaryNumFromActivity(activity);
        if (diaryNumber >= 0)
            SaveDiary(diaryNumber);
    }

    public void SaveDiary(int diaryNumber)
    {
        // Each entry is recorded at most once, so later runs of its activity keep the first date.
        if (Saves.Exists(s => s.diaryNumber == diaryNumber))
            return;
        Saves.Add(new DiarySave { diaryNumber = diaryNumber, dateAchieved = GameManager.instance.CurrentTime });
        GameManager.instance.SaveGame();
    }

    public void ShowNewDiaryEntry()
    {
        // Find returns the earliest untriggered save, so several pending entries appear one per
        // call, in the order they were earned.
        DiarySave save = Saves.Find(s => !s.triggered);
        if (save == null)
            return;
        newEntryPopup.SetActive(true);
        newEntryPhoto.sprite = diaries[save.diaryNumber]._photo;
        newEntryName.text = diaries[save.diaryNumber].name;
        newEntryDate.text = save.dateAchieved.ToString("dd/MM/yyyy");
        save.triggered = true;
        GameManager.instance.SaveGame();
    }

    public override void Open()
    {
        base.Open();
        foreach (Transform row in entryList)
            Destroy(row.gameObject);
        foreach (DiarySave save in Saves)
        {
            Button row = Instantiate(entryPrefab, entryList);
            row.GetComponentInChildren<Text>().text = diaries[save.diaryNumber].name + "  " + save.dateAchieved.ToString("dd/MM/yyyy");
            // Each foreach iteration has its own save variable, so every row's listener shows its
            // own entry.
            row.onClick.AddListener(() => ShowEntry(save));
        }
        if (Saves.Count > 0)
            ShowEntry(Saves[Saves.Count - 1]);
    }

    void ShowEntry(DiarySave save)
    {
        // Share reads shownEntry, so it always shares the entry last shown on the page.
        shownEntry = save.diaryNumber;
        photo.sprite = diaries[shownEntry]._photo;
        entryName.text = diaries[shownEntry].name;
        entryDate.text = save.dateAchieved.ToString("dd/MM/yyyy");
    }

    // The share button.
    public void Share()
    {
        StartCoroutine(GameManager.instance.shareManager.ShareDiary(diaries[shownEntry]));
    }
}
