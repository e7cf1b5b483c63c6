/*
 * Holds the client-side rules for sending troops out of the city: which troops can march, how many
 * fit, how much they carry, how long the trip takes, and the request sent to the server for each
 * march type. Capacity and load come from BuffModel totals and TrainModel per-troop stats. Two
 * greedy pickers fill a march, one by tier and one by load. A static list of layout slots for the
 * marching-troop display is built lazily and rebuilt by Init. Before any command string is built,
 * the troop and resource lists are sorted by id in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarchSelectModel
{
    /// <summary>
    /// Cache of display slots, one per troop type, filled by InitMarchQueueBriefList and read
    /// through GetMarchQueueBriefByIndex.
    /// </summary>
    private static List<MarchQueueBrief> m_march_queue_brief_list = new List<MarchQueueBrief>();
    public static float x_offset = 100;
    public static void Init()
    {
        if (m_march_queue_brief_list == null)
        {
            m_march_queue_brief_list = new List<MarchQueueBrief>();
        }

        // InitMarchQueueBriefList only appends, so clearing first keeps repeated Init calls from
        // duplicating slots.
        m_march_queue_brief_list.Clear();
        InitMarchQueueBriefList();
    }

    /// <summary>
    /// Returns the TrainModel list with every troop type the player owns none of removed, keeping
    /// the original order.
    /// </summary>
    public static List<TroopBrief> GetTroopBriefList()
    {
        List<TroopBrief> brief_list = TrainModel.GetTroopBriefList();
        // Walking backwards lets RemoveAt run without skipping the element that shifts into the
        // removed slot.
        for (int i = brief_list.Count - 1; i >= 0; i--)
        {
            if (brief_list[i].m_own <= 0)
            {
                brief_list.RemoveAt(i);
            }
        }
        return brief_list;
    }

    /// <summary>
    /// Flat march size plus a percentage buff stored in hundredths of a percent, truncated to int;
    /// for example, 10000 flat and 1500 percent gives 1500/100/100 = 0.15, so 10000 + 1500 = 11500.
    /// </summary>
    public static long GetTroopsLimit(bool has_hero = true)
    {
        int buff = BuffModel.GetTotalBuff(BuffTypeDefine.MARCH_SIZE, has_hero);
        float march_size_percent = (float)BuffModel.GetTotalBuff(BuffTypeDefine.MARCH_SIZE_PERCENT, has_hero) / 100f / 100f;
        buff += (int)(buff * march_size_percent);
        return buff;
    }

    /// <summary>
    /// Sums raw per-unit load times count for every entry with a positive count, then adds the
    /// ALL_TROOP_LOAD buff as a fraction of BuffTypeDefine.BUFF_10000; the multiply happens before
    /// the integer divide, so small buffs are not lost to truncation.
    /// </summary>
    public static long GetLoadNum(List<TroopSize> troop_list, bool has_hero = true)
    {
        long load_num = 0;
        foreach (TroopSize troop_size in troop_list)
        {
            if (troop_size.m_num > 0)
            {
                load_num += (long)TrainModel.GetTroopLoad(troop_size.m_id) * troop_size.m_num;
            }
        }
        int all_troop_load_buff_id = BuffModel.GetTotalBuff(BuffTypeDefine.ALL_TROOP_LOAD, has_hero);
        load_num += load_num * all_troop_load_buff_id / BuffTypeDefine.BUFF_10000;
        return load_num;
    }


    /// <summary>
    /// Travel time in whole units, set by the slowest troop in the march. Scouts use a fixed speed
    /// of 2000. Other types add up march-type speed buffs, so RALLY_ATTACK gets two rally buffs and
    /// TRANSPORT gets both TROOP_SPEED and REINFORCE_MARCH_SPEED. ret_buff receives the total speed
    /// buff of the slowest troop as a percentage, and is left unchanged for scouts or when no troop
    /// has a nonzero count.
    /// </summary>
    public static int GetMarchTime(MarchSelectParam march_param, ref float ret_buff)
    {
        float total_time = 0;
        float min_troops_speed = float.MaxValue;
        if (march_param.m_march_type == MarchType.SCOUT)
        {
            min_troops_speed = 2000;
        }
        else
        {
            float speed_percent = 0;
            if (march_param.m_march_type == MarchType.REINFORCE || march_param.m_march_type == MarchType.TRANSPORT || march_param.m_march_type == MarchType.RALLY_REINFORCE)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.TROOP_SPEED, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }
            if (march_param.m_march_type == MarchType.RALLY_ATTACK)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.RALLY_SPEED_PERCENT, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }
            if (march_param.m_march_type == MarchType.RALLY_ATTACK)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.JOIN_RALLY_ATTACK_MARCH_SPEED, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }
            else if (march_param.m_march_type == MarchType.RALLY_REINFORCE)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.JOIN_RALLY_REINFORCE_MARCH_SPEED, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }
            else if (march_param.m_march_type == MarchType.OCCUPY)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.OCCUPY_MARCH_SPEED, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }
            else if (march_param.m_march_type == MarchType.ATTACK)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.ATTACK_MARCH_SPEED, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }
            else if (march_param.m_march_type == MarchType.TRANSPORT)
            {
                speed_percent += (float)BuffModel.GetTotalBuff(BuffTypeDefine.REINFORCE_MARCH_SPEED, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000;
            }

            foreach (TroopSize ts in march_param.m_troop_list)
            {
                if (ts.m_num != 0)
                {
                    float real_speed = TrainModel.GetTroopSpeed(ts.m_id) * (1 + speed_percent + (float)TrainModel.GetTroopSpeedBuff(ts.m_id, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000);
                    if (min_troops_speed > real_speed)
                    {
                        min_troops_speed = real_speed;
                        ret_buff = (speed_percent + (float)TrainModel.GetTroopSpeedBuff(ts.m_id, march_param.m_has_hero) / (float)BuffTypeDefine.BUFF_10000) * 100;
                    }
                }
            }
        }

        float dis = GetDistance(CityModel.GetCurrCoord(), march_param.m_target_coord);

        // If no troop had a nonzero count, the speed stays at float.MaxValue and the time remains
        // 0 instead of being divided out.
        if (min_troops_speed > 0 && min_troops_speed < float.MaxValue)
        {
            // For example, distance 10 at speed 600 gives 10 / 600 * 6000 = 100.
            total_time = dis / min_troops_speed * 6000;
        }

        // Nonzero trips are raised to a floor of 5 for occupy marches and 30 for all others, then
        // rounded up.
        if (total_time > 0)
        {
            if (march_param.m_march_type == MarchType.OCCUPY || march_param.m_march_type == MarchType.HERO_OCCUPY)
            {
                total_time = Mathf.Max(total_time, 5);
            }
            else 
            {
                total_time = Mathf.Max(total_time, 30);
            }
           
        }
        return Mathf.CeilToInt(total_time);
    }


    /// <summary>
    /// Builds the slot list on first use. An index past the end falls back to slot 0 instead of
    /// throwing.
    /// </summary>
    public static MarchQueueBrief GetMarchQueueBriefByIndex(int index)
    {
        if (m_march_queue_brief_list == null)
        {
            m_march_queue_brief_list = new List<MarchQueueBrief>();
        }
        if (m_march_queue_brief_list.Count <= 0)
        {
            InitMarchQueueBriefList();
        }
        if (m_march_queue_brief_list.Count > index)
        {
            return m_march_queue_brief_list[index];
        }
        return m_march_queue_brief_list[0];
    }

    /// <summary>
    /// Lays slots out three per row. Each row moves up by 0.85 * 30 = 25.5, shrinks by 0.15 and
    /// shifts its columns slightly. For example, i = 4 is row 1, column 1: x = -156 + 10 = -146, y
    /// = 25.5, scale 0.85. Alpha falls by 0.5 / troop_num per slot and is forced to 0 from the
    /// sixteenth slot on. Draw order counts down from 1000, so earlier slots sort above later ones.
    /// </summary>
    private static void InitMarchQueueBriefList()
    {     
        x_offset += 50;
 
        int troop_num = TrainModel.GetTroopTypeNum();
        int line_num = 3;
        // Integer division, so the column step is 156.
        int delta_x = 470 / line_num;       
        int delta_y = 30;
        float off_set_scale = 1f;
        int init_order = 1000;

        for (int i = 0; i < troop_num; i++)
        {
            int line = i / line_num;     //一行三个
            int loc = i % line_num;

            float x = -delta_x * loc;
            if (loc == 0)
            {
                x -= line * 15;
            }
            if (loc == 1)
            {
                x += line * 10;
            }
            else if (loc == line_num - 1)
            {
                x += line * 20;
            }
            float y = 0.85f * line * delta_y;
            off_set_scale -= 0.5f / troop_num;         
            Vector3 pos = new Vector3(x, y, 0);
            Vector3 scale = new Vector3(1f - 0.15f * line, 1f - 0.15f * line, 1);
            if(i >= 15)
            {
                off_set_scale = 0;
            }
            MarchQueueBrief brief = new MarchQueueBrief()
            {
                pos = pos,
                scale = scale,
                order = -i + init_order,
                alpha = off_set_scale,              
            };
            m_march_queue_brief_list.Add(brief);
        }
    }

    /// <summary>
    /// Fills the march up to GetTroopsLimit, starting from the highest tier and spreading each tier
    /// evenly across its owned types. Each pass takes the smallest owned count in the tier, capped
    /// by the remaining capacity, from every type. When that would overflow, the capacity is split
    /// evenly and the leftover units go one each to the earliest types in list order. For example,
    /// with capacity 1000 and three types of 500 each, the types get 334, 333 and 333. Passes
    /// repeat while any type in the tier still has units.
    /// </summary>
    public static List<TroopSize> QuickChooseMarchTroops()
    {
        List<TroopBrief> march_select_troops_list = MarchSelectModel.GetTroopBriefList();
        // Working copy whose m_own counts down what remains. The untouched list keeps the original
        // counts for the final difference.
        List<TroopBrief> ori_troops_list = new List<TroopBrief>(march_select_troops_list);

        List<TroopSize> ret_march_value = new List<TroopSize>();
        long max_troop_num = MarchSelectModel.GetTroopsLimit();

        bool is_fill_up = false;
        int max_level = TrainModel.GetTroopMaxTier();

        for (int i = max_level; i > 0; i--)
        {
            if (is_fill_up)
                break;

            bool is_same_level_left = true;
            while (is_same_level_left)
            {
                if (is_fill_up)
                    break;

                is_same_level_left = false;
                //当前单位平均计算士兵数
                long per_num = max_troop_num;

                //正在遍历的Tier
                int type_num = 0;
                int remain_num = 0;
                for (int j = 0; j < ori_troops_list.Count; j++)
                {
                    if (i == ori_troops_list[j].m_tier)
                    {
                        if (ori_troops_list[j].m_own != 0)
                        {
                            if (per_num > ori_troops_list[j].m_own)
                            {
                                per_num = ori_troops_list[j].m_own;
                            }                            
                            type_num++;
                        }
                    }
                }

                // Taking per_num from every type would exceed the capacity, so the capacity is
                // divided equally instead.
                if(max_troop_num - per_num * type_num < 0)
                {                   
                    per_num = max_troop_num / type_num;
                    remain_num = (int)max_troop_num % type_num;                         
                }

                for(int j = 0; j < ori_troops_list.Count; j++)
                {

                    TroopBrief temp = new TroopBrief();
                    temp = ori_troops_list[j];
                    if (i == temp.m_tier && temp.m_own != 0)
                    {
                        temp.m_own = temp.m_own - (int)per_num;  //剩余
                        max_troop_num -= per_num;

                        if (remain_num > 0)
                        {
                            if (ori_troops_list[j].m_own > 0)
                            {                               
                                max_troop_num--;
                                temp.m_own--;
                                remain_num--;
                            }                           
                        }                   

                        // Writes the decremented entry back so the next pass sees the reduced
                        // remainder.
                        ori_troops_list[j] = temp;
                        if (temp.m_own != 0)
                        {
                            // Capacity used up while this type still has units, so the search
                            // stops immediately.
                            if (max_troop_num == 0)
                            {
                                is_fill_up = true;
                                break;
                            }

                            is_same_level_left = true;
                        }
                        else
                        {
                            if (max_troop_num == 0)
                            {
                                is_fill_up = true;
                            }
                        }
                    }
                }
            }
        }

        //填充
        for (int i = 0; i < ori_troops_list.Count; i++)
        {

            TroopSize temp = new TroopSize();
            temp.m_id = march_select_troops_list[i].m_id;
            temp.m_name = march_select_troops_list[i].m_name;
            temp.m_num = march_select_troops_list[i].m_own - ori_troops_list[i].m_own;
            TroopDetail troop_detail = TrainModel.GetTroopDetail(temp.m_id);
            // Force scales linearly with the number of units sent.
            temp.m_force = troop_detail.m_attribute.m_force * temp.m_num;
            temp.m_icon_name = march_select_troops_list[i].m_icon_name;
            temp.m_display_order = march_select_troops_list[i].m_display_order;

            ret_march_value.Add(temp);
        }

        return ret_march_value;
    }





    /// <summary>
    /// Returns the entries of one tier in their original order.
    /// </summary>
    private static List<TroopBrief> GetSameTierTroopsList(List<TroopBrief> troops_list, int tier)
    {
        List<TroopBrief> list = new List<TroopBrief>();
        for (int i = 0; i < troops_list.Count; i++)
        {
            if (troops_list[i].m_tier == tier)
            {
                list.Add(troops_list[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Takes troops in list order until either max_troop_num units or max_load carrying capacity is
    /// reached. unit_load applies ALL_TROOP_LOAD as a fraction of 10000, and falls back to the raw
    /// load if that comes out non-positive.
    /// </summary>
    public static List<TroopSize> QuickChooseMaxLoaTroops(long max_troop_num, long max_load, bool over = true)
    {
        List<TroopBrief> march_select_troops_list = GetTroopBriefList();
        List<TroopSize> ret_march_value = new List<TroopSize>();
        long now_load = 0;
        int load_buff = BuffModel.GetTotalBuff(BuffTypeDefine.ALL_TROOP_LOAD);
        long total_troop_size = 0;
        long now_troop_sum = 0;
        for (int i = 0; i < march_select_troops_list.Count; i++)
        {
            bool is_marched = false;

            if (now_load != max_load)
            {
                TroopSize temp = new TroopSize();
                float unit_load = march_select_troops_list[i].m_load * (1 + load_buff * 0.0001f);
                if (unit_load <= 0)
                {
                    unit_load = march_select_troops_list[i].m_load;
                }

                // When this troop would pass the unit cap, only the remaining allowance is
                // counted. The same variable then holds the projected load after this troop.
                now_troop_sum = total_troop_size + march_select_troops_list[i].m_own;
                if (now_troop_sum > max_troop_num)
                {
                    now_troop_sum = (long)(now_load + (long)(unit_load * (max_troop_num - total_troop_size)));
                    is_marched = true;
                }
                else
                {
                    now_troop_sum = (long)(now_load + (long)(unit_load * march_select_troops_list[i].m_own));
                }


                if (now_troop_sum > max_load)
                {
                    temp.m_id = march_select_troops_list[i].m_id;
                    // Takes just enough units to cover the missing load; over adds one so the cap
                    // is reached or passed. For example, 50 load missing at 20 per unit gives 2,
                    // or 3 with over.
                    temp.m_num = (int)((max_load - now_load) / unit_load + (over ? 1 : 0));
                    // Setting now_load to max_load makes the next iteration stop.
                    now_load = max_load;
                }
                else
                {
                    now_load = (long)(now_load + (long)(march_select_troops_list[i].m_own * unit_load));

                    temp.m_id = march_select_troops_list[i].m_id;
                    if (is_marched)
                    {
                        temp.m_num = (int)(max_troop_num - total_troop_size);
                    }
                    else
                    {
                        temp.m_num = march_select_troops_list[i].m_own;
                    }
                }
                
                ret_march_value.Add(temp);

                total_troop_size += temp.m_num;
                // Stops once the unit cap is met exactly.
                if (total_troop_size == max_troop_num)
                {
                    break;
                }              
                
            }
            else
            {
                break;
            }            
        }
        return ret_march_value;

    }

    /// <summary>
    /// Items for the three march-slot functions, followed by the march-size items, in that order.
    /// </summary>
    public static List<Item> GetMarchBuffItemList()
    {
        List<Item> item_list = ItemModel.GetItemsByFunction(BuffTypeDefine.ALLOW_MARCH_1, false, false);
        item_list.AddRange(ItemModel.GetItemsByFunction(BuffTypeDefine.ALLOW_MARCH_2, false, false));
        item_list.AddRange(ItemModel.GetItemsByFunction(BuffTypeDefine.ALLOW_MARCH_3, false, false));
        item_list.AddRange(ItemModel.GetItemsByFunction(BuffTypeDefine.MARCH_SIZE_ITEM, false, false));  // 行军容量加成buff
        return item_list;
    }

    /// <summary>
    /// Compares active marches, with visit actions excluded, against the MARCH_TEAM_NUM buff, which
    /// serves as the slot count.
    /// </summary>
    public static bool HasReachMarchSizeLimit()
    {
        int value = BuffModel.GetTotalBuff(BuffTypeDefine.MARCH_TEAM_NUM);
        List<ActionDetail> action_list = ActionModel.GetMarchList(0);
        int march_num = 0;
        for (int i = 0; i < action_list.Count; i++)
        {            
            if (action_list[i].m_action_type != ActionDetail.ACTION_TYPE_VISIT)
            {
                march_num++;
            }  
        }
        return march_num >= value;
    }

    /// <summary>
    /// Any active scout action counts as reaching the limit, so only one scout can be out at a
    /// time.
    /// </summary>
    public static bool HasReachScoutSizeLimit()
    {
        
        List<ActionDetail> action_list = ActionModel.GetActionDetailList(ActionDetail.ACTION_TYPE_SCOUT, 0);
        return action_list.Count > 0;
    }


    /// <summary>
    /// Collects every user resource into a new list with its resource icon name filled in.
    /// </summary>
    public static List<Resource> GetResourceList()
    {
        List<Resource> ret_list = new List<Resource>();
        List<Resource> resource_list = UserData.GetResoureList();
        for (int i = 0; i < resource_list.Count; i++)
        {
            Resource temp = resource_list[i];
            temp.m_icon_name = DataUtil.GetIconName(ICON_TYPE.RESOURCE, temp.m_id);
            ret_list.Add(temp);
        }
        return ret_list;
    }

    /// <summary>
    /// True only while an item action for the league peace-time buff exists and its end time is
    /// still later than the current game time.
    /// </summary>
    public static bool IsInPeaceTime()
    {
        ActionDetail ad = ActionModel.GetItemActionByBuffId(BuffTypeDefine.LEAGUE_PEACE_TIME);
        if (ad.m_action_id == ActionDetail.INVALID_ACTION_ID)
        {
            return false;
        }
        return ad.m_time_end > TimerManager.GameTime();
    }

    /// <summary>
    /// Chooses the server command by march type and adds positional parameters key0 onward, with
    /// target coordinates converted to an id. A type not listed leaves the command empty.
    /// </summary>
    public static MdNetParam RequestMarch(MarchSelectParam march_param)
    {
        MdNetParam md_net_param = new MdNetParam(Const.s_server_url, string.Empty, 0, false, false);
        switch (march_param.m_march_type)
        {
            case MarchType.ATTACK:
                md_net_param.m_command = "march_attack";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", march_param.m_knight_id);
                md_net_param.AddParam("key3", GetTroopCommandDesc(march_param.m_troop_list));
                md_net_param.AddParam("key4", march_param.m_has_hero ? 1 : 0);
                break;
            case MarchType.SCOUT:
                md_net_param.m_command = "march_scout";
                // The instant branch sends 1 in key0 and a gem price converted from the travel
                // time in key2. The normal branch sends the travel time, 0, and a resource string.
                if (march_param.m_is_instant)
                {
                    md_net_param.AddParam("key0", 1);
                    md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                    md_net_param.AddParam("key2", DataUtil.TimeToGem(march_param.m_cost_time));
                }
                else
                {
                    md_net_param.AddParam("key0", march_param.m_cost_time);
                    md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                    md_net_param.AddParam("key2", 0);
                    md_net_param.AddParam("key3", GetResourceCommandDesc(march_param.m_resource_list));
                }
                break;
            case MarchType.OCCUPY:
                md_net_param.m_command = "march_occupy";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", march_param.m_knight_id);
                md_net_param.AddParam("key3", GetTroopCommandDesc(march_param.m_troop_list));
                md_net_param.AddParam("key4", march_param.m_has_hero ? 1 : 0);
                md_net_param.AddParam("key5", march_param.m_occupy_load_value);
                break;
            case MarchType.TRANSPORT:
                md_net_param.m_command = "transport";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", GetTroopCommandDesc(march_param.m_troop_list));
                md_net_param.AddParam("key3", GetResourceCommandDesc(march_param.m_resource_list));
                break;
            case MarchType.REINFORCE:
                md_net_param.m_command = "reinforce";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", march_param.m_knight_id);
                md_net_param.AddParam("key3", GetTroopCommandDesc(march_param.m_troop_list));
                break;
            case MarchType.HERO_ATTACK:
                md_net_param.m_command = "march_hero_attack";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", march_param.m_is_max_attack ? 1 : 0);
                break;
            case MarchType.HERO_OCCUPY:
                md_net_param.m_command = "march_hero_occupy";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                break;
            case MarchType.RALLY_ATTACK:
                md_net_param.m_command = "rally_attack";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", GetTroopCommandDesc(march_param.m_troop_list));
                md_net_param.AddParam("key3", march_param.m_prepare_time);
                break;
            case MarchType.RALLY_REINFORCE:
                md_net_param.m_command = "rally_reinforce";
                md_net_param.AddParam("key0", march_param.m_cost_time);
                md_net_param.AddParam("key1", CityModel.CoordToId(march_param.m_target_coord));
                md_net_param.AddParam("key2", GetTroopCommandDesc(march_param.m_troop_list));
                md_net_param.AddParam("key3", march_param.m_rally_action_id);
                md_net_param.AddParam("key4", march_param.m_side);
                break;
            default:
                break;
        }
        return md_net_param;
    }

    /// <summary>
    /// Straight-line Euclidean distance on the map grid.
    /// </summary>
    public static float GetDistance(Coord a, Coord b)
    {
        float c = (a.m_x - b.m_x) * (a.m_x - b.m_x) + (a.m_y - b.m_y) * (a.m_y - b.m_y);
        return Mathf.Sqrt(c);
    }

    // 返回左到右 右补0 的数量列表格式
    public static string GetTroopCommandDesc(List<TroopSize> ts_list)
    {
        string ret = string.Empty;
        if (ts_list.Count > 0)
        {
            ts_list.Sort(
                delegate (TroopSize x, TroopSize y)
                {
                    return x.m_id.CompareTo(y.m_id);
                }
            );
            int index = 0;
            for (int i = 0, len = ts_list.Count; i < len; i++)
            {
                while (index < ts_list[i].m_id)
                {
                    ret += ":0";
                    index++;
                }
                ret = ret + ":" + ts_list[i].m_num;
                index++;
            }
            ret = ret.Substring(1);
        }
        return ret;
    }

    // 返回左到右 右补0 的数量列表格式
    private static string GetResourceCommandDesc(List<Resource> res_list)
    {
        string ret = string.Empty;
        if (res_list.Count > 0)
        {
            res_list.Sort(
                delegate (Resource x, Resource y)
                {
                    return x.m_id.CompareTo(y.m_id);
                }
            );
            int index = 0;
            for (int i = 0, len = res_list.Count; i < len; i++)
            {
                while (index < res_list[i].m_id)
                {
                    ret += ":0";
                    index++;
                }
                ret = ret + ":" + res_list[i].m_own;
                index++;
            }
            ret = ret.Substring(1);
        }
        return ret;
    }

    /// <summary>
    /// True only when an item action for this function is active and its item is the one
    /// GetMaxBuffItemByItemFunc reports as strongest.
    /// </summary>
    public static bool HasUseMaxBuffItem(int item_func)
    {
        ActionDetail action_detail = ActionModel.GetItemActionByItemFunc(item_func);
        if (action_detail.m_action_id == ActionDetail.INVALID_ACTION_ID)
        {
            return false;
        }
        Item item = ItemModel.GetMaxBuffItemByItemFunc(item_func);
        if (((ActionParamItem)action_detail.m_param).m_id == item.m_id)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reads the "a0" array from the rally-time data, truncating each entry to int. If the data is
    /// invalid, the list is empty.
    /// </summary>
    public static List<int> GetRallyTimelist()
    {
        List<int> re_list = new List<int>();
        JSONObject data_list = GameData.GetRallyTimeJson();
        if (JSONObject.IsValid(data_list))
        {
            JSONObject list = data_list["a0"];

            for (int i = 0; i < list.list.Count; i++)
            {
                re_list.Add((int)list[i].l);                               
            }
        }
        return re_list;
    }
}
