using UnityEngine;

/// <summary>
/// Indexes into an equipment entry (an array) of the equipment tables.
/// </summary>
public class EquipItem
{
    public const int POS = 0;
    public const int AGE = 1;
    public const int LEVEL = 2;
    public const int QUALITY = 3;
    public const int CLASS = 4;
}
