using UnityEngine;

/// <summary>
/// OverTime marks continuous damage, such as the beam's per-frame amount; SingleShot marks one hit.
/// </summary>
public enum WeaponFireDamageType
{
    OverTime,
    SingleShot
}
