using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns either endless waves near itself (randomSpawner) or a single ring of enemies when the
/// player first enters its trigger.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	public GameObject enemy;
	public GameObject initialTarget;
	public int numberEnemies = 1;
	public float spawnWait = 0.5f;
	public float startWait = 5;
	public float waveWait = 10;
	public bool randomSpawner;

	bool triggered;
	GameController gameController;

	void Start ()
	{
		gameController = ObjectUtils.GetController<GameController>("GameController");

		if(randomSpawner)
		{
			StartCoroutine(SpawnWaves());
		}
	}

	void OnDrawGizmos() {
		// overlap sphere in use
		SphereCollider proximityCollider = GetComponent<SphereCollider>();
		Gizmos.DrawWireSphere(transform.position, proximityCollider ? proximityCollider.radius : 1.0f);
	}
		
	void OnTriggerEnter(Collider otherCollider)
	{
		if(!randomSpawner) {
			GameObject player = GameObject.FindWithTag ("Player");
			// triggered makes the trigger spawn a one-off for the life of this spawner.
			if (!triggered && player && otherCollider.tag == "Player") {
				triggered = true;
				// Enemies sit 30 units from the player, on the line pointing toward this spawner.
				float r = 30f;
				for (int i = 0; i < numberEnemies; i++) {
					// From - https://gamedev.stackexchange.com/a/99178 - cheers!
					// locating an object on a sphere around another object using vectors

					// first get the delta and distance between the two objects
					var delta = transform.position - player.transform.position;
					// A dist of zero, with the player exactly at the spawner, would make norm NaN.
					var dist = delta.magnitude;

					// second get the normalised direction between objects
					var norm = delta / dist;

					// use normal times by distance of other object and number (radius of sphere) to get the vector position vector on the sphere. Add this to the object you want to place this position on
					var newLoc = player.transform.position + norm * r;
					// 'squash' newLoc to a 2d plane in this Z-up world
					newLoc = new Vector3(newLoc.x, 0, newLoc.z);
					// Every enemy in the loop lands on the same point, since nothing in newLoc
					// depends on i.
					GameObject enemyInstance = Instantiate (enemy, newLoc, transform.rotation) as GameObject;
					ObjectUtils.SetParentForEnemies(enemyInstance);
					EnemyMover em = enemyInstance.GetComponent<EnemyMover> ();
					em.target = new AdversaryTarget (player.transform);
				}
			}
		}
	}

	IEnumerator SpawnWaves ()
	{
		yield return new WaitForSeconds (startWait);
		while (true)
		{
			// Spawns within plus or minus 5 on x only; y and z stay the spawner's.
			for (int i = 0; i < numberEnemies; i++)
			{
				// go somewhat to the right AND left of where the spawner is so that they don't bunch up
				Vector3 spawnPosition = new Vector3 (Random.Range(transform.position.x - 5, transform.position.x + 5),
					transform.position.y, transform.position.z);
				Quaternion spawnRotation = Quaternion.identity;
				GameObject enemyInstance = Instantiate (enemy, spawnPosition, spawnRotation) as GameObject;
				ObjectUtils.SetParentForEnemies(enemyInstance);
				EnemyMover em = enemyInstance.GetComponent<EnemyMover> ();
				if (em != null) {
					if (initialTarget) {
						em.target = new AdversaryTarget (initialTarget.transform);
						em.aggressive = true;
					} else if (gameController.GetPlayer () != null) {
						em.target = new AdversaryTarget(gameController.GetPlayer().transform);
						em.aggressive = true;
					}
				}
				// Waits spawnWait between enemies, then waveWait after each wave, so one wave of n
				// enemies takes n*spawnWait plus waveWait.
				yield return new WaitForSeconds (spawnWait);
			}
			yield return new WaitForSeconds (waveWait);
		}
	}
}
