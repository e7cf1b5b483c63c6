/*
 * Opens the reward-show window on one of three pages: a general reward, a material or a piece of
 * equipment. action_open adds a close sound, plays the smelt-end sound and reads an optional
 * ACTION_TYPE that defaults to SHOW_REWARD. For SHOW_REWARD the pending brief comes from
 * RewardShowModel and can switch the page to SHOW_EQUIP or SHOW_MATTER. For the other two types
 * the caller puts the object in the map. The final type and its data go to RenderView. Every
 * button handler closes the window, and the check-equip button first opens the forge pack on the
 * stored equipment.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardShowCtl : WindowBaseCtl
{
    public enum SHOW_ACTION_TYPE : int
    {
        SHOW_REWARD = 0,
        SHOW_MATTER = 1,
        SHOW_EQUIP = 2
    }

    /// <summary>
    /// Kept after open so that action_check_equip_btn can pass the same equipment on to the forge
    /// pack.
    /// </summary>
    SvrEquipment m_svr_equip = new SvrEquipment();
    public RewardShowCtl() : base(){}

    public override IEnumerator action_open(Hashtable hash_param)
    {
        // Hashtable.Add throws if KEY.CLOSE_SOUND is already in the caller's map, so callers must
        // not set it themselves.
        hash_param.Add(KEY.CLOSE_SOUND, (int)Enum_Music.equipment_smelt_end);
        yield return StartCoroutine(base.action_open(hash_param));

		MusicManager.Play(Enum_Music.equipment_smelt_end.ToString(), false, 1.0f, false);

        SHOW_ACTION_TYPE action_type = SHOW_ACTION_TYPE.SHOW_REWARD;
        if (hash_param.Contains(KEY.ACTION_TYPE))
        {
            action_type = (SHOW_ACTION_TYPE)(int)hash_param[KEY.ACTION_TYPE];
        }
        RewardShowBrief reward_brief = new RewardShowBrief();
        switch (action_type)
        { 
            case SHOW_ACTION_TYPE.SHOW_REWARD:
                reward_brief = RewardShowModel.GetRewardShowBrief();

                if (reward_brief.m_show_type == (int)eRewardShowPageParam.EQUIP)
                {
                    action_type = SHOW_ACTION_TYPE.SHOW_EQUIP;
                    // Only the first reward entry's id is used to look up the equipment.
                    m_svr_equip = EquipmentModel.GetSvrEquipment(reward_brief.reward_list[0].m_id);
                    AddParam(hash_param, KEY.SVR_EQUIP, m_svr_equip);
                }
                else if (reward_brief.m_get_type == (int)eRewardGetType.GET_MATERIAL)
                {
                    action_type = SHOW_ACTION_TYPE.SHOW_MATTER;
                    Matter mat_brief = RewardShowModel.GetMatterByRewardShowBrief(reward_brief);
                    // An id of -1 ends the open here. The base open has already run, but nothing
                    // is rendered.
                    if (mat_brief.m_id == -1)
                    {
                        Debug.LogError("the reward_brief param error");
                        yield break;
                    }
                    AddParam(hash_param, KEY.MAT_BRIEF, mat_brief);
                }
                else
                {
                    AddParam(hash_param, KEY.REWARD_BRIEF, reward_brief);
                }
                break;
            case SHOW_ACTION_TYPE.SHOW_MATTER:
                AddParam(hash_param, KEY.MAT_BRIEF, (Matter)hash_param[KEY.MAT_BRIEF]);
                break;
            case SHOW_ACTION_TYPE.SHOW_EQUIP:
                m_svr_equip = (SvrEquipment)hash_param[KEY.SVR_EQUIP];
                AddParam(hash_param, KEY.SVR_EQUIP, m_svr_equip);
                break;
            default:
                // Reached only when the caller passes an int that is outside the enum's three
                // values.
                reward_brief = RewardShowModel.GetRewardShowBrief();
                AddParam(hash_param, KEY.REWARD_BRIEF, reward_brief);
                break;
        }

        // The type is stored again as the enum, possibly changed from the one requested, and it
        // replaces the int the caller supplied.
        AddParam(hash_param, KEY.ACTION_TYPE, action_type);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable map)
    {
        RenderView(map);
        yield break;
    }

    IEnumerator action_matter_page_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.CLOSE), map);
        yield break;
    }

    IEnumerator action_matter_page_black_bg(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.CLOSE), map);
        yield break;
    }

    IEnumerator action_reward_page_close_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.CLOSE), map);
        yield break;
    }

    IEnumerator action_reward_ok_btn(Hashtable map)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.CLOSE), map);
        yield break;
    }

    IEnumerator action_check_equip_btn(Hashtable map)
    {
        Hashtable param = new Hashtable();
        param.Add(KEY.STATUS, (int)eEquipListState.SHOW_EQUIPMENT);
        param.Add(KEY.SVR_EQUIP, m_svr_equip);
        // The forge pack is opened before this window is closed, and it receives the equipment
        // kept from action_open.
        MsgManager.Broadcast(MsgHelper.Action(ConstInfo.FORGE_PACK, ACTION.OPEN), param);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.CLOSE), map);
        yield break;
    }
}
