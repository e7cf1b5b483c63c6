/// <summary>
/// Three event kinds, numbered one, two and three in declared order.
/// </summary>
public enum EventType
{
    EVT_RESOURCE_GATHER = 1,
    EVT_KILL_MONSTER,
    EVT_TROOP_KILL,
}
