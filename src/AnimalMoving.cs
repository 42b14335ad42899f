/*
 * Walks an object back and forth across a horizontal strip whose limits depend on the current
 * sub-location. When Update finds it at either bound, ReachedLocation resets the timer, picks a
 * new wait and calls SetDirection with the opposite direction. SetDirection places the object at
 * the starting edge and faces it the right way. Movement resumes once the timer passes the wait.
 */
using UnityEngine;

public class AnimalMoving : MonoBehaviour
{

    public float speed;
    float trueSpeed;
    public int direction;

    float timer;
    public float boundsMinX;
    public float boundsMaxX;
    public int _entryTime;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // SetDirection moves the object back inside the bounds, so this fires once per arrival
        // rather than every frame.
        if (gameObject.transform.position.x >= boundsMaxX || gameObject.transform.position.x <= boundsMinX)
        {
            ReachedLocation();
        }

        if (timer >= _entryTime)
        {
            transform.position += Vector3.right * trueSpeed * Time.deltaTime;
        }
    }

    public void ReachedLocation()
    {
        timer = 0;
        // The integer overload of Random.Range excludes its maximum, so the wait is a whole number
        // from 5 to 11 seconds.
        _entryTime = Random.Range(5, 12);
        if (direction == 0)
        {
            SetDirection(1);
        }
        else
        {
            SetDirection(0);
        }
    }

    public void SetDirection(int dir)
    {
        // Sub-locations not listed here keep whatever bounds were set before.
        switch (GameManager.instance.GetCurrentActivity().location)
        {
            case GameManager.SubLocation.GreatCity_CityHub:

                boundsMinX = -162;
                boundsMaxX = -139.813f;

                break;
            case GameManager.SubLocation.GreatCity_TrainStation:

                boundsMinX = -209.13f;
                boundsMaxX = -196.27f;

                break;
            case GameManager.SubLocation.GreatCity_Mall:
                boundsMinX = -221;
                boundsMaxX = -212;
                break;
        }
        direction = dir;
        if (direction == 1)
        {
            trueSpeed = speed;
            transform.localScale = new Vector3(-0.5f, .5f, 0.5f);
            // The object starts half a unit inside the bound so the next Update's bounds check
            // does not trigger again straight away.
            transform.position = new Vector3(boundsMinX + 0.5f, transform.position.y, transform.position.z);
        }
        else
        {
            // Direction 0 walks left from the right edge, with the sprite unflipped.
            trueSpeed = -speed;
            transform.localScale = new Vector3(0.5f, .5f, 0.5f);
            transform.position = new Vector3(boundsMaxX - 0.5f, transform.position.y, transform.position.z);
        }

    }
}
