/// <summary>
/// Exposes AGE_TYPE.AGE_3's integer value as its only member, AGE_3.
/// </summary>
public enum AgeType
{
    AGE_3 = (int)AGE_TYPE.AGE_3,
}
