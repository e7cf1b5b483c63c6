/*
 * Builds LevelHelpInfo records for help popups from game data tables and display text tables.
 * GetHelpInfo picks a builder by help type. Each builder fills in the title and description and
 * then adds rows to m_level_list. Where the data holds per-level buff arrays, a builder calls
 * StatLevelBonusList. That method counts the distinct visible buffs and, from that count, sets the
 * display type and formats one row per level. Buildings can also get an extra list and a tiered
 * affix list. Because LevelHelpInfo is a struct, each helper takes it by ref so that changes to
 * scalar fields reach the caller.
 */
using System;
using System.Collections.Generic;

// 帮助信息-通用
public struct LevelHelpInfo
{
    public int m_display_type; // 0:没有等级与加成关系 1:没有等级单加成类型 2:有等级多加成类型 3:装备
    /// <summary>
    /// Display mode for m_ex_level_list. StatLevelBonusList sets it to 1 or 2, and the
    /// capture-dragon branch sets it to 2.
    /// </summary>
    public int m_ex_display_type;
    /// <summary>
    /// Set only by the capture-dragon branch of GetBuildingHelpInfo, which uses 2.
    /// </summary>
    public int m_affix_display_type;
    public string m_head_title; // 标题
    public string m_tile_title; // 标题
    public string m_content; // 内容
    public int m_cur_level; // 当前等级
    public int m_cur_quality; // 当前品质
    public string m_single_buff_name; // 单一buff名称
    /// <summary>
    /// Each LevelBonus is one row, with a title and one or more formatted text lines.
    /// </summary>
    public List<LevelBonus> m_level_list; // 各等级明细

    public bool m_has_ex_list; // 是否有额外加成列表
    public string m_ex_single_buff_name; // 额外单一buff名称
    public List<LevelBonus> m_ex_level_list; // 额外加成明细

    public bool m_has_affix_list; // 是否有权貂富饶加成列表
    public string m_affix_single_buff_name; // 权貂富饶单一buff名称
    public List<AffixLevelBonus> m_affix_level_list; // 权貂富饶各等级明细

    /// <summary>
    /// Creates only m_level_list. The extra and affix lists stay null unless a builder creates
    /// them.
    /// </summary>
    public void Init() 
    {
        m_level_list = new List<LevelBonus>();
    }
};

public class HelpModel
{
    #region 建筑
    public HelpModel()
    {
    }

    public static LevelHelpInfo GetHelpInfo(int src_type, long id = 0, 
                                            int lv = -1, int quality = -1)
    {
        // The id arrives as a long and is narrowed to int for every type except equipment. Quality
        // is used only by equipment.
        switch(src_type)
        {
        case EnumHelpType.TYPE_BUILDING:
            return GetBuildingHelpInfo((int)id, lv);
        case EnumHelpType.TYPE_RESEARCH:
            return GetResearchHelpInfo((int)id, lv);
        case EnumHelpType.TYPE_SKILL:
            return GetSkillHelpInfo((int)id, lv);
        case EnumHelpType.TYPE_MONSTER_SKILL:
            return GetMonsterSkillHelpInfo((int)id, lv);
        case EnumHelpType.TYPE_RESOURCE_WILD:
            return GetResourceWildHelpInfo((int)id, lv);
        case EnumHelpType.TYPE_CRYSTAL:
            return GetCrystalHelpInfo((int)id, lv);
        case EnumHelpType.TYPE_EQUIPMENT:
            return GetEquipmentHelpInfo(id, quality, lv);
        case EnumHelpType.TYPE_THEME_EVENT:
            return GetThemeEventHelpInfo();
        default:
            // For any other type, the type value itself is used as the id into the help text
            // table.
            return GetNormalHelpInfo(src_type);
        }
    }

