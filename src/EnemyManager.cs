/*
 * Every spawnTime seconds, starting spawnTime seconds after Start, places an enemy offset 20 units
 * on x and z from the object tagged Player, copying its rotation. The new enemy's EnemyMover is
 * then aimed at the player. If no player exists, it only logs.
 */
using UnityEngine;

/// <summary>
/// Spawn is invoked every spawnTime seconds from Start; spawnPoints is not read.
/// </summary>
public class EnemyManager : MonoBehaviour
{
	public GameObject enemy;
	public Transform[] spawnPoints;
	public float spawnTime = 3f;

	void Start()
	{
		InvokeRepeating ("Spawn", spawnTime, spawnTime);
	}

	void Spawn()
	{
		try
		{
			GameObject player = GameObject.FindWithTag ("Player");
			if(player)
			{
				GameObject gameObject = Instantiate (enemy, player.transform.position + new Vector3(20, 0, 20), player.transform.rotation) as GameObject;
				EnemyMover mover = gameObject.GetComponent<EnemyMover> ();
				mover.target = new AdversaryTarget (player.transform);
			}
			else
			{
				Debug.Log ("no player");
			}
		}
		catch(System.NullReferenceException e)
		{
			// A NullReferenceException, such as one from a prefab without EnemyMover, is caught
			// here and logged with its stack trace.
			Debug.LogError ("nre: " + e.StackTrace);
		}
	}
}
