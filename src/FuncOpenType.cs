/// <summary>
/// Function-open kinds; FUNC_OPEN_MAIN_UI_ICON is fixed at the value 7.
/// </summary>
public enum FuncOpenType
{
    FUNC_OPEN_MAIN_UI_ICON = 7,
}