    // 帮助从这里计算各个条目
    static void StatLevelBonusList(ref LevelHelpInfo help, JSONObject buff_level_json, bool is_ex = false)
    {
        // Takes a JSON array with one object per level. Each value in that object is a buff array:
        // index 0 is the buff id, 1 the value, and 3 the value kind. An invalid array leaves help
        // untouched. With is_ex false the rows go to m_level_list; with is_ex true they go to
        // m_ex_level_list, which must already exist.
        if(!JSONObject.IsValid(buff_level_json))
        {
            return;
        }
        // 这里需要统计是几种buff
        bool display_not_zero = false;
        // Collects each buff id once across all levels. Because the order is first-seen, the
        // columns of a multi-buff row follow the key order of the earliest levels.
        List<int> buff_kinds = new List<int>();
        for (int i = 0, imax = buff_level_json.list.Count; i < imax; ++i)
        {
            JSONObject level = buff_level_json[i];
            for (int j = 0, jmax = level.keys.Count; j < jmax; ++j)
            {
                string k = level.keys[j];
                JSONObject bs = level[k];
                int buff_id = (int)(bs[0].l);
                if (buff_kinds.Contains(buff_id) == false)
                {
                    buff_kinds.Add(buff_id);
                }
            }
        }
        // 滤掉不显示的buff
        JSONObject json = GameData.GetBuffInfoList();
        if (JSONObject.IsValid(json))
        {
            // Walks backwards so that RemoveAt does not shift entries that have not been checked
            // yet. A buff missing from the info table is kept.
            for(int i = buff_kinds.Count - 1; i >= 0; i --)
            {
                string buff_warp_key = buff_kinds[i].ToString();
                if (json.HasField(buff_warp_key))
                {
                    JSONObject buff_info = json[buff_warp_key];
                    // A value of 0 in field a6 hides the buff from help.
                    int display_type = (int)buff_info["a6"].l;
                    if (display_type == 0)
                    {
                        buff_kinds.RemoveAt(i);
                    }
                }
            }
        }
        // Two or more visible buffs: one row per level, each listing every buff's description.
        if (buff_kinds.Count > 1)
        {
            if (!is_ex)
            {
                help.m_single_buff_name = DocmData.GetLabel(52000);
                help.m_display_type = 2;
            }
            else
            {
                help.m_ex_single_buff_name = DocmData.GetLabel(15060);
                help.m_ex_display_type = 2;
            }
            for (int i = 0, imax = buff_level_json.list.Count; i < imax; ++i)
            {
                JSONObject level_json = buff_level_json[i];
                LevelBonus bonus_info = new LevelBonus();
                // Row titles are 1-based level numbers. The third entry of the array gets title
                // "3".
                bonus_info.m_title = (i + 1).ToString();
                bonus_info.m_content_list = new List<string>();
                for (int j = 0, jmax = buff_kinds.Count; j < jmax; ++j)
                {
                    string buff_warp_key = buff_kinds[j].ToString();
                    JSONObject buff_json = level_json[buff_warp_key];
                    // A level without this buff contributes no line but does not stop the row.
                    if (!JSONObject.IsValid(buff_json))
                    {
                        continue;
                    }
                    BuffReward buff = new BuffReward();
                    buff.m_id = (int)buff_json[0].l;
                    buff.m_type = (int)buff_json[3].l;
                    buff.m_val = (int)buff_json[1].l;
                    // In the extra list, zero-valued buffs are left out. In the main list every
                    // present buff is shown, even zero.
                    if (is_ex)
                    {
                        if (buff.m_val != 0)
                        {
                            bonus_info.m_content_list.Add(GetBuffRewardDesc(buff));
                        }
                    }
                    else
                    {
                        bonus_info.m_content_list.Add(GetBuffRewardDesc(buff));
                    }
                }
                // A row is added only if some buff produced text. This can shorten the list, so a
                // row's position may no longer match its level title.
                if (bonus_info.m_content_list.Count > 0)
                {
                    if (!is_ex)
                    {
                        help.m_level_list.Add(bonus_info);
                    }
                    else
                    {
                        help.m_ex_level_list.Add(bonus_info);
                    }
                }
            }
        }
        else if (buff_kinds.Count > 0)
        {
            if (!is_ex)
            {
                // Exactly one visible buff: its name becomes the column header and each row holds
                // only that buff's value.
                help.m_single_buff_name = DocmData.GetBuffRewardName(buff_kinds[0]);
                help.m_display_type = 1;
            }
            else
            {
                help.m_ex_single_buff_name = DocmData.GetBuffRewardName(buff_kinds[0]);
                help.m_ex_display_type = 1;
            }
            for (int i = 0, imax = buff_level_json.list.Count; i < imax; ++i)
            {
                JSONObject level_json = buff_level_json[i];
                LevelBonus bonus_info = new LevelBonus();
                bonus_info.m_title = (i+1).ToString();
                bonus_info.m_content_list = new List<string>();
                string buff_warp_key = buff_kinds[0].ToString();
                JSONObject buff_json = level_json[buff_warp_key];
                if (!JSONObject.IsValid(buff_json))
                {
                    // The level is skipped without adding a row, so later titles still show their
                    // own level number.
                    continue;
                }
                
                int val_type = (int)buff_json[3].l;
                int val = (int)buff_json[1].l;
                // Kind 0 is a plain count with comma grouping. Any other kind is a value in
                // hundredths: 250 becomes "2.5" inside label 2, and -150 becomes "-1.5" inside
                // label 5.
                if (val_type == 0)
                {
                    bonus_info.m_content_list.Add(Util.LongValueToCommaString(val));
                }
                else
                {
                    if (val > 0){
                        bonus_info.m_content_list.Add(DocmData.GetEscLabel(2, (val / 100.0f).ToString()));
                    }
                    else {
                        bonus_info.m_content_list.Add(DocmData.GetEscLabel(5, (val / 100.0f).ToString()));
                    }
                }
                if (!is_ex)
                {
                    help.m_level_list.Add(bonus_info);
                }
                else
                {
                    // In the extra list, levels whose single buff is 0 are dropped.
                    if (val != 0)
                    {
                        help.m_ex_level_list.Add(bonus_info);
                    }
                }
            }
        }
        else
        {
            // No visible buffs: a single row repeats the description under the header title. For
            // the extra list nothing is added and the extra display type is left unchanged.
            LevelBonus bonus_info = new LevelBonus();
            bonus_info.m_title = help.m_head_title;
            bonus_info.m_content_list = new List<string>();
            string content = help.m_content;
            bonus_info.m_content_list.Add(content);
            if (!is_ex)
            {
                help.m_level_list.Add(bonus_info);
                help.m_display_type = 0;
            }
        }
    }

