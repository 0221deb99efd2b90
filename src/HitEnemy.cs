using System.Collections;
using UnityEngine;

/// <summary>
/// Handles hits to an enemy part and runs the delayed death sequence that pays score, drops loot
/// and removes the parent.
/// </summary>
public class HitEnemy : MonoBehaviour
{
	public GameObject explosion;
	public GameObject enemyHitExplosion;
	public GameObject killToken;
	public int scoreValue;
	public int killTokenValue = 10;
	public float killTokenSize = 1.0f;

	GameController gameController;
	DropManager dropManager;
	EnemyController enemyController;
	bool destroyed;

	// Use this for initialization
	void Start()
	{
		gameController = Singleton<GameController>.Instance;
		dropManager = Singleton<DropManager>.Instance;
		enemyController = GetComponentInParent<EnemyController>();
	}

	void OnTriggerEnter(Collider other)
	{
		// ignore boundaries, enemy proximity, enemy spawn points, enemy internals, players and pickupables
		// ignore all enemies for the enemy internals
		if (other.tag == Tags.Boundary || 
			other.tag == Tags.Proximity || 
			other.tag == Tags.EnemySpawnPoints || 
			other.tag == Tags.EnemyInternals || 
			other.tag == Tags.ShopStation ||
			(this.tag == Tags.EnemyInternals && other.tag == Tags.Enemy) || other.tag == Tags.Player || other.tag == Tags.Pickupable)
		{
			return;
		}

		// ignore everything but weaponfire (player weapon fire) for the enemy internals
		if (this.tag == Tags.EnemyInternals && other.tag != Tags.WeaponFire) {
			return;
		}

		if (this.tag == Tags.EnemyInternals) {
			WeaponFireDamage weaponFireDamage = other.gameObject.GetComponent<WeaponFireDamage>();
			if (weaponFireDamage.Weapon == null) {
				ObjectUtils.LogCollider(this, other, "** No weapon in weaponFireDamage");
				return;
			}
			GameObject bullet = weaponFireDamage.Weapon.Owner;
			// ignore our own bullets (bleh!)
			if (!bullet || bullet.tag == Tags.Enemy) 
				return;

			GameObject hitExplosion = (GameObject)Instantiate(enemyHitExplosion, other.gameObject.transform.position, other.gameObject.transform.rotation); 
			ObjectUtils.SetParentForExplosions(hitExplosion);

			// tells us who was hit - the enemy or the enemy object with the collider
			// specifically tells the control and movement objects that they got hurt so that they can do stuff

			// so that we can move this enemy around in mid air
			SendMessageUpwards ("Impact", other.gameObject);

			// to a controller that is aware of damage amounts - the enemy controller
			// to allow movers etc. aware of combat
			SendMessageUpwards ("HitTest", weaponFireDamage);

			// note: the problem with the below is that the enemy or asteroid was destroyed BUT the weaponfiredamage (bullet) wasn't, 
			// and it could affect this object more than once

			// new style that passes around the weaponFireDamage
			if (!destroyed) {
				destroyed = enemyController.CauseDamage(other.gameObject, weaponFireDamage);
				weaponFireDamage.Impacted(gameObject);
				if (destroyed) {
					StartCoroutine(DestroyedLater());
				}
			}
		}

	}


	IEnumerator DestroyedLater()
	{
		// for particle effects from sendmessage in child objects
		SendMessageUpwards("Destroyed");

		// multiple explosions x seconds
		float timeOfStartDeath = Time.time;
		// Random.Range is evaluated again on every check, so the loop bound changes as it runs.
		for (int i = 0; i < Random.Range(2, 7); i++)
		{
			Instantiate (enemyHitExplosion, gameObject.transform.position, gameObject.transform.rotation);
			yield return new WaitForSeconds(Random.Range(0.05f, 0.5f));
		}

		float timeTaken = Time.time - timeOfStartDeath;

		// Pads the sequence so the final explosion comes at least 2 seconds after death started.
		if (timeTaken < 2f) {
			yield return new WaitForSeconds(2f - timeTaken);
		}

		// final explosion
		Instantiate (explosion, transform.position, transform.rotation);

		// add the score for the asteroid to the score stat
		gameController.AddScore (scoreValue);

		dropManager.DropRandom(transform.position);

		// destroy the Enemy parent gameobject, be it an asteroid or something else
		Destroy (transform.parent.gameObject);
	}

	public void CollisionEffect(Collision collision) {
		Instantiate(enemyHitExplosion, CollisionUtils.GetLastCollisionPoint(collision), gameObject.transform.rotation);
	}

	public void DestroyMe()
	{
		// Shared guard with OnTriggerEnter, so a collision death and a weapon death cannot both
		// run.
		if (!destroyed) {
			destroyed = true;
			StartCoroutine(DestroyedLater());
		}
	}
}
