/*
 * Buyer side of a trade: credits, goods moving both ways, weapon upgrades, hull repair, buyer
 * object.
 */
using UnityEngine;

public interface BuyerInteractionDelegate
{
    int Credits { get; }
    void RemoveCredits(int amount);
    void TransferGoodsToBuyer(Component c);
    void TransferGoodsFromBuyer(Component c);
    void UpgradeWeapon(UpgradeLevel level);
    void FixHull(int hullPoints);
    GameObject GetBuyerGameObject();
}
