/*
 * Weapon stats that also serve as cargo and pickup data. Every value is fixed at construction
 * except the settable Health. Size is the cargo space taken, and PickupableType is always Weapon.
 * BasicCannon turns BaseFireRate into its wait between shots, and BasicBeam applies
 * BaseHitDamagePerSecond spread across frames.
 */
using System;

public class WeaponDescriptor : Descriptor, CargoStorable, Pickupable
{
    public WeaponDescriptor(WeaponId weaponId,
        WeaponType type,
        String name,
        float baseHitDamage,
        float baseFireRate,
        float baseDamagePerSecond,
        int basePrice,
        int size) 
    {
        WeaponId = weaponId;
        Type = type;
        Name = name;
        BaseHitDamage = baseHitDamage;
        BaseFireRate = baseFireRate;
        // The constructor's baseDamagePerSecond argument lands in BaseHitDamagePerSecond.
        BaseHitDamagePerSecond = baseDamagePerSecond;
        BasePrice = basePrice;
        Size = size;
    }

    public PickupableType PickupableType { get { return global::PickupableType.Weapon; } }
    public float Health { get; set; }
    public WeaponId WeaponId { get; private set; }
    public WeaponType Type { get; private set; }
    public String Name { get; private set; }
    public float BaseHitDamage { get; private set; }
    public float BaseFireRate { get; private set; }
    public float BaseHitDamagePerSecond { get; private set; }
    public int BasePrice { get; private set; }
    public int Size { get; private set; }
    public void PickedUp()  { }
}
