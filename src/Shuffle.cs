using System.Collections.Generic;

public static class ShuffleExtensions
{
    // Shuffles an array or a List in place with UnityEngine.Random, so a seed set before applies.
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
