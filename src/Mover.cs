/*
 * Launches the body once at start with speed, along its forward axis or toward target.
 */
using UnityEngine;
using System.Collections;

public class Mover : MonoBehaviour
{
	public float speed;
	public Transform target;

	// Use this for initialization
	void Start ()
	{
		// With a target, the direction runs from this object to the target.
		if (target == null)
			GetComponent<Rigidbody> ().velocity = transform.forward * speed;
		else
			GetComponent<Rigidbody>().velocity = (target.position - transform.position).normalized * speed;
	}

	void FixedUpdate ()
	{
	}

	private IEnumerator EnableColliderLater ()
	{
		// Must run through StartCoroutine; it enables the collider 0.14 seconds after starting.
		yield return new WaitForSeconds (.14f);
		Debug.Log ("enabling collider");
		Collider collider = GetComponent<Collider> ();
		collider.enabled = true;
	}

	void FixYMovement ()
	{
		// Outside a band of 0.1 around y=0, pulls the body a fifth of the way back, so y 1 becomes
		// 0.8.
		if (GetComponent<Rigidbody> ().position.y < -.1f || GetComponent<Rigidbody> ().position.y > .1f)
		{
			GetComponent<Rigidbody> ().position = Vector3.Lerp (GetComponent<Rigidbody> ().position, new Vector3 (GetComponent<Rigidbody> ().position.x, 0, GetComponent<Rigidbody> ().position.z), .2f);
		}
	}
}
