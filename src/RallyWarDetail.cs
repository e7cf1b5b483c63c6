/*
 * Holds a rally war's main action, its slot actions keyed by Int64, and the defending city. The
 * bool constructor ignores its argument and creates all three, since a default struct leaves the
 * dictionary null.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public struct RallyWarDetail
{
    public ActionDetail m_main_action;
    public Dictionary<Int64, ActionDetail> m_slot_action_hash;
    public ParamRallyCityInfo m_defender_city;

    public RallyWarDetail(bool init)
    {
        m_main_action = new ActionDetail();
        m_slot_action_hash = new Dictionary<long, ActionDetail>();
        m_defender_city = new ParamRallyCityInfo();
    }
}
