/// <summary>
/// Members ONE and TWO are set to 1 and 2, so casting to int gives the number named.
/// </summary>
public enum ERROR_BTN_NUM
{
    ONE = 1,
    TWO = 2,
}
