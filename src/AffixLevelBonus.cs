using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A titled group of level bonuses in the building help.
/// </summary>
public struct AffixLevelBonus
{
    public string m_title;
    public List<LevelBonus> m_bonus;
}
