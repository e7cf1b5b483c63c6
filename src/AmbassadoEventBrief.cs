/*
 * Holds the market place's trade visits, how many can start, and the refresh time.
 */
using UnityEngine;
using System.Collections.Generic;

public struct AmbassadoEventBrief
{
    public List<AmbassadoBrief> m_ambassado_list;
    public int m_can_start_num;
    public long m_trade_refresh_time;
}
