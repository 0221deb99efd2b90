/// <summary>
/// Holds the string names of two cannon prefabs and one beam prefab.
/// </summary>
public class Prefabs {
    public static string DefaultCannon = "DefaultCannon";
    public static string SlowCannon = "SlowCannon";
    public static string DefaultBeam = "DefaultBeam";
}
