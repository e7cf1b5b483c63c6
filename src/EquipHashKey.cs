/// <summary>
/// Holds five equipment attributes (m_age, m_class, m_quality, m_pos, m_level) as a value, set
/// either from explicit integers or from a JSON equipment record read by EquipItem index; an
/// invalid record resets every field to zero.
/// </summary>
public struct EquipHashKey
{
    public int m_age;
    public int m_class;
    public int m_quality;
    public int m_pos;
    public int m_level;

    public void UpdtEquipHashKey(int age, int cl, int quality, int pos, int level)
    {
        m_age = age;
        m_class = cl;
        m_quality = quality;
        m_pos = pos;
        m_level = level;
    }

    public void UpdtEquipHashKey(JSONObject equip)
    {
        if(JSONObject.IsValid(equip))
        {
            m_pos = (int)equip[(int)EquipItem.POS].l;
            m_age = (int)equip[(int)EquipItem.AGE].l;
            m_level = (int)equip[(int)EquipItem.LEVEL].l;
            m_quality = (int)equip[(int)EquipItem.QUALITY].l;
            m_class = (int)equip[(int)EquipItem.CLASS].l;
        }
        else
        {
            UpdtEquipHashKey(0, 0, 0, 0, 0);
        }
    }
}
