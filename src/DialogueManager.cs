/*
 * Runs one conversation at a time in the dialogue box. ShowConvo loads a conversation and starts
 * its intro lines, and each tap or Next call moves one line on. When a list runs out, the yes/no
 * buttons appear if the conversation has an unanswered question, and Yes or No then plays the
 * matching response list. After the last list, closing is set and Update hides the box once the
 * tap is released, then moves the tutorial on. GetText picks each line's text by language.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public GameObject box;
    public Text text;
    public Button nextButton;
    public Button yesButton;
    public Button noButton;
    public Text yesText;
    public Text noText;

    /// <summary>
    /// Stays true from ShowConvo until Update hides the box, and UIController.UIActive reads it.
    /// </summary>
    public bool showing;

    Dialogue dialogue;
    int convoNum;
    Dialogue.Conversation convo;
    Dialogue.DialogueLine[] lines;
    int line;
    /// <summary>
    /// While asking, the yes/no buttons are up and Next is ignored. Once answered, the end of the
    /// response list closes the talk instead of asking again.
    /// </summary>
    bool asking;
    bool answered;
    bool closing;

    // A tapped conversation: a character not talked to since the last activity gains friendship.
    public void InitiateConvo(Dialogue dialogue)
    {
        foreach (GameManager.Characters character in GameManager.instance._Characters)
        {
            // Clearing _lastTalk means repeated talks give only one point until something else
            // sets it again.
            if (character.name == dialogue.characterName && character._lastTalk)
            {
                character.friendShiplevel++;
                character._lastTalk = false;
                GameManager.instance.SaveGame();
            }
        }
        ShowConvo(dialogue, 0);
    }

    public void ShowConvo(Dialogue dialogue, int convoNum)
    {
        this.dialogue = dialogue;
        this.convoNum = convoNum;
        // convoNum must be a valid index into _dialogues, or this throws.
        convo = dialogue._dialogues[convoNum];
        showing = true;
        closing = asking = answered = false;
        box.SetActive(true);
        ShowLines(convo.introText);
    }

    void ShowLines(Dialogue.DialogueLine[] newLines)
    {
        lines = newLines;
        // Starting at -1 lets the Next call below move to index 0. An empty list goes straight to
        // the question or to closing.
        line = -1;
        Next();
    }

    public void Next()
    {
        if (asking)
            return;
        line++;
        if (line < lines.Length)
        {
            text.text = GetText(lines[line]);
        }
        else if (!answered && convo.yes.translations.Length > 0)
        {
            asking = true;
            yesText.text = GetText(convo.yes);
            noText.text = GetText(convo.no);
        }
        else
        {
            closing = true;
        }
        // The Next button stays hidden while asking, so the only way on is Yes or No.
        nextButton.gameObject.SetActive(!asking);
        yesButton.gameObject.SetActive(asking);
        noButton.gameObject.SetActive(asking);
    }

    public void Yes()
    {
        Answer(convo.yesResponse);
    }

    public void No()
    {
        Answer(convo.noResponse);
    }

    void Answer(Dialogue.DialogueLine[] response)
    {
        asking = false;
        answered = true;
        ShowLines(response);
    }

    void Update()
    {
        if (!showing)
            return;
        // Hides only after the tap that ended the talk is over, so that tap doesn't reach the world.
        if (closing)
        {
            // Waits until the button is neither held nor released this frame.
            if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
            {
                showing = closing = false;
                box.SetActive(false);
                TutorialGoesOn();
            }
            return;
        }
        // Taps over UI objects are left to that UI, and only taps elsewhere advance the talk.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
            Next();
    }

    // The tutorial's talks lead on: Mori's to her house, the harvest talk (1) to the town, and Yori's
    // talk in the shop (2) lets the back button close it.
    void TutorialGoesOn()
    {
        GameManager gm = GameManager.instance;
        // From tutorial progress 5 on, closing a talk changes nothing here.
        if (gm._save.tutorialProgress >= 5)
            return;
        if (dialogue.gameObject == gm.Mori)
            gm.SetActivity(32);
        else if (gm._save._currentActivity == 32 && convoNum == 1)
            gm.SetActivity(21);
        else if (dialogue == gm.yoriTutorialDialogue && convoNum == 2)
            UIController.instance.backButton.interactable = true;
    }

    // The line in the chosen language, else English, else its first translation.
    string GetText(Dialogue.DialogueLine dialogueLine)
    {
        // An empty translations array ends in an index error at the last line, so every shown line
        // needs at least one translation.
        Translation[] translations = dialogueLine.translations;
        foreach (Translation t in translations)
            if (t.language == LocalisationHelper.instance.language)
                return t.text;
        foreach (Translation t in translations)
            if (t.language == LocalisationHelper.Language.English)
                return t.text;
        return translations[0].text;
    }
}
