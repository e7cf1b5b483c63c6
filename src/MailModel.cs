/*
 * Keeps the client's mail cache in static state and turns mail actions into server requests. The
 * cache has one paged main list of briefs, one per conversation or group, and three hashtables of
 * detail lists. Player conversations (display types 0 and 10) are keyed by the other player's id,
 * grouped types (1–3 and 5–9) by display type, and type 4 by mail id. The CheckAndUpdate methods
 * read server replies from DataManager tables and build the cache through the Parse methods. User
 * actions first change the cache through OperateMail, OperateMailList and OperateMailInTotalList,
 * then send comma-joined "op:id" strings in batches of 40 through NetProtocol.AsyncRequest. Init
 * must run before any other member, because it creates the collections they all use.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using UnityEngine;


/// <summary>
/// Every member is static, so one cache exists per process and every caller shares it; nothing here
/// takes a lock.
/// </summary>
public class MailModel
{
    /// <summary>
    /// Batch size for read, delete, star and unstar requests. The batch loops flush the queued list
    /// before adding the next id, so no request carries more than 40 entries: 95 ids go out as 40,
    /// 40 and 15.
    /// </summary>
    private const int m_max_request_num_once = 40;
    /// <summary>
    /// Global unread count. UpdateStatus sets it from the server status table, and
    /// OperateMailInTotalList lowers it when mail is read locally.
    /// </summary>
    public static int m_unread_num;
    /// <summary>
    /// Set from the status table's has_mail field. It forces MainMailListFirstPageIsNeedUpdate to
    /// report true.
    /// </summary>
    public static bool m_has_new;
    /// <summary>
    /// Newest mail id last seen in the status table. UpdateStatus compares each new value against
    /// it to detect that something changed.
    /// </summary>
    public static long m_newest_id;

    /// <summary>
    /// Main list of briefs. Its m_update_time is the reference point DetailMailListIsNeedUpdate
    /// uses to decide whether a cached detail list is older than the main list.
    /// </summary>
    private static MainMailList m_main_mail_list;
    /// <summary>
    /// Player conversations keyed by the boxed long from GetOtherPlayerId. Hashtable keys compare
    /// by boxed type, so every lookup must pass a long: an int with the same value does not match.
    /// </summary>
    private static System.Collections.Hashtable m_player_mail_hash;
    /// <summary>
    /// Grouped mail keyed by the boxed int display type. Lookups must pass an int, because a long
    /// of the same value would not find the entry.
    /// </summary>
    private static System.Collections.Hashtable m_integrate_mail_hash;
    /// <summary>
    /// Each type-4 mail gets its own detail list. CheckAndUpdateMailDetailList uses the first
    /// detail's id as the key, and lookups elsewhere use a brief's or detail's m_id.
    /// </summary>
    private static System.Collections.Hashtable m_system_encourage_mail_hash;  // key:mail_id other parameter is same with player_mail_hash
    private static int m_support_id = -1000010;

    /// <summary>
    /// Must be called before any other member. Calling it again replaces every collection, so any
    /// reference a caller kept from GetMainMailList stops tracking the cache.
    /// </summary>
    public static void Init()
    {
        m_unread_num = 0;
        m_has_new = false;
        m_newest_id = 0;
        // The main list is created and initialised here, before the hashtables, and the lookups
        // and batch methods rely on it existing.
        m_main_mail_list = new MainMailList();
        m_main_mail_list.Init();
        m_player_mail_hash = new Hashtable();
        m_integrate_mail_hash = new Hashtable();
        m_system_encourage_mail_hash = new Hashtable();
    }

    /// <summary>
    /// Empties the same state Init creates without reallocating it. It assumes Init has already
    /// run, since it calls Clear on each field.
    /// </summary>
    public static void Clear()
    {
        m_unread_num = 0;
        m_has_new = false;
        m_newest_id = 0;
        m_main_mail_list.Clear();
        m_player_mail_hash.Clear();
        m_integrate_mail_hash.Clear();
        m_system_encourage_mail_hash.Clear();
    }

    #region get data
    /// <summary>
    /// Returns the live cached object rather than a copy, so changes a caller makes to it change
    /// the cache.
    /// </summary>
    public static MainMailList GetMainMailList()
    {
        return m_main_mail_list;
    }

    /// <summary>
    /// Finds the first brief of the given display type, in main-list order. It returns
    /// MailDetail.INVALID_MAIL_ID when the list is empty or has no brief of that type.
    /// </summary>
    public static long GetIntegrateMailFirstMailId(int type)
    {
        long id = MailDetail.INVALID_MAIL_ID;
        if ( m_main_mail_list.m_mail_brief_list.Count > 0 )
        {
            //find first mail_id in special type
            List<MailBrief> list = m_main_mail_list.m_mail_brief_list.Where(x => x.m_display_type == type).ToList();
            if ( list.Count > 0 )
            {
                id = list[0].m_id;
            }
        }
        return id;
    }

    /// <summary>
    /// Deletes whole groups from the main list (op_type 1, operate_type 1). It returns false if any
    /// id could not be deleted locally. Only ids that succeeded locally are sent to the server.
    /// </summary>
    public static bool MainMailListDelete( List<long> id_list )
    {
        bool ret = true;
        // Marks the groups read first, without sending a request, so the unread counters drop. The
        // delete branch of OperateMailInTotalList removes the brief without touching unread
        // counts, so deleting an unread group without this step would leave those counts too high.
        MainMailListRead( id_list, false );
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            // The flush comes before the add, so a batch is full at 40 and the 41st id starts a
            // new one.
            if ( mp_list.Count >= m_max_request_num_once )
            {
                //request once
                MdNetParam mnp = RequestDeleteMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            // GetMailTypeInMailTotalList returns -1 for an id that is not in the main list. That
            // value matches no case in OperateMail, so such an id makes the method return false
            // and is not sent.
            if ( OperateMail( mail_id, 1, GetMailTypeInMailTotalList( id ), 1 ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 1;
                mp_list.Add( mp );
            }
            else
            {
                ret = false;
            }
        }
        // Sends the leftover partial batch. An empty id_list sends nothing and returns true.
        if ( mp_list.Count > 0 )
        {
            MdNetParam mnp = RequestDeleteMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
        return ret;
    }

    /// <summary>
    /// Marks whole groups read. An id is queued only when its brief still has unread mail, and it
    /// is queued even if the detail cache had nothing left to change. With send_request false only
    /// the cache changes, and the queued list is dropped.
    /// </summary>
    public static void MainMailListRead( List<long> id_list, bool send_request = true )
    {
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            // Batching is skipped when no request will be sent, so the local loop runs without
            // flushing.
            if ( mp_list.Count >= m_max_request_num_once && send_request )
            {
                MdNetParam mnp = RequestMarkAsReadMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            if ( HasUnreadInMainList( mail_id ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 1;
                mp_list.Add( mp );

                // OperateMail returns false when a cached detail list was already all read but the
                // brief still counts unread mail. In that case the main-list counters are lowered
                // directly, so the brief and the global count still reach zero.
                if ( !OperateMail( mail_id, 1, GetMailTypeInMailTotalList( id ), operateType.OT_READ ) )
                {
                    // Passed by ref only because OperateMailInTotalList needs a flag; its result
                    // is ignored here.
                    bool need_remove = true;
                    OperateMailInTotalList( mail_id, 1, operateType.OT_READ, ref need_remove );
                }
            }
        }
        if ( mp_list.Count > 0 && send_request )
        {
            MdNetParam mnp = RequestMarkAsReadMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
    }

    /// <summary>
    /// Stars whole groups (op_type 1). Groups that were already starred, or whose ids are not in
    /// the main list, fail locally and are not sent.
    /// </summary>
    public static void MainMailListStar( List<long> id_list )
    {
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            if ( mp_list.Count >= m_max_request_num_once )
            {
                //request once
                MdNetParam mnp = RequestStarMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            // Every mail in a cached detail list for the group is starred. The main-list brief's
            // star flag decides whether this counts as a change.
            if ( OperateMail( mail_id, 1, GetMailTypeInMailTotalList( id ), operateType.OT_STAR ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 1;
                mp_list.Add( mp );
            }
        }
        if ( mp_list.Count > 0 )
        {
            MdNetParam mnp = RequestStarMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
    }

    /// <summary>
    /// Mirror of MainMailListStar: the same batching and filtering, using unstar requests.
    /// </summary>
    public static void MainMailListUnStar( List<long> id_list )
    {
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            if ( mp_list.Count >= m_max_request_num_once )
            {
                //request once
                MdNetParam mnp = RequestUnstarMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            // Fails for groups that are not starred in the main list, so only real changes reach
            // the server.
            if ( OperateMail( mail_id, 1, GetMailTypeInMailTotalList( id ), operateType.OT_UNSTAR ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 1;
                mp_list.Add( mp );
            }
        }
        if ( mp_list.Count > 0 )
        {
            MdNetParam mnp = RequestUnstarMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
    }

    //just first page need to be checked because every new mail will come to first page 
    public static bool MainMailListFirstPageIsNeedUpdate()
    {
        // The main list needs fetching when it has never been stamped (m_update_time is zero) or
        // when the last status poll reported new mail.
        bool ret = false;
        if ( m_main_mail_list.m_update_time == 0 || m_has_new )
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Reports whether more pages remain. With a page size of 20, page 2 and 45 mails gives 40 &lt;
    /// 45, so page 3 should be requested. At page 3, 60 is not below 45, so the method returns
    /// false.
    /// </summary>
    public static bool MainMailListNewPageIsNeedUpdate()
    {
        bool ret = false;
        if ( m_main_mail_list.m_cur_page * Const.MAIL_NUM_PER_PAGE < m_main_mail_list.m_mail_sum )
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Finds the cached detail list behind a brief, picking the hashtable by display type. When
    /// nothing is cached, or the type matches no case, it returns a freshly initialised empty list,
    /// so callers never get null.
    /// </summary>
    public static DetailMailList GetDetailMailList( MailBrief brief )
    {
        DetailMailList detail_ml;
        detail_ml = new DetailMailList();
        detail_ml.Init();
        switch ( brief.m_display_type )
        {
            case 0:
            case 10:
                // Conversations are stored under the other player's id, so the brief's sender and
                // receiver pair is reduced the same way CheckAndUpdateMailDetailList reduced it
                // when storing.
                long other_player_id = GetOtherPlayerId( brief.m_player_id );
                if ( m_player_mail_hash.ContainsKey( other_player_id ) )
                {
                    detail_ml = (DetailMailList)m_player_mail_hash[other_player_id];
                }
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                // The display type is an int here, which matches how CheckAndUpdateMailDetailList
                // keyed this table.
                if ( m_integrate_mail_hash.ContainsKey( brief.m_display_type ) )
                {
                    detail_ml = (DetailMailList)m_integrate_mail_hash[brief.m_display_type];
                }
                break;
            case 4:
                // A type-4 list is found only if the brief's id equals the id of the first detail
                // that was stored.
                if ( m_system_encourage_mail_hash.ContainsKey( brief.m_id ) )
                {
                    detail_ml = (DetailMailList)m_system_encourage_mail_hash[brief.m_id];
                }
                break;
        }
        return detail_ml;
    }

    /// <summary>
    /// Ranks a mail for ordering. An uncollected reward adds 10000 and unread status adds 1000, so
    /// an unread mail with an uncollected reward scores 11000 and beats any mail with neither.
    /// </summary>
    private static int MailPriority( MailDetail md )
    {
        int priority = 0;
        if ( md.m_has_reward && !md.m_has_collect_reward )
        {
            priority += 10000;
        }
        if ( !md.m_has_read )
        {
            priority += 1000;
        }
        return priority;
    }

    /// <summary>
    /// Deletes single mails (op_type 0) inside one detail list. Each id goes through
    /// OperateMailList's rules: starred mail, or mail with an uncollected reward, is refused. The
    /// result is false if any id was refused.
    /// </summary>
    public static bool DetailMailListDelete( int type, List<long> id_list )
    {
        bool ret = true;
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            long mail_id = id;
            // The final 1 selects delete (see the operate_type legend above
            // OperateMailInTotalList). The type argument routes the lookup to the right hashtable.
            if ( OperateMail( mail_id, 0, type, 1 ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 0;
                mp_list.Add( mp );
            }
            else
            {
                ret = false;
            }
        }
        return ret;
    }

    /// <summary>
    /// Marks single mails read inside one detail list (operate_type 0). Only mails that were unread
    /// locally are queued, each as "0:id".
    /// </summary>
    public static void DetailMailListRead( int type, List<long> id_list, bool send_request = true )
    {
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            if ( mp_list.Count >= m_max_request_num_once && send_request )
            {
                MdNetParam mnp = RequestMarkAsReadMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            // Success lowers the detail list's unread count and, through OperateMailInTotalList,
            // the brief's count and the global count by one.
            if ( OperateMail( mail_id, 0, type, 0 ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 0;
                mp_list.Add( mp );
            }
        }
        if ( mp_list.Count > 0 && send_request )
        {
            MdNetParam mnp = RequestMarkAsReadMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
    }

    /// <summary>
    /// Stars individual mails in a detail list. A mail already starred is not queued, and the
    /// request entries carry op_type 0.
    /// </summary>
    public static void DetailMailListStar( int type, List<long> id_list )
    {
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            if ( mp_list.Count >= m_max_request_num_once )
            {
                //request once
                MdNetParam mnp = RequestStarMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            if ( OperateMail( mail_id, 0, type, operateType.OT_STAR ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 0;
                mp_list.Add( mp );
            }
        }
        if ( mp_list.Count > 0 )
        {
            MdNetParam mnp = RequestStarMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
    }

    /// <summary>
    /// Mirror of DetailMailListStar for unstarring. Only mails currently starred are changed and
    /// sent.
    /// </summary>
    public static void DetailMailListUnStar( int type, List<long> id_list )
    {
        List<MailParam> mp_list = new List<MailParam>();
        MailParam mp;
        mp = new MailParam();
        foreach ( var id in id_list )
        {
            if ( mp_list.Count >= m_max_request_num_once )
            {
                //request once
                MdNetParam mnp = RequestUnstarMailList( mp_list );
                NetProtocol.AsyncRequest( mnp );
                mp_list.Clear();
            }

            long mail_id = id;
            if ( OperateMail( mail_id, 0, type, operateType.OT_UNSTAR ) )
            {
                mp.m_mail_id = mail_id;
                mp.m_op_type = 0;
                mp_list.Add( mp );
            }
        }
        if ( mp_list.Count > 0 )
        {
            MdNetParam mnp = RequestUnstarMailList( mp_list );
            NetProtocol.AsyncRequest( mnp );
        }
    }

    /// <summary>
    /// Decides from a brief whether its detail list must be fetched. It must when nothing is cached
    /// (time 0) or when the cache is older than the main list's last refresh: detail stamped 100
    /// and main stamped 150 gives true.
    /// </summary>
    public static bool DetailMailListIsNeedUpdate( MailBrief brief )
    {
        bool ret = false;
        int type = brief.m_display_type;
        long updatetime = 0;
        switch ( type )
        {
            case 0:
            case 10:
                long other_player_id = GetOtherPlayerId( brief.m_player_id );
                if ( m_player_mail_hash.ContainsKey( other_player_id ) )
                {
                    updatetime = ( (DetailMailList)m_player_mail_hash[other_player_id] ).m_update_time;
                }
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                if ( m_integrate_mail_hash.ContainsKey( type ) )
                {
                    updatetime = ( (DetailMailList)m_integrate_mail_hash[type] ).m_update_time;
                }
                break;
            case 4:
                if ( m_system_encourage_mail_hash.ContainsKey( brief.m_id ) )
                {
                    updatetime = ( (DetailMailList)m_system_encourage_mail_hash[brief.m_id] ).m_update_time;
                }
                break;
        }
        // A cached list stamped at the same time as the main list, or later, counts as fresh.
        if ( updatetime == 0 || updatetime < m_main_mail_list.m_update_time )
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Decides from a detail whether more pages of its list remain. The list must already be
    /// cached: the Hashtable indexer returns null for a missing key, and reading the fields of that
    /// result then fails. Display types outside the cases leave both counts 0 and return false.
    /// </summary>
    public static bool DetailMailListIsNeedUpdate( MailDetail detail )
    {
        bool ret = false;
        int type = detail.m_display_type;
        int cur_page = 0;
        int mail_sum = 0;
        switch ( type )
        {
            case 0:
            case 10:
                long other_player_id = GetOtherPlayerId( detail.m_player_id );
                cur_page = ( (DetailMailList)m_player_mail_hash[other_player_id] ).m_cur_page;
                mail_sum = ( (DetailMailList)m_player_mail_hash[other_player_id] ).m_mail_sum;
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                cur_page = ( (DetailMailList)m_integrate_mail_hash[type] ).m_cur_page;
                mail_sum = ( (DetailMailList)m_integrate_mail_hash[type] ).m_mail_sum;
                break;
            case 4:
                cur_page = ( (DetailMailList)m_system_encourage_mail_hash[detail.m_id] ).m_cur_page;
                mail_sum = ( (DetailMailList)m_system_encourage_mail_hash[detail.m_id] ).m_mail_sum;
                break;
        }
        // Same page test as MainMailListNewPageIsNeedUpdate, applied to the detail list's own page
        // and sum.
        if ( cur_page * Const.MAIL_NUM_PER_PAGE < mail_sum )
        {
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Reads the svr_stat table and refreshes the newest id, the new-mail flag and the unread
    /// count. It returns true only when the newest id changed, a previous id was already known, and
    /// mail_music is positive.
    /// </summary>
    public static bool UpdateStatus()
    {
        bool ret = false;
        DataTable table = null;
        table = DataManager.GetTable( "svr_stat" );
        JSONObject data = table != null ? table.m_data : null;
        if ( table != null && JSONObject.IsValid( data ) )
        {
            if ( m_newest_id != data["mail_newest_id"].l )
            {
                // The m_newest_id != 0 test means the first status after Init or Clear never
                // returns true, even if the id changed.
                if ( m_newest_id != 0 && data["mail_music"].l > 0 )
                {
                    ret = true;
                }
            }
            // has_mail alone decides the flag: any positive value sets it and anything else clears
            // it.
            if ( data["has_mail"].l > 0 )
            {
                m_has_new = true;
            }
            else
            {
                m_has_new = false;
            }
            // Stored after the comparison above, so the next call compares against this poll's
            // value.
            m_newest_id = data["mail_newest_id"].l;
            m_unread_num = (int)data["unread_mail"].l;
        }
        return ret;
    }

    public static int GetUnreadMailNum()
    {
        return m_unread_num;
    }

    public static bool HasNewMail()
    {
        return m_has_new;
    }

    // get type by mail id in mail total_list
    public static int GetMailTypeInMailTotalList( long mail_id )
    {
        int ret = -1;
        foreach ( MailBrief mb in m_main_mail_list.m_mail_brief_list )
        {
            if ( mb.m_id == mail_id )
            {
                ret = mb.m_display_type;
                break;
            }
        }
        return ret;
    }
    #endregion

    #region update data
    /// <summary>
    /// Applies one page of the main list from the svr_mail_total_list table. Page 1 clears and
    /// replaces the briefs; any other page appends to them. The counters and timestamp are
    /// overwritten on every page.
    /// </summary>
    public static void CheckAndUpdateMailTotalList()  // check and update main_mail_list
    {
        JSONObject data = null;
        DataTable table = null;
        table = DataManager.GetTable( "svr_mail_total_list" );
        if ( table != null && JSONObject.IsValid( table.m_data ) )
        {
            data = table.m_data;
            int cur_page = (int)data["cur_page"].l;
            // The clear happens before the counters are written, so they end up holding this
            // reply's values and not zeros.
            if ( cur_page == 1 )
            {
                //need clear data
                m_main_mail_list.Clear();
            }
            // main mail info
            m_main_mail_list.m_mail_sum = (int)data["total_num"].l;
            m_main_mail_list.m_unread_num = (int)data["unread_num"].l;
            m_main_mail_list.m_cur_page = (int)data["cur_page"].l;
            m_main_mail_list.m_title_name = string.Empty;
            // This stamp is the reference DetailMailListIsNeedUpdate uses to judge cached detail
            // lists stale.
            m_main_mail_list.m_update_time = TimerManager.GameTime();
            //parse mail brief info
            List<MailBrief> md_list = new List<MailBrief>();
            var entries = data["entries"];
            for ( int i = 0; i < entries.list.Count; i++ )
            {
                // Each entry holds its group's head mail plus group-wide counts. The brief takes
                // its id and text from the head mail and its counts from the entry.
                MailBrief brief = ParseMailBrief( entries[i]["head_mail"] );
                brief.m_unread_num = (int)entries[i]["unread_num"].l;
                brief.m_total_num = (int)entries[i]["total_num"].l;
                md_list.Add( brief );
            }
            if ( cur_page == 1 )
            {
                // The freshly built list replaces the old one outright on page 1, so no earlier
                // page survives.
                m_main_mail_list.m_mail_brief_list = md_list;
            }
            else
            {
                m_main_mail_list.m_mail_brief_list.AddRange( md_list );
            }
        }
    }

    /// <summary>
    /// Applies one page of a detail list from the svr_mail_detail_list table. The first entry
    /// decides which hashtable and key the list is stored under. An empty page logs an error and
    /// returns before any cache change.
    /// </summary>
    public static void CheckAndUpdateMailDetailList() // check and update mail_detail_list
    {
        JSONObject data = null;
        DataTable table = null;
        table = DataManager.GetTable( "svr_mail_detail_list" );
        if ( table != null && JSONObject.IsValid( table.m_data ) )
        {
            data = table.m_data;
            DetailMailList dml = new DetailMailList();
            //detail mail info
            dml.m_mail_sum = (int)data["total_num"].l;
            dml.m_unread_num = (int)data["unread_num"].l;
            dml.m_cur_page = (int)data["cur_page"].l;
            // Stamped with game time. DetailMailListIsNeedUpdate compares this against the main
            // list's stamp.
            dml.m_update_time = TimerManager.GameTime();
            // parse mail pure data
            List<MailDetail> md_list = new List<MailDetail>();
            var entries = data["entries"];
            for ( int i = 0; i < entries.list.Count; i++ )
            {
                MailDetail detail = ParseMailDetail( entries[i] );
                md_list.Add( detail );
            }
            if ( md_list.Count == 0 )
            {
                Debug.LogError( "no detail mail info" );
                return;
            }
            dml.m_mail_detail_list = md_list;

            // All three candidate keys come from entry 0, on the assumption that every entry on
            // the page belongs to the same conversation or group.
            long id = GetOtherPlayerId( md_list[0].m_player_id );
            long sys_id = md_list[0].m_id;
            int d_type = md_list[0].m_display_type;
            dml.m_title_name = GetSecondListTitleName( md_list[0] );

            switch ( d_type )
            {
                case 0:
                case 10:
                    if ( m_player_mail_hash.ContainsKey( id ) )
                    {
                        // For pages after the first, the new entries are appended to the stored
                        // list and the new object adopts that combined list, so earlier pages are
                        // kept. Page 1 drops them. Counts and page number always come from this
                        // reply.
                        if ( dml.m_cur_page != 1 )
                        {
                            //not first page, so update stored data
                            ( (DetailMailList)m_player_mail_hash[id] ).m_mail_detail_list.AddRange( dml.m_mail_detail_list );
                            dml.m_mail_detail_list = ( (DetailMailList)m_player_mail_hash[id] ).m_mail_detail_list;
                        }
                        // Hashtable.Add throws on an existing key, so the old entry is removed
                        // before the new one is added.
                        m_player_mail_hash.Remove( id );
                    }
                    m_player_mail_hash.Add( id, dml );
                    break;
                case 1:
                case 2:
                case 3:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    if ( m_integrate_mail_hash.ContainsKey( d_type ) )
                    {
                        if ( dml.m_cur_page != 1 )
                        {
                            //not first page, so update stored data
                            ( (DetailMailList)m_integrate_mail_hash[d_type] ).m_mail_detail_list.AddRange( dml.m_mail_detail_list );
                            dml.m_mail_detail_list = ( (DetailMailList)m_integrate_mail_hash[d_type] ).m_mail_detail_list;
                        }
                        m_integrate_mail_hash.Remove( d_type );
                    }
                    // Keyed by the int display type, matching the lookups in GetDetailMailList and
                    // OperateMail.
                    m_integrate_mail_hash.Add( d_type, dml );
                    break;
                case 4:
                    if ( m_system_encourage_mail_hash.ContainsKey( sys_id ) )
                    {
                        if ( dml.m_cur_page != 1 )
                        {
                            //not first page, so update stored data
                            ( (DetailMailList)m_system_encourage_mail_hash[sys_id] ).m_mail_detail_list.AddRange( dml.m_mail_detail_list );
                            dml.m_mail_detail_list = ( (DetailMailList)m_system_encourage_mail_hash[sys_id] ).m_mail_detail_list;
                        }
                        m_system_encourage_mail_hash.Remove( sys_id );
                    }
                    // Keyed by the first mail's id, so a type-4 list is found again only through
                    // that id.
                    m_system_encourage_mail_hash.Add( sys_id, dml );
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the heading shown above a detail list, chosen by display type. Types not listed get
    /// an empty string.
    /// </summary>
    public static string GetSecondListTitleName( MailDetail md )
    {
        string title = string.Empty;
        switch ( md.m_display_type )
        {
            case 0:
            case 10:
                // For types 0 and 10 the heading names the other side: the receiver when the
                // current user sent the mail, otherwise the sender. When that side has an alliance
                // nickname, the two parts are joined with "&" and passed to label 76.
                if ( md.m_player_id.m_sender_id == UserData.GetUserId() )
                {
                    if ( md.m_receiver_al_nickname == string.Empty )
                    {
                        title = md.m_to;
                    }
                    else
                    {
                        title = DocmData.GetEscLabel( 76, md.m_receiver_al_nickname + "&" + md.m_to );
                    }
                }
                else
                {
                    if ( md.m_sender_al_nickname == string.Empty )
                    {
                        title = md.m_from;
                    }
                    else
                    {
                        title = DocmData.GetEscLabel( 76, md.m_sender_al_nickname + "&" + md.m_from );
                    }
                }
                break;
            case 1:
                title = DocmData.GetEscLabel( 76, md.m_sender_al_nickname + "&" + UserData.GetAllianceName() );
                break;
            case 3:
            case 4:
                // The mail description entry for the doc id gives a "character" string, parsed as
                // an id into the guider table for the name. A parse failure leaves the id 0. An
                // unknown doc id becomes the title itself.
                int avatar_id = 0;
                if ( DocmData.GetMailDescJson().HasField( md.m_doc_id.ToString() ) )
                {
                    Int32.TryParse( DocmData.GetMailDescJson()[md.m_doc_id.ToString()]["character"].str, out avatar_id );
                    title = DocmData.GetMailGuiderJson()[avatar_id.ToString()]["name"].str;
                }
                else
                {
                    title = md.m_doc_id.ToString();
                }
                break;
            case 5:
                title = DocmData.GetLabel( 46049 );
                break;
            case 2:
            case 6:
                title = DocmData.GetLabel( 38168 );
                break;
            case 7:
                title = md.m_from;
                break;
            case 9:
                title = DocmData.GetLabel( 46066 );
                break;
            case 8:
                title = DocmData.GetLabel( 46077 );
                break;
            default:
                title = string.Empty;
                break;
        }
        return title;
    }

    /// <summary>
    /// Returns the id of the conversation partner. With sender 7 as the current user and receiver 9
    /// the result is 9; when someone else sent it, the sender's id is returned.
    /// </summary>
    public static long GetOtherPlayerId( PlayerId p_id )
    {
        long id = 0;
        // For type 10 the parsers zero one side first, so in the not-self-sent case the sender is
        // 0 and the result is 0 unless the user's own id is 0.
        if ( p_id.m_sender_id == UserData.GetUserId() )
        {
            id = p_id.m_receiver_id;
        }
        else
        {
            id = p_id.m_sender_id;
        }
        return id;
    }
    #endregion

    #region parse server data
    /// <summary>
    /// Builds a brief from one server mail object. Fields are read by position in its "base" array,
    /// and the title, content and icon are chosen per display type. Fields a case does not set keep
    /// their defaults.
    /// </summary>
    private static MailBrief ParseMailBrief( JSONObject data )
    {
        MailBrief mb = new MailBrief();
        PlayerId p_id = new PlayerId();
        p_id.Init();
        // Positions read here: 0 id, 1 time, 2 send type, 3 and 5 sender and receiver ids, 4
        // sender name, 7 doc id, 8 display type, 10 and 14 alliance nicknames, 11 and 12 avatars,
        // 13 receiver name.
        mb.m_id = data["base"][0].l;
        mb.m_time = data["base"][1].l;
        mb.m_send_type = (int)data["base"][2].l;
        p_id.m_sender_id = data["base"][3].l;
        string sender_name = data["base"][4].str;
        p_id.m_receiver_id = data["base"][5].l;
        mb.m_display_type = (int)data["base"][8].l;
        // Unlike ParseMailDetail, a brief counts a reward only while it is uncollected: a
        // non-empty reward list with collect 0.
        mb.m_has_reward = ( data["reward"].list.Count > 0 ) && data["collect"].l == 0;
        mb.m_has_read = data["read"].l == 1;
        mb.m_player_id = p_id;
        mb.m_star = data["star"].l == 1;
        string sender_al_nickname = data["base"][10].str;
        string receive_al_nick = data["base"][14].str;
        int sender_avatar_id = (int)data["base"][11].l;
        int receiver_avatar_id = (int)data["base"][12].l;
        string receiver_name = data["base"][13].str;
        // An empty receiver name falls back to the current user's name, so titles for mail the
        // user received still show a name.
        if ( string.IsNullOrEmpty( receiver_name ) )
        {
            receiver_name = UserData.GetUserName();
        }
        if ( mb.m_has_reward )
        {//have reward
            // The reward icon comes from the first reward entry only, read as a pair of item type
            // and count.
            int item_type = (int)data["reward"][0][0].l;
            int item_count = (int)data["reward"][0][1].l;
            mb.m_reward_icon_name = DataUtil.GetIconName( item_type, item_count );
        }
        else
        {
            mb.m_reward_icon_name = string.Empty;
        }

        int document_id = (int)data["base"][7].l;
        switch ( mb.m_display_type )
        {
            // The title and icon show the other side, using the same sender test as
            // GetOtherPlayerId. Doc id 62 takes its content from the local description table
            // rather than the server text.
            case 0:  // player mail    
                if ( mb.m_player_id.m_sender_id == UserData.GetUserId() )
                {
                    if ( string.IsNullOrEmpty( receive_al_nick ) )
                    {
                        mb.m_mail_title = receiver_name;
                    }
                    else
                    {
                        mb.m_mail_title = DocmData.GetEscLabel( 76, receive_al_nick + "&" + receiver_name );
                    }
                }
                else
                {
                    if ( string.IsNullOrEmpty( sender_al_nickname ) )
                    {
                        mb.m_mail_title = sender_name;
                    }
                    else
                    {
                        mb.m_mail_title = DocmData.GetEscLabel( 76, sender_al_nickname + "&" + sender_name );
                    }
                }
                if ( mb.m_player_id.m_sender_id == UserData.GetUserId() )
                {
                    mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, receiver_avatar_id); 
                }
                else
                {
                    mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, sender_avatar_id );
                }
                if ( document_id == 62 && DocmData.GetMailDescJson().HasField( document_id.ToString() ) )
                {
                    mb.m_mail_content = DocmData.GetMailDescJson()[document_id.ToString()]["content"].str;
                }
                else
                {
                    mb.m_mail_content = data["text"]["content"].str;
                    mb.m_translate_content = string.Empty;
                    // If a "translate" block exists, the raw language is kept. The translated
                    // title and content are filled only when the block has a key equal to the
                    // user's language id, and are otherwise emptied. With no block at all, the
                    // translated title is left untouched.
                    if ( data["text"].HasField( "translate" ) )
                    {
                        mb.m_raw_language = (int)data["text"]["translate"]["raw_lang"].l;
                        int languageID = UserData.GetLanguageId();
                        if (data["text"]["translate"].HasField(languageID.ToString()))
                        {
                            mb.m_translate_title = data["text"]["translate"][languageID.ToString()]["title"].str;
                            mb.m_translate_content = data["text"]["translate"][languageID.ToString()]["content"].str;
                        }
                        else
                        {
                            mb.m_translate_title = string.Empty;
                            mb.m_translate_content = string.Empty;
                        }
                    }
                }
                break;

            case 1:  //alliance mail

                if ( mb.m_send_type == 1 )   //my alliance members mail
                {
                    mb.m_mail_content = data["text"]["content"].str;
                }
                else                                        //from other alliances
                {
                    mb.m_mail_content = data["text"]["content"].str;
                }
                mb.m_mail_content = data["text"]["content"].str;
                mb.m_translate_content = string.Empty;
                if ( data["text"].HasField( "translate" ) )
                {
                    mb.m_raw_language = (int)data["text"]["translate"]["raw_lang"].l;
                    int languageID = UserData.GetLanguageId();
                    if (data["text"]["translate"].HasField(languageID.ToString()))
                    {
                        mb.m_translate_title = data["text"]["translate"][languageID.ToString()]["title"].str;
                        mb.m_translate_content = data["text"]["translate"][languageID.ToString()]["content"].str;
                    }
                    else
                    {
                        mb.m_translate_title = string.Empty;
                        mb.m_translate_content = string.Empty;
                    }
                }
                // The title pairs the sender's alliance nickname with the user's own alliance
                // name, and the icon is the user's own alliance flag, whatever the send type.
                mb.m_mail_title = DocmData.GetEscLabel(76, data["base"][10].str + "&" + UserData.GetAllianceName());
                mb.m_icon_name = AllianceModel.GetSelfAlliance().m_flag_small_icon_name;
                break;
            case 2:
                mb.m_mail_title = DocmData.GetLabel( 38168 );
                mb.m_mail_content = data["text"]["title"].str;
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 0 );
                break;
            case 5:
                mb.m_mail_title = DocmData.GetLabel( 46049 );
                mb.m_mail_content = data["text"]["title"].str;
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 4 );
                break;
            case 3:
            case 4:
                // Content comes from the description table's title template. GetTitleStr fills in
                // a troop or wall name for doc ids 42–44. When the doc id is unknown the content
                // is the doc id and the title is left unset, while the icon uses avatar 0.
                int avatar_id = 0;
                if ( DocmData.GetMailDescJson().HasField( document_id.ToString() ) )
                {
                    Int32.TryParse( DocmData.GetMailDescJson()[document_id.ToString()]["character"].str, out avatar_id );
                    mb.m_mail_content = GetTitleStr( document_id, DocmData.GetMailDescJson()[document_id.ToString()]["title"].str,
                            data["text"]["content"].str );
                    mb.m_mail_title = DocmData.GetMailGuiderJson()[avatar_id.ToString()]["name"].str;
                }
                else
                {
                    mb.m_mail_content = document_id.ToString();
                }
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.NEW_HAND_GUIDE_PEOPLE, avatar_id );  //avatar icon
                break;
            case 8:
                int guider_id = 0;
                if ( DocmData.GetMailDescJson().HasField( document_id.ToString() ) )
                {
                    Int32.TryParse( DocmData.GetMailDescJson()[document_id.ToString()]["character"].str, out guider_id );
                    mb.m_mail_content = DocmData.GetMailDescJson()[document_id.ToString()]["title"].str;
                }
                else
                {
                    mb.m_mail_content = document_id.ToString();
                }
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 5 );
                mb.m_mail_title = DocmData.GetLabel( 46077 );
                break;
            case 7:
                mb.m_mail_title = DocmData.GetEscLabel( 76, sender_al_nickname + "&" + sender_name );
                // Doc id 0 or below skips the lookup, and the content falls back to the number
                // itself.
                if ( document_id > 0 && DocmData.GetMailDescJson().HasField( document_id.ToString() ) )
                {
                    mb.m_mail_content = DocmData.GetMailDescJson()[document_id.ToString()]["title"].str;
                }
                else
                {
                    mb.m_mail_content = document_id.ToString();
                }
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, sender_avatar_id );
                break;
            case 9:
                mb.m_mail_title = DocmData.GetLabel(46054);
                // Prefers the alliance nickname and name from al_info. Without it, the nickname at
                // base 10 and the sender name at base 4 are used. Both pairs go through label 76
                // and are then wrapped by label 46067.
                if (data.HasField("al_info"))
                {
                    mb.m_mail_content = DocmData.GetEscLabel(46067, DocmData.GetEscLabel(76, data["al_info"]["al_nick"].str + "&" + data["al_info"]["alname"].str));
                }
                else
                {
                    mb.m_mail_content = DocmData.GetEscLabel(46067, DocmData.GetEscLabel(76,
                        data["base"][10].str + "&" + data["base"][4].str));
                }
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 6 );
                break;
            case 6:
                mb.m_mail_title = DocmData.GetLabel( 38168 );
                mb.m_mail_content = data["text"]["title"].str;
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 1 );
                break;
            case 10:  //message
                mb.m_mail_title = DocmData.GetLabel( 63022 );
                // Normalises the ids for this type. A self-sent message (send type 4) keeps the
                // absolute sender id and zeroes the receiver; any other message zeroes the sender
                // and keeps the absolute receiver. These are the ids GetOtherPlayerId later
                // reduces to a conversation key.
                if ( mb.m_send_type == 4 )
                {//send to itself
                    mb.m_player_id.m_receiver_id = 0;
                    mb.m_player_id.m_sender_id = Math.Abs( mb.m_player_id.m_sender_id );
                }
                else
                {
                    mb.m_player_id.m_sender_id = 0;
                    mb.m_player_id.m_receiver_id = Math.Abs( mb.m_player_id.m_receiver_id );
                }
                // Doc id 66 with a description entry uses local fixed content; anything else uses
                // the server text, with no translation handling.
                if( document_id == 66 && DocmData.GetMailDescJson().HasField( document_id.ToString() ) )
                {
                    mb.m_mail_content = DocmData.GetMailDescJson()[document_id.ToString()]["content"].str;
                }
                else
                {
                    mb.m_mail_content = data["text"]["content"].str;
                }
                mb.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 3 );
                break;
            default:
                break;
        }
        return mb;
    }

    /// <summary>
    /// Returns the alliance flag from al_info, or 0 when the field is absent or not valid JSON.
    /// </summary>
    public static int GetAllianceFlag(JSONObject data)
    {
        if (data.HasField("al_info"))
        {
            JSONObject alliance_info_obj = data["al_info"];
            if (JSONObject.IsValid(alliance_info_obj))
            {
                return (int)alliance_info_obj["flag"].l;
            }
        }
        return 0;
    }

    //parse mail brief use mail detail
    public static MailBrief ParseMailBrief( MailDetail md )
    {
        MailBrief mb = new MailBrief();
        mb.m_id = md.m_id;
        mb.m_time = md.m_time;
        mb.m_display_type = md.m_display_type;
        // A reward counts only while uncollected, matching the JSON overload of ParseMailBrief.
        mb.m_has_reward = md.m_has_reward && !md.m_has_collect_reward;
        mb.m_has_read = md.m_has_read;
        mb.m_player_id.m_sender_id = md.m_player_id.m_sender_id;
        mb.m_player_id.m_receiver_id = md.m_player_id.m_receiver_id;
        mb.m_star = md.m_star;
        mb.m_send_type = md.m_send_type;
        mb.m_icon_name = md.m_icon_name;
        switch ( md.m_display_type )
        {
            case 0:  // player mail           
                mb.m_mail_title = md.m_from;
                mb.m_mail_content = md.m_content;
                break;
            case 10:
                mb.m_mail_title = DocmData.GetLabel( 63022 );
                mb.m_mail_content = md.m_content;
                break;
            case 3:
                mb.m_mail_title = md.m_from;
                mb.m_mail_content = md.m_title;
                break;
            // The icon is replaced with the user's alliance flag, overriding the detail's icon
            // copied above.
            case 1:  //alliance mail          
                mb.m_mail_title = DocmData.GetEscLabel( 76, md.m_sender_al_nickname + "&" + UserData.GetAllianceName() );
                mb.m_mail_content = md.m_content;
                mb.m_icon_name = AllianceModel.GetSelfAlliance().m_flag_small_icon_name;
                break;
            case 5:
                mb.m_mail_title = DocmData.GetLabel( 46049 );
                mb.m_mail_content = md.m_title;
                break;
            case 2:
                mb.m_mail_title = DocmData.GetLabel( 38168 );
                mb.m_mail_content = md.m_title;
                break;
            case 4:
                mb.m_mail_title = md.m_from;
                mb.m_mail_content = md.m_title;
                break;
            case 6:
                mb.m_mail_title = DocmData.GetLabel( 38168 );
                mb.m_mail_content = md.m_title;
                break;
            case 7:
            case 8:
            case 9:
                mb.m_mail_title = md.m_from;
                mb.m_mail_content = md.m_title;
                break;
            default:
                break;
        }
        return mb;
    }

    /// <summary>
    /// Builds a detail from one server mail object. It shares ParseMailBrief's base layout and adds
    /// position 6 (receiver aid) and position 9, an argument array that fills the doc-id templates.
    /// The type-specific sender fields come first, then the common flags, then title and content.
    /// </summary>
    private static MailDetail ParseMailDetail( JSONObject data )
    {
        MailDetail md = new MailDetail();
        md.m_id = data["base"][0].l;
        md.m_time = data["base"][1].l;
        md.m_send_type = (int)data["base"][2].l;
        md.m_player_id.m_sender_id = data["base"][3].l;
        string sender_name = data["base"][4].str;    //sender_name
        md.m_player_id.m_receiver_id = data["base"][5].l;
        md.m_receiver_aid = data["base"][6].l;
        md.m_doc_id = (int)data["base"][7].l;
        md.m_display_type = (int)data["base"][8].l;
        md.m_sender_al_nickname = data["base"][10].str;
        md.m_sender_avatar = (int)data["base"][11].l;
        md.m_receiver_avatar = (int)data["base"][12].l;
        md.m_to = data["base"][13].str;
        md.m_receiver_al_nickname = data["base"][14].str;
        switch ( md.m_display_type )
        {
            case 0:    //player_mail
                // The icon shows the other side's avatar: base 12 (the receiver) when the user
                // sent the mail, base 11 (the sender) otherwise.
                if ( md.m_player_id.m_sender_id == UserData.GetUserId() )
                {
                    md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, (int)data["base"][12].l );
                }
                else
                {
                    md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, (int)data["base"][11].l );
                }
                md.m_from = sender_name; 
                break;
            case 10:
                // Zeroes the same side ParseMailBrief zeroes for this type, so briefs and details
                // map to the same conversation key. It also fills the from and to names the chat
                // view shows.
                if ( md.m_send_type == 4 )
                {//send to itself                   
                    md.m_player_id.m_sender_id = Math.Abs( md.m_player_id.m_sender_id );
                    md.m_player_id.m_receiver_id = 0;
                    md.m_from = UserData.GetUserName();  //m_from is username
                    md.m_to = DocmData.GetLabel( 63022 );
                    md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, (int)data["base"][12].l );
                }
                else
                {
                    md.m_player_id.m_sender_id = 0;
                    md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 3 );
                    md.m_player_id.m_receiver_id = Math.Abs( md.m_player_id.m_receiver_id );    //m_to is username
                    md.m_to = UserData.GetUserName();
                    md.m_from = DocmData.GetLabel( 63022 );

                }
                break;
            case 1:   //alliance_mail
                md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, (int)data["base"][11].l );
                md.m_from = sender_name;
                break;
            case 2:
                md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 0 );
                md.m_from = DocmData.GetLabel( 38168 );
                break;
            case 3:
            case 4:
            case 5:
            case 8:
                // These types name the sender through the guider table, via the doc's "character"
                // id. An unknown doc id becomes the sender name, with guider 0 as the icon.
                int guider_id = 0;
                if ( DocmData.GetMailDescJson().HasField( md.m_doc_id.ToString() ) )
                {
                    Int32.TryParse( DocmData.GetMailDescJson()[md.m_doc_id.ToString()]["character"].str, out guider_id );
                    md.m_from = DocmData.GetMailGuiderJson()[guider_id.ToString()]["name"].str;
                }
                else
                {
                    md.m_from = md.m_doc_id.ToString();
                }
                md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.NEW_HAND_GUIDE_PEOPLE, guider_id );
                break;
            case 6:
                md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 2 );
                md.m_from = DocmData.GetLabel( 38168 );
                break;
            case 7:
                md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.PLAYER, (int)data["base"][11].l );
                // The sender is shown as the alliance nickname and sender name through label 76.
                // The sender id itself is replaced near the end of this method.
                md.m_from = DocmData.GetEscLabel(76, data["base"][10].str + "&" + data["base"][4].str);
                break;
            case 9:
                int center_guider_id = 0;
                if ( DocmData.GetMailDescJson().HasField( md.m_doc_id.ToString() ) )
                {
                    Int32.TryParse( DocmData.GetMailDescJson()[md.m_doc_id.ToString()]["character"].str, out center_guider_id );
                }
                md.m_icon_name = DataUtil.GetIconName( ICON_TYPE.NEW_HAND_GUIDE_PEOPLE, center_guider_id );
                // Same preference as the brief parser: al_info names first, then base positions 10
                // and 4.
                if ( data.HasField( "al_info" ) )
                {
                    md.m_from = DocmData.GetEscLabel( 76, data["al_info"]["al_nick"].str + "&" + data["al_info"]["alname"].str );
                }
                else
                {
                    md.m_from = DocmData.GetEscLabel( 76, data["base"][10].str + "&" + data["base"][4].str );
                }
                break;
            default:
                break;
        }
        //common
        md.m_star = data["star"].l == 1;
        // Any reward at all sets this; collection is tracked separately in m_has_collect_reward,
        // which the delete and collect rules read together.
        md.m_has_reward = data["reward"].list.Count > 0;
        md.m_has_read = data["read"].l == 1;
        if ( md.m_has_reward )
        {
            md.m_reward_list = DataUtil.ParseRewardList( data["reward"] );
        }
        md.m_has_collect_reward = data["collect"].l == 1;
        // al_info is parsed into alliance details whenever present and valid. ParseAllianceInfo
        // uses the mail time to judge whether the application is still valid.
        JSONObject alliance_info_obj = data["al_info"];
        if ( JSONObject.IsValid( alliance_info_obj ) )
        {
            md.m_has_al_info = true;
            md.m_alliance_info = ParseAllianceInfo( alliance_info_obj, md.m_time );
        }
        else
        {
            md.m_has_al_info = false;
        }
        // A mail with no "available" field counts as available. Only an explicit value other than
        // 1 marks it unavailable.
        if ( data.HasField( "available" ) )
        {
            md.m_is_available = data["available"].l == 1;
        }
        else
        {
            md.m_is_available = true;
        }
        // A non-empty url makes the mail jumpable; an empty or missing one does not.
        md.m_jump_result = data["text"]["url"].str;  //url
        md.m_can_jump = !string.IsNullOrEmpty( md.m_jump_result );
        //client's fixed text
        if ( md.m_doc_id > 0 )
        {
            // Doc-id mails take their title and content templates from the local description
            // table. When the doc id is missing there, both show the doc id as text.
            if ( DocmData.GetMailDescJson().HasField( md.m_doc_id.ToString() ) )
            {
                md.m_title = DocmData.GetMailDescJson()[md.m_doc_id.ToString()]["title"].str;
                md.m_content = DocmData.GetMailDescJson()[md.m_doc_id.ToString()]["content"].str;
            }
            else
            {
                md.m_title = md.m_doc_id.ToString();
                md.m_content = md.m_doc_id.ToString();
            }
            // Fills each template's placeholder from base position 9. Some doc ids take one string
            // and 15 and 16 take an alliance post description from a number. Others take two
            // strings joined by "&". Doc 61 rewrites the title from the sender name.
            switch ( md.m_doc_id )
            {
                case 2:
                case 3:
                case 11:
                case 12:
                case 13:
                case 14:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 37:
                    md.m_content = DocmData.GetEscLabel( md.m_content, data["base"][9][0].str );
                    break;
                case 15:
                case 16:
                    md.m_content = DocmData.GetEscLabel( md.m_content, DocmData.GetAlliancePostDesc( (int)data["base"][9][0].l ) );
                    break;
                case 17:
                case 18:
                case 19:
                case 20:
                case 38:
                case 39:
                case 40:
                    md.m_content = DocmData.GetEscLabel( md.m_content, ( data["base"][9][0].str + "&" + data["base"][9][1].str ) );
                    break;
                case 61:
                    md.m_title = DocmData.GetEscLabel(46067, md.m_from);
                    break;
                case 42:
                case 43:
                    int troop_id = 0;
                    // For troop and wall doc ids the server's text content holds a numeric id. A
                    // failed parse gives 0 before the name lookup.
                    Int32.TryParse( data["text"]["content"].str, out troop_id );
                    md.m_content = DocmData.GetEscLabel( md.m_content, DocmData.GetTroopName( troop_id ) );
                    md.m_title = DocmData.GetEscLabel(md.m_title, DocmData.GetTroopName(troop_id));
                    break;
                case 44:
                    int city_wall_id = 0;
                    Int32.TryParse( data["text"]["content"].str, out city_wall_id );
                    md.m_content = DocmData.GetEscLabel( md.m_content, DocmData.GetCityWallName( city_wall_id ) );
                    md.m_title = DocmData.GetEscLabel(md.m_title, DocmData.GetCityWallName(city_wall_id));
                    break;
            }
        }
        else
        {//server data
            // Mails without a doc id use the server's title and content, with the same translation
            // rules as in ParseMailBrief.
            md.m_title = data["text"]["title"].str;
            md.m_content = data["text"]["content"].str;
            md.m_translate_content = string.Empty;
            if ( data["text"].HasField( "translate" ) )
            {
                md.m_raw_language = (int)data["text"]["translate"]["raw_lang"].l;
                int languageID = UserData.GetLanguageId();
                if ( data["text"]["translate"].HasField( languageID.ToString() ) )
                {
                    md.m_translate_title = data["text"]["translate"][languageID.ToString()]["title"].str;
                    md.m_translate_content = data["text"]["translate"][languageID.ToString()]["content"].str;
                }
                else
                {
                    md.m_translate_title = string.Empty;
                    md.m_translate_content = string.Empty;
                }
            }
        }
        // This runs after the type switch, so for type 7 the sender id set from base 3 is replaced
        // by the first argument at base 9.
        if ( md.m_display_type == 7 )
        {
            md.m_player_id.m_sender_id = data["base"][9][0].l;
        }
        return md;
    }

    /// <summary>
    /// Fills a title template for doc ids 42–44 from a numeric id carried in text. The troop_id
    /// argument is the mail's text content. Other doc ids return the template unchanged. An id that
    /// fails to parse becomes 0.
    /// </summary>
    private static string GetTitleStr( int doc_id, string content, string troop_id )
    {
        int id = 0; string str = string.Empty;
        switch ( doc_id )
        {
            case 42:
            case 43:
                Int32.TryParse( troop_id, out id );
                str = DocmData.GetEscLabel( content, DocmData.GetTroopName( id ) );
                break;
            case 44:
                Int32.TryParse( troop_id, out id );
                str = DocmData.GetEscLabel( content, DocmData.GetCityWallName( id ) );
                break;
            default:
                str = content;
                break;
        }
        return str;
    }

    /// <summary>
    /// Maps an al_info object into AllianceInfo. The optional rank and star fields keep their
    /// defaults when absent.
    /// </summary>
    private static AllianceInfo ParseAllianceInfo( JSONObject data, long mail_time )
    {
        AllianceInfo al_info;
        al_info = new AllianceInfo();
        // Valid while the mail's age is within the application window: with game time 1000, mail
        // time 400 and a window of 600, the age is exactly 600 and still valid.
        al_info.m_valid = ( TimerManager.GameTime() - mail_time ) <= Const.MAIL_APPLICATION_VALID_TIME;
        al_info.m_svr_id = (int)data["sid"].l;
        al_info.m_chancellor_id = data["oid"].l;
        al_info.m_chancellor = data["oname"].str;
        al_info.m_al_id = data["aid"].l;
        al_info.m_name = data["alname"].str;
        al_info.m_short_name = data["al_nick"].str;
        al_info.m_force = data["force"].l;
        al_info.m_force_kill = data["force_kill"].l;
        al_info.m_member_num = (int)data["member"].l;
        al_info.m_desc = data["desc"].str;
        al_info.m_language_id = (int)data["lang"].l;
        al_info.m_policy = (int)data["policy"].l;
        al_info.m_gift_point = AllianceModel.GetGiftLevelByPoint( (int)data["gift_point"].l );
        al_info.m_flag = (int)data["flag"].l;
        // Relation and icon are looked up locally from the alliance id and flag rather than read
        // from the mail.
        al_info.m_relation = AllianceModel.GetAllianceRelation( (int)al_info.m_al_id );
        al_info.m_icon_name = DataUtil.GetIconName( ICON_TYPE.ALLIANCE_FLAG_SMALL, (int)data["flag"].l );
        al_info.m_member_limit = GameData.GetBasicFactor( 7 );
        al_info.m_language = DocmData.GetLanguageDesc( (int)data["lang"].l );
        if ( data.HasField( "al_star" ) )
        {
            al_info.m_al_star = (int)data["al_star"].l;
        }
        if ( data.HasField( "force_rank" ) )
        {
            al_info.m_force_rank = (int)data["force_rank"].l;
        }
        if ( data.HasField( "troop_kill_rank" ) )
        {
            al_info.m_troop_kill_rank = (int)data["troop_kill_rank"].l;
        }
        return al_info;
    }
    #endregion

    #region parse local data

    /// <summary>
    /// Turns a cached conversation into the view model for a player chat. The partner id, block
    /// state and star come from the first mail only. An empty list leaves the partner id at its
    /// default, with star and block false.
    /// </summary>
    public static PlayerMail ParsePlayerMail( DetailMailList dml )
    {
        PlayerMail pm;
        pm = new PlayerMail();
        pm.m_playname = dml.m_title_name;
        pm.m_cur_page = dml.m_cur_page;
        pm.m_total_num = dml.m_mail_sum;
        pm.m_unread_num = dml.m_unread_num;
        pm.m_star = false;
        pm.m_block = false;
        if ( dml.m_mail_detail_list.Count > 0 )
        {
            // Picks the partner with the same sender test as GetOtherPlayerId, then checks that id
            // in the blacklist after narrowing it to int.
            if ( dml.m_mail_detail_list[0].m_player_id.m_sender_id == UserData.GetUserId() )
            {
                pm.m_receive_id = dml.m_mail_detail_list[0].m_player_id.m_receiver_id;
                pm.m_block = BlackListModel.IsInBlackList( (int)dml.m_mail_detail_list[0].m_player_id.m_receiver_id);
            }
            else
            {
                pm.m_receive_id = dml.m_mail_detail_list[0].m_player_id.m_sender_id;
                pm.m_block = BlackListModel.IsInBlackList( (int)dml.m_mail_detail_list[0].m_player_id.m_sender_id );

            }
            pm.m_star = dml.m_mail_detail_list[0].m_star;
        }
        List<MailChat> mail_chat_list = new List<MailChat>();
        MailChat mc;
        mc = new MailChat();
        // One chat entry per cached detail, in stored order.
        foreach ( MailDetail md in dml.m_mail_detail_list )
        {
            mc = ParseMailChat( md );
            mail_chat_list.Add( mc );
        }
        pm.m_mail_detail_list = mail_chat_list;        
        return pm;
    }

    /// <summary>
    /// Converts one detail into a chat entry. Send type 5 gets the fixed mail icon 3 instead of the
    /// sender's avatar. m_sendself marks mail the current user sent.
    /// </summary>
    public static MailChat ParseMailChat( MailDetail md )
    {
        MailChat mc;
        mc = new MailChat();
        mc.m_id = md.m_id;
        mc.m_from = md.m_from;
        if ( md.m_send_type == 5 )
        {
            mc.m_from_icon = DataUtil.GetIconName( ICON_TYPE.MAIL_ICON, 3 );
        }
        else
        {
            mc.m_from_icon = DataUtil.GetIconName( ICON_TYPE.PLAYER, md.m_sender_avatar );
        }
        mc.m_content = md.m_content;
        mc.m_translate_content = md.m_translate_content;
        mc.m_raw_language = md.m_raw_language;
        mc.m_time = md.m_time;
        mc.m_sendself = ( md.m_player_id.m_sender_id == UserData.GetUserId() );
        return mc;
    }
    #endregion

    #region iterate mail hash
    //when update data,need to update in mail total list
    // operate_type: 0-read;1-delete;2-star;3-unstar;4-collect reward;5-not available;
    // op_type: 0-detail mail operate;1-total mail operate
    private static void OperateMailInTotalList( long mail_id, int op_type, int operate_type, ref bool flag )
    {
        // Finds the first brief whose id matches, applies the operation, then stops. flag is
        // cleared when the brief exists but nothing changed; it is left as it was when no brief
        // matches.
        MailBrief mb = new MailBrief();
        for ( int i = 0; i < m_main_mail_list.m_mail_brief_list.Count; i++ )
        {
            if ( mail_id == m_main_mail_list.m_mail_brief_list[i].m_id )
            {
                mb = m_main_mail_list.m_mail_brief_list[i];
                switch ( operate_type )
                {
                    case operateType.OT_READ:
                        // A single-mail read lowers the brief, main-list and global counts by one.
                        // A whole-group read subtracts the brief's unread count from the main list
                        // and copies that total into the global count: main 12 and brief 5 give 7
                        // for both.
                        if ( op_type == 0 )
                        {
                            if ( mb.m_unread_num > 0 )
                            {
                                mb.m_unread_num--;
                                m_main_mail_list.m_unread_num--;
                                m_unread_num--;
                            }
                            else
                            {
                                flag = false;
                            }
                        }
                        else
                        {
                            if ( mb.m_unread_num > 0 )
                            {
                                m_main_mail_list.m_unread_num -= mb.m_unread_num;
                                m_unread_num = m_main_mail_list.m_unread_num;
                                mb.m_unread_num = 0;
                            }
                            else
                            {
                                flag = false;
                            }
                        }
                        // The brief is marked read even when flag was cleared.
                        mb.m_has_read = true;
                        m_main_mail_list.m_mail_brief_list[i] = mb;
                        break;
                    case operateType.OT_DELETE:
                        // A single delete lowers the group's total and removes the brief once it
                        // reaches 0. A whole-group delete removes the brief only when it is
                        // neither starred nor marked with an uncollected reward.
                        if ( op_type == 0 )
                        {
                            mb.m_total_num--;
                            m_main_mail_list.m_mail_brief_list[i] = mb;
                            if ( m_main_mail_list.m_mail_brief_list[i].m_total_num == 0 )
                            {
                                // List.Remove deletes the first entry equal to this one. The loop
                                // breaks right after, so the shifted indices are never read.
                                m_main_mail_list.m_mail_brief_list.Remove( m_main_mail_list.m_mail_brief_list[i] );
                                m_main_mail_list.m_mail_sum--;
                            }
                        }
                        else
                        {
                            if ( !mb.m_has_reward && !mb.m_star )
                            {
                                m_main_mail_list.m_mail_sum--;
                                m_main_mail_list.m_mail_brief_list.Remove( m_main_mail_list.m_mail_brief_list[i] );
                            }
                            else
                            {
                                flag = false;
                            }
                        }
                        break;
                    case operateType.OT_STAR:
                        if ( !mb.m_star )
                        {
                            mb.m_star = true;
                            m_main_mail_list.m_mail_brief_list[i] = mb;
                        }
                        else
                        {
                            flag = false;
                        }
                        break;
                    case operateType.OT_UNSTAR:
                        if ( mb.m_star )
                        {
                            mb.m_star = false;
                            m_main_mail_list.m_mail_brief_list[i] = mb;
                        }
                        else
                        {
                            flag = false;
                        }
                        break;
                    case operateType.OT_COLLECT:
                        // The brief's reward mark is cleared only when no other uncollected reward
                        // remains in the group's cached list. Types 0, 10 and 4 always report
                        // none, so their mark clears at once.
                        if ( mb.m_has_reward )
                        {
                            if ( !IntegrateMailHasReward( mb.m_display_type ) )
                            {//integrate mail has no reward,del tip sign is needed
                                mb.m_has_reward = false;
                                m_main_mail_list.m_mail_brief_list[i] = mb;
                            }
                        }
                        else
                        {
                            flag = false;
                        }
                        break;
                    case operateType.OT_NOT_AVAILABLE:
                        Debug.Log( "do nothing in main_mail_list" );
                        break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Reports whether a grouped type's cached list still holds an uncollected reward. An uncached
    /// type scans an empty list and gives false, as do types 0, 10 and 4.
    /// </summary>
    private static bool IntegrateMailHasReward( int type )
    {
        bool ret = false;
        switch ( type )
        {
            case 0:
            case 10:
                break;
            case 4:
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                DetailMailList dml;
                dml = new DetailMailList();
                if ( m_integrate_mail_hash.ContainsKey( type ) )
                {
                    dml = (DetailMailList)m_integrate_mail_hash[type];
                }
                for ( int i = 0; i < dml.m_mail_detail_list.Count; i++ )
                {
                    MailDetail md = dml.m_mail_detail_list[i];
                    if ( md.m_has_reward && !md.m_has_collect_reward )
                    {
                        ret = true;
                        break;
                    }
                }
                break;
        }
        return ret;
    }

    //op_type:0-detail mail operate;1-totalmail operate;
    private static bool OperateMail( long mail_id, int op_type, int type, int operate_type )
    {
        bool ret = false;
        bool need_remove = false;
        long first_mail_in_total_list = mail_id;
        switch ( type )
        {
            case 0:
            case 10:
                PlayerId p_id = new PlayerId();
                // The conversation key is not passed in, so every cached conversation is scanned
                // for the mail to recover its sender and receiver pair. The inner break leaves
                // only the conversation being scanned.
                foreach ( System.Collections.DictionaryEntry entry in m_player_mail_hash )
                {
                    DetailMailList ml = (DetailMailList)entry.Value;
                    foreach ( MailDetail md in ml.m_mail_detail_list )
                    {
                        if ( md.m_id == mail_id )
                        {
                            p_id = md.m_player_id;
                            break;
                        }
                    }
                }
                long other_player_id = GetOtherPlayerId( p_id );
                if ( m_player_mail_hash.ContainsKey( other_player_id ) )
                {
                    DetailMailList detailml = (DetailMailList)m_player_mail_hash[other_player_id];
                    // On success the updated list is stored back under its key. A list emptied by
                    // delete (need_remove) is dropped instead.
                    if ( OperateMailList( mail_id, op_type, operate_type, ref detailml, ref need_remove ) )
                    {//update mail brief list item 
                        m_player_mail_hash.Remove( other_player_id );
                        // Briefs carry their group's head-mail id, so the main-list update targets
                        // the current head. Example: deleting head A from [A, B] makes B the head,
                        // and B's brief is then updated. An emptied list keeps the original id.
                        long first_mail_id = GetFirstMailInDetailList( detailml.m_mail_detail_list ).m_id;
                        if ( first_mail_id != MailDetail.INVALID_MAIL_ID )
                        {
                            first_mail_in_total_list = first_mail_id;
                        }

                        if ( !need_remove )
                        {
                            m_player_mail_hash.Add( other_player_id, detailml );
                        }
                        ret = true;
                    }
                }
                else
                {
                    ret = true; //not exist in stored mail
                }
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                // Only a cached list is operated on; an uncached type updates just the main list.
                if ( m_integrate_mail_hash.ContainsKey( type ) )
                {
                    DetailMailList detailml = (DetailMailList)m_integrate_mail_hash[type];
                    if ( OperateMailList( mail_id, op_type, operate_type, ref detailml, ref need_remove ) )
                    {//update mail brief list item 
                        m_integrate_mail_hash.Remove( type );
                        long first_mail_id = GetFirstMailInDetailList( detailml.m_mail_detail_list ).m_id;
                        if ( first_mail_id != MailDetail.INVALID_MAIL_ID )
                        {
                            first_mail_in_total_list = first_mail_id;
                        }
                        if ( !need_remove )
                        {
                            m_integrate_mail_hash.Add( type, detailml );
                        }
                        ret = true;
                    }
                }
                else
                {
                    ret = true; //not exist in stored mail
                }
                break;
            case 4:
                // Type-4 lists are keyed by their own mail id, so only a mail that is the key of
                // its list is found here.
                if ( m_system_encourage_mail_hash.ContainsKey( mail_id ) )
                {
                    DetailMailList detailml = (DetailMailList)m_system_encourage_mail_hash[mail_id];
                    if ( OperateMailList( mail_id, op_type, operate_type, ref detailml, ref need_remove ) )
                    {//update mail brief list item 
                        m_system_encourage_mail_hash.Remove( mail_id );
                        long first_mail_id = GetFirstMailInDetailList( detailml.m_mail_detail_list ).m_id;
                        if ( first_mail_id != MailDetail.INVALID_MAIL_ID )
                        {
                            first_mail_in_total_list = first_mail_id;
                        }
                        if ( !need_remove )
                        {
                            m_system_encourage_mail_hash.Add( mail_id, detailml );
                        }
                        ret = true;
                    }
                }
                else
                {
                    ret = true; //not exist in stored mail
                }
                break;
        }
        // ret goes in by ref, so a brief that exists but is unchanged turns a detail-level success
        // into false. A brief missing from the main list leaves it true.
        if ( ret )
        {
            OperateMailInTotalList( first_mail_in_total_list, op_type, operate_type, ref ret );
        }
        return ret;
    }

    //op_type:0-detail mail operate;1-totalmail operate;
    //need_remove: true-no mail below mail id  false-has mail below mail id
    private static bool OperateMailList( long mail_id, int op_type, int operate_type, ref DetailMailList detailml, ref bool need_remove )
    {
        bool ret = false;
        if ( op_type == 0 )
        {//only single mail id is operate
            // Single mode stops at the first matching id. An id missing from the list returns
            // false.
            for ( int j = 0; j < detailml.m_mail_detail_list.Count; j++ )
            {
                if ( detailml.m_mail_detail_list[j].m_id == mail_id )
                {
                    switch ( operate_type )
                    {
                        case operateType.OT_READ:
                            if ( !detailml.m_mail_detail_list[j].m_has_read )
                            {
                                detailml.m_unread_num--;
                                MailDetail m_d = detailml.m_mail_detail_list[j];
                                m_d.m_has_read = true;
                                detailml.m_mail_detail_list[j] = m_d;
                                ret = true;
                            }
                            break;
                        case operateType.OT_DELETE:
                            // A mail can be deleted only if unstarred and either rewardless or
                            // already collected; otherwise nothing changes and false is returned.
                            if ( !detailml.m_mail_detail_list[j].m_star ) //not star
                            {
                                if ( !detailml.m_mail_detail_list[j].m_has_reward
                                || ( detailml.m_mail_detail_list[j].m_has_reward && detailml.m_mail_detail_list[j].m_has_collect_reward ) )
                                {//not has reward or has reward and reward collected
                                    long del_mail_id = detailml.m_mail_detail_list[j].m_id;
                                    detailml.m_mail_detail_list.Remove( detailml.m_mail_detail_list[j] );
                                    detailml.m_mail_sum--;
                                    // An emptied list is flagged for removal. Otherwise the
                                    // main-list brief whose id is the deleted mail is rebuilt from
                                    // the new head. When a non-head mail is deleted, that lookup
                                    // finds no brief and nothing changes.
                                    if ( detailml.m_mail_sum == 0 )
                                    {
                                        need_remove = true;
                                    }
                                    else
                                    {
                                        UpdateMailInTotalList( del_mail_id, ParseMailBrief( GetFirstMailInDetailList( detailml.m_mail_detail_list ) ) );
                                    }
                                    ret = true;
                                }
                            }
                            break;
                        case operateType.OT_STAR:
                            if ( !detailml.m_mail_detail_list[j].m_star )
                            {
                                MailDetail m_d = detailml.m_mail_detail_list[j];
                                m_d.m_star = true;
                                detailml.m_mail_detail_list[j] = m_d;
                                ret = true;
                            }
                            break;
                        case operateType.OT_UNSTAR:
                            if ( detailml.m_mail_detail_list[j].m_star )
                            {
                                MailDetail m_d = detailml.m_mail_detail_list[j];
                                m_d.m_star = false;
                                detailml.m_mail_detail_list[j] = m_d;
                                ret = true;
                            }
                            break;
                        case operateType.OT_COLLECT:
                            if ( detailml.m_mail_detail_list[j].m_has_reward && !detailml.m_mail_detail_list[j].m_has_collect_reward )
                            {
                                MailDetail m_d = detailml.m_mail_detail_list[j];
                                m_d.m_has_collect_reward = true;
                                detailml.m_mail_detail_list[j] = m_d;
                                ret = true;
                            }
                            break;
                        // Only single mode handles this case, which UpdateInviteMail uses to mark
                        // one mail at a time.
                        case operateType.OT_NOT_AVAILABLE:
                            if ( detailml.m_mail_detail_list[j].m_is_available )
                            {
                                MailDetail m_d = detailml.m_mail_detail_list[j];
                                m_d.m_is_available = false;
                                detailml.m_mail_detail_list[j] = m_d;
                                ret = true;
                            }
                            break;
                    }
                    break;
                }
            }
        }
        else
        {//all mail need be operated
            // Whole-list mode checks every mail. A change to any one mail makes the result true.
            for ( int j = 0; j < detailml.m_mail_detail_list.Count; j++ )
            {
                switch ( operate_type )
                {
                    case operateType.OT_READ:
                        if ( !detailml.m_mail_detail_list[j].m_has_read )
                        {
                            // The list's unread count goes straight to 0 as soon as any unread
                            // mail is found.
                            detailml.m_unread_num = 0;
                            MailDetail m_d = detailml.m_mail_detail_list[j];
                            m_d.m_has_read = true;
                            detailml.m_mail_detail_list[j] = m_d;
                            ret = true;
                        }
                        break;
                    case operateType.OT_DELETE:
                        if ( !detailml.m_mail_detail_list[j].m_star ) //not star
                        {
                            if ( !detailml.m_mail_detail_list[j].m_has_reward
                            || ( detailml.m_mail_detail_list[j].m_has_reward && detailml.m_mail_detail_list[j].m_has_collect_reward ) )
                            {//not has reward or has reward and reward collected
                                // Once any mail passes the deletable test, the whole list is
                                // cleared and flagged for removal. The loop then ends because the
                                // list is empty.
                                detailml.Clear();
                                need_remove = true;
                                ret = true;
                            }
                        }
                        break;
                    case operateType.OT_STAR:
                        if ( !detailml.m_mail_detail_list[j].m_star )
                        {
                            MailDetail m_d = detailml.m_mail_detail_list[j];
                            m_d.m_star = true;
                            detailml.m_mail_detail_list[j] = m_d;
                            ret = true;
                        }
                        break;
                    case operateType.OT_UNSTAR:
                        if ( detailml.m_mail_detail_list[j].m_star )
                        {
                            MailDetail m_d = detailml.m_mail_detail_list[j];
                            m_d.m_star = false;
                            detailml.m_mail_detail_list[j] = m_d;
                            ret = true;
                        }
                        break;
                    case operateType.OT_COLLECT:
                        if ( detailml.m_mail_detail_list[j].m_has_reward && !detailml.m_mail_detail_list[j].m_has_collect_reward )
                        {
                            MailDetail m_d = detailml.m_mail_detail_list[j];
                            m_d.m_has_collect_reward = true;
                            detailml.m_mail_detail_list[j] = m_d;
                            ret = true;
                        }
                        break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the head mail, or a detail whose id is INVALID_MAIL_ID when the list is empty.
    /// Callers compare against that id rather than checking for null.
    /// </summary>
    private static MailDetail GetFirstMailInDetailList( List<MailDetail> md_list )
    {
        MailDetail md = new MailDetail();
        md.m_id = MailDetail.INVALID_MAIL_ID;
        if ( md_list.Count > 0 )
        {
            md = md_list[0];
        }
        return md;
    }

    /// <summary>
    /// Replaces the brief with the given id by mb at the same index, carrying over its unread and
    /// total counts so the group's numbers survive. When no brief has that id, nothing changes.
    /// </summary>
    private static void UpdateMailInTotalList( long mail_id, MailBrief mb )
    {
        for ( int i = 0; i < m_main_mail_list.m_mail_brief_list.Count; i++ )
        {
            if ( mail_id == m_main_mail_list.m_mail_brief_list[i].m_id )
            {//set unread,total num is same
                mb.m_unread_num = m_main_mail_list.m_mail_brief_list[i].m_unread_num;
                mb.m_total_num = m_main_mail_list.m_mail_brief_list[i].m_total_num;
                m_main_mail_list.m_mail_brief_list.Remove( m_main_mail_list.m_mail_brief_list[i] );
                m_main_mail_list.m_mail_brief_list.Insert( i, mb );
                break;
            }
        }
    }

    /// <summary>
    /// Marks every cached mail of the given type as unavailable, one id at a time. The main list is
    /// left unchanged, because OperateMailInTotalList only logs for this operation.
    /// </summary>
    public static void UpdateInviteMail( int type )
    {
        if ( m_integrate_mail_hash.ContainsKey( type ) )
        {
            DetailMailList dml = (DetailMailList)m_integrate_mail_hash[type];
            for ( int i = 0; i < dml.m_mail_detail_list.Count; i++ )
            {
                MailDetail mal_d = dml.m_mail_detail_list[i];
                OperateMail( mal_d.m_id, 0, type, operateType.OT_NOT_AVAILABLE );
            }
        }
    }

    /// <summary>
    /// True only if a brief with this id exists and still counts unread mail in its group.
    /// </summary>
    public static bool HasUnreadInMainList( long mail_id )
    {
        for ( int i = 0; i < m_main_mail_list.m_mail_brief_list.Count; i++ )
        {
            if ( mail_id == m_main_mail_list.m_mail_brief_list[i].m_id )
            {
                if ( m_main_mail_list.m_mail_brief_list[i].m_unread_num > 0 )
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region function
    /// <summary>
    /// True for the grouped types that open a second list; types 0, 4, 10 and any other value give
    /// false.
    /// </summary>
    public static bool IsThisTypeHaveSecondList( int type )
    {
        bool ret = false;
        switch ( type )
        {
            case 0:
            case 4:
            case 10:
                ret = false;
                break;
            case 1:
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                ret = true;
                break;
        }
        return ret;
    }
    #endregion
    #region net request
    /// <summary>
    /// Builds the request for one main-list page without sending it; the caller passes it to
    /// NetProtocol.AsyncRequest. The reply is later applied by CheckAndUpdateMailTotalList.
    /// </summary>
    public static MdNetParam RequestMainMailList( int page = 1 )
    {
        // get mail
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_get", 3, false, false )
        { m_cur_page = page };
        return mnp;
    }

    /// <summary>
    /// Requests one page of the detail list behind a brief. The display type, both ids and the mail
    /// id are sent as key0 to key3.
    /// </summary>
    public static MdNetParam RequestSecondMailList( MailBrief mb, int page = 1 )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_detail_get", 3, false, false );

        mnp.AddParam( "key0", mb.m_display_type );
        mnp.AddParam( "key1", mb.m_player_id.m_sender_id);
        mnp.AddParam( "key2", mb.m_player_id.m_receiver_id );
        mnp.AddParam( "key3", mb.m_id );
        mnp.m_cur_page = page;
        return mnp;
    }

    /// <summary>
    /// Same request built from a detail, used when paging a list that is already open.
    /// </summary>
    public static MdNetParam RequestSecondMailList( MailDetail md, int page = 1 )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_detail_get", 3, false, false );
        mnp.AddParam( "key0", md.m_display_type );
        mnp.AddParam( "key1", md.m_player_id.m_sender_id );
        mnp.AddParam( "key2", md.m_player_id.m_receiver_id );
        mnp.AddParam( "key3", md.m_id );
        mnp.m_cur_page = page;
        return mnp;
    }

    /// <summary>
    /// Encodes entries as "op:id" joined by commas, so (1, 55) and (1, 56) give "1:55,1:56". The
    /// list must not be empty: removing the last character of an empty string throws
    /// ArgumentOutOfRangeException, which is why every caller checks Count first.
    /// </summary>
    public static MdNetParam RequestMarkAsReadMailList( List<MailParam> mail_list )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_read", 3, false, false );
        string str = string.Empty;
        foreach ( var mp in mail_list )
        {
            str += mp.m_op_type + ":" + mp.m_mail_id + ",";
        }
        str = str.Remove( str.Length - 1 );
        mnp.AddParam( "key0", str );
        return mnp;
    }

    /// <summary>
    /// Same encoding as the read request, sent as mail_del.
    /// </summary>
    public static MdNetParam RequestDeleteMailList( List<MailParam> mail_list )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_del", 3, false, false );
        string str = string.Empty;
        foreach ( var mp in mail_list )
        {
            str += mp.m_op_type + ":" + mp.m_mail_id + ",";
        }
        str = str.Remove( str.Length - 1 );
        mnp.AddParam( "key0", str );
        return mnp;
    }

    /// <summary>
    /// Same encoding, sent as mail_star.
    /// </summary>
    public static MdNetParam RequestStarMailList( List<MailParam> mail_list )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_star", 3, false, false );
        string str = string.Empty;
        foreach ( var mp in mail_list )
        {
            str += mp.m_op_type + ":" + mp.m_mail_id + ",";
        }
        str = str.Remove( str.Length - 1 );
        mnp.AddParam( "key0", str );
        return mnp;
    }

    /// <summary>
    /// Same encoding, sent as mail_unstar.
    /// </summary>
    public static MdNetParam RequestUnstarMailList( List<MailParam> mail_list )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_unstar", 3, false, false );
        string str = string.Empty;
        foreach ( var mp in mail_list )
        {
            str += mp.m_op_type + ":" + mp.m_mail_id + ",";
        }
        str = str.Remove( str.Length - 1 );
        mnp.AddParam( "key0", str );
        return mnp;
    }

    /// <summary>
    /// Only builds the collect request. CacheCollectMailReward changes the cache separately.
    /// </summary>
    public static MdNetParam RequestCollectMailReward( long id )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_reward_collect", 3, false, false );
        mnp.AddParam( "key0", id );
        return mnp;
    }

    /// <summary>
    /// Marks the reward collected in the cache and clears the brief's reward mark once its group
    /// has no uncollected reward left. No request is sent here.
    /// </summary>
    public static void CacheCollectMailReward( MailDetail md )
    {
        OperateMail( md.m_id, 0, md.m_display_type, operateType.OT_COLLECT );
    }

    /// <summary>
    /// Marks every cached type-5 mail unavailable, whichever mail was passed in.
    /// </summary>
    public static void CacheAcceptAllianceInvite( MailDetail md )
    {
        UpdateInviteMail( 5 );
    }

    public static MdNetParam RequestAlInvitedJoin( long aid )
    {
        MdNetParam mdp;
        mdp = new MdNetParam( Const.s_server_url, "al_invited_join", 3, false, false );
        mdp.AddParam( "key0", aid );
        return mdp;
    }

    /// <summary>
    /// Addresses the recipient by name. key2 is always sent empty.
    /// </summary>
    public static MdNetParam RequestSendMail( int send_type, string name, string content )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_send", 3, false, false );
        mnp.AddParam( "key0", send_type );
        mnp.AddParam( "key1", name );
        mnp.AddParam( "key2", string.Empty );
        mnp.AddParam( "key3", content );
        return mnp;
    }

    /// <summary>
    /// Same as the name-based overload but addresses the recipient by numeric id and uses
    /// mail_send_by_id.
    /// </summary>
    public static MdNetParam RequestSendMail( int send_type, int uid ,string content )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_send_by_id", 3, false, false );
        mnp.AddParam( "key0", send_type );
        mnp.AddParam( "key1", uid );
        mnp.AddParam( "key2", string.Empty );
        mnp.AddParam( "key3", content );
        return mnp;
    }

    /// <summary>
    /// Builds a send request from a composed mail. Key1 depends on the send type: user names for 0,
    /// the alliance name for 1, label 63022 for 4. Any other send type logs an error and the
    /// request goes out without key1.
    /// </summary>
    public static MdNetParam RequestSendMail( SendMail sm )
    {
        MdNetParam mnp = new MdNetParam( Const.s_server_url, "mail_send", 3, false, false );
        mnp.AddParam( "key0", sm.m_send_type );
        mnp.AddParam( "key2", string.Empty );
        mnp.AddParam( "key3", DataUtil.ReFormatString( sm.m_content ) );
        switch ( sm.m_send_type )
        {
            case 0:
                string username = string.Empty;
                // Joins names with ':' and strips the leading separator: "a" and "b" give ":a:b",
                // then "a:b". An empty user list leaves an empty string.
                foreach ( string name in sm.m_user_list )
                {
                    username = username + ":" + name;
                }
                if ( !string.IsNullOrEmpty( username ) )
                {
                    username = username.Substring(1);   
                }
                mnp.AddParam( "key1", username );
                break;
            case 1:
                mnp.AddParam( "key1", sm.m_alliance_name );
                break;
            case 4:
                mnp.AddParam( "key1", DocmData.GetLabel( 63022 ) );
                break;
            default:
                Debug.LogError( "MAIL_SEND_TYPE Error" );
                break;
        }
        return mnp;
    }
    #endregion
}
