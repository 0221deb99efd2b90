/*
 * Projectile cannon. ShootOnce fires along the spawn point's facing, and ShootAt aims at the
 * predicted meeting point with a moving body. Both pass a cooldown gate, spawn the shot prefab,
 * give its Mover the shot speed, point its WeaponFireDamage back at this weapon and play the
 * AudioSource. The cooldown is the descriptor's BaseFireRate scaled by upgrade level. The static
 * intercept methods find when a shot at fixed speed meets a target moving at constant velocity.
 */
using UnityEngine;

public class BasicCannon : MonoBehaviour, Descriptorable<WeaponDescriptor>, Upgradeable, Weapon, WeaponUpgradeable
{
    public GameObject shot;
    public float shotSpeed;
    public WeaponDescriptor descriptor;

    private float nextFire;
    private UpgradeLevel upgradeLevel;

    float BaseFireRate { get { return descriptor.BaseFireRate; } }
    public float BaseDamage { get { return descriptor.BaseHitDamage; } }
    public float BaseDamagePerSecond { get { return descriptor.BaseHitDamagePerSecond; } }
    int BasePrice { get { return descriptor.BasePrice; } }
    private Transform projectileSpawnPoint;

    public void SetProjectileSpawn(Transform spawn)
    {
        projectileSpawnPoint = spawn;
    }

    public void ShootOnce(GameObject target)
    {
        // The spawn point's position and rotation are read without a check, so SetProjectileSpawn
        // must have been called.
        if (checkAndUpdateFire())
        {
            GameObject projectile = InstatiateShot(projectileSpawnPoint.position, projectileSpawnPoint.rotation);

            Mover mover = projectile.GetComponent<Mover>();
            // The prefab must carry Mover and WeaponFireDamage. The damage component reads its
            // numbers through Weapon, so it has to point here.
            mover.speed = shotSpeed;

            WeaponFireDamage weaponFireDamage = projectile.GetComponent<WeaponFireDamage>();
            weaponFireDamage.Weapon = this;

            GetComponent<AudioSource>().Play();
        }
    }

    public void ShootStart(GameObject target)
    {
    }

    public void ShootStop(GameObject target)
    {
    }

    private bool checkAndUpdateFire()
    {
        // nextFire starts at 0, so the first call fires once game time passes zero. Each shot
        // pushes the next allowed time out by the fire interval, and calls inside that interval
        // return false and change nothing.
        if (Time.time > nextFire)
        {
            nextFire = Time.time + GetFireRate();
            return true;
        }
        return false;
    }

    private float GetFireRate()
    {
        // Returns the wait between shots in seconds, shrinking with level. With BaseFireRate 1,
        // Level1 waits 0.5 s and Level4 waits 0.15 s.
        switch (upgradeLevel)
        {
            case UpgradeLevel.Level1:
                return BaseFireRate * 0.5f;
            case UpgradeLevel.Level2:
                return BaseFireRate * 0.45f;
            case UpgradeLevel.Level3:
                return BaseFireRate * 0.35f;
            case UpgradeLevel.Level4:
                return BaseFireRate * 0.15f;
        }
        // Reached only for values outside the four named levels; such a value gives ten times the
        // base wait.
        return BaseFireRate * 10f;
    }

    GameObject InstatiateShot(Vector3 position, Quaternion rotation)
    {
        GameObject bolt = Instantiate(shot, position, rotation) as GameObject;
        ObjectUtils.SetParentForShot(bolt);
        return bolt;
    }

    public void ShootAt(Rigidbody target)
    {
        if (checkAndUpdateFire())
        {
            GameObject bolt;
            if (target != null)
            {
                // The shooter counts as still. GetComponent on the body's GameObject finds the
                // target body itself, so its velocity is used.
                Vector3 intercept = FirstOrderIntercept(projectileSpawnPoint.position, Vector3.zero, shotSpeed, target.position,
                    target.GetComponent<Rigidbody>() ? target.GetComponent<Rigidbody>().velocity : Vector3.zero);
                // Draws a red ray from the muzzle to the aim point for one second, visible only in
                // the editor views.
                Debug.DrawRay(
                    projectileSpawnPoint.position,
                    intercept - projectileSpawnPoint.position,
                    Color.red, 1);

                // Faces the shot at the intercept so its Mover carries it there.
                Quaternion rotation = Quaternion.LookRotation(
                    intercept - projectileSpawnPoint.position,
                    Vector3.up);
                bolt = InstatiateShot(projectileSpawnPoint.position, rotation);
            }
            else
            {
                bolt = InstatiateShot(projectileSpawnPoint.position, projectileSpawnPoint.rotation);
            }

            Mover mover = bolt.GetComponent<Mover>();
            mover.speed = shotSpeed;
            
            WeaponFireDamage weaponFireDamage = bolt.GetComponent<WeaponFireDamage>();
            weaponFireDamage.Weapon = this;

            GetComponent<AudioSource>().Play();
        }
    }