    // 建筑帮助
    static LevelHelpInfo GetBuildingHelpInfo(int building_id, int level)
    {
        // Every list, including the extra and affix ones, is created here, because the is_ex call
        // and the affix builder add to them.
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_cur_level = level;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;
        help.m_ex_level_list = new List<LevelBonus>();
        help.m_affix_level_list = new List<AffixLevelBonus>();

        JSONObject buildig_list_json = GameData.GetBuildingList();
        JSONObject buildig_list_docm = DocmData.GetBuildingList();
        if (!JSONObject.IsValid(buildig_list_json) || !JSONObject.IsValid(buildig_list_docm))
        {
            return help;
        }
        // Game data is looked up by the id as a string key, and text data likewise. A missing text
        // entry leaves the title and description null.
        JSONObject buildig_data_json = buildig_list_json[building_id.ToString()];
        JSONObject buildig_data_docm = buildig_list_docm[building_id.ToString()];
        if (JSONObject.IsValid(buildig_data_docm))
        {
            help.m_head_title = buildig_data_docm["name"].str;
            help.m_content = buildig_data_docm["desc"].str;
        }
        help.m_tile_title = DocmData.GetEscLabel(52001, help.m_head_title);
   
        BuildingAttribute building_attr = BuildingModel.GetBuildingAttribute(building_id);
        // Three building kinds take fixed rows from the help text table instead of buff data.
        if(building_attr.m_function_type == StructFunctionType.ERROR_PROOF)//防错墙
        {
            SetLevelHelpInfoFromHelpTable(ref help, 17, EnumHelpDisplayType.DOWN_BASE_BENEFIT);
        }
        else if(building_attr.m_id == MapBuildingConstValue.WORK_SHOP)//工坊
        {
            SetLevelHelpInfoFromHelpTable(ref help, 48, EnumHelpDisplayType.NOT_LEVEL);
        }
        else if(building_attr.m_id == MapBuildingConstValue.ABYSS)
        {
            SetLevelHelpInfoFromHelpTable(ref help, 49, EnumHelpDisplayType.NOT_LEVEL);
        }
        else
        {
            StatLevelBonusList(ref help, buildig_data_json["b"]["b0"]);
            // If b0 produced only the description fallback row and b3 has data, that row is
            // cleared, so b3's rows stand alone. The second call appends to the list and can
            // overwrite the display type and buff name set by the first.
            if (help.m_display_type == EnumHelpDisplayType.NOT_LEVEL && JSONObject.IsValid(buildig_data_json["b"]["b3"]))
            {
                help.m_level_list.Clear();
            }
            StatLevelBonusList(ref help, buildig_data_json["b"]["b3"]);
        }

        // The capture-dragon building shows the tiered affix list, and an extra list that points
        // to it, in place of the b4 extra bonuses.
        if(building_attr.m_function_type == StructFunctionType.CAPTURE_DRAGON)//捕龙间
        {
            help.m_ex_single_buff_name = DocmData.GetLabel(15060);
            help.m_affix_single_buff_name = DocmData.GetLabel(15060);
            help.m_ex_display_type = 2;
            help.m_affix_display_type = 2;

            DataTable table = DataManager.GetTable(GameConst.GAME_CAPTURE_DRAGON_BUFF);
            JSONObject affix_attr;

            if (table != null)
            {
                affix_attr = table.m_data;
            }
            else
            {
                affix_attr = null;
            }

            // Fills both m_affix_level_list and one summary row in m_ex_level_list. Both flags are
            // raised only when at least one tier survives.
            StatAffixLevelBonusList(ref help, affix_attr);
            if(help.m_affix_level_list.Count != 0)
            {
                help.m_has_ex_list = true;
                help.m_has_affix_list = true;
            }
        }
        else if(JSONObject.IsValid(buildig_data_json["b"]["b4"]))//额外加成
        {
            // The extra list is flagged only when some level kept a non-zero value.
            StatLevelBonusList(ref help, buildig_data_json["b"]["b4"], true);
            if(help.m_ex_level_list.Count > 0)
            {
                help.m_has_ex_list = true;
            }
        }

        return help;
    }

