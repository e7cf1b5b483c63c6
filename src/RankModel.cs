/*
 * Builds leaderboard data from ranking JSON cached in UserData. GetRrankClass maps a rank type
 * below 100 to the player rank JSON and 100 or above to the alliance rank JSON. Each rank_list
 * entry becomes a Rank through ParseRank. Display names and descriptions come from the DocmData
 * rank description table, keyed by the rank type as a string. Request builds the MdNetParam for
 * the rank endpoint, and the last three getters return GameData basic factors used for list sizes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class RankModel. 排行榜相關
/// </summary>
public class RankModel
{
    public RankModel()
    {
    }

    /******************/
    /* Static Methods */
    /******************/

    /// <summary>
    /// Parsed champion rank from json
    /// </summary>
    public static List<RankBrief> GetChampionRankList(int rank_type)
    {
        // The rank_type argument only chooses between the player and alliance champion JSON.
        int rank_class = GetRrankClass(rank_type);
        List<RankBrief> rank_brief_list = new List<RankBrief>();
        JSONObject json = null;
        JSONObject title_data = DocmData.GetRankDescList();
        if (rank_class == 0)
        {
            json = UserData.GetPlayerChampionRank();
        }
        else
        {
            json = UserData.GetAllianceChampionRank();
        }

        if (JSONObject.IsValid(json) && json.HasField("rank_list"))
        {
            // A single compute_time is copied into every entry as its refresh time.
            long last_time = (long)json["compute_time"].l;
            for (int i = 0; i < (int)json["rank_list"].list.Count; ++i)
            {
                RankBrief rank_item;
                rank_item = new RankBrief();
                rank_item.m_Champion = ParseRank(json["rank_list"][i]);
                // The display name is keyed by each entry's own type, not by rank_type, so one
                // list can show several rank names.
                rank_item.m_rank_type_name = title_data[rank_item.m_Champion.m_type.ToString()]["name"].str;
                rank_item.m_last_refresh_time = last_time;
                rank_brief_list.Add(rank_item);
            }
        }

        return rank_brief_list;
    }

    /// <summary>
    /// Parsed rank detail from json
    /// </summary>
    public static RankDetail GetRankDetail(int rank_type)
    {
        int rank_class = GetRrankClass(rank_type);

        RankDetail rank_detail;
        rank_detail = new RankDetail();
        rank_detail.m_rank_list = new List<Rank>();
        JSONObject json = null;
        JSONObject title_data = DocmData.GetRankDescList();
        if (rank_class == 0)
        {
            json = UserData.GetPlayerRankJson();
        }
        else
        {
            json = UserData.GetAllianceRankJson();
        }
        
        if (JSONObject.IsValid(json) && json.HasField("rank_list"))
        {
            // total_num from the JSON is stored as m_total_page_num.
            rank_detail.m_last_refresh_time = (long)json["compute_time"].l;
            rank_detail.m_user_rank = ParseRank(json["self_rank"]);
            rank_detail.m_rank_list = ParseRankList(json["rank_list"]);
            rank_detail.m_total_page_num = (int)json["total_num"].l;
            // The description and name here are keyed by the requested rank_type.
            rank_detail.m_desc = title_data[rank_type.ToString()]["desc"].str;
            rank_detail.m_rank_type_name = title_data[rank_type.ToString()]["name"].str;
        }
        
        return rank_detail;
    }

    /// <summary>
    /// Parsed self rank from json
    /// </summary>
    public static Rank GetSelfRank(int rank_class = 0)
    {
        Rank rank_item;
        rank_item = new Rank();
        JSONObject json = null;

        // Unlike the other getters, this one takes the rank class directly: 0 means player, any
        // other value means alliance.
        if (rank_class == 0)
        {
            json = UserData.GetPlayerRankJson();
        }
        else
        {
            json = UserData.GetAllianceRankJson();
        }

        // A default Rank is returned when the JSON is invalid or has no self_rank.
        if (JSONObject.IsValid(json) && json.HasField("self_rank"))
        {
            rank_item = ParseRank(json["self_rank"]);
        }

        return rank_item;
    }

    /// <summary>
    /// Get rank type name with ID
    /// </summary>
    public static string GetRankTypeName(int rank_type)
    {
        string rank_name = string.Empty;
        JSONObject title_data = DocmData.GetRankDescList();
        if(JSONObject.IsValid(title_data) && title_data.HasField(rank_type.ToString()))
        {
            rank_name = title_data[rank_type.ToString()]["name"].str;
        }
        else if (!Const.IS_RELEASE)
        {
            rank_name = "Missing Docm(rank_type = " + rank_type + ")";
        }
        return rank_name;
    }

    /// <summary>
    /// MdNetParam param page no 1 based
    /// </summary>
    public static MdNetParam Request(int rank_type, int page_no, string search_name = "")
    {
        MdNetParam param = new MdNetParam(Const.m_rank_url, "rank", (int)REQUEST_CID_TYPE.RANK, false, false);
        param.m_cur_page = page_no;
        //rank_class
        param.AddParam("key0", rank_type);
        // key1 is sent only for a non-empty search name, so a null or "" name requests the plain
        // page.
        if (!string.IsNullOrEmpty(search_name))
        {
            param.AddParam("key1", search_name);
        }
        return param;
    }

    /// <summary>
    /// JSON to rank instance
    /// </summary>
    private static Rank ParseRank(JSONObject data)
    {
        Rank rank_item;
        rank_item = new Rank();
        if (JSONObject.IsValid(data))
        {
            rank_item.m_type = (int)data["type"].l;
            rank_item.m_rank = (int)data["rank"].l;
            rank_item.m_might = (long)data["value"].l;
            // The remaining fields are read from the extra_info sub-object. uid, uname and ulevel
            // are optional and keep their Rank defaults when absent, while aid, alname and
            // al_nick_name are read without a check.
            data = data["extra_info"];
            if (data.HasField("uid"))
            {
                rank_item.m_user_id = (int)data["uid"].l;
            }
            if (data.HasField("uname"))
            {
                rank_item.m_user_name = data["uname"].str;
            }
            if (data.HasField("ulevel"))
            {
                rank_item.m_user_level = (int)data["ulevel"].l;
            }
            rank_item.m_user_aid = (int)data["aid"].l;
            rank_item.m_user_alliance = data["alname"].str;
            rank_item.m_user_al_nick_name = data["al_nick_name"].str;
        }
        return rank_item;
    }
    
    /// <summary>
    /// JSON to rank instance List
    /// </summary>
    private static List<Rank> ParseRankList(JSONObject data)
    {
        List<Rank> rank_item_list = new List<Rank>();
        if (JSONObject.IsValid(data))
        {
            for (int i = 0; i < (int)data.list.Count; ++i)
            {
                rank_item_list.Add(ParseRank(data[i]));
            }
        }

        return rank_item_list;
    }

    /// <summary>
    /// Type 99 gives class 0 (player JSON), and types 100 and above give class 1 (alliance JSON).
    /// </summary>
    public static int GetRrankClass(int rank_type)
    {
        int rank_class = 0;
        if(rank_type >= 100)
        {
            rank_class = 1;
        }
        return rank_class;
    }

    /// <summary>
    /// 查詢玩家資訊用。
    /// </summary>
    /// <param name="rank_type">Rank type</param>
    /// <returns>玩家資訊。</returns>
    public static RankPlayerInfo GetRankPlayerInfo(int rank_type, int uid)
    {
        RankPlayerInfo rankPlayerInfo;
        rankPlayerInfo = new RankPlayerInfo();

        int rank_class = GetRrankClass(rank_type);
        JSONObject json = null;
        if (rank_class == 0)
        {
            json = UserData.GetPlayerRankJson();
        }
        else
        {
            json = UserData.GetAllianceRankJson();
        }

        if (JSONObject.IsValid(json) && json.HasField("rank_list"))
        {
            JSONObject list = json["rank_list"];
            // A linear scan over the cached page compares the uid inside each entry's extra_info.
            // If no entry matches, the default RankPlayerInfo is returned.
            for (int i = 0; i < (int)list.list.Count; ++i)
            {
                JSONObject obj = list[i]["extra_info"];
                if ((int)obj["uid"].l == uid)
                {
					rankPlayerInfo.m_uid = (int)obj["uid"].l;
					rankPlayerInfo.m_user_name = obj["uname"].str;
					rankPlayerInfo.m_level = (int)obj["ulevel"].l;
					rankPlayerInfo.m_alliance_name = obj["alname"].str;
					rankPlayerInfo.m_alliance_nick_name = obj["al_nick_name"].str;
					rankPlayerInfo.m_position = (int)obj["alposition"].l;
                    rankPlayerInfo.m_force = (int)obj["force"].l;
					rankPlayerInfo.m_aid = (int)obj["aid"].l;
                    break;
                }
            }
        }

        return rankPlayerInfo;
    }

    /// <summary>
    /// 做多秀幾個。
    /// </summary>
    /// <returns>做多秀幾個</returns>
    public static int GetRankShowMaxNum()
    {
        // Each of these three getters reads one GameData basic factor by a fixed id: 84, 86 or 85.
        return GameData.GetBasicFactor(84);
    }

    /// <summary>
    /// 一次抓幾個。
    /// </summary>
    /// <returns>一次抓幾個</returns>
    public static int GetRankRequestNum()
    {
        return GameData.GetBasicFactor(86);
    }

    /// <summary>
    /// 一次顯示出幾個。
    /// </summary>
    /// <returns>一次顯示出幾個。</returns>
    public static int GetRankDragShowNum()
    {
        return GameData.GetBasicFactor(85);
    }
}
