using UnityEngine;

/// <summary>
/// Marks the arrow (task pointer) of the world map; a tap on any of its children is reported as a
/// tap on the arrow.
/// </summary>
public class WorldMapArrow : MonoBehaviour
{
}
