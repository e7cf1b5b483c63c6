/*
 * Drives the reward popup shown when a bounty goal or a whole bounty round is finished.
 * action_open closes the window at once when BountyModel reports no bounty, or when page_state is
 * missing or not 0 or 1. Otherwise it picks the reward list for that case, stores it in
 * m_reward_list and renders the view. Each button handler broadcasts action_close to this plugin
 * and renders. The three reward buttons first play a collect effect built from m_reward_list, and
 * the check button also opens the Bounty window.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BountyRewardCtl : WindowBaseCtl {
	/// <summary>
	/// Rewards of the current popup, refilled on every open and read later by PlayCollectEffect
	/// when a button is pressed.
	/// </summary>
	private List<Reward> m_reward_list = new List<Reward>();

	public BountyRewardCtl() {
	}

	private IEnumerator action_init(Hashtable hash_param) {
		yield return StartCoroutine(base.action_init(hash_param));

	}
		
	public override IEnumerator action_open(Hashtable hash_param) {
		yield return StartCoroutine(base.action_open(hash_param));

		// Runs after the base open, so with no bounty the window is closed without filling either
		// page.
		if(BountyModel.HasBounty() == false) {
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			yield break;
		}

		MusicManager.Play(Enum_Music.taskwanc.ToString(), false); 

		int page_state = -1;
		// Reset before branching so a rejected page_state leaves an empty list rather than the
		// previous popup's rewards.
		m_reward_list = new List<Reward>();
		if(hash_param.ContainsKey("page_state")) {
			//to reward player the info for star or goal
			page_state = (int)hash_param["page_state"];

			if(page_state == 1) {
				//所有星标都已完成-全部结算
				BountyBrief bounty_model_data = (BountyBrief)hash_param["bounty_brief"];
				m_reward_list = bounty_model_data.m_reward_list;

				AddParam(hash_param, "bounty_brief", bounty_model_data);
				AddParam(hash_param, "page_state", page_state);

				RenderView(hash_param);
	
			}
			else if(page_state == 0) {
				//某一项任务全部完成-单独结算
				GoalBrief goal_brief = (GoalBrief)hash_param["goal_brief"];
				// Takes only the finished stage's rewards; with m_finish_stage_idx 1 this is the
				// second inner list.
				m_reward_list = goal_brief.m_reward_list[goal_brief.m_finish_stage_idx];

				// is_last is forwarded as given; the view casts it to bool, so page_state 0
				// callers must supply it.
				AddParam(hash_param, "is_last", hash_param["is_last"]);

				AddParam(hash_param, "goal_brief", goal_brief);
				AddParam(hash_param, "page_state", page_state);
				RenderView(hash_param);
	
			}
			else {
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			}
		}
		else {
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		}
	}

	public override IEnumerator action_close(Hashtable hash_param) {
		yield return StartCoroutine(base.action_close(hash_param));

		RenderView(hash_param);

		PopTipsCtl.PopTipsShowing = false;

	}

	void PlayCollectEffect(Hashtable map) {
		//播放动画
		Transform trans = (Transform)map["button"];
		// The "button" entry must hold the clicked Transform; its world position is where the
		// effect starts.
		CollectEffectParam collect_effect_param = EffectModel.GetSimpleCollectParam(trans.position, m_reward_list, null);
		Hashtable rewards = new Hashtable();
		rewards.Add("collect_effect_parma", collect_effect_param);
		rewards.Add("play_sound", true);
		MsgManager.Broadcast(MsgHelper.Action("Effect", "action_collect_effect"), rewards);
	}

	//button_name
	public IEnumerator action_close_btn(Hashtable hash_param) {

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);

		yield break;
	}
	//button_name
	public IEnumerator action_check_bounty_btn(Hashtable hash_param) {
		PlayCollectEffect(hash_param);

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action("Bounty", "action_open"), new Hashtable());
		RenderView(hash_param);

		yield break;
	}
	//button_name
	public IEnumerator action_next_bounty_btn(Hashtable hash_param) {
		PlayCollectEffect(hash_param);

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);

		yield break;
	}
	//button_name
	public IEnumerator action_ok_bounty_btn(Hashtable hash_param) {
		PlayCollectEffect(hash_param);

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);

		yield break;
	}
	
}
