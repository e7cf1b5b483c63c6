/*
 * Keeps one shared integer constant, LV, for other code.
 */
using UnityEngine;

public class MiscInfo
{
    // "Lv.{0}"
    public const int LV = 6;
}
