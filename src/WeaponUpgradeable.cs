/// <summary>
/// Base price, plus setting and reading a weapon's upgrade level.
/// </summary>
public interface WeaponUpgradeable
{
    int GetBasePrice();
    void SetUpgradeLevel(UpgradeLevel level);
    UpgradeLevel GetUpgradeLevel();
}