    /// <summary>
    /// Takes an array of tiers. Each tier is an array of levels, and each level maps keys to buff
    /// arrays, where index 4 is the minimum level. The method groups consecutive tiers with
    /// identical qualifying values into ranges, and titles each range by its first and last tier.
    /// </summary>
    static void StatAffixLevelBonusList(ref LevelHelpInfo help, JSONObject affix_level_json)
    {
        if (!JSONObject.IsValid(affix_level_json))
        {
            return;
        }
        // 1-based tier numbers where a new range begins. They stay parallel to ex_level_list.
        List<int> start_levels = new List<int>();//起始等级点
        List<AffixLevelBonus> ex_level_list = new List<AffixLevelBonus>();//额外加成列表
        List<int> level_nums = new List<int>();

        for (int i = 0; i < affix_level_json.list.Count; i++)
        {
            AffixLevelBonus item = new AffixLevelBonus();
            List<LevelBonus> ex_bonus = new List<LevelBonus>();

            JSONObject ex_list_json = affix_level_json[i];
            // Stays true if no qualifying buff differs from the previous tier. A tier with no
            // qualifying buffs at all, even the first, never starts a range.
            bool is_equal_to_prev_level = true;
            for (int j = 0; j < ex_list_json.list.Count; j++)
            {
                LevelBonus bonus_info = new LevelBonus();

                bonus_info.m_title = (j + 1).ToString();
                bonus_info.m_content_list = new List<string>();

                JSONObject level_json = ex_list_json[j];
                List<BuffReward> buff_rewards = new List<BuffReward>();

                for (int k = 0; k < level_json.keys.Count; k++)
                {
                    string key = level_json.keys[k];
                    JSONObject buff_json = level_json[key];

                    BuffReward buff = new BuffReward();
                    buff.m_id = (int)buff_json[0].l;
                    buff.m_type = (int)buff_json[3].l;
                    buff.m_val = (int)buff_json[1].l;

                    int min_level = buff_json[4].n1;

                    // Only positive values whose minimum level is 1 are shown and compared.
                    if (buff.m_val > 0 && (min_level == 1))
                    {
                        if (i != 0)
                        {
                            // Compares against the same level and key in the previous tier, so
                            // tiers must share the same level layout and keys.
                            int pre_low_val = affix_level_json[i - 1][j][key][1].n1;
                            if (pre_low_val != buff.m_val)
                            {
                                is_equal_to_prev_level = false;
                            }
                        }
                        else
                        {
                            is_equal_to_prev_level = false;
                        }
                        bonus_info.m_content_list.Add(GetBuffRewardDesc(buff));
                    }
                }

                if (bonus_info.m_content_list.Count > 0)
                {
                    ex_bonus.Add(bonus_info);
                    if (!level_nums.Contains(j + 1))
                    {
                        level_nums.Add(j + 1);
                    }
                }
            }

            if (!is_equal_to_prev_level)
            {
                item.m_bonus = ex_bonus;
                ex_level_list.Add(item);
                start_levels.Add(i + 1);
            }
        }

        for (int i = 0; i < start_levels.Count; i++)
        {
            AffixLevelBonus item = ex_level_list[i];
            int level = start_levels[i];
            if (i != start_levels.Count - 1)
            {                
                // Adjacent starts give a single-tier title. Otherwise the range runs to the tier
                // before the next start. With starts [1,3], the first title is "1&2".
                if (start_levels[i + 1] - start_levels[i] == 1)
                {
                    item.m_title = DocmData.GetEscLabel(EnumHelpNums.HELP_16035, start_levels[i].ToString());
                }
                else
                {
                    item.m_title = DocmData.GetEscLabel(EnumHelpNums.HELP_16034, start_levels[i] + "&" + (start_levels[i + 1] - 1));
                }
            }
            else
            {
                // The last range ends at the total tier count. With 5 tiers and a last start of 3,
                // the title is "3&5"; a last start of 5 gives the single-tier title "5".
                if (start_levels[i] == affix_level_json.list.Count)
                {
                    item.m_title = DocmData.GetEscLabel(EnumHelpNums.HELP_16035, start_levels[i].ToString());
                }
                else
                {
                    item.m_title = DocmData.GetEscLabel(EnumHelpNums.HELP_16034, start_levels[i] + "&" + affix_level_json.list.Count);
                }
            }
            ex_level_list[i] = item;
        }

        help.m_affix_level_list = ex_level_list;

        LevelBonus ex_item = new LevelBonus();
        // level_nums lists 1-based level positions that showed something, in first-seen order. [2]
        // gives "2", [2,3] gives "2+", and an empty list leaves the title null.
        if (level_nums.Count == 1)
        {
            ex_item.m_title = level_nums[0].ToString();
        }
        else if(level_nums.Count > 1)
        {
            ex_item.m_title = level_nums[0].ToString() + '+';
        }
        ex_item.m_content_list = new List<string>() { DocmData.GetLabel(15062) };
        // The summary row is added even when no tier survived.
        help.m_ex_level_list.Add(ex_item);
    }

