/// <summary>
/// A single-member enum: AF_SELF, with the value 0.
/// </summary>
public enum ActionFilter
{
    AF_SELF = 0,
}
