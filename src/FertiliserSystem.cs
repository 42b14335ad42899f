/*
 * Spends one fertiliser on the carrot and raises its fertilised level up to a cap. It then
 * refreshes the bag and the carrot and saves; the bag shows only while fertiliser remains.
 */
using UnityEngine;

public class FertiliserSystem : MonoBehaviour
{
    // The fertiliser bag, tagged fertiliser.
    public GameObject bag;

    public void UpdateFertiliser()
    {
        bag.SetActive(GameManager.instance._save.fertiliser > 0);
    }

    public void UseFertiliser()
    {
        GameManager.instance._save.fertiliser--;
        // 5 is the carrot's largest size.
        GameManager.instance._save.carrotFertilised = Mathf.Min(GameManager.instance._save.carrotFertilised + 1, 5);
        UpdateFertiliser();
        GameManager.instance.farm.UpdateCarrot();
        GameManager.instance.SaveGame();
    }
}
