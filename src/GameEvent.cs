using UnityEngine;

public class GameEvent
{
    /// <summary>
    /// m_event_type of an event: the player's own or the alliance's.
    /// </summary>
    public class Type
    {
        public const int PERSONAL = 0;
        public const int ALLIANCE = 1;
    }
}
