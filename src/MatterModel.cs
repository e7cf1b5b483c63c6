using System.Collections.Generic;

/// <summary>
/// Forge matters by MATTER_TYPE: materials, souls, parts, crystals, special crystals, soul jewels.
/// Design data: op_game_data section per type (crystals: GameData.GetCrystalListJson()),
/// {"&lt;id&gt;": {"b": [kind, level, upgrade id, series id, compose num, cost time, cost gold,
/// display order], "buff": [[buff id, min, max, type]...]}}; the kind is the soul's position, the
/// part's buff or the crystal's kind. Owned counts: svr_bag "&lt;section&gt;_list" {id: count}.
/// </summary>
public class MatterModel
{
    private static string[] s_sections = { "material", "soul", "parts", "crystal", "special_crystal", "soul_jewel" };

    // Matters of a level are composed by COMPOSE_NUM into one of the next when the design data
    // gives no number.
    private const int COMPOSE_NUM = 4;

    /// <summary>
    /// An unknown matter gives id -1.
    /// </summary>
    public static Matter GetMatterById(int matter_type, int id)
    {
        JSONObject section = GetSection(matter_type);
        JSONObject json = section != null ? section[id.ToString()] : null;
        if (!JSONObject.IsValid(json))
        {
            Matter empty = new Matter();
            empty.m_matter_type = matter_type;
            empty.m_id = -1;
            empty.m_ebb_list = new List<EquipBuffBrief>();
            return empty;
        }
        return ParseMatter(matter_type, id, json);
    }

    /// <summary>
    /// The matters of this type the player owns, by display order.
    /// </summary>
    public static List<Matter> GetMatterList(int matter_type)
    {
        return GetOwnList(matter_type, -1);
    }

    /// <summary>
    /// Owned souls of a position; 0 takes every position.
    /// </summary>
    public static List<Matter> GetSoulMatterListByPos(int pos)
    {
        return GetOwnList((int)MATTER_TYPE.SOUL, pos);
    }

    /// <summary>
    /// Owned parts of a buff kind; 0 takes every kind.
    /// </summary>
    public static List<Matter> GetPartsMatterListByBuff(int buff_type)
    {
        return GetOwnList((int)MATTER_TYPE.PARTS, buff_type);
    }

    /// <summary>
    /// Items that take a crystal of this level out: DISMISS_CRYSTAL items whose first function
    /// value reaches the level.
    /// </summary>
    public static List<Item> GetRemoveCrystalItem(int level)
    {
        List<Item> list = ItemModel.GetItemsByFunction((int)ITEM_FUNCTION.DISMISS_CRYSTAL, false, true);
        JSONObject items = GameData.GetItemList();
        list.RemoveAll(x => GetItemLevel(items, x.m_id) < level);
        return list;
    }

    private static long GetItemLevel(JSONObject items, int item_id)
    {
        JSONObject json = JSONObject.IsValid(items) ? (items.type == JSONObject.Type.OBJECT ? items[item_id.ToString()] : (item_id < items.Count ? items[item_id] : null)) : null;
        JSONObject param = json != null ? json["a14"] : null;
        return param != null && param.Count > 0 && param[0].Count > 1 ? param[0][1].l : long.MaxValue;
    }

    private static List<Matter> GetOwnList(int matter_type, int kind)
    {
        List<Matter> list = new List<Matter>();
        JSONObject section = GetSection(matter_type);
        for (int i = 0; section != null && i < section.keys.Count; i++)
        {
            int id;
            if (!int.TryParse(section.keys[i], out id))
            {
                continue;
            }
            Matter matter = ParseMatter(matter_type, id, section[i]);
            if (matter.m_num > 0 && (kind <= 0 || matter.m_type == kind))
            {
                list.Add(matter);
            }
        }
        list.Sort((x, y) => x.m_display_order != y.m_display_order ? x.m_display_order.CompareTo(y.m_display_order) : x.m_level.CompareTo(y.m_level));
        return list;
    }

