/// <summary>
/// AMBASSADO holds the int value of FUNC_OPEN_TYPE.FUNC_OPEN_TRADE, for int comparisons.
/// </summary>
public static class FunctionConstDefine
{
    public const int AMBASSADO = (int)FUNC_OPEN_TYPE.FUNC_OPEN_TRADE;
}
