using System.Collections.Generic;

/// <summary>
/// One combat plan of the hero: its name and equipment.
/// </summary>
public class HeroPlanBrief
{
    public string m_plan_name;
    public List<HeroEquip> m_equip_list;
}
