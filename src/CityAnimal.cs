/*
 * Instantiates one animal per prefab as a child of this object and keeps them in a list, so they
 * can later all be restarted through ReachedLocation.
 */
using System.Collections.Generic;
using UnityEngine;

public class CityAnimal : MonoBehaviour
{
    public AnimalMoving[] animalPrefabs;
    public bool spawned;
    public List<AnimalMoving> animals = new List<AnimalMoving>();

    public void SpawnAnimals()
    {
        foreach (AnimalMoving prefab in animalPrefabs)
            animals.Add(Instantiate(prefab, transform));
        // This is set only here, and nothing in this class clears it again.
        spawned = true;
    }

    // Each animal restarts inside the bounds of the current sublocation.
    public void ResetAnimalPositions()
    {
        foreach (AnimalMoving animal in animals)
            animal.ReachedLocation();
    }
}
