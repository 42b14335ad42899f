/*
 * Moves a spawned fish sprite. When enabled it gets a small random impulse. Once it starts
 * falling, each physics step pulls it toward the object tagged itemPouch, or toward the one tagged
 * Menu when no pouch is found. The pull strengthens as speed grows, and at 0.7 the fish is
 * replaced by a short-lived dust effect.
 */
using UnityEngine;

public class FishMovement : MonoBehaviour
{
    public GameObject pouch;
    public int x;
    public int y;
    public float speed;
    public Rigidbody2D rigid;
    public GameObject pouch2;
    public bool force = true;

    void OnEnable()
    {
        x = Random.Range(-20, 20);
        y = Random.Range(-10, 10);
        pouch = GameObject.FindGameObjectWithTag("itemPouch");
        pouch2 = GameObject.FindGameObjectWithTag("Menu");

        Vector2 force = new Vector2(x, y);
        // x and y are whole numbers in -20..19 and -10..9, because the integer Random.Range
        // excludes its maximum. After scaling by 0.01 the impulse is at most 0.2 by 0.1 units in
        // size; the local force vector hides the bool field of the same name.
        rigid.AddForce(force * 0.01f, ForceMode2D.Impulse);
    }

    void FixedUpdate()
    {
        
        if (GetComponent<Rigidbody2D>().velocity.y < -0.1f)
        {
            if (pouch != null)
            {
                // speed is increased before the division, so the lerp fraction grows every falling
                // step. For example, at speed 0.3 the fish covers 10 percent of the remaining
                // distance that step.
                Vector2 towardsPouch = Vector2.Lerp(transform.position, new Vector2(pouch.transform.position.x, pouch.transform.position.y), (speed += Time.deltaTime) / 3f);
                rigid.MovePosition(towardsPouch);
            }
            else
            {
                Vector2 towardsMenu = Vector2.Lerp(transform.position, new Vector2(pouch2.transform.position.x, pouch2.transform.position.y), (speed += Time.deltaTime) / 3f);
                rigid.MovePosition(towardsMenu);
            }
        }


        // speed is only increased inside the falling branch, so a fish that never falls is not
        // removed here; at 0.7 the lerp fraction is about 0.23.
        if(speed >= 0.7f)
        {
            GameObject _collect = Instantiate(GameManager.instance._dust, transform.position, transform.rotation);
            Destroy(_collect, 1.0f);
            Destroy(gameObject);
        }
    }
}