    private static Matter ParseMatter(int matter_type, int id, JSONObject json)
    {
        JSONObject b = json["b"];
        Matter matter = new Matter();
        matter.m_matter_type = matter_type;
        matter.m_id = id;
        matter.m_type = (int)At(b, 0);
        matter.m_level = (int)At(b, 1);
        matter.m_upgrade_id = (int)At(b, 2);
        matter.m_series_id = (int)At(b, 3);
        matter.m_cost_time = (int)At(b, 5);
        matter.m_cost_gold = (int)At(b, 6);
        matter.m_display_order = (int)At(b, 7);
        matter.m_num = GetOwn(matter_type, id);
        int compose_num = At(b, 4) > 0 ? (int)At(b, 4) : COMPOSE_NUM;
        matter.m_can_combine = matter.m_upgrade_id > 0 && matter.m_num >= compose_num;
        matter.m_icon_name = DataUtil.GetIconName(matter_type == (int)MATTER_TYPE.CRYSTAL || matter_type == (int)MATTER_TYPE.SPECIAL_CRYSTAL ? ICON_TYPE.EQUIPMENT_CRYSTAL : ICON_TYPE.EQUIPMENT_MATERIAL, id);
        matter.m_quality_icon = DataUtil.GetIconName(ICON_TYPE.QUALITY_ITEM, matter.m_level);
        JSONObject docm = matter_type == (int)MATTER_TYPE.CRYSTAL || matter_type == (int)MATTER_TYPE.SPECIAL_CRYSTAL ? DocmData.GetCrystalJson() : null;
        docm = docm != null ? docm[matter.m_type.ToString()] : null;
        if (JSONObject.IsValid(docm))
        {
            matter.m_name = docm["name"] != null ? docm["name"].str : string.Empty;
            matter.m_desc = docm["desc"] != null ? docm["desc"].str : string.Empty;
        }
        else
        {
            matter.m_name = DocmData.GetEquipmentName(id);
            matter.m_desc = string.Empty;
        }
        matter.m_ebb_list = new List<EquipBuffBrief>();
        JSONObject buff = json["buff"];
        for (int i = 0; buff != null && i < buff.Count; i++)
        {
            EquipBuffBrief ebb = new EquipBuffBrief();
            ebb.m_id = (int)At(buff[i], 0);
            ebb.m_min_num = (int)At(buff[i], 1);
            ebb.m_max_num = buff[i].Count > 2 ? (int)At(buff[i], 2) : ebb.m_min_num;
            ebb.m_type = (int)At(buff[i], 3);
            ebb.m_name = BuffInfoModel.GetBuffName(ebb.m_id);
            matter.m_ebb_list.Add(ebb);
        }
        return matter;
    }

    private static int GetOwn(int matter_type, int id)
    {
        if (matter_type < 0 || matter_type >= s_sections.Length)
        {
            return 0;
        }
        DataTable table = DataManager.GetTable("svr_bag");
        JSONObject list = table != null && table.m_data != null ? table.m_data[s_sections[matter_type] + "_list"] : null;
        JSONObject num = list != null ? list[id.ToString()] : null;
        return JSONObject.IsValid(num) ? (int)num.l : 0;
    }

    private static JSONObject GetSection(int matter_type)
    {
        if (matter_type < 0 || matter_type >= s_sections.Length)
        {
            return null;
        }
        JSONObject section;
        if (matter_type == (int)MATTER_TYPE.CRYSTAL)
        {
            section = GameData.GetCrystalListJson();
        }
        else
        {
            DataTable table = DataManager.GetTable("op_game_data");
            section = table != null && table.m_data != null ? table.m_data[s_sections[matter_type]] : null;
        }
        return JSONObject.IsValid(section) && section.type == JSONObject.Type.OBJECT ? section : null;
    }

    private static long At(JSONObject json, int index)
    {
        return json != null && json.type == JSONObject.Type.ARRAY && index < json.Count ? json[index].l : 0;
    }
}
