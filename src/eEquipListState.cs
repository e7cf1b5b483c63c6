/// <summary>
/// States of the equipment list; showing equipment is state 0.
/// </summary>
public enum eEquipListState
{
    SHOW_EQUIPMENT = 0,
}
