public static class GameData
{
    /// <summary>True only when the world runs without a server; every player may then drive the whiteboard.</summary>
    public static bool LocalMode = false;
}
