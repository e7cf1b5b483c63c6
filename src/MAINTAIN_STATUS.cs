/// <summary>
/// server maintain info
/// </summary>
public enum MAINTAIN_STATUS
{
    // not to maintain
    NORMAL,
    // maintain time coming
    TO_MAINTAIN,
    // maintaining time
    MAINTAINING,
    // force to update
    FORCE_UPDATE,
    // advice to update
    ADVICE_UPDATE
};
