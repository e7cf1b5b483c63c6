/*
 * Pairs the text of a rule with the points it gives, stored as a float.
 */
using UnityEngine;

public struct ThemeEventScoreRule
{
    public string m_doc;        // 规则描述
    public float m_points;      // 积分
}
