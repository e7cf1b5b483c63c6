using UnityEngine;

/// <summary>
/// Frame animation component placed on map flags.
/// </summary>
public class MyUIAnimation : MonoBehaviour
{
}
