/*
 * Handles weapon fire hitting a destructible object. Contacts with scenery or friendly tags are
 * ignored. A shot spawns a hit effect and applies damage through CauseDamage, and the object
 * explodes and is destroyed once health runs out. A large enough object also splits on every hit:
 * it shrinks, clones itself as a smaller piece with half the starting health, divides its mass
 * with the clone and pushes the clone away.
 */
using UnityEngine;

public class AsteroidController : MonoBehaviour
{
	public float startHealth;
	/// <summary>
	/// Current health, lowered by CauseDamage and overwritten by SetHealth for split-off pieces.
	/// </summary>
	private float health;

	public GameObject explosion;
	public GameObject enemyHitExplosion;

	// Use this for initialization; Awake runs at Instantiate, so a split-off piece's SetHealth
	// comes after it.
	void Awake ()
	{
		health = startHealth;

	}

	void OnTriggerEnter (Collider other)
	{
		// Contacts with these tags never cause damage. Enemies also ignore each other, and an
		// EnemyInternals object ignores Enemy contacts, so only unlisted colliders reach the
		// checks below.
		if (other.tag == Tags.Boundary || other.tag == Tags.Player || other.tag == Tags.EnemySpawnPoints || other.tag == Tags.Proximity || other.tag == Tags.EnemyInternals || other.tag == Tags.ShopStation || other.tag == Tags.MotherShip || (tag == Tags.Enemy && other.tag == Tags.Enemy) || (tag == Tags.EnemyInternals && other.tag == Tags.Enemy))
		{
			return;
		}

		// An untagged object that is shot is only logged, never damaged or split.
		if (tag == "Untagged" && other.tag == Tags.WeaponFire)
		{
			ObjectUtils.LogCollider (this, other, "AsteroidController Untagged");
			return;
		}

		if (other.tag == Tags.WeaponFire)
		{
			WeaponFireDamage weaponFireDamage = other.gameObject.GetComponent<WeaponFireDamage> ();
			// A shot without damage data is logged and ignored entirely, with no hit effect.
			if (weaponFireDamage == null || weaponFireDamage.Weapon == null)
			{
				ObjectUtils.LogCollider (this, other, "No weapon in weaponFireDamage");
				return;
			}

			GameObject spawnedExplosion = Instantiate (enemyHitExplosion, other.gameObject.transform.position, other.gameObject.transform.rotation) as GameObject;
			ObjectUtils.SetParentForExplosions (spawnedExplosion);

			// The hit effect spawns at the shot before damage is applied, so it shows whether or
			// not the hit is fatal.
			bool destroyed = CauseDamage (other.gameObject, weaponFireDamage);
			if (destroyed)
			{
				GameObject explosionSpawn = Instantiate (explosion, transform.position, transform.rotation) as GameObject;
				ObjectUtils.SetParentForExplosions (explosionSpawn);
				Destroy (gameObject);
			}
			// The shot is told it impacted whether or not this object was destroyed.
			weaponFireDamage.Impacted (gameObject);

			// Splitting happens only while the object is wider than 0.4 on x, so repeated hits
			// shrink pieces until they stop splitting.
			if (transform.localScale.x > .4f)
			{
				float percentLess = UnityEngine.Random.Range (.25f, .5f);
				float remainder = 1f - percentLess;
				Vector3 origScale = transform.localScale;
				transform.localScale = new Vector3 (origScale.x * remainder, origScale.y * remainder, origScale.z * remainder);

				// The clone copies this object after the shrink above. With percentLess 0.3 and
				// scale 1, this object becomes 0.7 and the clone 0.7 minus 0.21, or 0.49.
				GameObject spawnAsteroidToSplitOff = Instantiate (gameObject, transform.position, transform.rotation) as GameObject;
				ObjectUtils.SetParentForAsteroids (spawnAsteroidToSplitOff);
				Vector3 spawnScale = spawnAsteroidToSplitOff.transform.localScale;
				spawnAsteroidToSplitOff.transform.localScale -= new Vector3 (spawnScale.x * percentLess, spawnScale.y * percentLess, spawnScale.z * percentLess);

				Rigidbody thisRigidbody = GetComponent<Rigidbody> ();
				Rigidbody newAsteroid = spawnAsteroidToSplitOff.GetComponent<Rigidbody> ();

				AsteroidController newAsteroidController = spawnAsteroidToSplitOff.GetComponent<AsteroidController> ();
				// This runs after Instantiate, so it replaces the startHealth the clone's Awake
				// assigned; the piece gets half the starting health, not half the current one.
				newAsteroidController.SetHealth (startHealth / 2);

				// The clone copied this body's mass before either change, so with mass 10 and
				// percentLess 0.3 the clone ends at 7 and this object at 3.
				newAsteroid.mass *= remainder; // between zero and one
				thisRigidbody.mass *= percentLess; // between zero and one
				// The int overload of Random.Range excludes 50, so the push is 1 to 49 along both
				// up and forward, never sideways.
				newAsteroid.AddForce (new Vector3 (0, UnityEngine.Random.Range (1, 50), UnityEngine.Random.Range (1, 50)));

			}
		}
	}

	public bool CauseDamage (GameObject damagedBy, WeaponFireDamage weaponFireDamage)
	{
		// Pushes this body with the shot's momentum (velocity times mass), so the shot must carry
		// a Rigidbody.
		GetComponent<Rigidbody> ().AddForce(damagedBy.GetComponent<Rigidbody> ().velocity * damagedBy.GetComponent<Rigidbody> ().mass);

		float damage = DamageCalculator.RandomDamage (weaponFireDamage.Damage, DamageCalculator.DEFAULT_RANDOM_CHANCE, 0.1f, 1.8f);
		health -= damage;
		// Zero health counts as destroyed; the caller spawns the explosion and removes the object.
		if (health <= 0)
		{
			return true;
		}
		return false;
	}

	public void SetHealth (float newHealth)
	{
		health = newHealth;
	}
}
