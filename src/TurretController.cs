/*
 * Turret that builds its own cannon from the CannonMarkez1 descriptor in Start, which needs
 * WeaponFactory's Awake to have run. Each FireOn call turns it toward the target by at most
 * turnRate × deltaTime degrees. It fires a lead shot only when already aimed within one degree.
 */
using UnityEngine;

public class TurretController : MonoBehaviour
{
    public Transform shotSpawn;
    private Weapon defenceWeapon;
    public float turnRate = 40f;

    void Start()
    {
        WeaponDescriptor defenceWeaponDescriptor = Weapons.GetWeaponDescriptor(WeaponId.CannonMarkez1);
        defenceWeapon = WeaponFactory.GetWeapon(defenceWeaponDescriptor, gameObject);
        defenceWeapon.SetProjectileSpawn(shotSpawn);
    }

    public void FireOn(GameObject target)
    {
        bool readyToShoot = RotateTowards(target.transform);
        if (readyToShoot)
        {
            defenceWeapon.ShootAt(target.GetComponent<Rigidbody>());
        }
    }

    private bool RotateTowards(Transform target)
    {
        bool readyToShoot = false;
        Vector3 dir = target.position - transform.position;
        // A target at the turret's exact position gives no direction, so the turret neither turns
        // nor fires.
        if (dir != Vector3.zero) {
            Quaternion targetRotation = Quaternion.LookRotation(dir, Vector3.up);
            Quaternion newRotation = Quaternion.RotateTowards(transform.rotation, targetRotation, turnRate * Time.deltaTime);
            // The angle is taken before this frame's turn is applied. At 40 degrees per second and
            // a 0.02 s frame, each call turns 0.8 degrees.
            if (Quaternion.Angle(targetRotation, transform.rotation) < 1)
            {
                readyToShoot = true;
            }
            transform.rotation = newRotation;
        }
        return readyToShoot;
    }

    private void OnDestroy()
    {
    }
}
