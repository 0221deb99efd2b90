/*
 * Spins the object each frame around a random axis picked at start, at tumble degrees per second
 * whatever the frame rate.
 */
using UnityEngine;

public class RandomRotatorKinematic : MonoBehaviour
{
	public float tumble;
	private Vector3 randomSpin;
	
	void Start ()
	{
		randomSpin = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
	}
	void Update ()
	{
		transform.Rotate (randomSpin, Time.deltaTime * tumble);
	}
}
