/*
 * Scene pickup for the weapon chosen by weaponId. Start loads the shared catalogue descriptor,
 * which answers PickupableType. PickedUp spawns the effect at the pickup's position and rotation,
 * then removes the pickup.
 */
using UnityEngine;

public class WeaponPickup : MonoBehaviour, Descriptorable<WeaponDescriptor>, Pickupable
{
    public WeaponId weaponId;
    public GameObject pickupEffect;
    public WeaponDescriptor descriptor;

    public void SetDescriptor(WeaponDescriptor weaponDescriptor)
    {
        this.descriptor = weaponDescriptor;
    }

    public WeaponDescriptor GetDescriptor()
    {
        return this.descriptor;
    }

    // Use this for initialization
    void Start()
    {
        SetDescriptor(Weapons.GetWeaponDescriptor(weaponId));
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Reads through the descriptor, so Start must have run first.
    /// </summary>
    public PickupableType PickupableType { get { return descriptor.PickupableType; } }

    public float Health { get; set; }

    public void PickedUp() {
        Instantiate(pickupEffect, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
