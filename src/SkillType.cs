/// <summary>
/// HERO here equals the NORMAL member of SKILL_TYPE.
/// </summary>
public enum SkillType
{
    HERO = (int)SKILL_TYPE.NORMAL,
}
