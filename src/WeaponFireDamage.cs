/*
 * Data a shot or beam frame carries: damage kind, amounts, source weapon, impact behaviour.
 */
using UnityEngine;

public interface WeaponFireDamage
{
    WeaponFireDamageType DamageType { get; set; }
    float Damage { get;  }
    float DamagePerSecond { get; }
    Weapon Weapon { get; set; }
    bool Impacted(GameObject impacted);
    bool CausesForceOnImpact();
}