    // 科技帮助
    static LevelHelpInfo GetResearchHelpInfo(int id, int level)
    {
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_cur_level = level;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;

        JSONObject research_list_json = GameData.GetResearchList();
        JSONObject research_list_docm = DocmData.GetResearchList();
        if (!JSONObject.IsValid(research_list_json) || !JSONObject.IsValid(research_list_docm))
        {
            return help;
        }
        JSONObject research_data_json = research_list_json[id.ToString()];
        // Text data is indexed by the integer id, while game data uses the id as a string key.
        JSONObject research_data_docm = research_list_docm[id];
        help.m_head_title = research_data_docm["name"].str;
        help.m_content = research_data_docm["desc"].str;
        help.m_tile_title = DocmData.GetEscLabel(52001, help.m_head_title);
        // Research id 62 takes fixed rows from help table 18, and the research name is used as the
        // column header.
        if (id == 62)
        {
            SetLevelHelpInfoFromHelpTable(ref help, 18, EnumHelpDisplayType.DOWN_BASE_BENEFIT);
            help.m_single_buff_name = research_data_docm["name"].str;
        }
        else
        {
            StatLevelBonusList(ref help, research_data_json["b"]["b0"]);
        }

        return help;
    }

    // 技能帮助
    static LevelHelpInfo GetSkillHelpInfo(int id, int level)
    {
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_cur_level = level;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;

        JSONObject skill_json = GameData.GetSkillJson();
        JSONObject entry_json = DocmData.GetHeroSkillJson();
        if (!JSONObject.IsValid(skill_json) || !JSONObject.IsValid(entry_json))
        {
            return help;
        }
        JSONObject info_json = skill_json[id.ToString()];
        // As with research, text data is indexed by integer and game data by string key. A missing
        // entry in either fails at the field access.
        JSONObject table_json = entry_json[id];
        help.m_head_title = table_json["name"].str;
        help.m_content = table_json["desc"].str;
        help.m_tile_title = DocmData.GetEscLabel(52001, help.m_head_title);
        help.m_single_buff_name = DocmData.GetLabel(52000);
        // StatLevelBonusList replaces the preset buff name when it finds buffs.
        StatLevelBonusList(ref help, info_json["b"]["b0"]);

        return help;
    }

