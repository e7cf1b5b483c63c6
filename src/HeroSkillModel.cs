/*
 * Builds skill view data for two parallel trees, hero and monster. It combines game definitions
 * ("a"/"a0" for the top point, "r" for requirements, "b"/"b0" for per-level buffs), text from
 * DocmData and the points the player has spent from UserData. The brief methods work out status,
 * next point and buff values; the list and detail methods map show positions to skill ids and call
 * the briefs. Each dispatcher takes the hero path when type equals SkillType.HERO and the monster
 * path for every other value. It also sums spent points and builds upgrade requests.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillModel
{
	//得到详细信息，用于个人详细界面
	public static HeroSkillBrief GetHeroSkillBrief(int id, int show_id, int remain_point = -1)
	{
		HeroSkillBrief brief = new HeroSkillBrief();

		JSONObject jo_skill_docm = DocmData.GetHeroSkillJson(id);
		JSONObject jo_skill_game = GameData.GetSkillJson(id);
		int level = UserData.GetUserLevel();

		brief.m_id = id;
		brief.m_cur_point = UserData.GetHeroSkillPoint(id);
		brief.m_top_point = (int)jo_skill_game["a"]["a0"].l;
		brief.m_name = jo_skill_docm["name"].str;
		brief.m_desc = jo_skill_docm["desc"].str;
		brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SKILL, brief.m_id);
		brief.m_show_id = show_id;

		if(brief.m_cur_point < brief.m_top_point)
		{
			bool is_meet = DataUtil.IsRequireMeeted(jo_skill_game["r"], brief.m_cur_point, 0);
			if(is_meet) 
			{
				brief.m_status = 0;
			}
			else
			{
				brief.m_status = 1;
			}
		}
		else
		{
			brief.m_status = 2;
		}

		if(remain_point == -1)
		{
			brief.m_remain_point = UserData.GetRemainPoint();
		}
		else
		{
			brief.m_remain_point = remain_point;
		}

		// At the top point, next equals current, so the next buff value below repeats the current
		// one.
		if(brief.m_cur_point < brief.m_top_point)
		{
			brief.m_next_point = brief.m_cur_point + 1;
		}
		else
		{
			brief.m_next_point = brief.m_cur_point;
		}

		JSONObject jo_skill_buff = jo_skill_game["b"]["b0"];
		JSONObject jo_buff = null;
		brief.m_cur_point_buff_value = 0;

		int display_type = 0;
		string buff_id_str = string.Empty;
		// The buff table is indexed by point-1, so 3 spent points read entry 2. Each entry's first
		// key is the buff id; its array holds the raw value at [1] and the display type at [3].
		if(brief.m_cur_point > 0)
		{	
			jo_buff = jo_skill_buff[brief.m_cur_point - 1];
			buff_id_str = jo_buff.keys[0];
			display_type = (int)jo_buff[buff_id_str][3].l;
			brief.m_cur_point_buff_value = DataUtil.GetBuffRewardRealVal(display_type, (int)jo_buff[buff_id_str][1].l);
		}

		// The next value is only read if that entry exists. Otherwise m_next_point_buff_value
		// keeps whatever value the new HeroSkillBrief started with.
		if(brief.m_next_point <= jo_skill_buff.list.Count)
		{
			jo_buff = jo_skill_buff[brief.m_next_point - 1];
			buff_id_str = jo_buff.keys[0];
			display_type = (int)jo_buff[buff_id_str][3].l;
			brief.m_next_point_buff_value = DataUtil.GetBuffRewardRealVal(display_type, (int)jo_buff[buff_id_str][1].l);
		}

		// The buff id and display type come from the last entry read, the next one if present.
		// With 0 points and an empty table, nothing is read, TryParse fails on the empty string
		// and m_buff_id is 0.
		int.TryParse(buff_id_str, out brief.m_buff_id);
		brief.m_display_type = display_type;
		brief.m_buff_name = BuffInfoModel.GetBuffName(brief.m_buff_id);
		return brief;
	}

	/// <summary>
	/// Same steps as GetHeroSkillBrief, but with the monster JSON, the MONSTER_SKILL icon and the
	/// remaining monster points.
	/// </summary>
	public static HeroSkillBrief GetMonsterSkillBrief(int id, int show_id, int remain_point = -1)
	{
		HeroSkillBrief brief = new HeroSkillBrief();
		
		JSONObject jo_skill_docm = DocmData.GetMonsterSkillJson(id);
		JSONObject jo_skill_game = GameData.GetMonsterSkillJson(id);
		int level = UserData.GetUserLevel();
		
		brief.m_id = id;
		brief.m_cur_point = UserData.GetMonsterSkillPoint(id);
		brief.m_top_point = (int)jo_skill_game["a"]["a0"].l;
		brief.m_name = jo_skill_docm["name"].str;
		brief.m_desc = jo_skill_docm["desc"].str;
		brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.MONSTER_SKILL, brief.m_id);
		brief.m_show_id = show_id;
		
		if(brief.m_cur_point < brief.m_top_point)
		{
			bool is_meet = DataUtil.IsRequireMeeted(jo_skill_game["r"], brief.m_cur_point, 0);
			if(is_meet) 
			{
				brief.m_status = 0;
			}
			else
			{
				brief.m_status = 1;
			}
		}
		else
		{
			brief.m_status = 2;
		}
		
		if(remain_point == -1)
		{
			brief.m_remain_point = UserData.GetRemainMonsterPoint();
		}
		else
		{
			brief.m_remain_point = remain_point;
		}
		
		if(brief.m_cur_point < brief.m_top_point)
		{
			brief.m_next_point = brief.m_cur_point + 1;
		}
		else
		{
			brief.m_next_point = brief.m_cur_point;
		}
		
		JSONObject jo_skill_buff = jo_skill_game["b"]["b0"];
		JSONObject jo_buff = null;
		brief.m_cur_point_buff_value = 0;
		
		int display_type = 0;
		string buff_id_str = string.Empty;
		if(brief.m_cur_point > 0)
		{	
			jo_buff = jo_skill_buff[brief.m_cur_point - 1];
			buff_id_str = jo_buff.keys[0];
			display_type = (int)jo_buff[buff_id_str][3].l;
			brief.m_cur_point_buff_value = DataUtil.GetBuffRewardRealVal(display_type, (int)jo_buff[buff_id_str][1].l);
		}
		
		if(brief.m_next_point <= jo_skill_buff.list.Count)
		{
			jo_buff = jo_skill_buff[brief.m_next_point - 1];
			buff_id_str = jo_buff.keys[0];
			display_type = (int)jo_buff[buff_id_str][3].l;
			brief.m_next_point_buff_value = DataUtil.GetBuffRewardRealVal(display_type, (int)jo_buff[buff_id_str][1].l);
		}
		
		brief.m_display_type = display_type;
		int.TryParse(buff_id_str, out brief.m_buff_id);
		brief.m_buff_name = BuffInfoModel.GetBuffName(brief.m_buff_id);
		return brief;
	}

	/// <summary>
	/// Dispatches on type: SkillType.HERO selects the hero brief, and any other value selects the
	/// monster brief.
	/// </summary>
	public static HeroSkillBrief GetSkillBrief(int id, int show_id, int type, int remain_point = -1)
	{
		if(type == (int)SkillType.HERO)
		{
			return GetHeroSkillBrief(id, show_id, remain_point);
		}
		else
		{
			return GetMonsterSkillBrief(id, show_id, remain_point);
		}
	}

	/// <summary>
	/// Returns 0 when level is 0 or less. A level beyond the table is clamped to the last entry:
	/// with five entries, level 8 reads entry 4. skill_type picks the hero table only when it
	/// equals SkillType.HERO.
	/// </summary>
	public static float GetHeroBuffValue(int id, int level, int skill_type = 0)
	{//SkillType			
		float value = 0f;
		JSONObject jo_skill_game = null;
		if(skill_type == (int)SkillType.HERO)
		{
			jo_skill_game = GameData.GetSkillJson(id);
		}
		else
		{
			jo_skill_game = GameData.GetMonsterSkillJson(id);
		}

		JSONObject jo_skill_buff = jo_skill_game["b"]["b0"];
		JSONObject jo_buff = null;

		int display_type = 0;
		string buff_id_str = string.Empty;
		if(level > 0 && level <= jo_skill_buff.list.Count)
		{	
			jo_buff = jo_skill_buff[level - 1];
			buff_id_str = jo_buff.keys[0];
			display_type = (int)jo_buff[buff_id_str][3].l;
			value = DataUtil.GetBuffRewardRealVal(display_type, (int)jo_buff[buff_id_str][1].l);
		}
		else if(level > jo_skill_buff.list.Count)
		{
			level = jo_skill_buff.list.Count;
			jo_buff = jo_skill_buff[level - 1];
			buff_id_str = jo_buff.keys[0];
			display_type = (int)jo_buff[buff_id_str][3].l;
			value = DataUtil.GetBuffRewardRealVal(display_type, (int)jo_buff[buff_id_str][1].l);
		}
		return value;
	}

	//获得解锁技能列表
	public static List<HeroSkillBrief> GetUnlockSkillList(List<HeroSkillBrief> last_hero_skill_list, List<HeroSkillBrief> cur_hero_skill_list, int skill_id)
	{
		if(null == cur_hero_skill_list || null == last_hero_skill_list)
		{
			return null;
		}

		if(cur_hero_skill_list.Count != last_hero_skill_list.Count)
		{
			Debuger.LogError("hero_skill_list.Count != m_last_hero_skill_list.Count");
			return null;
		}
		
		List<HeroSkillBrief> list = new List<HeroSkillBrief> ();
		//找到新技能
		for(int ii=0; ii<cur_hero_skill_list.Count; ii++)
		{
			if(last_hero_skill_list[ii].m_status != 1 || cur_hero_skill_list[ii].m_status == 1) 
			{
				if(skill_id != cur_hero_skill_list[ii].m_id) continue;
			}
			list.Add(cur_hero_skill_list[ii]);
		}
		if(list.Count == 0)
		{
			return null;
		}
		return list;
	}

	/// <summary>
	/// The show table is read by keys "0" up to count-1, so those keys must be contiguous. Each
	/// entry's "a" is the skill id, and the index becomes the brief's show_id.
	/// </summary>
	public static List<HeroSkillBrief> GetHeroSkillBriefList()
	{
		List<HeroSkillBrief> list = new List<HeroSkillBrief> ();

		JSONObject jo_skill_show_game = GameData.GetShowSkillJson();
		int count = jo_skill_show_game.keys.Count;

		int skill_id = 0;
		for(int ii=0; ii<count; ++ii)
		{
			skill_id = (int)jo_skill_show_game[ii.ToString()]["a"].l;
			HeroSkillBrief brief = GetHeroSkillBrief(skill_id, ii);
			list.Add(brief);
		}
		return list;
	}

	public static List<HeroSkillBrief> GetMonsterSkillBriefList()
	{
		List<HeroSkillBrief> list = new List<HeroSkillBrief> ();
		
		JSONObject jo_skill_show_game = GameData.GetShowMonsterSkillJson();
		// A null monster show table gives an empty list rather than a failure.
		int count = jo_skill_show_game!=null ? jo_skill_show_game.keys.Count : 0;
		
		int skill_id = 0;
		for(int ii=0; ii<count; ++ii)
		{
			skill_id = (int)jo_skill_show_game[ii.ToString()]["a"].l;
			HeroSkillBrief brief = GetMonsterSkillBrief(skill_id, ii);
			list.Add(brief);
		}
		return list;
	}

	public static List<HeroSkillBrief> GetSkillBriefList(int type)
	{
		if(type == (int)SkillType.HERO)
		{
			return GetHeroSkillBriefList();
		}
		else
		{
			return GetMonsterSkillBriefList();
		}
	}

	/// <summary>
	/// Maps the show position to a skill id. It then parses requirements at the current point, and
	/// the buff change between the current and next points.
	/// </summary>
	public static HeroSkillDetail GetHeroSkillDetail(int show_pos)
	{
		HeroSkillDetail detail = new HeroSkillDetail ();

		JSONObject jo_skill_show_game = GameData.GetShowSkillJson();
		int skill_id = (int)jo_skill_show_game[show_pos.ToString()]["a"].l;

		JSONObject jo_skill_game = GameData.GetSkillJson(skill_id);

		detail.m_brief = GetHeroSkillBrief(skill_id, show_pos);

		//需求列表
		detail.m_requirement = DataUtil.ParseRequireList(jo_skill_game["r"], detail.m_brief.m_cur_point, 0, 0, true);
		//buff变化
		detail.m_buff_list = DataUtil.ParseBuffRewardMinus(jo_skill_game["b"]["b0"], detail.m_brief.m_cur_point, detail.m_brief.m_next_point);
		
		return detail;
	}

	public static HeroSkillDetail GetMonsterSkillDetail(int show_pos)
	{
		HeroSkillDetail detail = new HeroSkillDetail ();
		
		JSONObject jo_skill_show_game = GameData.GetShowMonsterSkillJson();
		int skill_id = (int)jo_skill_show_game[show_pos.ToString()]["a"].l;
		
		JSONObject jo_skill_game = GameData.GetMonsterSkillJson(skill_id);
		
		detail.m_brief = GetMonsterSkillBrief(skill_id, show_pos);
		
		//需求列表
		detail.m_requirement = DataUtil.ParseRequireList(jo_skill_game["r"], detail.m_brief.m_cur_point, 0, 0, true);
		//buff变化
		detail.m_buff_list = DataUtil.ParseBuffRewardMinus(jo_skill_game["b"]["b0"], detail.m_brief.m_cur_point, detail.m_brief.m_next_point);
		
		return detail;
	}

	/// <summary>
	/// Despite its name, this returns a HeroSkillDetail. It dispatches on type the same way as
	/// GetSkillBrief.
	/// </summary>
	public static HeroSkillDetail GetSkillBriefList(int show_pos, int type)
	{
		if(type == (int)SkillType.HERO)
		{
			return GetHeroSkillDetail(show_pos);
		}
		else
		{
			return GetMonsterSkillDetail(show_pos);
		}
	}

	/// <summary>
	/// Adds up the point values of every skill the player has; a null skill JSON gives 0. The
	/// monster version below does the same on monster data.
	/// </summary>
	public static int GetHeroConsumedSkillPoint()
	{
		JSONObject hero_skill_json = UserData.GetHeroSkillJson();
		string key = string.Empty;
		int point = 0;
		for(int ii=0; hero_skill_json!=null && ii<hero_skill_json.keys.Count; ii++)
		{
			key = hero_skill_json.keys[ii];
			point += (int)hero_skill_json[key].l;
		}
		return point;
	}
	
	public static int GetMonsterConsumedSkillPoint()
	{
		JSONObject hero_skill_json = UserData.GetMonsterSkillJson();
		string key = string.Empty;
		int point = 0;
		for(int ii=0; hero_skill_json!=null && ii<hero_skill_json.keys.Count; ii++)
		{
			key = hero_skill_json.keys[ii];
			point += (int)hero_skill_json[key].l;
		}
		return point;
	}
	
	//skill_upgrade(玩家id，skill_id，num，val)
	public static MdNetParam RequestSkillUpgrade(int skill_id, int add_val, int cur_val)
	{
		// key0 is the skill id, key1 the points added and key2 the current value. The monster
		// request below uses the same layout.
		MdNetParam np = new MdNetParam(Const.s_server_url, "skill_upgrade");
		np.AddParam("key0", skill_id);
		np.AddParam("key1", add_val);
		np.AddParam("key2", cur_val);
		return np;
	}
	
	//monster_skill_upgrade(玩家id，skill_id，num，val)
	public static MdNetParam RequestMonsterSkillUpgrade(int skill_id, int add_val, int cur_val)
	{
		MdNetParam np = new MdNetParam(Const.s_server_url, "monster_skill_upgrade");
		np.AddParam("key0", skill_id);
		np.AddParam("key1", add_val);
		np.AddParam("key2", cur_val);
		return np;
	}
	
	//战技combo的经验加成
	public static float GetHeroComboEffect(int combo_level)
	{
		// Entry [1] is stored as a whole percent: 15 becomes 0.15 through the 0.01 factor. A combo
		// level beyond the table uses the last entry, and a null table gives 0.
		int value = 0;//“/100”转小数，之后在客户端展示的时候x100%再展示
		JSONObject jo_combo = GameData.GetHeroCombo();
		if(jo_combo != null)
		{
			if(combo_level <= jo_combo.list.Count)
			{
				JSONObject jo_count = jo_combo[combo_level-1];
				value = (int)jo_count[1].l;
			}
			else
			{
				JSONObject jo_count = jo_combo[jo_combo.list.Count-1];
				value = (int)jo_count[1].l;
			}
		}
		return value*0.01f;
	}
}
