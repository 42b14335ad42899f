/*
 * Pairs one text string with its language; Unity inspector edits it as a three-to-five-line box.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct Translation
{
    [TextArea(3, 5)]
    public string text;
    public LocalisationHelper.Language language;
}