    // 怪物技能帮助
    static LevelHelpInfo GetMonsterSkillHelpInfo(int id, int level)
    {
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_cur_level = level;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;

        JSONObject ms_json = GameData.GetMonsterSkillJson();
        JSONObject ms_entry_json = DocmData.GetMonsterSkillJson();
        if (!JSONObject.IsValid(ms_json) || !JSONObject.IsValid(ms_entry_json))
        {
            return help;
        }
        JSONObject info_json = ms_json[id.ToString()];
        JSONObject table_json = ms_entry_json[id];
        help.m_head_title = table_json["name"].str;
        help.m_content = table_json["desc"].str;
        help.m_tile_title = DocmData.GetEscLabel(52001, help.m_head_title);
        help.m_single_buff_name = DocmData.GetLabel(52000);
        StatLevelBonusList(ref help, info_json["b"]["b0"]);

        return help;
    }

    // 水晶帮助
    static LevelHelpInfo GetCrystalHelpInfo(int type, int level)
    {
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_cur_level = level;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;
        // Set before the validity check, so even an early return carries the generic column
        // header.
        help.m_single_buff_name = DocmData.GetLabel(52000);

        JSONObject crystal_json = GameData.GetCrystalListJson();
        JSONObject crystal_docm_json = DocmData.GetCrystalJson();
        if (!JSONObject.IsValid(crystal_json) || !JSONObject.IsValid(crystal_docm_json))
        {
            return help;
        }
        JSONObject entry_json = crystal_docm_json[type.ToString()];
        if (JSONObject.IsValid(entry_json))
        {
            help.m_head_title = entry_json["name"].str;
            help.m_content = entry_json["desc"].str;
            help.m_tile_title = DocmData.GetEscLabel(52001, help.m_head_title);
        }
        // Counts every buff line across all matching rows. It is compared with the row count below
        // to choose the layout.
        int effect_count = 0;
        for (int i = 0, imax = crystal_json.keys.Count; i < imax; ++i)
        {
            string key = crystal_json.keys[i];
            JSONObject info_json = crystal_json[key];
            // Scans every crystal entry and keeps those whose b[0] equals the requested type. Rows
            // follow the table's key order, and each row's title is b[1].
            if (info_json["b"][0].l != type)
            {
                continue;
            }

            LevelBonus bonus_info = new LevelBonus();
            bonus_info.m_content_list = new List<string>();
            bonus_info.m_title = info_json["b"][1].l.ToString();
            JSONObject buff_json = info_json["buff"];
            for (int j = 0, jmax = buff_json.list.Count; j < jmax; ++j)
            {
                int val = (int)buff_json[j][1].l;
                int t = (int)buff_json[j][3].l;
                // Unlike StatLevelBonusList, kind 0 values are written without comma grouping.
                if (t == 0)
                {
                    bonus_info.m_content_list.Add(val.ToString());
                }
                else
                {
                    if (val > 0){
                        bonus_info.m_content_list.Add(DocmData.GetEscLabel(2, (val / 100.0f).ToString()));
                    }
                    else {
                        bonus_info.m_content_list.Add(DocmData.GetEscLabel(5, (val / 100.0f).ToString()));
                    }
                }
                ++effect_count;
            }

            help.m_level_list.Add(bonus_info);
        }
        // One buff per row gives equal counts and the single layout. Three rows with four buffs
        // gives 4 > 3 and the multi layout. No matching rows gives 0 and 0, which also picks the
        // single layout.
        if (effect_count > help.m_level_list.Count)
        {
            help.m_display_type = EnumHelpDisplayType.MULTI_ITEM_LEVEL;
        }
        else
        {
            help.m_display_type = EnumHelpDisplayType.SINGLE_ITEM_LEVEL;
        }

        return help;
    }

