/*
 * Fills the machine with maxBalls ball objects at start, each with about a 1 in 100 chance of
 * being the rare kind. Roll charges 100 carrots, takes the lowest ball, opens the gachapon UI with
 * that ball's rarity and destroys the ball. Rarity travels through the object name, which
 * CreateBall sets and Roll compares.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaMachine : MonoBehaviour
{
    public GameObject ballPrefab;
    public GameObject rareBallPrefab;

    public int maxBalls;
    public List<GameObject> createdBalls;

    // Start is called before the first frame update
    void Start()
    {
        CreateBalls();
    }

    public void CreateBalls()
    {
        for (int i = 0; i < maxBalls; i++)
        {
            createdBalls.Add(CreateBall());
        }
    }

    GameObject CreateBall()
    {
        // The float range 0..100 includes both ends and is compared with <= 1, giving about a 1
        // percent chance.
        if (Random.Range(0f, 100f) <= 1f)
        {
            GameObject ball = Instantiate(rareBallPrefab, transform);
            ball.transform.localPosition = new Vector3(0, 0.4f, 0.01f);
            ball.transform.name = "RareBall";
            return ball;
        }
        else
        {
            GameObject ball = Instantiate(ballPrefab, transform);
            ball.transform.localPosition = new Vector3(0, 0.4f, 0.01f);
            ball.transform.name = "GachaBall";
            return ball;
        }
    }

    public void Roll(bool useCarrots = true)
    {
        // With fewer than 100 carrots Roll returns before anything else; passing false skips the
        // charge entirely.
        if (useCarrots)
        {
            if (GameManager.instance._save.carrots < 100)
            {
                return;
            }
            GameManager.instance.UseCarrots(100);
        }


        int targetBall = 0;
        float height = 100f;

        // With no balls left a normal item is still opened, after the carrots have already been
        // taken.
        if (createdBalls.Count == 0)
        {
            UIController.instance.gachaManager.Open(false);
            return;
        }

        // Picks the ball with the lowest local y, starting from 100; if no ball is below 100,
        // index 0 is used.
        for (int i = 0; i < createdBalls.Count; i++)
        {
            if(createdBalls[i].transform.localPosition.y < height)
            {
                height = createdBalls[i].transform.localPosition.y;
                targetBall = i;
            }
        }

        if (createdBalls[targetBall].transform.name == "RareBall")
        {
            UIController.instance.gachaManager.Open(true);
        }
        else
        {
            UIController.instance.gachaManager.Open(false);
        }

        Destroy(createdBalls[targetBall].gameObject);
        createdBalls.RemoveAt(targetBall);
    }
}
