/// <summary>
/// An alliance's result in a theme event, beside UserResult and KindomResult.
/// </summary>
public class AllianceResult
{
}
