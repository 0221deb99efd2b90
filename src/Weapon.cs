/*
 * Contract both weapons share. BasicCannon acts on ShootOnce and ShootAt, while BasicBeam acts on
 * ShootStart and ShootStop; each leaves the other pair empty.
 */
using UnityEngine;

public interface Weapon : Descriptorable<WeaponDescriptor>
{
    void ShootOnce(GameObject target);
    void ShootStart(GameObject target);
    void ShootStop(GameObject target);
    void ShootAt(Rigidbody target);
    float BaseDamage { get; }
    float BaseDamagePerSecond { get; }
    int GetBasePrice();
    void SetUpgradeLevel(UpgradeLevel level);
    UpgradeLevel GetUpgradeLevel();
    void SetProjectileSpawn(Transform spawn);
    GameObject Owner { get; set; }
}
