/*
 * Moves its object up 0.01 world units every frame, so its speed depends on the frame rate.
 */
using UnityEngine;

public class lerpUp : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y + 0.01f, transform.position.z);
	}
}
