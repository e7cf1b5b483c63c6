/*
 * Reads the daily lottery JSON from UserData and turns it into LotteryInfo, goal lists and
 * big-prize lists for the lottery screens, and builds request parameters for spinning, opening
 * chests and claiming event goals. Each getter fetches the JSON again and checks that it is valid
 * and that its section (common_info, normal_info, campain_info) is present before reading it. A
 * missing section leaves those fields at LotteryInfo's defaults. Affordability flags compare the
 * owned count of item 252 with thresholds from GameData.GetBasicFactor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class LotteryModel
{
    public LotteryModel()
    { 
    
    }
    /// <summary>
    /// Builds the full screen state. m_need_show is true only when the daily lottery JSON exists
    /// and is valid, and each of the three sections is read only if it is present.
    /// </summary>
    public static LotteryInfo GetLotteryInfo()
    {
        LotteryInfo lottery_info = new LotteryInfo();
        JSONObject json_data = UserData.GetDailyLotteryJson();
        if (json_data != null && JSONObject.IsValid(json_data))
        {
            lottery_info.m_need_show = true;
            if (json_data.HasField("common_info") == true)
            {
                JSONObject common_json = json_data["common_info"];
                lottery_info.m_type = (int)common_json["lottery_type"].l;
                lottery_info.m_show_list = DataUtil.ParseRewardList(common_json["show_list"]);
                lottery_info.m_result_list = DataUtil.ParseRewardList(common_json["result_list"]);
                lottery_info.m_result = (int)common_json["result_idx"].l;
            }
            // Owned count of item 252, read once and compared against every threshold below.
            int eis_num = ItemModel.GetItemOwn(252);
            if (json_data.HasField("normal_info") == true)
            {
                JSONObject normal_json = json_data["normal_info"];

                lottery_info.m_big_list = LotteryModel.ParseBigItemList(normal_json["big_reward"]);
                lottery_info.m_chest_show_list = DataUtil.ParseRewardList(normal_json["chest_show_list"]);
                lottery_info.m_chest_result = (int)normal_json["chest_result_idx"].l;
                lottery_info.m_chest_big_list = ParseChestBigFLag(normal_json["chest_big_prize"]);
                lottery_info.m_normal_is_enough = (eis_num >= LotteryModel.GetNormalRequireCount()) ? REQUIRE_STATUS.IS_ENOUGH : REQUIRE_STATUS.NOT_ENOUGH;

            }
             
            if (json_data.HasField("campain_info") == true)
            {
                // Reset first because ParseLotteryEventGoals adds to this counter instead of
                // setting it.
                lottery_info.m_prize_count = 0;
                JSONObject activity_json = json_data["campain_info"];
                lottery_info.m_start_time = activity_json["start_time"].l ;
                lottery_info.m_end_time = activity_json["end_time"].l ;
                lottery_info.m_user_score = (int)activity_json["lucky_point"].l ;
                lottery_info.m_goal_list = ParseLotteryEventGoals(activity_json["lucky_point_goal"], activity_json["claimed_goal"], lottery_info.m_user_score, ref lottery_info.m_prize_count);
                // The last goal's score serves as the cap; with no goals the cap is 0.
                if (lottery_info.m_goal_list.Count == 0)
                {
                    lottery_info.m_max_score = 0;
                }
                else
                {
                    lottery_info.m_max_score = lottery_info.m_goal_list[lottery_info.m_goal_list.Count - 1].m_score;
                }
                // Clamp so progress never goes past the top goal: with goals 100, 300 and 500 and
                // 620 lucky points, m_user_score becomes 500. Goal statuses were already computed
                // from the unclamped score.
                if (lottery_info.m_user_score > lottery_info.m_max_score)
                {
                    lottery_info.m_user_score = lottery_info.m_max_score;

                }
                // Crazy needs ten times the single amount, e.g. a factor of 5 means 5 for once and
                // 50 for crazy.
                lottery_info.m_activity_is_once_enough = (eis_num >= LotteryModel.GetOnceRequireCount()) ? REQUIRE_STATUS.IS_ENOUGH : REQUIRE_STATUS.NOT_ENOUGH;
                lottery_info.m_activity_is_crazy_enough = (eis_num >= LotteryModel.GetCrazyRequireCount()) ? REQUIRE_STATUS.IS_ENOUGH : REQUIRE_STATUS.NOT_ENOUGH;

            }

        }
        else
        { 
            lottery_info.m_need_show = false;
        }
        return lottery_info;
    }
    //主界面图标显示
    public static LotteryInfo GetMainIconInfo()
    {
        LotteryInfo lottery_info = new LotteryInfo();
        JSONObject json_data = UserData.GetDailyLotteryJson();
        if (json_data != null && JSONObject.IsValid(json_data))
        { 
            if (json_data.HasField("common_info") == true)
            {
                JSONObject common_json = json_data["common_info"];
                lottery_info.m_type = (int)common_json["lottery_type"].l;
            }
            // Type 1 shows no countdown or badge, so end time and prize count are forced to 0.
            if (lottery_info.m_type == 1)
            {
                lottery_info.m_prize_count = 0;
                lottery_info.m_end_time = 0;
            }
            else
            {
                if (json_data.HasField("campain_info") == true)
                {
                    JSONObject activity_json = json_data["campain_info"];
                    lottery_info.m_end_time = activity_json["end_time"].l ;
                    lottery_info.m_user_score = (int)activity_json["lucky_point"].l ;
                    // Only the ref counter is used here and the returned list is discarded. The
                    // counter is not reset first, so it adds to LotteryInfo's initial
                    // m_prize_count.
                    ParseLotteryEventGoals(activity_json["lucky_point_goal"], activity_json["claimed_goal"], lottery_info.m_user_score, ref lottery_info.m_prize_count);
                }
            }
        } 
        return lottery_info;
    }
    /// <summary>
    /// Returns only the big-reward list from normal_info, or an empty list when the JSON or that
    /// section is missing.
    /// </summary>
    public static List<LotteryNormalBigItem> GetBigItemList()
    {
        List<LotteryNormalBigItem> big_list = new List<LotteryNormalBigItem>();
        JSONObject json_data = UserData.GetDailyLotteryJson();
        if (json_data != null && JSONObject.IsValid(json_data) && json_data.HasField("normal_info") == true )
        {
            JSONObject normal_json = json_data["normal_info"];
            big_list = LotteryModel.ParseBigItemList(normal_json["big_reward"]);
        }
        return big_list;
    }
    /// <summary>
    /// Raw lucky points from campain_info, not clamped the way GetLotteryInfo clamps m_user_score;
    /// 0 when the section is absent.
    /// </summary>
    public static int GetLuckyPoint()
    {
        JSONObject json_data = UserData.GetDailyLotteryJson();
        if (json_data != null && JSONObject.IsValid(json_data) && json_data.HasField("campain_info") == true)
        {
            JSONObject activity_json = json_data["campain_info"];
            int lucky_point = (int)activity_json["lucky_point"].l ;
            return lucky_point;
        }
        return 0;

    }
    /// <summary>
    /// Normal and single event spins share GameData factor 43, crazy spins multiply it by 10, and
    /// opening all chests reads factor 42.
    /// </summary>
    public static int GetNormalRequireCount()
    {
        return GameData.GetBasicFactor(43);
    }
    public static int GetOnceRequireCount()
    {
        return GameData.GetBasicFactor(43);
    }
    public static int GetCrazyRequireCount()
    {
        return GameData.GetBasicFactor(43) * 10;
    }
    public static int GetOpenallChestCost()
    {
        return GameData.GetBasicFactor(42);
    }
    /// <summary>
    /// Builds one goal per entry of json_data and uses the entry index as m_id. Goals are looked up
    /// by the string keys "0", "1" and so on, while claim_json_data is read as an array of claimed
    /// indices. If either input is invalid, the list is empty and finished_count is untouched.
    /// Example: a score of 350, goal points 100, 300 and 500, and claimed [0] give statuses 2, 1
    /// and 0 and add 1 to finished_count.
    /// </summary>
    static List<LotteryEventGoal> ParseLotteryEventGoals(JSONObject json_data, JSONObject claim_json_data, int user_score, ref int finished_count)
    {
        List<LotteryEventGoal> goal_list = new List<LotteryEventGoal>(); 
        if (JSONObject.IsValid(json_data) == true && JSONObject.IsValid(claim_json_data) == true)
        {
            // A set gives each goal a direct lookup, and duplicate claimed indices collapse into
            // one.
            HashSet<int> hset = new HashSet<int>();
            int claim_count = claim_json_data.list.Count;
            for (int i = 0; i < claim_count; ++i)
            {
                hset.Add((int)claim_json_data[i].l );
            }
            for (int i = 0; i < json_data.list.Count; ++i)
            {
                LotteryEventGoal goal = new LotteryEventGoal();
                goal.m_id = i;
                goal.m_score = (int)json_data[i.ToString()]["point"].l ;
                goal.m_reward_list = DataUtil.ParseRewardList(json_data[i.ToString()]["reward_list"]);
                //0=not reach,1=reach, not claim 2=reach  and already claim
                if (user_score >= goal.m_score)
                {
                    if (hset.Contains(i) == true)
                    {
                        goal.m_claim_status = 2;
                    }
                    else
                    {
                        goal.m_claim_status = 1;
                        finished_count += 1;
                    }
                }
                else
                {
                    goal.m_claim_status = 0;
                }
                goal_list.Add(goal);
            }
        }
        return goal_list;

    }
    static List<Reward> ParseShowList(JSONObject json_data)
    {
        List<Reward> reward_list = new List<Reward>();
        return reward_list;
    }
    static List<Reward> ParseResultList(JSONObject json_data)
    {
        List<Reward> reward_list = new List<Reward>();
        return reward_list;
    }
    static List<Reward> ParseChestShowList(JSONObject json_data)
    {
        List<Reward> reward_list = new List<Reward>();
        return reward_list;
    }

    /// <summary>
    /// Each element is a positional array. Items 0 to 2 form the reward, 3 is the collected flag (1
    /// means collected), 4 and 5 are m_sid and m_uid, and 6 is the user name. This parser does no
    /// validity check, so json_data must hold a list.
    /// </summary>
    static List<LotteryNormalBigItem> ParseBigItemList(JSONObject json_data)
    {
        List<LotteryNormalBigItem> big_list = new List<LotteryNormalBigItem>();
        for (int i = 0; i < json_data.list.Count; ++i)
        {
            LotteryNormalBigItem item = new LotteryNormalBigItem();
            JSONObject data = json_data[i];
            // The first three fields are repacked into their own array for DataUtil.ParseReward.
            JSONObject reward_json = new JSONObject(JSONObject.Type.ARRAY);
            reward_json.Add(data[0]);
            reward_json.Add(data[1]);
            reward_json.Add(data[2]);
            item.m_reward = DataUtil.ParseReward(reward_json);
            bool is_collect = ((int)data[3].l == 1);
            item.m_sid = (int)data[4].l ;
            item.m_uid = (int)data[5].l ;
            item.m_uname = (string)data[6].str ;
            // Collect status is 0 when not collected, 1 when collected by the current user (uid
            // equals UserData.GetUserId()), and 2 when collected by someone else.
            if (is_collect == false)
            {
                item.m_collect_status = 0;
            }
            else if (item.m_uid == UserData.GetUserId())
            {
                item.m_collect_status = 1;
            }
            else
            {
                item.m_collect_status = 2;
            }
            big_list.Add(item);

        }
        return big_list;
    }
    static List<Reward> ParseRewardList(JSONObject reward_json_list, int type)
    {
        int client_index = 0;
        if (JSONObject.IsValid(reward_json_list))
        {
            if (type != 2)
            {
                JSONObject reward_arr = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < reward_json_list.list.Count; ++i)
                {
                    int index = 0;
                    if (i % 4 == 2)
                    {
                        index = 12 + (i / 4);
                    }
                    else
                    {
                        index = client_index;
                        client_index += 1;
                    }
                    reward_arr.Add(reward_json_list[index]);

                }
                return DataUtil.ParseRewardList(reward_arr);

            }
            else
            {
                return DataUtil.ParseRewardList(reward_json_list);
            }

        }
        return null;
    }

    /// <summary>
    /// Copies the chest big-prize flags into ints; invalid input yields an empty list rather than
    /// null.
    /// </summary>
    static List<int> ParseChestBigFLag(JSONObject big_json_list)
    {
        List<int> big_list = new List<int>();
        if (JSONObject.IsValid(big_json_list))
        {
            for (int i = 0; i < big_json_list.list.Count; ++i)
            {
                big_list.Add((int)big_json_list[i].l );

            }
        }
        return big_list;
    }
    /// <summary>
    /// Arguments map by position to key0 through key3, so swapping arguments changes what the
    /// lottery_spin call carries.
    /// </summary>
    public static MdNetParam RequestLotterySpin(int type, int times, int item_id, int item_num)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "lottery_spin");
        net_param.AddParam("key0", type);
        net_param.AddParam("key1", times);
        net_param.AddParam("key2", item_id);
        net_param.AddParam("key3", item_num);
        return net_param;
    }
    /// <summary>
    /// Same positional key0 to key3 layout for lottery_open_chest: chest count, gem cost, item id,
    /// item count.
    /// </summary>
    public static MdNetParam RequestLotteryOpenChest(int open_num, int gem_cost, int item_id, int item_count)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "lottery_open_chest");
        net_param.AddParam("key0", open_num );
        net_param.AddParam("key1", gem_cost );
        net_param.AddParam("key2", item_id );
        net_param.AddParam("key3", item_count );
        return net_param;
    }
    public static MdNetParam RequestLotteryEventClaim(int goal_idx)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "lottery_event_claim");
        net_param.AddParam("key0", goal_idx);
        return net_param;
    }
}




