/*
 * Builds this object's weapon at Level3 from weaponId at Start. It then fires on the Fire,
 * FireStart and FireStop messages sent up from proximity triggers.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	private Weapon weapon;

	public WeaponId weaponId;
	public Transform shotSpawn;
	private bool weaponEnabled = true;

	void Start()
	{
		// The unassigned id (NONE) has no descriptor, so a turret falls back to the beam.
		WeaponDescriptor weaponDescriptor = Weapons.GetWeaponDescriptor(weaponId == WeaponId.NONE ? WeaponId.SingeBeam1 : weaponId);
		this.weapon = WeaponFactory.GetWeapon(weaponDescriptor, gameObject);
		this.weapon.SetProjectileSpawn(shotSpawn);
		this.weapon.SetUpgradeLevel(UpgradeLevel.Level3);
	}
		
	/// <summary>
	/// These handlers are private and run only when a message names them.
	/// </summary>
	void Fire(GameObject target) {
		if (weaponEnabled) {
			weapon.ShootOnce(target);
		}
	}

	void FireStart(GameObject target) {
		if (weaponEnabled) {
			weapon.ShootStart(target);
		}
	}

	void FireStop(GameObject target) {
		if (weaponEnabled) {
			weapon.ShootStop(target);
		}
	}

	void Destroyed()
	{
		// Nothing sets this back to true, so an object that has received Destroyed never fires
		// again.
		weaponEnabled = false;
	}
}
