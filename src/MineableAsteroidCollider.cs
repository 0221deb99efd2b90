/*
 * Where weapon fire enters this trigger, shows a surface impact effect turned to face back along
 * the shot's path and tells the shot it hit; no damage is applied.
 */
using UnityEngine;

public class MineableAsteroidCollider : MonoBehaviour
{
	public GameObject weaponImpactedOnSurfacePrefab;

	void OnTriggerEnter (Collider other)
	{
		Debug.Log("ote MineableAsteroidCollider");
		if (other.tag == Tags.WeaponFire)
		{
			Debug.Log("on trig enter WeaponFire for MineableAsteroidCollider");
			WeaponFireDamage weaponFireDamage = other.gameObject.GetComponent<WeaponFireDamage> ();
			// A missing damage component is only logged: the effect still spawns, but Impacted is
			// skipped below.
			if (weaponFireDamage == null || weaponFireDamage.Weapon == null)
			{
				ObjectUtils.LogCollider (this, other, "No weapon in weaponFireDamage");
			}

			var direction = other.gameObject.GetComponent<Rigidbody> ().velocity.normalized;
			var rotation = Quaternion.LookRotation (-direction, Vector3.up);
			
			GameObject spawnedExplosion = Instantiate (weaponImpactedOnSurfacePrefab, other.gameObject.transform.position, rotation) as GameObject;
			ObjectUtils.SetParentForExplosions (spawnedExplosion);

			if (weaponFireDamage != null)
				weaponFireDamage.Impacted (gameObject);
		}

	}
}
