/// <summary>
/// Upgrade levels numbered from zero, and a call that takes one.
/// </summary>
public enum UpgradeLevel { Level1 = 0, Level2, Level3, Level4 }

public interface Upgradeable
{
    void Upgrade(UpgradeLevel upgradeLevel);
}
