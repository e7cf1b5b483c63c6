/*
 * Builds hero view data (brief, equipment slots, merged buffs, icon and item lists, server request
 * parameters, the hero animation object) from the "svr_player" table or from a player's equipment
 * JSON. Equipment is read as seven slots keyed "1" to "7": GetHeroEquipPosInfo gives each slot a
 * status, and each slot with status 0 is parsed by ParseHeroSvrEquipment. Slots with status 1 or 2
 * get a placeholder with id -1 and empty lists. GetHeroBuffList then sums skill, monster skill,
 * equipment and suit buffs by buff id. The Request methods only build and return an MdNetParam;
 * nothing in them sends it.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroModel
{
	/// <summary>
	/// Together with m_hero_item_path these form the animation resource name, so id 5 loads
	/// "animation/hero/hero_img_5". m_hero_item_name is also the suffix of the instance name that
	/// SetHeroAnimation reads back.
	/// </summary>
	public static string m_hero_item_name = "hero_img";
	public static string m_hero_item_path = "animation/hero/";
	
	/// <summary>
	/// Uses only the given values; m_id and m_icon_id stay unset. The small icon comes from
	/// HERO_SMALL, while GetSelfHeroBrief uses AVATAR for the same field.
	/// </summary>
	public static HeroBrief GetHeroBrief(string name, int icon_id, int level)
	{
		HeroBrief brief = new HeroBrief();
		brief.m_name = name;
		brief.m_level = level;
		brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, icon_id);
		brief.m_icon_big = DataUtil.GetIconName(ICON_TYPE.HERO, icon_id);
		return brief;
	}

	/// <summary>
	/// Reads the current player's row; uid, avatar and level are stored as JSON longs and cast to
	/// int.
	/// </summary>
	public static HeroBrief GetSelfHeroBrief()
	{
		HeroBrief brief = new HeroBrief();
		
		DataTable dt_player = DataManager.GetTable("svr_player");
		JSONObject jo_player = dt_player.m_data;

		brief.m_id = (int)jo_player["uid"].l;
		brief.m_name =  jo_player["hero_name"].str;
		brief.m_icon_id = (int)jo_player["hero_avatar"].l;
		brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.AVATAR, brief.m_icon_id);
		brief.m_icon_big = DataUtil.GetIconName(ICON_TYPE.HERO, brief.m_icon_id);

		brief.m_level = (int)jo_player["level"].l;
		return brief;
	}

	public static List<HeroEquip> GetHeroEquipList(PlayerDetail player_detail)
	{
		// is_self controls whether GetHeroEquipPosInfo checks the local unlock state. Because of
		// this, another player's slots are only ever reported as status 0 or 1, never 2.
		bool is_self = player_detail.m_user_id == PlayerModel.GetSelfPlayerDetail().m_user_id?true:false;
		List<HeroEquip> list = ParseHeroEquipList(player_detail.m_equip_json, is_self);
		return list;
	}

	/// <summary>
	/// Gives the same result as ParseHeroEquipList on the own "equip" object with is_self true. The
	/// result always has seven entries, in slot order.
	/// </summary>
	public static List<HeroEquip> GetSelfHeroEquipList()
	{
		List<HeroEquip> list = new List<HeroEquip>();

		DataTable dt_player = DataManager.GetTable("svr_player");
		JSONObject jo_equip = dt_player.m_data["equip"];

		// Slot i is looked up with the JSON key i.ToString(), and its unlock index is i-1, so the
		// slots are 1 to 7.
		for(int i=1; i<8; ++i)
		{
			HeroEquip hero_equip = new HeroEquip();
			hero_equip.m_equip_pos = GetHeroEquipPosInfo(jo_equip, i);
			if(hero_equip.m_equip_pos.m_status == 0)
			{
				// Status 0 is only set when the slot key exists, so the JSON passed here belongs
				// to that slot and its "e_id" is the server equipment id.
				hero_equip.m_svr_equip = ParseHeroSvrEquipment(jo_equip[i.ToString()], hero_equip.m_equip_pos.m_svr_equip_id);
			}
			else
			{
				// The placeholder has empty, non-null lists, so loops such as those in
				// GetHeroBuffList can run over every slot without a null check.
				hero_equip.m_svr_equip = new HeroSvrEquipment ();
				hero_equip.m_svr_equip.m_svr_equip_id = -1;
				hero_equip.m_svr_equip.m_buff_list = new List<EquipBuffBrief>();
				hero_equip.m_svr_equip.m_mystery_buff_list = new List<EquipBuffBrief> ();
				hero_equip.m_svr_equip.m_crystal_list = new List<Matter> ();
			}
			list.Add(hero_equip);
		}
		return list;
	}

	/// <summary>
	/// Only slots whose JSON is valid add an entry, so the list can hold fewer than seven values
	/// and does not keep slot positions. n1 must be an int for Add to compile, so /10 is integer
	/// division: an id of 3042 gives 304.
	/// </summary>
	public static List<int> GetSelfHeroEquipTypeList()
	{
		List<int> type_list = new List<int> ();
		DataTable dt_player = DataManager.GetTable("svr_player");
		JSONObject jo_equip = dt_player.m_data["equip"];
		
		for(int i=1; i<8; ++i)
		{
			if(JSONObject.IsValid(jo_equip[i.ToString()]))
			{
				type_list.Add(jo_equip[i.ToString()]["id"].n1/10);
			}
		}
		return type_list;
	}

	/// <summary>
	/// Builds one HeroEquip per slot 1 to 7 for any player's equipment JSON. is_self is passed
	/// through unchanged, so it decides whether locked slots can appear.
	/// </summary>
	static public List<HeroEquip> ParseHeroEquipList(JSONObject equip_json, bool is_self=true)
	{
		List<HeroEquip> list = new List<HeroEquip>();

		for(int i=1; i<8; ++i)
		{
			HeroEquip hero_equip = new HeroEquip();
			hero_equip.m_equip_pos = GetHeroEquipPosInfo(equip_json, i, is_self);
			if(hero_equip.m_equip_pos.m_status == 0)
			{
				hero_equip.m_svr_equip = ParseHeroSvrEquipment(equip_json[i.ToString()], hero_equip.m_equip_pos.m_svr_equip_id);
			}
			else
			{
				hero_equip.m_svr_equip = new HeroSvrEquipment ();
				hero_equip.m_svr_equip.m_svr_equip_id = -1;
				hero_equip.m_svr_equip.m_buff_list = new List<EquipBuffBrief>();
				hero_equip.m_svr_equip.m_mystery_buff_list = new List<EquipBuffBrief> ();
				hero_equip.m_svr_equip.m_crystal_list = new List<Matter> ();
			}
			list.Add(hero_equip);
		}
		return list;
	}

	/// <summary>
	/// The statuses are checked in order. Status 2 comes first: for own data, a slot that is not
	/// unlocked is 2 even if its key exists. Status 0 means the key exists and the server id is
	/// read from "e_id". Status 1 means the slot is open but empty. Example: pos 3 with is_self
	/// true and unlock index 2 still locked gives status 2 with id -1.
	/// </summary>
	public static HeroEquipPos GetHeroEquipPosInfo(JSONObject equip_json, int pos, bool is_self=true)
	{
		HeroEquipPos hero_equip_pos = new HeroEquipPos ();
		hero_equip_pos.m_pos = pos;
		//check server equip
		if(is_self && !EquipmentModel.IsEquipPosUnlock(pos-1))
		{
			hero_equip_pos.m_status = 2;
			hero_equip_pos.m_svr_equip_id = -1;
		}
		else if(equip_json.HasField(pos.ToString()))
		{
			hero_equip_pos.m_status = 0;
			hero_equip_pos.m_svr_equip_id = equip_json[pos.ToString()]["e_id"].l;
		}
		else
		{
			hero_equip_pos.m_status = 1;
			hero_equip_pos.m_svr_equip_id = -1;
		}
		return hero_equip_pos;
	}

	/// <summary>
	/// Sums every buff source into buff_dic by buff id. For example, a skill giving id 5 value 10
	/// plus an equipment buff giving id 5 value 3 yields 13. Skill levels of 0 or less are skipped,
	/// and a level L reads per-level entry L-1 from the skill's "b"/"b0" table.
	/// </summary>
	public static List<BuffReward> GetHeroBuffList(List<HeroEquip> equip_list)
	{
		int ii = 0;
		int jj = 0;
		int kk = 0;
		
		Dictionary<int, int> buff_dic = new Dictionary<int, int> ();
		List<BuffReward> buff_list = new List<BuffReward> ();
		
		//collect hero skill buff
		JSONObject player_skill_json = UserData.GetHeroSkillJson();
		JSONObject game_skill_json = GameData.GetSkillJson();
		int this_skill_id = 0;
		int this_skill_level = 0;
		string skill_id_str = string.Empty;
		for(ii=0; ii<player_skill_json.keys.Count; ii++)
		{
			skill_id_str = player_skill_json.keys[ii];
			int.TryParse(skill_id_str, out this_skill_id);
			this_skill_level = (int)player_skill_json[skill_id_str].l;
			if(this_skill_level <= 0) continue;
			
			// Skill key strings index both the player's skill JSON and the game skill JSON, so the
			// two must use the same ids.
			buff_list = DataUtil.ParseBuffRewardListByLevel(game_skill_json[skill_id_str]["b"]["b0"], this_skill_level-1);
			for(jj=0; jj<buff_list.Count; jj++)
			{
				BuffReward tmp_br = buff_list[jj];
				if(buff_dic.ContainsKey(tmp_br.m_id))
				{
					buff_dic[tmp_br.m_id] += tmp_br.m_val;
				}
				else
				{
					buff_dic[tmp_br.m_id] = tmp_br.m_val;
				}
			}
		}
		
		//collect monster skill buff
		JSONObject player_monster_skill_json = UserData.GetMonsterSkillJson();
		JSONObject game_monster_skill_json = GameData.GetMonsterSkillJson();
		int this_monster_skill_id = 0;
		int this_monster_skill_level = 0;
		string monster_skill_id_str = string.Empty;
		for(ii=0; ii<player_monster_skill_json.keys.Count; ii++)
		{
			monster_skill_id_str = player_monster_skill_json.keys[ii];
			int.TryParse(monster_skill_id_str, out this_monster_skill_id);
			this_monster_skill_level = (int)player_monster_skill_json[monster_skill_id_str].l;
			if(this_monster_skill_level <= 0) continue;
			
			buff_list = DataUtil.ParseBuffRewardListByLevel(game_monster_skill_json[monster_skill_id_str]["b"]["b0"], this_monster_skill_level-1);
			for(jj=0; jj<buff_list.Count; jj++)
			{
				BuffReward tmp_br = buff_list[jj];
				if(buff_dic.ContainsKey(tmp_br.m_id))
				{
					buff_dic[tmp_br.m_id] += tmp_br.m_val;
				}
				else
				{
					buff_dic[tmp_br.m_id] = tmp_br.m_val;
				}
			}
		}
		
		//get equip buff
		for(ii=0; ii<equip_list.Count; ++ii)
		{
			// Equipment buffs add m_min_num. ParseHeroSvrEquipment sets min and max to the same
			// value, so either would give the same sum.
			List<EquipBuffBrief> eb_list = equip_list[ii].m_svr_equip.m_buff_list;
			for(jj=0; jj<eb_list.Count; ++jj)
			{
				EquipBuffBrief eb = eb_list[jj];
				if(buff_dic.ContainsKey(eb.m_id))
				{
					buff_dic[eb.m_id] += eb.m_min_num;
				}
				else
				{
					buff_dic[eb.m_id] = eb.m_min_num;
				}
			}
			
			// Mystery buffs are summed into the same ids as normal equipment buffs, not kept
			// apart.
			eb_list = equip_list[ii].m_svr_equip.m_mystery_buff_list;
			for(jj=0; jj<eb_list.Count; ++jj)
			{
				EquipBuffBrief eb = eb_list[jj];
				if(buff_dic.ContainsKey(eb.m_id))
				{
					buff_dic[eb.m_id] += eb.m_min_num;
				}
				else
				{
					buff_dic[eb.m_id] = eb.m_min_num;
				}
			}
		}

		//collect suite buff
		CombatModeModel.GetEquipSuitBuffList(equip_list, ref buff_dic);

		//convert into list
		buff_list.Clear();
		// buff_list is reused here as the output list: it is cleared, then refilled from the
		// totals, each converted by BuffInfoModel.
		foreach(KeyValuePair<int, int> pair in buff_dic)
		{
			BuffReward tmp_br = BuffInfoModel.GetBuffRewardInfo(pair.Key, pair.Value);
			buff_list.Add(tmp_br);
		}
		// Sorting uses only m_display_order. List.Sort is not stable, so buffs with equal order
		// have no fixed relative position.
		buff_list.Sort(delegate(BuffReward x, BuffReward y) 
		               {
			return x.m_display_order.CompareTo(y.m_display_order);
		}
		);
		return buff_list;
	}

	/// <summary>
	/// Returns the gap between the values for two levels. If level 3 gives 10 and level 4 gives 14,
	/// the result is 4. GetNextLevelMonsterSkillPoint below works the same way on the monster
	/// values.
	/// </summary>
	public static int GetNextLevelSkillPoint(int level)
	{
		int p1 = GameData.GetLevelSkillPoint(level);
		int p2 = GameData.GetLevelSkillPoint(level+1);
		return p2-p1;
	}

	public static int GetNextLevelMonsterSkillPoint(int level)
	{
		int p1 = GameData.GetLevelMonsterSkillPoint(level);
		int p2 = GameData.GetLevelMonsterSkillPoint(level+1);
		return p2-p1;
	}
	
	//得到某阶段头像列表
	public static List<SelectIconItem> GetHeroIconList()
	{
		// The minimum and maximum configured ids set the icon range; DataUtil builds the items of
		// type AVATAR within it.
		int icons_min = GameData.GetHeroIconIdMin();
		int icons_max = GameData.GetHeroIconIdMax();
		
		return DataUtil.GetIconListByType(ICON_TYPE.AVATAR, icons_min, icons_max);
	}
	
	//得到经验道具列表
	public static List<Item> GetHeroExpItemList()
	{
		List<Item> item_list = ItemModel.GetItemsByFunction(ItemFunction.ADD_PLAYER_EXP);
		return item_list;
	}

	//得到体力道具列表
	public static List<Item> GetHeroEnergyItemList()
	{
		List<Item> item_list = ItemModel.GetItemsByFunction(ItemFunction.ADD_PLAYER_STAMINA);
		return item_list;
	}
	
	/// <summary>
	/// The server reads these parameters by position, key0 to key3, so their order matters.
	/// </summary>
	public static MdNetParam RequestChangeHeroIcon(int new_icon_id, int type, int gem_cost, int item_id)
	{
		MdNetParam np = new MdNetParam(Const.s_server_url, "hero_avatar_change");
		np.AddParam("key0", new_icon_id);
		np.AddParam("key1", type);
		np.AddParam("key2", gem_cost);
		np.AddParam("key3", item_id);
		return np;
	}
	
	/// <summary>
	/// Only three keys are sent: key0 is the new name, key1 the gem cost and key2 the item id.
	/// </summary>
	public static MdNetParam RequestChangeHeroName(string new_hero_name, int type, int gem_cost, int item_id)
	{
		MdNetParam np = new MdNetParam(Const.s_server_url, "hero_name_change");
		np.AddParam("key0", new_hero_name);
		np.AddParam("key1", gem_cost);
		np.AddParam("key2", item_id);
		return np;
	}
	
	/// <summary>
	/// key0 to key2 carry type, gem cost and item id. The monster reset below uses the same layout
	/// under its own action name.
	/// </summary>
	public static MdNetParam RequestResetSkill(int type, int gem_cost, int item_id)
	{
		MdNetParam np = new MdNetParam(Const.s_server_url, "skill_reset");
		np.AddParam("key0", type);
		np.AddParam("key1", gem_cost);
		np.AddParam("key2", item_id);
		return np;
	}
	
	public static MdNetParam RequestResetMonsterSkill(int type, int gem_cost, int item_id)
	{
		MdNetParam np = new MdNetParam(Const.s_server_url, "monster_skill_reset");
		np.AddParam("key0", type);
		np.AddParam("key1", gem_cost);
		np.AddParam("key2", item_id);
		return np;
	}
	
	/// <summary>
	/// If svr_equip is not valid, m_svr_equip_id stays -1 and nothing else is filled in. Otherwise
	/// the id comes from the caller, because the slot JSON's "e_id" was read in
	/// GetHeroEquipPosInfo.
	/// </summary>
	public static HeroSvrEquipment ParseHeroSvrEquipment(JSONObject svr_equip, long svr_equip_id)
	{
		HeroSvrEquipment hero_equip = new HeroSvrEquipment ();

		hero_equip.m_svr_equip_id = -1;
		if(JSONObject.IsValid(svr_equip))
		{
			hero_equip.m_svr_equip_id = svr_equip_id;
			hero_equip.m_id = (int)svr_equip["id"].l;
			hero_equip.m_end_time = svr_equip["end_time"].l;
			
			hero_equip.m_crystal_list = new List<Matter>();
			for(int jj=0; jj<svr_equip["crystal"].list.Count; ++jj)
			{
				int item_id = (int)svr_equip["crystal"][jj].l;
				// jj+1>=4 means the fourth and later crystals (index 3 and up) are looked up as
				// CRYSTAL_RED, and indexes 0 to 2 as CRYSTAL.
				if(jj+1>=4)
				{
					hero_equip.m_crystal_list.Add(MatterModel.GetMatterById((int)MatterKind.CRYSTAL_RED, item_id));
				}
				else
				{
					hero_equip.m_crystal_list.Add(MatterModel.GetMatterById((int)MatterKind.CRYSTAL, item_id));
				}
			}
			
			hero_equip.m_buff_list = new List<EquipBuffBrief>();
			JSONObject jo_buff = svr_equip["buff"];
			// Each buff entry is an array: [0] is the buff id, [1] the value and [2] the type. The
			// value fills both min and max, and time is 0.
			for(int jj=0; jj<jo_buff.keys.Count; ++jj)
			{
				JSONObject this_jo = jo_buff[jo_buff.keys[jj]];
				EquipBuffBrief this_ebb = new EquipBuffBrief ();
				this_ebb.m_id = (int)this_jo[0].l;
				this_ebb.m_min_num = (int)this_jo[1].l;
				this_ebb.m_max_num = (int)this_jo[1].l;
				this_ebb.m_time = 0;
				this_ebb.m_type = (int)this_jo[2].l;
				this_ebb.m_name = BuffInfoModel.GetBuffName(this_ebb.m_id);
				hero_equip.m_buff_list.Add(this_ebb);
			}
			
			hero_equip.m_mystery_buff_list = new List<EquipBuffBrief> ();
			// The key is spelled "mistery_buff" here, and it must match the JSON exactly.
			jo_buff = svr_equip["mistery_buff"];
			for(int jj=0; jj<jo_buff.keys.Count; ++jj)
			{
				JSONObject this_jo = jo_buff[jo_buff.keys[jj]];
				EquipBuffBrief this_ebb = new EquipBuffBrief();
				this_ebb.m_id = (int)this_jo[0].l;
				this_ebb.m_min_num = (int)this_jo[1].l;
				this_ebb.m_max_num = (int)this_jo[1].l;
				this_ebb.m_time = 0;
				this_ebb.m_type = (int)this_jo[2].l;
				this_ebb.m_name = BuffInfoModel.GetBuffName(this_ebb.m_id);
				hero_equip.m_mystery_buff_list.Add(this_ebb);
			}
			
			hero_equip.m_ge = EquipmentModel.GetGameEquipment(hero_equip.m_id);
		}

		return hero_equip;
	}
	
	/// <summary>
	/// The first child's name carries the id, added with Util.AddParam and read back with
	/// Util.GetParamList. If it already matches, the existing object is returned and nothing is
	/// reloaded.
	/// </summary>
	public static GameObject SetHeroAnimation(int id, Transform parent)
	{
		//check exist
		string tmp_str = string.Empty;
		if(parent.childCount > 0)
		{
			Transform tmp_child = parent.GetChild(0);
			List<string> param_list = Util.GetParamList(tmp_child.name);
			if(param_list.Count>0) tmp_str = param_list[0];
		}
		if(tmp_str == id.ToString())
		{
			return parent.GetChild(0).gameObject;
		}
		
		//remove old
		if(parent.childCount > 0)
		{   
			Transform tmp_child = parent.GetChild(0);
			tmp_child.gameObject.SetActive(false);
			MonoBehaviour.DestroyImmediate(tmp_child.gameObject);
		}
		
		//add new
		GameObject game_effect = ResourceManager.LoadInstantiate(m_hero_item_path+m_hero_item_name+"_"+id, MsgHelper.Action("refresh", "hero_icon_changed"));
		// If loading fails, null is returned and the parent keeps no hero child, because the old
		// one has already been destroyed.
		if (game_effect != null)
		{
			game_effect.transform.parent = parent;
			// The id goes first in the name, so the check at the top of this method finds it as
			// param_list[0] on the next call.
			game_effect.transform.name = Util.AddParam(id)+m_hero_item_name;
			game_effect.transform.localScale = Vector3.one;
			game_effect.transform.localPosition = Vector3.zero;
			
			Util.SetLayer(game_effect, parent.gameObject.layer);
		}
		return game_effect;
	}
}
