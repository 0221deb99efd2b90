/*
 * Static catalogue of three weapon descriptors, built once by the static constructor and keyed by
 * WeaponId. Each lookup returns the same shared instance, so a Health change on one is seen by
 * every holder.
 */
using System.Collections.Generic;

public class Weapons
{
    public static string WEAPON_MARKEZ_1 = "Markez Cannon Mk I";
    public static string WEAPON_MARKEZ_2 = "Markez Cannon Mk II";
    public static string WEAPON_SINGE_1 = "Singe Beam Mk II";

    static Dictionary<WeaponId, WeaponDescriptor> weaponMap = new Dictionary<WeaponId, WeaponDescriptor>();

    static Weapons()
    {
        // Arguments in order: id, type, name, hit damage, fire rate, damage per second, price,
        // cargo size.
        List<WeaponDescriptor> weaponDescriptors = new List<WeaponDescriptor>
        {
            new WeaponDescriptor(
                WeaponId.CannonMarkez1, 
                WeaponType.Cannon, WEAPON_MARKEZ_1, 10f, 1f, 0f, 50, 5),
            new WeaponDescriptor(
                WeaponId.CannonMarkez2, 
                WeaponType.Cannon2, WEAPON_MARKEZ_2, 15f, 1.5f, 0f, 90, 15),
            new WeaponDescriptor(
                WeaponId.SingeBeam1, 
                WeaponType.Beam, WEAPON_SINGE_1, 1f, 10f, .5f, 65, 5),
        };
        foreach (var w in weaponDescriptors)
        {
            // Dictionary.Add throws if two descriptors share a WeaponId.
            weaponMap.Add(w.WeaponId, w);
        }
    }

    public static WeaponDescriptor GetWeaponDescriptor(WeaponId weaponId)
    {
        // Any other id missing from the map throws KeyNotFoundException.
        if (weaponId == WeaponId.NONE)
        {
            return null;
        }

        return weaponMap[weaponId];
    }
}
