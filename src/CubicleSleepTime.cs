using System;
using UnityEngine;

// A sleeper or a character that appears by the hour.
public class CubicleSleepTime : MonoBehaviour
{
    [Serializable]
    public struct Timing
    {
        public int StartHour;
        public int EndHour;

        // Open from StartHour up to (not including) EndHour, across midnight when StartHour is the larger.
        public bool Check()
        {
            int hour = GameManager.instance.CurrentTime.Hour;
            if (StartHour <= EndHour)
                return hour >= StartHour && hour < EndHour;
            return hour >= StartHour || hour < EndHour;
        }
    }

    [Serializable]
    public class SleepSave
    {
    }

    // The old hours (A to B, C to D), before timings.
    [HideInInspector] public int A;
    [HideInInspector] public int B;
    [HideInInspector] public int C;
    [HideInInspector] public int D;

    public Timing[] timings;
    public SleepTimeModifier[] modifiers;

    // GameManager seeds UnityEngine.Random with the hour first, so the outcome holds for the hour.
    public void Random()
    {
        bool show = UnityEngine.Random.Range(0, 2) == 0 && Array.Exists(timings, t => t.Check());
        if (modifiers != null)
        {
            foreach (SleepTimeModifier modifier in modifiers)
                show = show && modifier.Check();
        }
        gameObject.SetActive(show);
    }
}
