using UnityEngine;

// The toy a gacha roll spawns.
public class Toy : MonoBehaviour
{
    public SpriteRenderer sr;
}
