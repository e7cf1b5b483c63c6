/// <summary>
/// Gives the "no position" member rank the shared alliance position value.
/// </summary>
public enum AlliancePosition
{
    POSITION_NONE = (int)ALLIANCE_POSITION.NONE,
}
