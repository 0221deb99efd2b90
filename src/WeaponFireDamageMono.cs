/*
 * Damage data on a fired projectile. The firing weapon sets Weapon, and Damage and DamagePerSecond
 * read through it, so both need Weapon assigned first. On impact the projectile destroys itself
 * and reports true, unless destroyOnImpact is cleared.
 */
using UnityEngine;

public class WeaponFireDamageMono : MonoBehaviour, WeaponFireDamage
{
    public bool destroyOnImpact = true;
    private bool forceOnImpact = true;

    public WeaponFireDamageType DamageType { get; set; }

    public float DamagePerSecond
    {
        get { return Weapon.BaseDamagePerSecond; }
        private set { }
    }

    public float Damage
    {
        get { return Weapon.BaseDamage; }
        private set { }
    }

    public Weapon Weapon { get; set; }

    public bool Impacted(GameObject impacted)
    {
        if (destroyOnImpact)
        {
            Destroy(gameObject);
            return true;
        }

        return false;
    }

    public bool CausesForceOnImpact()
    {
        return this.forceOnImpact;
    }
}
