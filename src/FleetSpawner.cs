/*
 * Spawns enemy waves from a coroutine started in Start. After initialWait it loops forever: it
 * places enemiesBossPerWave boss prefabs in a row along x, points each EnemyMover at initialTarget
 * or else the player, then waits timeBetweenWaves. OnDrawGizmos outlines the row in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FleetSpawner : MonoBehaviour
{
	public float initialWait;
	public float timeBetweenWaves;
	
	public int enemiesBossPerWave;
	public int enemiesFighterPerWave;
	public int width = 1;
	public int spacing = 1;

	[Header("Prefabs")]
	public GameObject enemyBoss;
	public GameObject enemyFigher;

	public GameObject initialTarget;

	private GameController gameController;

	// Use this for initialization
	void Start ()
	{
		gameController = Singleton<GameController>.Instance;
		StartCoroutine (SpawnWaves ());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	IEnumerator SpawnWaves ()
	{
		yield return new WaitForSeconds (initialWait);
		while (true)
		{
			for (int i = 0; i < enemiesBossPerWave; i++)
			{
				// Each enemy is offset by i times spacing plus width, so spacing 1 and width 2
				// place three enemies at 0, 3 and 6.
				float xOffset = i == 0 ? 0 : (i * spacing) + (i * width);
				Debug.Log ("i: " + i + " spacing: " + spacing + " width: " + width + " i*s" + (i * spacing) + " i-1*w: " + (i - 1 * width) + " offset: " + xOffset + " = " + (transform.position + new Vector3 (xOffset, 0, 0)));
				Vector3 spawnPosition = transform.position + new Vector3 (xOffset, 0, 0);
				Quaternion spawnRotation = Quaternion.identity;
				GameObject enemyInstance = Instantiate (enemyBoss, spawnPosition, spawnRotation) as GameObject;
				ObjectUtils.SetParentForEnemies (enemyInstance);

				EnemyMover em = enemyInstance.GetComponent<EnemyMover> ();
				if (em != null)
				{   if (initialTarget) {
						em.target = new AdversaryTarget (initialTarget.transform);
						em.aggressive = true;
					} else if (gameController.GetPlayer () != null)
					{
						em.target = new AdversaryTarget (gameController.GetPlayer ().transform);
						em.aggressive = true;
					}
				}
			}
			yield return new WaitForSeconds (timeBetweenWaves);
		}
	}
	
	void OnDrawGizmos ()
	{
		// The box spans count times spacing plus width, centred half that to the right: 3 enemies
		// with spacing 1 and width 2 give a box 9 wide centred 4.5 along x.
		float totalWidth = enemiesBossPerWave * spacing + enemiesBossPerWave * width;
		Gizmos.DrawWireCube (transform.position + new Vector3 (totalWidth / 2, 0, 0), new Vector3 (totalWidth, 1, 1));
		if (gameObject.transform.childCount > 0)
		{
			Transform child = gameObject.transform.GetChild (0);
			Gizmos.color = Color.cyan;
			Gizmos.DrawWireSphere (child.position, 1);
		}
	}
}
