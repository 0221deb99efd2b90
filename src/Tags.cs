/// <summary>
/// Tag strings compared against GameObject.tag, for example in TestCollider; each value is the same
/// text as its field name. The fields are static but not readonly, so a change would be seen by
/// every reader.
/// </summary>
public class Tags
{
    public static string GameController = "GameController";
    public static string Hud = "Hud";
    public static string Boundary = "Boundary";
    public static string Proximity = "Proximity";
    public static string Player = "Player";
    public static string MotherShip = "MotherShip";
    public static string EnemySpawnPoints = "EnemySpawnPoints";
    public static string EnemyInternals = "EnemyInternals";
    public static string Enemy = "Enemy";
    public static string WeaponFire = "WeaponFire";
    public static string Pickupable = "Pickupable";
    public static string ShopStation = "ShopStation";
    public static string SpaceDebris = "SpaceDebris";
    public static string Turret = "Turret";
}
