/// <summary>
/// Holds the event names shared through EventManager and the sound identifiers passed as the
/// OnPlaySound parameter. The two sound names are const so that they can serve as switch case
/// labels.
/// </summary>
public class JAEvents
{
    public static string OnOver = "OnOver";
    public static string OnTileOver = "OnTileOver";
    public static string OnLeftClick = "OnLeftClick";
    public static string OnRightClick = "OnRightClick";
    public static string OnAddRealm = "OnAddRealm";
    public static string OnAddTile = "OnAddTile";
    public static string OnRemoveTile = "OnRemoveTile";
    public static string OnSelectRealm = "OnSelectRealm";
    public static string OnRedrawFrontier = "OnRedrawFrontier";
    public static string OnPlaySound = "OnPlaySound";
    public const string OnAddTileSound = "OnAddTileSound";
    public const string OnLevelUpSound = "OnLevelUpSound";
}
