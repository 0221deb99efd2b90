/// <summary>
/// Holds the string names of the Fire, FireOn, FireStart, FireStop and SetAggressiveOn messages.
/// </summary>
public class Messages {
    public static string Fire = "Fire";
    public static string FireOn = "FireOn";
    public static string FireStart = "FireStart";
    public static string FireStop = "FireStop";
    public static string SetAggressiveOn = "SetAggressiveOn";
}
