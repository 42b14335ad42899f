/*
 * Holds an object's conversations as serialised data, each made of intro lines, a yes/no question
 * and three response lists. AllLines flattens every line of every conversation in order. SetIDs
 * uses it to give blank lines a fresh GUID, and Convert uses it to move old plain text into a
 * single English translation. InitiateConvo hands this object and a conversation index to the
 * dialogue manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    [Serializable]
    public class DialogueLine
    {
        public string ID;
        public Translation[] translations = new Translation[0];
        // The old plain English line, before translations.
        public string text;
    }

    [Serializable]
    public class Conversation
    {
        public DialogueLine[] introText = new DialogueLine[0];
        public DialogueLine yes = new DialogueLine();
        public DialogueLine no = new DialogueLine();
        public DialogueLine[] yesResponse = new DialogueLine[0];
        public DialogueLine[] noResponse = new DialogueLine[0];
        public DialogueLine[] yesButNoResponse = new DialogueLine[0];
    }

    // The name in GameManager._Characters; empty for objects that are no character.
    public string characterName;

    /// <summary>
    /// Indexed by the convo number passed to InitiateConvo and DialogueManager.ShowConvo.
    /// </summary>
    public Conversation[] _dialogues;

    public void InitiateConvo(int convo = 0)
    {
        UIController.instance.dialogueManager.ShowConvo(this, convo);
    }

    List<DialogueLine> AllLines()
    {
        List<DialogueLine> lines = new List<DialogueLine>();
        foreach (Conversation c in _dialogues)
        {
            lines.AddRange(c.introText);
            lines.Add(c.yes);
            lines.Add(c.no);
            lines.AddRange(c.yesResponse);
            lines.AddRange(c.noResponse);
            lines.AddRange(c.yesButNoResponse);
        }
        return lines;
    }

    public void SetIDs()
    {
        foreach (DialogueLine line in AllLines())
        {
            // Existing IDs are kept, so running this again only fills lines added since the last
            // run.
            if (string.IsNullOrEmpty(line.ID))
                line.ID = Guid.NewGuid().ToString();
        }
    }

    public void Convert()
    {
        foreach (DialogueLine line in AllLines())
        {
            // Lines that already have any translation are skipped, so running it twice adds
            // nothing.
            if (!string.IsNullOrEmpty(line.text) && line.translations.Length == 0)
                line.translations = new Translation[] { new Translation { text = line.text, language = LocalisationHelper.Language.English } };
        }
    }
}
