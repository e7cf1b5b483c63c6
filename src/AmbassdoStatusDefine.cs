/// <summary>
/// Status value 2 marks an ambassador trade visit as finished.
/// </summary>
public static class AmbassdoStatusDefine
{
    public const int AMBASSDO_STATUS_FINISHED = 2;
}