    public int GetBasePrice() { return BasePrice; }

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

    public GameObject Owner { get; set; }

    public void SetDescriptor(WeaponDescriptor weaponDescriptor)
    {
        descriptor = weaponDescriptor;
    }

    public WeaponDescriptor GetDescriptor()
    {
        return this.descriptor;
    }

    public void PickedUp() { }

    public static Vector3 FirstOrderIntercept(
        Vector3 shooterPosition, Vector3 shooterVelocity, float shotSpeed, Vector3 targetPosition, Vector3 targetVelocity) {
        // Working in relative terms lets a moving shooter be treated as still.
        Vector3 targetRelativePosition = targetPosition - shooterPosition;
        Vector3 targetRelativeVelocity = targetVelocity - shooterVelocity;
        float t = FirstOrderInterceptTime(
            shotSpeed,
            targetRelativePosition,
            targetRelativeVelocity);
        // With t = 0 this is just the target's current position.
        return targetPosition + t * (targetRelativeVelocity);
    }
        
    public static float FirstOrderInterceptTime(
        float shotSpeed, Vector3 targetRelativePosition, Vector3 targetRelativeVelocity) {
        // Solves |p + v·t| = s·t, that is (v·v − s²)t² + 2(v·p)t + p·p = 0, and takes the smallest
        // positive root, else 0. A nearly still target gets 0, so the caller aims where it is now.
        float velocitySquared = targetRelativeVelocity.sqrMagnitude;
        if (velocitySquared < 0.001f)
            return 0f;

        float a = velocitySquared - shotSpeed * shotSpeed;

        //handle similar velocities
        if (Mathf.Abs(a) < 0.001f) {
            float t = -targetRelativePosition.sqrMagnitude /
                (2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition));
            return Mathf.Max(t, 0f); //don't shoot back in time
        }

        float b = 2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition);
        float c = targetRelativePosition.sqrMagnitude;
        // Example: target 10 units along x moving 5 per second along y, shot speed 10. Then a = 25
        // − 100 = −75, b = 0, c = 100 and the determinant is 30000. The roots are −1.155 and
        // 1.155, so t = 1.155 and the aim point is (10, 5.77, 0). That point is 11.55 units away,
        // which a shot at speed 10 covers in exactly t.
        float determinant = b * b - 4f * a * c;

        if (determinant > 0f) { //determinant > 0; two intercept paths (most common)
            float t1 = (-b + Mathf.Sqrt(determinant)) / (2f * a),
            t2 = (-b - Mathf.Sqrt(determinant)) / (2f * a);
            if (t1 > 0f) {
                if (t2 > 0f) {
                    return Mathf.Min(t1, t2); //both are positive
                }
                return t1; //only t1 is positive
            }
            // Here t1 is not positive, so t2 is used if positive, else 0.
            return Mathf.Max(t2, 0f); //don't shoot back in time
        } else if (determinant < 0f) //determinant < 0; no intercept path
            return 0f;
        return Mathf.Max(-b / (2f * a), 0f); //determinant = 0; one intercept path, pretty much never happens
    }

/// <summary>
/// Same quadratic with the shooter still, but only for a &lt; 0, a projectile faster than the
/// target. Then the roots cannot both be positive. Because a is negative, t1 is never positive and
/// t2 is never negative, so the choice lands on the non-negative root.
/// </summary>
private static Vector3 CalculateLead(Rigidbody target, Vector3 startPosition, Vector3 targetVelocity, float projectileSpeed)
    {
        Vector3 A = targetVelocity;  // Target velocity
        Vector3 p0 = target.position - startPosition;  // Relative target position

        float a = A.sqrMagnitude - projectileSpeed * projectileSpeed;
        float b = 2.0f * Vector3.Dot(p0, A);
        float c = p0.sqrMagnitude;

        // a ≥ 0 means the target is at least as fast as the projectile.
        if (a >= 0.0f)
        {
            Debug.LogError("No solution exists");
            return target.position;  // Can't help, just aim at them
        }

        float disc = Mathf.Sqrt(b * b - 4 * a * c);

        float t1 = (-b + disc) / (2 * a);
        float t2 = (-b - disc) / (2 * a);

        float t = t1 < 0.0f ? t2 : t1;

        Vector3 lead = target.position + A * t;

        return lead;
    }
}
