/// <summary>
/// Shared string constants; GAME_CAPTURE_DRAGON_BUFF holds a fixed key string.
/// </summary>
public static class GameConst
{
    public const string GAME_CAPTURE_DRAGON_BUFF = "game_capture_dragon_buff";
}
