using UnityEngine;

/// <summary>
/// Layout of one wild entry (an array) of svr_wild_list.
/// </summary>
public class WildData
{
    public enum IDX
    {
        TILE_ID = 0,
        TILE_TYPE = 1,
        WILD_LEVEL = 2,
        WILD_ICON = 3,
    }
}
