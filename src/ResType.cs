/// <summary>
/// Resource kinds as codes of Requirement.REQUIRE_TYPE and REWARD_TYPE, plus wall code 4.
/// </summary>
public enum ResType
{
    RT_RESOURCE = (int)Requirement.REQUIRE_TYPE.RESOURCE,
    RT_BUILDING = (int)Requirement.REQUIRE_TYPE.BUILDING,
    RT_RESEARCH = (int)REWARD_TYPE.RESEARCH_LEVEL,
    RT_WALL = 4,
}
