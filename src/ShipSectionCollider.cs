using UnityEngine;

/// <summary>
/// Sends weapon hits on one named section to the MothershipController, which matches on the names
/// "hull", "engines", "fuel" and "scanners".
/// </summary>
public class ShipSectionCollider : MonoBehaviour
{
	public string sectionName;
	public MothershipController mothershipController;
	public GameObject hitExplosion;

	void OnTriggerEnter(Collider other)
	{
		// hack - don't get internal collisions yet, though destructible ones would be nice fun for shots between sections
		if (other.tag == Tags.Boundary) {
			return;
		}

		if (other.name == "AggressionControl") {
			Debug.Log("ignoring AggressionControl collider triggers");
			return;
		}

		// well, what can I say, it's collision!
		if (other.transform.IsChildOf(transform)) {
			Debug.Log("ignoring child collider triggers");
			return;
		}

		if (other.tag == Tags.WeaponFire) {
			WeaponFireDamage damage = other.gameObject.GetComponent<WeaponFireDamage>();
			GameObject hitObject = damage.Weapon.Owner;
			// Shots from the ship's own turrets, which sit under this section, are skipped; shots
			// with no owner still count.
			if (hitObject == null || !hitObject.transform.IsChildOf(this.gameObject.transform)) {
				mothershipController.RegisterHitToSection(sectionName, damage);

				GameObject thisHitExplosion = (GameObject)Instantiate(hitExplosion, other.gameObject.transform.position, other.gameObject.transform.rotation); 
				ObjectUtils.SetParentForExplosions(thisHitExplosion);
				// Impacted is called only once damage is registered, so the ship's own shots carry
				// on.
				damage.Impacted(gameObject);				
			}
		}
	}
}
