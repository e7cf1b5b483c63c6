using UnityEngine;


/// <summary>
/// Uni web view orientation.
/// </summary>
public enum UniWebViewOrientation
{
	/// <summary>
	/// The portrait orientation.
	/// </summary>
	Portrait,

	/// <summary>
	/// The landscape orientation.
	/// </summary>
	LandScape
}
