/// <summary>
/// Kinds of collectable items, plus the contract collected objects implement.
/// </summary>
public enum PickupableType {  Credits, Weapon, MineResource, HullRepair }

public interface Pickupable
{
    PickupableType PickupableType { get; }
    void PickedUp();
    float Health { get; set; }
}
