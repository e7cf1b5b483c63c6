public static class InstantType
{
    public const int Remove_Goldnot = 1;
}
