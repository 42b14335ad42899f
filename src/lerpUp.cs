using UnityEngine;

public class lerpUp : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.gameObject.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + 0.01f, base.transform.position.z);
	}
}