    // 装备帮助
    static LevelHelpInfo GetEquipmentHelpInfo(long id, int quality, int level)
    {
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_cur_level = level;
        // The display type and quality are set before any lookup, so every return path carries
        // them.
        help.m_display_type = EnumHelpDisplayType.EQUIP_PROTERTY;
        help.m_single_buff_name = DocmData.GetLabel(52000);
        help.m_cur_quality = quality;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;

        JSONObject equipment_json = GameData.GetEquipmentListJson();
        JSONObject equipment_entry_json = DocmData.GetEquipmentJson();
        if (!JSONObject.IsValid(equipment_json) || !JSONObject.IsValid(equipment_entry_json))
        {
            return help;
        }
        // An unknown id returns the header-only record with an empty level list.
        JSONObject info_json = equipment_json[id.ToString()];
        if (!JSONObject.IsValid(info_json))
        {
            return help;
        }
        int ptype = (int)info_json["b"][7].l;
        int basic_prop = (int)info_json["b"][1].l;
        int fenghao = (int)info_json["b"][4].l;
        int table_id = (int)info_json["b"][0].l;

        return help;
    }

    /// <summary>
    /// Used for help ids without a specialized builder. The record's name becomes the head title.
    /// </summary>
    static LevelHelpInfo GetNormalHelpInfo(int help_id)
    {
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_display_type = EnumHelpDisplayType.NOT_LEVEL;
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;

        JSONObject help_info_json = DocmData.GetHelpInfoJson(help_id);
        if(JSONObject.IsValid(help_info_json))
        {
            help.m_head_title = help_info_json["name"].str;
            help_info_json = help_info_json["content"];
            for(int i = 0; i < help_info_json.list.Count; ++i)
            {
                LevelBonus bonus_info = new LevelBonus();
                bonus_info.m_title = help_info_json[i]["title"].str;
                bonus_info.m_content_list = new List<string>();
                string content = help_info_json[i]["content"].str;
                bonus_info.m_content_list.Add(content);
                // A row is dropped only when both its title and its content are empty.
                if (!string.IsNullOrEmpty(bonus_info.m_title) || !string.IsNullOrEmpty(content))
                {
                    help.m_level_list.Add(bonus_info);
                }
            }
        }

        return help;
    }

