/*
 * Takes weapon damage, told which object dealt it.
 */
using UnityEngine;

public interface DamageReceiver
{
    void CauseDamageByWeapon(GameObject damagedBy, WeaponFireDamage weaponFireDamage);
}
