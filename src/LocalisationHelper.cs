/*
 * A singleton kept across scene loads that reads the saved language at start. It also holds editor
 * buttons for bulk content tasks. These convert Dialogue assets and set their IDs, rebuild the
 * gacha list from sprites, copy sleep-time fields into timing arrays, switch all activities on or
 * off, and sync fish prices with game items. They also export the translatable dialogue lines to
 * JSON. The asset tasks act on whatever Resources.FindObjectsOfTypeAll finds in memory, and the
 * rest act on the assigned fishing, gameManager and gachaManager references.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NaughtyAttributes;
using UnityEngine;

public class LocalisationHelper : MonoBehaviour
{
	/// <summary>
	/// JsonUtility serialises objects, not bare lists, so this wrapper holds the exported lines
	/// under a dialogue field.
	/// </summary>
	public class JsonWrapper
	{
		public List<Dialogue.DialogueLine> dialogue;
	}

	public enum Language
	{
		English,
		SimplifiedChinese,
		TraditionalChinese,
		Japanese,
		Espanol
	}

	public static LocalisationHelper instance;

	public Language language;

	public FishingScript fishing;

	public GameManager gameManager;

	public GachaponManager gachaManager;

	public Sprite[] gachaSprites;

	public CubicleSleepTime[] sleepTimes;

	private void Awake()
	{
		// Each new instance's Awake replaces this reference.
		instance = this;
		DontDestroyOnLoad(this);
	}

	private void Start()
	{
		// Only the language is taken from the save; without a file the value set in the inspector
		// stays, and a corrupt file makes Deserialize throw out of Start.
		if (File.Exists(Application.persistentDataPath + "/savedGames.gd"))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			using (FileStream fileStream = File.Open(Application.persistentDataPath + "/savedGames.gd", FileMode.Open))
			{
				GameManager.Save save = (GameManager.Save)binaryFormatter.Deserialize(fileStream);
				language = save.language;
			}
		}
	}

	[Button]
	public void ConvertAllDialogue()
	{
		foreach (Dialogue dialogue in Resources.FindObjectsOfTypeAll<Dialogue>())
		{
			dialogue.Convert();
		}
	}

	[Button]
	public void SetIDs()
	{
		Dialogue[] array = Resources.FindObjectsOfTypeAll<Dialogue>();
		for (int i = 0; i < array.Length; i++)
		{
			// ExportAll skips lines with an empty ID, so the IDs set here decide which lines can
			// be exported.
			array[i].SetIDs();
		}
	}

	[Button]
	public void CreateGachas()
	{
		// Replaces the whole gacha list with one entry per sprite, in order; the other GachaItem
		// fields keep their defaults.
		gachaManager.gachaItems = new GachaponManager.GachaList();
		for (int i = 0; i < gachaSprites.Length; i++)
		{
			gachaManager.gachaItems.Add(new GachaponManager.GachaItem
			{
				art = gachaSprites[i]
			});
		}
	}

	[Button]
	public void ConvertSleepTimes()
	{
		// Stores the found assets in sleepTimes. An asset with A and B both zero is skipped. If C
		// and D are both zero it gets one timing from A to B; otherwise it gets two, A to B and C
		// to D. For example, A=1, B=2, C=0, D=0 gives one timing, 1 to 2.
		sleepTimes = Resources.FindObjectsOfTypeAll<CubicleSleepTime>();
		for (int i = 0; i < sleepTimes.Length; i++)
		{
			if (sleepTimes[i].A != 0 || sleepTimes[i].B != 0)
			{
				if (sleepTimes[i].C == 0 && sleepTimes[i].D == 0)
				{
					sleepTimes[i].timings = new CubicleSleepTime.Timing[1];
					sleepTimes[i].timings[0].StartHour = sleepTimes[i].A;
					sleepTimes[i].timings[0].EndHour = sleepTimes[i].B;
					continue;
				}
				// Runs even when C and D are set but A and B make the second check fail, so those
				// assets are skipped entirely.
				sleepTimes[i].timings = new CubicleSleepTime.Timing[2];
				sleepTimes[i].timings[0].StartHour = sleepTimes[i].A;
				sleepTimes[i].timings[0].EndHour = sleepTimes[i].B;
				sleepTimes[i].timings[1].StartHour = sleepTimes[i].C;
				sleepTimes[i].timings[1].EndHour = sleepTimes[i].D;
			}
		}
	}

	[Button]
	public void SetAllActivitiesInactive()
	{
		gameManager.SetAllActivitiesActive(false);
	}

	[Button]
	public void SetAllActivitiesActive()
	{
		gameManager.SetAllActivitiesActive(true);
	}

	[Button]
	public void PullPrices()
	{
		// Copies each fish's price from the game item that matches its _name; PushPrices copies
		// the other way, so running the wrong one overwrites the side meant to be kept.
		for (int i = 0; i < fishing._fishes.Length; i++)
		{
			fishing._fishes[i].price = gameManager.GetItem(fishing._fishes[i]._name).price;
		}
	}

	[Button]
	public void PushPrices()
	{
		for (int i = 0; i < fishing._fishes.Length; i++)
		{
			gameManager.GetItem(fishing._fishes[i]._name).price = fishing._fishes[i].price;
		}
	}

	[Button]
	public void ExportAll()
	{
		JsonWrapper jsonWrapper = new JsonWrapper();
		jsonWrapper.dialogue = new List<Dialogue.DialogueLine>();
		// Collects every line from the intro text, the yes and no options and the three response
		// lists that has at least one translation and a non-empty ID; a line missing either is
		// left out.
		foreach (Dialogue dialogue in Resources.FindObjectsOfTypeAll<Dialogue>())
		{
			for (int j = 0; j < dialogue._dialogues.Length; j++)
			{
				for (int k = 0; k < dialogue._dialogues[j].introText.Length; k++)
				{
					if (dialogue._dialogues[j].introText[k].translations.Length > 0 && !string.IsNullOrEmpty(dialogue._dialogues[j].introText[k].ID))
					{
						jsonWrapper.dialogue.Add(dialogue._dialogues[j].introText[k]);
					}
				}
				if (dialogue._dialogues[j].yes.translations.Length > 0 && !string.IsNullOrEmpty(dialogue._dialogues[j].yes.ID))
				{
					jsonWrapper.dialogue.Add(dialogue._dialogues[j].yes);
				}
				if (dialogue._dialogues[j].no.translations.Length > 0 && !string.IsNullOrEmpty(dialogue._dialogues[j].no.ID))
				{
					jsonWrapper.dialogue.Add(dialogue._dialogues[j].no);
				}
				for (int l = 0; l < dialogue._dialogues[j].yesResponse.Length; l++)
				{
					if (dialogue._dialogues[j].yesResponse[l].translations.Length > 0 && !string.IsNullOrEmpty(dialogue._dialogues[j].yesResponse[l].ID))
					{
						jsonWrapper.dialogue.Add(dialogue._dialogues[j].yesResponse[l]);
					}
				}
				for (int m = 0; m < dialogue._dialogues[j].noResponse.Length; m++)
				{
					if (dialogue._dialogues[j].noResponse[m].translations.Length > 0 && !string.IsNullOrEmpty(dialogue._dialogues[j].noResponse[m].ID))
					{
						jsonWrapper.dialogue.Add(dialogue._dialogues[j].noResponse[m]);
					}
				}
				for (int n = 0; n < dialogue._dialogues[j].yesButNoResponse.Length; n++)
				{
					if (dialogue._dialogues[j].yesButNoResponse[n].translations.Length > 0 && !string.IsNullOrEmpty(dialogue._dialogues[j].yesButNoResponse[n].ID))
					{
						jsonWrapper.dialogue.Add(dialogue._dialogues[j].yesButNoResponse[n]);
					}
				}
			}
		}
		// Writes indented JSON to localisation.json in persistent data, replacing any earlier
		// export.
		string contents = JsonUtility.ToJson(jsonWrapper, true);
		File.WriteAllText(Application.persistentDataPath + "/localisation.json", contents);
	}
}
