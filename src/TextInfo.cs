using UnityEngine;

/// <summary>
/// Label ids of texts shown with one number.
/// </summary>
public class TextInfo
{
    public const int DataTable = 30010;
}
