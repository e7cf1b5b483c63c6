using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// m_param of a march action: the troops, hero and knight sent, the target and, for a rally war,
/// both sides' reinforcement slots.
/// </summary>
public struct ActionParamMarch
{
    public struct RallySide
    {
        public List<RallyWarSlot> m_slot_list;
        public int m_total_troop_num;
        public int m_reinforce_troop_num;
        public int m_reinforce_troop_limit;
    }

    public int m_target_wild_type;
    public int m_total_num;
    public List<TroopSize> m_troop_list;
    public bool m_has_hero;
    public HeroBrief m_hero;
    public bool m_has_knight;
    public KnightBrief m_knight;
    public RallySide m_attacker;
    public RallySide m_defender;
    public VisitBrief m_visit_brief;
}
