/*
 * Soaks up weapon fire: each trigger tagged WeaponFire is removed and replaced by a hit effect at
 * its position.
 */
using UnityEngine;

public class HitFriendly : MonoBehaviour
{
	public GameObject explosion;
	public GameObject explosionHit;

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == Tags.WeaponFire) {
			ObjectUtils.LogCollider(this, other, "HitF hitbyweapon");
			// Destroy only takes effect at the end of the frame, so the next line can still read
			// the projectile's transform.
			Destroy(other.gameObject); 
			Instantiate(explosionHit, other.transform.position, other.transform.rotation);
		}
	}
}
