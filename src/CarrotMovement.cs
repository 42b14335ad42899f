/*
 * Launches a spawned carrot with a random upward impulse. Once it falls, it is pulled toward the
 * object tagged carrotPos. When the pull factor reaches 0.3, it adds two carrots, bounces the coin
 * UI and destroys itself.
 */
using UnityEngine;
public class CarrotMovement : MonoBehaviour
{
    public Vector2 carrotPos;
    public GameObject pouch;
    public int x;
    public int y;
    public float speed;
    public bool force = true;
    // Use this for initialization
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Integer Random.Range excludes its maximum, so x is −20..19 and y is 20..49. Scaled by
        // 0.01, the impulse is always upward.
        x = Random.Range(-20, 20);
        y = Random.Range(20, 50);
        pouch = GameObject.FindGameObjectWithTag("carrotPos");
        Vector2 direction = new Vector2(x, y);

        GetComponent<Rigidbody2D>().AddForce(direction * 0.01f, ForceMode2D.Impulse);
    }


    void FixedUpdate()
    {
        if (GetComponent<Rigidbody2D>().velocity.y < -0.5f)
        {
            var curPos = transform.position;
            var latestDestination = new Vector2(pouch.transform.position.x, pouch.transform.position.y);
            // speed grows by deltaTime only while falling and doubles as the lerp factor, so the
            // pull tightens each step.
            Vector2 move = Vector2.Lerp(curPos, latestDestination, speed += Time.deltaTime);
            GetComponent<Rigidbody2D>().MovePosition(move);

        }
        if (speed >= .3f)
        {
            GameManager.instance.AddCarrots(2);
            UIController.instance.CoinBounce();
            Destroy(gameObject);

        }
    }



}
