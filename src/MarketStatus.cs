/// <summary>
/// Integer market states taken from MARKET_STATUS, used as the window's "status".
/// </summary>
public static class MarketStatus
{
    public const int NORMAL = (int)MARKET_STATUS.NOMAL;
    public const int AMBASSADO_TO_START = (int)MARKET_STATUS.CAN_AMBASSADO;
    public const int VISIT_ARRIVED = (int)MARKET_STATUS.HAVE_VIST;
}
