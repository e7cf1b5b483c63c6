/*
 * Holds LblId, an enum of label ids, with one member defined.
 */
using UnityEngine;

public class StrDictionary
{
    public enum LblId
    {
        LK_ALLIANCE_RALLY_LOCK_TITLE = 43070,
    }
}
