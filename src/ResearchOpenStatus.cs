/// <summary>
/// Enum with one status, RESEARCH_OPEN, equal to 0.
/// </summary>
public enum ResearchOpenStatus
{
    RESEARCH_OPEN = 0,
}
