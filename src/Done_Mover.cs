/*
 * Gives the body a one-time velocity of speed along its forward direction at start.
 */
using UnityEngine;

public class Done_Mover : MonoBehaviour
{
	public float speed;

	void Start ()
	{
		GetComponent<Rigidbody>().velocity = transform.forward * speed;
	}
}
