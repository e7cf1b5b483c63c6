/// <summary>
/// Buff type numbers; the one member shown, NUM, is 0.
/// </summary>
public enum buff_type
{
    NUM = 0,
}
