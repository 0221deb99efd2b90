/*
 * Tracks one enemy's health, starting from startHealth once Start has run, and subtracts damage
 * from weapon hits and from collisions. Weapon damage is randomised with a chance of a critical
 * hit. Each change is pushed to an optional HealthDisplayBar. The damage methods return true once
 * health is at or below zero, so the caller can start destruction. OnCollisionEnter also triggers
 * destruction itself through the child HitEnemy.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	public float startHealth;

	float health;
	HitEnemy hitEnemy;
	HealthDisplayBar healthDisplayBar;

	void Start()
	{
		// Damage is subtracted without clamping, so health can go below zero.
		health = startHealth;

		healthDisplayBar = GetComponent<HealthDisplayBar>();
		if (healthDisplayBar)
		{
			healthDisplayBar.InitHealth(startHealth);
		}

		// OnCollisionEnter relies on this child HitEnemy for both the hit effect and destruction.
		hitEnemy = GetComponentInChildren<HitEnemy>();
	}

	// Old - uses crappy damage math
	public bool CauseDamage(GameObject damagedBy)
	{
		Debug.Log("IS THIS CALLLED?");
		// add some force to knock the enemy back
		GetComponent<Rigidbody>().AddForce(damagedBy.GetComponent<Rigidbody>().velocity * damagedBy.GetComponent<Rigidbody>().mass);

		bool isCriticalDamage;
		// The base damage here is fixed at 10, and the out parameter reports whether the roll was
		// critical.
		float damage = DamageCalculator.RandomDamageWithCrit(10f, DamageCalculator.DEFAULT_RANDOM_CHANCE,
																0.1f, 1.8f,out isCriticalDamage);
		health -= damage;

		if (healthDisplayBar)
		{
			healthDisplayBar.UpdateHealthBarAndHitDamage(health, damage, isCriticalDamage);
		}

		// This keeps returning true on every hit after death, so callers must guard against
		// starting destruction twice.
		if (health <= 0) return true;

		return false;
	}

	// New
	public bool CauseDamage(GameObject damagedBy, WeaponFireDamage weaponFireDamage) {
		// add some force to knock the enemy back
		GetComponent<Rigidbody>().AddForce(damagedBy.GetComponent<Rigidbody>().velocity * damagedBy.GetComponent<Rigidbody>().mass);

		bool isCriticalDamage;
		// Only the base damage differs from the older overload; the range arguments 0.1 and 1.8
		// and the crit settings are the same.
		float randomDamage = DamageCalculator.RandomDamageWithCrit(weaponFireDamage.Damage, 
			DamageCalculator.DEFAULT_RANDOM_CHANCE, 0.1f, 1.8f, out isCriticalDamage);
		health -= randomDamage;

		if (healthDisplayBar) {
			healthDisplayBar.UpdateHealthBarAndHitDamage(health, randomDamage, isCriticalDamage);
		}
			
		if (health <= 0) return true;

		return false;
	}

	// Does some damage, thus can get destroyed
	public bool UpdateDamage(float damage, Vector3 position)
	{
		health -= damage;
		if (healthDisplayBar) {
			healthDisplayBar.UpdateHealthBarAndHitDamage(health, damage, false);
		}
		if (health <= 0) return true;

		return false;
	}

	void Impact(GameObject gameObject)
	{
		// HitEnemy reaches this through SendMessageUpwards("Impact"); unlike CauseDamage, the push
		// uses the hitter's velocity alone, without its mass.
		GetComponent<Rigidbody>().AddForce(gameObject.GetComponent<Rigidbody>().velocity);
	}

	void HitTest(WeaponFireDamage damage)
	{
		// setting the enemy to aggressive always triggers the enemy tracking of the player based on the AggressionController
		EnemyMover mover = GetComponent<EnemyMover>();
		mover.aggressive = true;
	}

	void OnCollisionEnter(Collision collision)
	{
		float damageAmount = CollisionUtils.CalculateDamageFromCollision(collision);
		// Only hits above 2 damage spawn an effect, but damage of any size is still subtracted
		// below.
		if (damageAmount > 2)
		{
			hitEnemy.CollisionEffect(collision);
		}

		bool dead = UpdateDamage(damageAmount, transform.position);
		if (dead)
		{
			// DestroyMe checks its own flag, so collisions after death do not restart destruction.
			hitEnemy.DestroyMe();
		}
	}

	void Destroyed()
	{
	}
}
