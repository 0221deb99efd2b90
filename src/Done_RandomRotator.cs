/*
 * Sets a random angular velocity at start, with magnitude up to tumble.
 */
using UnityEngine;

public class Done_RandomRotator : MonoBehaviour 
{
	public float tumble;

	void Start ()
	{
		GetComponent<Rigidbody>().angularVelocity = Random.insideUnitSphere * tumble;
	}
}
