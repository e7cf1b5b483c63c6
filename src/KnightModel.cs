/*
 * Builds knight and post views from the server's svr_knight_list rows and the op_game_data design
 * sections. Every public read parses the tables again through GetKnightJson and GetGameData, so
 * nothing is cached and each result follows the current table data. ParseKnight turns one row into
 * a KnightDetail, deriving the level, the exp within that level and the salary. ParsePosition
 * builds a post and finds its holder by scanning the knight rows through FindKnight. Lookups that
 * miss give a detail with id -1 rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// The knights and the city posts they hold. svr_knight_list: one entry per knight
/// [knight id, post id (0 = none), total exp, status (HeroStatus), killed time]. Design data from
/// op_game_data: "knight_exp" (total exp reaching level i + 2, so entry 0 is level 2) and
/// "knight_position" {"&lt;post id&gt;": {a0 salary, a1 salary per level}}.
/// </summary>
public class KnightModel
{
    public class HeroStatus
    {
        public const int Status_Ordinary = 0;
        public const int Status_InWorldMap = 1;
        public const int Status_InCity = 2;
        public const int Status_InActivity = 3;
        public const int Status_InBerth = 4;
        public const int Status_InMarch = 5;
    }

    // KnightPosition.m_status: free or held.
    private const int POSITION_FREE = 0;
    private const int POSITION_ASSIGNED = 1;

    public static List<KnightDetail> GetKnightList()
    {
        List<KnightDetail> list = new List<KnightDetail>();
        JSONObject knights = GetKnightJson();
        // GetKnightJson gives null for a missing or non-array table, so the list then comes back
        // empty.
        for (int i = 0; knights != null && i < knights.Count; i++)
        {
            list.Add(ParseKnight(knights[i]));
        }
        return list;
    }

    /// <summary>
    /// The knight of this id; an unknown one gives a detail with id -1.
    /// </summary>
    public static KnightDetail GetKnightDetail(int knight_id)
    {
        return FindKnight(0, knight_id);
    }

    /// <summary>
    /// The knight holding the post of this id; a free post gives a detail with id -1.
    /// </summary>
    public static KnightDetail GetKnightDetailByPosition(int position_id)
    {
        return FindKnight(1, position_id);
    }

    /// <summary>
    /// Column 0 matches the knight id and column 1 the post id. The first matching row wins, so a
    /// post id of 0 matches the first knight holding no post.
    /// </summary>
    private static KnightDetail FindKnight(int column, int value)
    {
        JSONObject knights = GetKnightJson();
        for (int i = 0; knights != null && i < knights.Count; i++)
        {
            if (At(knights[i], column) == value)
            {
                return ParseKnight(knights[i]);
            }
        }
        KnightDetail detail = new KnightDetail();
        detail.m_id = -1;
        return detail;
    }

    /// <summary>
    /// Knights free to march: holding no post and not marching.
    /// </summary>
    public static List<KnightDetail> GetUnAssignKnightList()
    {
        List<KnightDetail> list = GetKnightList();
        list.RemoveAll(x => x.m_is_assigned || x.m_status == HeroStatus.Status_InMarch);
        return list;
    }

    public static int GetIndexInHeroListById(int knight_id)
    {
        // The index is a position in GetKnightList's row order; FindIndex gives -1 when no knight
        // has the id.
        return GetKnightList().FindIndex(x => x.m_id == knight_id);
    }

    public static List<KnightPosition> GetKnightPositionList()
    {
        List<KnightPosition> list = new List<KnightPosition>();
        JSONObject positions = GetGameData("knight_position");
        // Keys that do not parse as integers are skipped. positions[i] is the value of keys[i],
        // and the list is then ordered by post id rather than by key order.
        for (int i = 0; positions != null && i < positions.keys.Count; i++)
        {
            int id;
            if (int.TryParse(positions.keys[i], out id))
            {
                list.Add(ParsePosition(id, positions[i]));
            }
        }
        list.Sort((x, y) => x.m_id.CompareTo(y.m_id));
        return list;
    }

    public static KnightPosition GetKnightPosition(int position_id)
    {
        JSONObject positions = GetGameData("knight_position");
        // A post missing from the design data still gives an entry carrying the asked id.
        JSONObject json = positions != null ? positions[position_id.ToString()] : null;
        return ParsePosition(position_id, json);
    }

    public static int GetIndexInPositionListByStatus(int status)
    {
        // Each call rebuilds the sorted post list, so the index fits GetKnightPositionList. It is
        // -1 when no post has the status (POSITION_FREE or POSITION_ASSIGNED).
        return GetKnightPositionList().FindIndex(x => x.m_status == status);
    }

    /// <summary>
    /// Items giving knight exp or levels.
    /// </summary>
    public static List<Item> GetExpItemList(int knight_id)
    {
        // Items that add exp come before items that raise the level in the result.
        List<Item> list = ItemModel.GetItemsByFunction((int)ITEM_FUNCTION.ADD_KNIGHT_EXP);
        list.AddRange(ItemModel.GetItemsByFunction((int)ITEM_FUNCTION.ADD_KNIGHT_TO_LEVEL));
        return list;
    }

    public static MdNetParam RequestUnAssignKnight(int knight_id)
    {
        MdNetParam net_param = new MdNetParam(Const.s_server_url, "hero_unassign");
        net_param.AddParam("key0", knight_id);
        return net_param;
    }

    private static KnightDetail ParseKnight(JSONObject json)
    {
        KnightDetail detail = new KnightDetail();
        detail.m_id = (int)At(json, 0);
        detail.m_name = DocmData.GetKnightName(detail.m_id);
        detail.m_icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, detail.m_id);
        int position_id = (int)At(json, 1);
        detail.m_is_assigned = position_id > 0;
        detail.m_total_exp = (int)At(json, 2);
        detail.m_killed_time = At(json, 4);
        detail.m_is_reviving = detail.m_killed_time > TimerManager.GameTime();

        // The loop walks the cumulative table while the knight's total reaches the next level's
        // threshold. For example, a table of [100, 300] and 150 exp gives level 2, with 50 exp
        // into it and 200 needed to level up. At 400 exp it gives level 3 with no next level, so
        // the level-up exp is 0. A missing table leaves level 1 with all exp in it.
        JSONObject exp_table = GetGameData("knight_exp");
        int level = 1;
        long level_start = 0;
        while (exp_table != null && level - 1 < exp_table.Count && exp_table[level - 1].l <= detail.m_total_exp)
        {
            level_start = exp_table[level - 1].l;
            level++;
        }
        detail.m_level = level;
        detail.m_exp = (int)(detail.m_total_exp - level_start);
        bool has_next = exp_table != null && level - 1 < exp_table.Count;
        detail.m_level_up_exp = has_next ? (int)(exp_table[level - 1].l - level_start) : 0;
        detail.m_can_level_up = has_next;

        detail.m_status = (int)At(json, 3);
        // An ordinary status on a knight who holds a post is shown as in the city.
        if (detail.m_status == HeroStatus.Status_Ordinary && detail.m_is_assigned)
        {
            detail.m_status = HeroStatus.Status_InCity;
        }
        if (detail.m_is_assigned)
        {
            JSONObject position = GetGameData("knight_position");
            position = position != null ? position[position_id.ToString()] : null;
            // Salary grows with each level above 1: a0 of 10 and a1 of 2 at level 3 give 10 + 2 ×
            // 2 = 14.
            detail.m_salary = (int)(DataUtil.GetLong(position, "a0") + DataUtil.GetLong(position, "a1") * (detail.m_level - 1));
            detail.m_pos_icon = DataUtil.GetIconName(ICON_TYPE.KNIGHT_POS, position_id);
        }
        return detail;
    }

    private static KnightPosition ParsePosition(int position_id, JSONObject json)
    {
        KnightPosition position = new KnightPosition();
        position.m_id = position_id;
        position.m_name = DocmData.GetKnightPosName(position_id);
        position.m_desc = string.Empty;
        position.m_incumbent = string.Empty;
        position.m_salary = (int)DataUtil.GetLong(json, "a0");
        position.m_salary_per_level = (int)DataUtil.GetLong(json, "a1");
        position.m_icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT_POS, position_id);
        position.m_pos_icon = DataUtil.GetIconName(ICON_TYPE.KNIGHT_MIN_POS, position_id);
        position.m_status = POSITION_FREE;
        // The holder lookup scans and parses the knight rows again for each post, so a full post
        // list costs one scan per post.
        KnightDetail holder = GetKnightDetailByPosition(position_id);
        if (holder.m_id != -1)
        {
            position.m_is_assigned = true;
            position.m_status = POSITION_ASSIGNED;
            position.m_incumbent = holder.m_name;
        }
        return position;
    }

    private static JSONObject GetKnightJson()
    {
        DataTable table = DataManager.GetTable("svr_knight_list");
        JSONObject json = table != null ? table.m_data : null;
        // Anything but an array reads as having no knights.
        return json != null && json.type == JSONObject.Type.ARRAY ? json : null;
    }

    private static JSONObject GetGameData(string section)
    {
        DataTable table = DataManager.GetTable("op_game_data");
        JSONObject json = table != null && table.m_data != null ? table.m_data[section] : null;
        return JSONObject.IsValid(json) ? json : null;
    }

    private static long At(JSONObject json, int index)
    {
        // Null rows, non-arrays and indexes past the end read as 0, so short rows give zero fields
        // instead of failing.
        return json != null && json.type == JSONObject.Type.ARRAY && index < json.Count ? json[index].l : 0;
    }
}