    static void SetLevelHelpInfoFromHelpTable(ref LevelHelpInfo help, int help_id, int display_type)
    {
        // Replaces whatever m_level_list held, so rows added before this call are discarded.
        help.m_level_list = new List<LevelBonus>();
        help.m_display_type = display_type;

        JSONObject help_info_json = DocmData.GetHelpInfoJson(help_id);
        if (JSONObject.IsValid(help_info_json))
        {
            // The help name goes to the column header, not the head title, so the caller's head
            // title is kept.
            help.m_single_buff_name = help_info_json["name"].str;
            help_info_json = help_info_json["content"];
            for (int i = 0; i < help_info_json.list.Count; ++i)
            {
                LevelBonus bonus_info = new LevelBonus();
                bonus_info.m_title = help_info_json[i]["title"].str;
                bonus_info.m_content_list = new List<string>();
                string content = help_info_json[i]["content"].str;
                bonus_info.m_content_list.Add(content);
                if (!string.IsNullOrEmpty(bonus_info.m_title) || !string.IsNullOrEmpty(content))
                {
                    help.m_level_list.Add(bonus_info);
                }
            }
        }
    }
    // 资源点信息
    static LevelHelpInfo GetResourceWildHelpInfo(int source_id, int level)
    {
        // Always exactly one row: the tile name, plus a description that depends on the level.
        LevelHelpInfo help = new LevelHelpInfo();
        help.m_level_list = new List<LevelBonus>();
        help.m_display_type = EnumHelpDisplayType.NOT_LEVEL;
        help.m_head_title = DocmData.GetLabel(33020);
        help.m_has_ex_list = false;
        help.m_has_affix_list = false;

        LevelBonus bonus_info = new LevelBonus();
        bonus_info.m_title = DocmData.TileName(source_id);
        bonus_info.m_content_list = new List<string>();
        string content = DocmData.TileDesc(source_id, level);
        bonus_info.m_content_list.Add(content);
        help.m_level_list.Add(bonus_info);

        return help;
    }

    /// <summary>
    /// Fills the buff's help text template with the formatted value.
    /// </summary>
    static string GetBuffRewardDesc(BuffReward br)
    {
        string help_desc = string.Empty;
        string content = DocmData.GetBuffRewardHelpDesc(br.m_id);
        if (br.m_type == (int)buff_type.NUM)
        {
            // NUM values are shown as whole numbers with comma grouping.
            help_desc = DocmData.GetEscLabel(content, Util.LongValueToCommaString(br.m_val));
        }
        else
        {
            // Other kinds are treated as hundredths with two decimals, so 250 becomes "2.50" and 5
            // becomes "0.05".
            help_desc = DocmData.GetEscLabel(content, (br.m_val / 100.0f).ToString("f2"));
        }
        return help_desc;
    }

    // 主题活动
    static LevelHelpInfo GetThemeEventHelpInfo()
    {
        LevelHelpInfo info_level = new LevelHelpInfo();
        // Init creates only the main level list, which is the only list this builder adds to.
        info_level.Init();

        ThemeEventDetail detail = new ThemeEventDetail();
        // The new ThemeEventDetail is replaced right away by the model's current detail, and its
        // theme text becomes the single row.
        detail = ThemeEventModel.GetKvkEventDetail();
        info_level.m_head_title = DocmData.GetLabel(14163);
        info_level.m_display_type = EnumHelpDisplayType.NOT_LEVEL;

        LevelBonus bonus_info = new LevelBonus();
        bonus_info.m_title = string.Empty;
        bonus_info.m_content_list = new List<string>();
        bonus_info.m_content_list.Add(detail.m_basic.m_theme_info);
        info_level.m_level_list.Add(bonus_info);

        return info_level;
    }
    #endregion
}
