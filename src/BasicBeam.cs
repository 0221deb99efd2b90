/*
 * Continuous beam weapon. ShootStart stores a target; each Update while shooting then draws a
 * two-point line from the spawn point to the target and hands the target's DamageReceiver a fresh
 * per-frame damage packet. ShootStop clears the target and hides the line. Damage figures are read
 * from the descriptor, so one must be assigned before the beam fires.
 */
using UnityEngine;

public class BasicBeam : MonoBehaviour, Descriptorable<WeaponDescriptor>, Upgradeable, Weapon, WeaponUpgradeable
{
    public WeaponDescriptor descriptor;

    private Transform projectileSpawnPoint;

    private float BaseFireRate { get { return descriptor.BaseFireRate; } }
    private int BasePrice { get { return descriptor.BasePrice; } }
    private UpgradeLevel upgradeLevel;

    public float BaseDamage
    {
        get { return descriptor.BaseHitDamage; }
        private set { }
    }

    public float BaseDamagePerSecond
    {
        get { return descriptor.BaseHitDamagePerSecond; }
        private set { }
    }

    public GameObject Owner { get; set; }

    public void SetProjectileSpawn(Transform spawn)
    {
        Debug.Log("setting proj spawn: " + spawn);
        projectileSpawnPoint = spawn;
    }

    void Start()
    {
        // Cached once here; ShootEffects and ShootStop use it, so the object needs a LineRenderer.
        beamLine = GetComponent<LineRenderer>();
    }

    private LineRenderer beamLine;
    private bool shooting = false;
    private GameObject currentTarget;

    private void Update()
    {
        // Unity's object truth test is false for a destroyed target as well as a null one, so
        // either case skips the frame.
        if (shooting && currentTarget)
        {
            ShootEffects(currentTarget.transform.position);
            // The target must carry a component implementing DamageReceiver, since the result is
            // used without a check.
            DamageReceiver damageReceiver = currentTarget.GetComponent<DamageReceiver>();
            WeaponFireDamageImpl weaponFireDamage = new WeaponFireDamageImpl();
            weaponFireDamage.Weapon = this;
            // Scales the per-second rate to this frame. With the beam's 0.5 per second and a 0.02
            // s frame, damageThisFrame is 0.01, which sums to 0.5 over one second of frames.
            weaponFireDamage.damageThisFrame = BaseDamagePerSecond * Time.deltaTime;
            damageReceiver.CauseDamageByWeapon(gameObject, weaponFireDamage);
        }
    }

    /// <summary>
    /// Built fresh each frame. It reports OverTime, never counts as an impact and never applies
    /// force.
    /// </summary>
    private class WeaponFireDamageImpl : WeaponFireDamage
    {
        public float damageThisFrame;

        public WeaponFireDamageType DamageType
        {
            get { return WeaponFireDamageType.OverTime; }
            set { }
        }

        public float DamagePerSecond
        {
            // Holds the amount already scaled to this frame, not a per-second rate.
            get { return damageThisFrame; }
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
            return false;
        }

        public bool CausesForceOnImpact()
        {
            return false;
        }
    }

    public void ShootOnce(GameObject target)
    {
    }

    public void ShootStart(GameObject target)
    {
        shooting = true;
        currentTarget = target;
    }

    public void ShootStop(GameObject target)
    {
        shooting = false;
        currentTarget = null;
        // With shooting off, Update draws nothing, so without this the last line would stay
        // visible.
        beamLine.enabled = false;
    }

    private void ShootEffects(Vector3 hitPoint)
    {
        beamLine.enabled = true;
        // Uses the weapon's own position when no spawn point was set.
        beamLine.SetPosition(0, projectileSpawnPoint != null ? projectileSpawnPoint.position : transform.position);
        beamLine.SetPosition(1, hitPoint);
    }

    public void ShootAt(Rigidbody target)
    {
    }

    public int GetBasePrice()
    {
        return BasePrice;
    }

    public void Upgrade(UpgradeLevel upgradeLevel)
    {
        Debug.Log("upgrade: " + upgradeLevel);
    }

    public void SetUpgradeLevel(UpgradeLevel level)
    {
        this.upgradeLevel = level;
    }

    public UpgradeLevel GetUpgradeLevel()
    {
        return this.upgradeLevel;
    }

    public void SetDescriptor(WeaponDescriptor weaponDescriptor)
    {
        descriptor = weaponDescriptor;
    }

    public WeaponDescriptor GetDescriptor()
    {
        return this.descriptor;
    }
}
