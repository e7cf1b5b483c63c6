/*
 * One member entry holding an id, a name and a long score.
 */
using UnityEngine;

public struct ThemeAlMember
{
    public long m_id;
    public string m_name;
    public long m_score;
}
