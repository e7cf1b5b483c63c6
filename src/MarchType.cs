/// <summary>
/// Integer march-type codes taken from the MARCH_TYPE enum, for code that stores the type as an
/// int. ATTACK_MONSTER shares HERO_ATTACK's value, so the two cannot be told apart by value.
/// </summary>
public static class MarchType
{
    public const int ATTACK = (int)MARCH_TYPE.ATTACK;
    public const int SCOUT = (int)MARCH_TYPE.SCOUT;
    public const int TRANSPORT = (int)MARCH_TYPE.TRANSPORT;
    public const int REINFORCE = (int)MARCH_TYPE.REINFORCE;
    public const int OCCUPY = (int)MARCH_TYPE.OCCUPY;
    public const int HERO_ATTACK = (int)MARCH_TYPE.HERO_ATTACK;
    public const int HERO_OCCUPY = (int)MARCH_TYPE.HERO_OCCUPY;
    public const int RALLY_ATTACK = (int)MARCH_TYPE.RALLY_WAR;
    public const int RALLY_REINFORCE = (int)MARCH_TYPE.RALLY_REINFORCE;
    // A monster is fought by the hero alone.
    public const int ATTACK_MONSTER = (int)MARCH_TYPE.HERO_ATTACK;
}
