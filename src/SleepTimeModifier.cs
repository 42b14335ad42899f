/*
 * Registers itself in the modifiers array of the CubicleSleepTime on the same object when added or
 * reset in the editor, and removes itself from that array when destroyed, which ExecuteInEditMode
 * lets happen in the editor too. Check is the test subclasses override, returning true by default.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(CubicleSleepTime))]
public class SleepTimeModifier : MonoBehaviour
{
    [SerializeField]
    protected CubicleSleepTime sleepTime;

    public virtual bool Check()
    {
        // Override this function
        return true;
    }

    void Reset()
    {
        // An editor reset clears sleepTime, so the guard looks for this component in the array
        // to stop a second Reset from adding it twice.
        sleepTime = GetComponent<CubicleSleepTime>();
        if (sleepTime.modifiers == null || System.Array.IndexOf(sleepTime.modifiers, this) < 0)
        {
            // Both a null and an empty array are replaced by a one-element array holding this
            // component.
            if (sleepTime.modifiers == null || sleepTime.modifiers.Length == 0)
            {
                sleepTime.modifiers = new SleepTimeModifier[] { this };
            }
            else
            {
                SleepTimeModifier[] currentModifiers = sleepTime.modifiers;
                // Arrays cannot grow, so the entries are copied into an array one slot longer,
                // with this component placed last.
                sleepTime.modifiers = new SleepTimeModifier[currentModifiers.Length + 1];
                for (int i = 0; i < currentModifiers.Length; ++i)
                    sleepTime.modifiers[i] = currentModifiers[i];
                
                sleepTime.modifiers[currentModifiers.Length] = this;
            }
        }
    }

    void OnDestroy()
    {
        if (sleepTime && sleepTime.modifiers != null && sleepTime.modifiers.Length > 0)
        {
            // Removing the last modifier leaves the array null rather than empty.
            if (sleepTime.modifiers.Length == 1 && sleepTime.modifiers[0] == this)
            {
                sleepTime.modifiers = null;
            }
            else
            {
                // Copies every other entry, in order, into an array one shorter.
                SleepTimeModifier[] currentModifiers = sleepTime.modifiers;
                sleepTime.modifiers = new SleepTimeModifier[currentModifiers.Length - 1];
                int index = 0;
                for (int i = 0; i < currentModifiers.Length; ++i)
                {
                    if (currentModifiers[i] != this)
                    {
                        sleepTime.modifiers[index] = currentModifiers[i];
                        ++index;
                    }
                }
            }
        }
    }
}
