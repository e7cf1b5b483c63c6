using UnityEngine;

/// <summary>
/// View of a plugin as the test tools record it (TestWinBrief).
/// </summary>
public class BaseView : MonoBehaviour
{
}
