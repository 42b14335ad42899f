/*
 * Launches a 2D projectile at a random speed and tilt and turns it slightly each frame. On its
 * first collision it stops and leaves the physics simulation.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
    public float m_Speed = 0;
    public Rigidbody2D rgbd;
    public Vector3 rotation;
    public bool fired;
    public float z_rotation;

    // Start is called before the first frame update
    void Start()
    {
        m_Speed = Random.Range(5f, 7f);
        rotation = new Vector3(0, 0, -0.5f);
        fired = true;
        z_rotation = Random.Range(85.3f, 110f);
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, z_rotation));
    }

    // Update is called once per frame
    void Update()
    {
        if (fired)
        {
            // Velocity is overwritten every frame along the object's rotating down axis, so its
            // path bends with the rotation below.
            rgbd.velocity = transform.up * -m_Speed;
            transform.Rotate(rotation);
        }
    }

    private void OnCollisionEnter2D()
    {
        // Making the body kinematic and unsimulated freezes it where it hit.
        rgbd.isKinematic = true;
        rgbd.simulated = false;

        transform.position = transform.position;
        rotation = new Vector3(0, 0, 0);
        m_Speed = 0;
        fired = false;
    }
}
