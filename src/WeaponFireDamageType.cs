using UnityEngine;

/// <summary>
/// Single marks one hit and is the default (0), which cannon shots carry since nothing sets it;
/// OverTime marks continuous damage, such as the beam's per-frame amount. SingleShot, which no code
/// reads, is another name of Single.
/// </summary>
public enum WeaponFireDamageType
{
    Single,
    OverTime,
    SingleShot = Single
}
