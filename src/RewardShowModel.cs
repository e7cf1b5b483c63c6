/// <summary>
/// Reads the pending reward-show data from UserData into a RewardShowBrief, resolving the chest and
/// parsing each reward entry. GetMatterByRewardShowBrief turns that brief into one displayable
/// Matter: it takes the first reward's type and id and shows the summed count of all rewards.
/// Reward types without a mapping give matter type -1.
/// </summary>
public class RewardShowModel
{
	
	public static RewardShowBrief GetRewardShowBrief()
	{
		JSONObject json=UserData.GetRewardShowJson();
		RewardShowBrief data=new RewardShowBrief();
		data.m_show_type=(int)json["type"].n;
		data.m_chest=ItemModel.GetChestById((int)json["chest_id"].n);
		data.m_get_type=(int)json["get_type"].n;
		// chest_num is optional, and the field keeps its default when it is absent.
		if(json.HasField("chest_num"))
		{
			data.m_chest_num=(int)json["chest_num"].l;
		}
		data.reward_list=new System.Collections.Generic.List<Reward>();
		for(int i=0;i< json["reward"].list.Count;i++)
		{
			data.reward_list.Add(DataUtil.ParseReward(json["reward"][i]));
		}
		return data;
	}
	
	public static Matter GetMatterByRewardShowBrief(RewardShowBrief show_brief)
	{
		Matter matter=new Matter();
		// An m_id of -1 is returned when the brief has no rewards.
		matter.m_id=-1;
		if(show_brief.reward_list.Count>0)
		{
			Reward reward=show_brief.reward_list[0];
			int matter_type=GetMatterTypeByReward(reward);
			matter=MatterModel.GetMatterById(matter_type,(int)reward.m_id);
			int show_num=0;
			// Counts from every reward are added together, even when their types or ids differ
			// from the first reward.
			foreach (Reward reward_item in show_brief.reward_list)
			{
				show_num+=reward_item.m_num;
			}
			matter.m_num=show_num;
		}
		return matter;
	}
	
	private static int GetMatterTypeByReward(Reward reward)
	{
		int matter_type=-1;
		switch (reward.m_type) {
			case (int)RewardType.ITEM_REWARD_TYPE:
				matter_type=(int)MatterType.BUFF;
				break;
			case (int)RewardType.CHEST_REWARD_TYPE:
				matter_type=(int)MatterType.CHEST;
				break;
			case (int)RewardType.HERO_SOLDIER_STAR_TYPE:
				matter_type=(int)MatterType.HERO;
				break;
			case (int)RewardType.SOLDIER_REWARD_TYPE:
				matter_type=(int)MatterType.SOLDIER;
				break;
			case (int)RewardType.EQUIP_REWARD_TYPE:
				matter_type=(int)MatterType.EQUIP;
				break;
			default:
				break;
		}
		return matter_type;
	}
}
