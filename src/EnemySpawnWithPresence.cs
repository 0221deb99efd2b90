using UnityEngine;
using System.Collections;

/// <summary>
/// A spawn point for enemies that ONLY spawns enemies when the player is within its radius
/// </summary>
public class EnemySpawnWithPresence : MonoBehaviour
{
	/// <summary>
	/// Spawns only while the player stays inside this object's trigger, and needs a first child to
	/// act as the spawn point.
	/// </summary>
	public GameObject enemyPrefab;
	public GameObject initialTarget;
	public float spawnWait;
	public int numberOfEnemies;

	private Transform spawnPoint;
	private float lastSpawnedTime;
	private GameController gameController;

	void Start() {
		gameController = Singleton<GameController>.Instance;
		if (gameObject.transform.childCount < 1) {
			Debug.LogError("EnemySpawnWithPresence needs a spawn point - a child with a Transform");
		} else {
			spawnPoint = gameObject.transform.GetChild(0);
		}
	}

	/// <summary>
	/// If a player is present and it's time to spawn new ones, spawn them
	/// </summary>
	void OnTriggerStay(Collider otherCollider) {
		if (otherCollider.tag == Tags.Player)
		{
			// lastSpawnedTime starts at 0, so the first spawn happens as soon as Time.time is past
			// spawnWait.
			if(Time.time - lastSpawnedTime > spawnWait)
			{
				lastSpawnedTime = Time.time;
				SpawnEnemies();
			}
		}
	}

	private void SpawnEnemies() {
		// Each enemy of a batch waits 0.3 seconds longer than the one before.
		for (int i = 0; i < numberOfEnemies; i++) {
			StartCoroutine("SpawnEnemy", 0.3f * (i + 1));
		}
	}

	IEnumerator SpawnEnemy(float wait) {
		yield return new WaitForSeconds(wait);
		// spawnPoint stays null when there is no child, and the spawn would then throw here.
		GameObject enemyInstance = Instantiate (enemyPrefab, spawnPoint.position, Quaternion.identity) as GameObject;
		ObjectUtils.SetParentForEnemies(enemyInstance);
		EnemyMover em = enemyInstance.GetComponent<EnemyMover> ();
		if (em != null) {
			// An explicit initialTarget wins over the player; with neither, the enemy is left
			// passive.
			if (initialTarget) {
				em.target = new AdversaryTarget (initialTarget.transform);
				em.aggressive = true;
			} else if (gameController.GetPlayer () != null) {
				em.target = new AdversaryTarget (gameController.GetPlayer().transform);
				em.aggressive = true;
			}
		}
	}

	/// <summary>
	/// The gizmo for the proximity collider itself is drawn always. 
	/// To get the gizmo for the (usually invisible) spawn point, just select the proximity collider child
	/// </summary>
	void OnDrawGizmos() {
		// Draw the outline of the collider and set the color
		SphereCollider proximityCollider = GetComponent<SphereCollider>();
		Gizmos.DrawWireSphere(transform.position, proximityCollider ? proximityCollider.radius : 1.0f);
		if (gameObject.transform.childCount > 0) {
			Transform spawnPt = gameObject.transform.GetChild(0);
		 	Gizmos.color = Color.cyan; 
			Gizmos.DrawWireSphere(spawnPt.position, 1.0f);
		}
	}
}
