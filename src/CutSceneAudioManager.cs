using UnityEngine;

// The opening cinematic's sounds; index 10 is the letter's.
public class CutSceneAudioManager : MonoBehaviour
{
    public AudioClip[] clip;
}
