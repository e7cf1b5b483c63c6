/// <summary>
/// Holds a single error level, warning, with the fixed integer value one.
/// </summary>
public enum ErrorType
{
    warning = 1,
}
