using UnityEngine;

public class BigAsteroidController : MonoBehaviour
{
	public GameObject enemyHitExplosion;	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Collisions are only logged; no damage or split happens here.
	/// </summary>
	void OnCollisionEnter (Collision collision)
	{
		Debug.Log ("big ast collision: " + gameObject + " collision go: " + collision.gameObject);
	}
}
