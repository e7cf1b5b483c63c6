/// <summary>
/// Holds one dialog status value, ERROR_STATUS, with the integer value zero.
/// </summary>
public enum ErrDialog
{
    ERROR_STATUS = 0,
}
