using UnityEngine;

/// <summary>
/// Controller of a plugin as the test tools record it (TestWinBrief).
/// </summary>
public class BaseController : MonoBehaviour
{
}
