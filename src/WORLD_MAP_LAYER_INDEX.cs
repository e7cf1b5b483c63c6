public enum WORLD_MAP_LAYER_INDEX  // newgui UI structure
{
    /// <summary>
    /// Starts at 2; there is no member for 0 or 1.
    /// </summary>
    TROOP_CIRCLE = 2,
    TROOP_ANI = 3,
    MAP_RENDER = 4,
    CITY_NAME = 5,
    TOP_ANI = 6
}
