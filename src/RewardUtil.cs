using UnityEngine;
using System.Collections;

/// <summary>
/// Shows a reward on an icon node: its icon, its count ("num") and, for equipment kinds, its
/// quality ("quality_icon"); with show_tip a tap opens the reward tooltip.
/// </summary>
public class RewardUtil
{
    public static void SetReward(Transform trans, Reward reward, bool show_num, bool show_tip = false)
    {
        if (trans == null)
        {
            return;
        }
        UITransform ui = new UITransform(trans);
        ui.icon = reward.m_icon_name;
        ui["num"].active = show_num;
        if (show_num)
        {
            ui["num"].text = "x" + Util.LongValueToCommaString(reward.m_num);
        }
        bool special = IsSpecialRewardType(reward);
        ui["quality_icon"].active = special;
        if (special)
        {
            ui["quality_icon"].icon = reward.m_quality_icon;
        }

        UIEventListener listener = UIEventListener.Get(trans.gameObject);
        if (show_tip)
        {
            listener.onClick = delegate(GameObject go)
            {
                Hashtable map = new Hashtable();
                map.Add(KEY.REWARD, reward);
                map.Add(KEY.TRANS, go.transform);
                MsgManager.Broadcast(MsgHelper.Action("RewardDialog", "action_open"), map);
            };
        }
        else
        {
            listener.onClick = null;
        }
    }

    /// <summary>
    /// Equipment kinds, which have a level and a quality.
    /// </summary>
    public static bool IsSpecialRewardType(Reward reward)
    {
        switch ((REWARD_TYPE)reward.m_type)
        {
            case REWARD_TYPE.EQUIP:
            case REWARD_TYPE.EQUIP_CRYSTAL:
            case REWARD_TYPE.EQUIP_MATERIAL:
            case REWARD_TYPE.EQUIP_SOUL:
            case REWARD_TYPE.EQUIP_PARTS:
            case REWARD_TYPE.EQUIP_SPECIAL_CRYSTAL:
                return true;
        }
        return false;
    }
}
