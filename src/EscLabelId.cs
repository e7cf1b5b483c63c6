/// <summary>
/// Two label ids with the fixed integer values twenty-eight and twenty-nine.
/// </summary>
public enum EscLabelId
{
    Ratio = 28,
    SoldierCntInNeedItem = 29,
}
