/// <summary>
/// Two tab states of the city wall window: train is 0 and heal is 1.
/// </summary>
public enum CitywallStatus
{
    TrainTab = 0,
    HealTab = 1,
}
