/*
 * Each frame, writes the game's current day number and month name into two UI labels; Ready opens
 * a new diary entry and SetInactive hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CalenderUpdate : MonoBehaviour
{
    // vars
    public Text _day;
    public Text _month;
    public string[] _months;


    private void Update()
    {
        UpdateCalender();
    }

    public void UpdateCalender()
    {
        _day.text = GameManager.instance.CurrentTime.Day.ToString();
        // Month runs 1 to 12, so _months needs twelve entries: month 3 reads _months[2].
        _month.text = _months[GameManager.instance.CurrentTime.Month - 1];
    }

    /// <summary>
    /// Diary Entry Only
    /// </summary>
    public void Ready()
    {
        UIController.instance.diaryManager.ShowNewDiaryEntry();
    }

    public void SetInactive()
    {
        gameObject.SetActive(false);
    }


}
