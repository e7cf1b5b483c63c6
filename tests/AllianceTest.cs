/*
 * Runs each alliance scenario as an xUnit fact against a TestGame. Script lines passed to Run send
 * window messages, click or type into objects found by path, or wait. Write stores a JSON reply
 * under a name before the step that reads it. Outcomes are read back three ways: labels and active
 * flags through Player.Find, open windows through WindowManager.GetAtive, and sent requests
 * through the game's request log, which Sent matches by prefix. Each fact makes its own game
 * inside a using block, and Listen counts message broadcasts through MsgManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The alliance windows against the sample state (the player leads "Iron Wolves"). Mask is opened
/// first so that a UI camera is in use when list windows build their scroll cameras, as the main
/// HUD's camera is in the game.
/// </summary>
public class AllianceTest
{
    /// <summary>
    /// Builds the game from the optional tables, keyed by names such as svr_alliance or
    /// cmd/player_info_get, and opens Mask before any fact step runs.
    /// </summary>
    static TestGame Start(Dictionary<string, string> tables = null)
    {
        TestGame game = new TestGame(tables);
        game.Run("send Mask:action_open");
        return game;
    }

    static bool Sent(TestGame game, string request)
    {
        // A space must follow the given text, so al_wall_msg_get does not match a longer name such
        // as al_wall_msg_get_all. A full key list like "al_invite key0=10005 key1=1" matches only
        // when the logged request continues past it.
        return game.Requests().Exists(r => r.StartsWith(request + " "));
    }

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    static Transform Row(string window, string suffix)
    {
        // Walks the window and every descendant, inactive ones included because of the true
        // argument, in hierarchy order. It returns the first whose name ends with the suffix and
        // for which Util.GetParamList gives at least one entry; null when none does.
        foreach (Transform t in Player.Find(window).GetComponentsInChildren<Transform>(true))
        {
            if (t.name.EndsWith(suffix) && Util.GetParamList(t.name).Count > 0)
            {
                return t;
            }
        }
        return null;
    }

    static List<string> Listen(string msg)
    {
        List<string> got = new List<string>();
        // Each broadcast after this call adds the message name once, so Assert.Single on the list
        // checks it went out exactly once from here on.
        MsgManager.AddListener(msg, (Hashtable map) => got.Add(msg));
        return got;
    }

    /// <summary>
    /// Opens the alliance window and checks its name and member labels against the sample state.
    /// Clicking the comment entry must then fetch the wall and fill row 9002, and help-all must
    /// send al_help_all.
    /// </summary>
    [Fact]
    public void AllianceShowsItsAllianceAndWallAndHelpsAll()
    {
        using (TestGame game = Start())
        {
            game.Run("send Alliance:action_open");
            Assert.Equal(DocmData.GetEscLabel(76, "IW&Iron Wolves"), Text("Alliance_uiwindow/alliance_main_page/alliance_name_lb"));
            Assert.Equal("3/100", Text("Alliance_uiwindow/alliance_main_page/alliance_member_lb"));

            game.Run("click Alliance_uiwindow/alliance_comment_list_item");
            Assert.True(Sent(game, "al_wall_msg_get"));
            Assert.Equal("Need wood, please", Text("Alliance_uiwindow/[9002]alliance_comment_item/content_lb"));

            game.Run("click Alliance_uiwindow/Help_all_btn");
            Assert.True(Sent(game, "al_help_all"));
        }
    }

    /// <summary>
    /// The wall reply is written after the first fetch, so the redraw that follows uses rows in
    /// which 9002 is topped. Clicking top must send key1=1 and swap in the untop button; untop then
    /// sends key1=0, and delete sends the same id.
    /// </summary>
    [Fact]
    public void WallRowsAreToppedUntoppedAndDeletedAndTheWallRedraws()
    {
        string row = "Alliance_uiwindow/[9002]alliance_comment_item/";
        using (TestGame game = Start())
        {
            game.Run("send Alliance:action_open", "click Alliance_uiwindow/alliance_comment_list_item");
            // the reply carries the wall with the row topped
            game.Write("svr_al_wall_msg_list", "[[9001, 1700000000, 1, 6, 1001, \"Aldric\", \"Hi\", 1], [9002, 1700000100, 1, 1, 10002, \"Ann\", \"Wood\", 2, 1]]");
            game.Run("click " + row + "top_status_root/manage_status/top_btn");
            Assert.True(Sent(game, "al_wall_msg_top key0=9002 key1=1"));
            Assert.True(Player.Find(row + "top_status_root/manage_status/untop_btn").activeSelf);

            game.Run("click " + row + "top_status_root/manage_status/untop_btn",
                "click " + row + "bot_status_root/manage_status/alliance_comment_delete_btn");
            Assert.True(Sent(game, "al_wall_msg_top key0=9002 key1=0"));
            Assert.True(Sent(game, "al_wall_msg_del key0=9002"));
        }
    }

    [Fact]
    public void AllianceWithoutAllianceOpensTheRecommendation()
    {
        // With an empty svr_alliance reply, opening Alliance must hand off to AllianceRecommend
        // once and leave Alliance itself closed.
        using (TestGame game = Start(new Dictionary<string, string> { { "svr_alliance", "{}" } }))
        {
            List<string> got = Listen("AllianceRecommend:action_open");
            game.Run("send Alliance:action_open");
            Assert.Single(got);
            Assert.False(WindowManager.GetAtive("Alliance"));
        }
    }

    [Fact]
    public void AssistanceListsTheMembersRequests()
    {
        using (TestGame game = Start())
        {
            // Opening with page_state=0 must request al_assist_get, and the first filled
            // transport_item row must name Ann from the sample state.
            game.Run("send AllianceAssistance:action_open page_state=0");
            Assert.True(Sent(game, "al_assist_get"));
            Transform row = Row("AllianceAssistance_uiwindow", "transport_item");
            Assert.Equal("Ann", row.Find("name_desc").GetComponent<UILabel>().text);
        }
    }

    /// <summary>
    /// Picking [1][2] sends 2, the second bracketed value, as key0 on buy. Picking [2][3] then buy
    /// sends nothing at all.
    /// </summary>
    [Fact]
    public void ChangeFlagBuysTheSelectedFlagOnly()
    {
        using (TestGame game = Start())
        {
            game.Run("send AllianceChangeFlag:action_open",
                "click AllianceChangeFlag_uiwindow/[2][3]flag_change_list_item",
                "click AllianceChangeFlag_uiwindow/buy_use_btn");
            // flag 3 is the one in use: nothing is bought
            Assert.False(Sent(game, "al_avatar_change"));

            game.Run("click AllianceChangeFlag_uiwindow/[1][2]flag_change_list_item",
                "click AllianceChangeFlag_uiwindow/buy_use_btn");
            Assert.True(Sent(game, "al_avatar_change key0=2 key1=1 key2=500 key3=-1"));
        }
    }

    /// <summary>
    /// After Dora's first invite, the rewritten svr_al_invite reply marks her invited. After
    /// refresh_invite, invite-all must add no second al_invite, so FindAll still finds one. The
    /// trailing space keeps other names that start with al_invite out of that count.
    /// </summary>
    [Fact]
    public void InviteListsPlayersAndInvitesOnlyTheUninvited()
    {
        using (TestGame game = Start())
        {
            game.Run("send AllianceInvite:action_open");
            Assert.True(Sent(game, "recommend_player_get"));
            Assert.Equal("Dora", Text("AllianceInvite_uiwindow/[10005]invite_list_item/name_desc"));

            game.Run("click AllianceInvite_uiwindow/[10005]invite_list_item/item_invite_btn");
            Assert.True(Sent(game, "al_invite key0=10005 key1=1"));

            game.Write("svr_al_invite", "{\"updt_time\": 0, \"list\": [{\"sid\": 1, \"uid\": 10005, \"uname\": \"Dora\", \"force\": 1, \"avatar\": 1, \"hero_lv\": 1, \"castle_lv\": 1, \"invited\": 1}]}");
            game.Run("send AllianceInvite:action_refresh_invite", "click AllianceInvite_uiwindow/invite_all_btn");
            Assert.Single(game.Requests().FindAll(r => r.StartsWith("al_invite ")));
        }
    }

    [Fact]
    public void JoinShowsTheFirstJoinGemsAndCloses()
    {
        // The login reply sets first_join_al, which makes the join window show its first-join gem
        // label; ok_btn must close the window.
        string login = "{\"gem\": 500, \"first_join_al\": 1}";
        using (TestGame game = Start(new Dictionary<string, string> { { "svr_login", login } }))
        {
            game.Run("send AllianceJoin:action_open");
            Assert.Equal("200", Text("AllianceJoin_uiwindow/first_join_status/gem_num_lb"));
            game.Run("click AllianceJoin_uiwindow/ok_btn");
            Assert.False(WindowManager.GetAtive("AllianceJoin"));
        }
    }

    /// <summary>
    /// Alliance is opened before AllianceLeave so that its closing can be checked. Confirming must
    /// send al_leave, broadcast system:action_alliance_leave once, and close both windows.
    /// </summary>
    [Fact]
    public void LeaveSendsLeaveAndClosesTheAllianceWindows()
    {
        using (TestGame game = Start())
        {
            List<string> got = Listen("system:action_alliance_leave");
            game.Run("send Alliance:action_open", "send AllianceLeave:action_open",
                "click AllianceLeave_uiwindow/confrm_btn");
            Assert.True(Sent(game, "al_leave"));
            Assert.Single(got);
            Assert.False(WindowManager.GetAtive("AllianceLeave"));
            Assert.False(WindowManager.GetAtive("Alliance"));
        }
    }

    [Fact]
    public void ListInfoSearchesByNameAndRejectsShortNames()
    {
        using (TestGame game = Start())
        {
            // Typing Stone and searching sends al_list_get with key0=2 and the text as key1. The
            // reply's row [0] must show the escaped Stone Guard label.
            game.Run("send AllianceListInfo:action_open select_tab=0",
                "input AllianceListInfo_uiwindow/member_input_item Stone",
                "click AllianceListInfo_uiwindow/search_btn");
            Assert.True(Sent(game, "al_list_get key0=2 key1=Stone"));
            Assert.Equal(DocmData.GetEscLabel(76, "SG&Stone Guard"), Text("AllianceListInfo_uiwindow/[0]alliacne_info_item/name_desc"));

            // The count is taken before the two-letter search, so the fact can prove that no
            // request went out and only the error label changed.
            int before = game.Requests().Count;
            game.Run("input AllianceListInfo_uiwindow/member_input_item ab", "click AllianceListInfo_uiwindow/search_btn");
            Assert.Equal(before, game.Requests().Count);
            Assert.Equal("Names need at least 3 letters.", Text("Error_uiwindow/err_desc"));
        }
    }

    [Fact]
    public void ListInfoShowsTheListAgainAfterAnEmptySearch()
    {
        // The empty search reply is set up front, so opening shows no_list_lb. The reply is then
        // rewritten with one alliance, and after a search the member tab must come back and the
        // label hide.
        using (TestGame game = Start(new Dictionary<string, string> { { "svr_al_search", "{\"total_page_num\": 1, \"list\": []}" } }))
        {
            game.Run("send AllianceListInfo:action_open select_tab=0");
            Assert.True(Player.Find("AllianceListInfo_uiwindow/no_list_lb").activeSelf);

            game.Write("svr_al_search", "{\"total_page_num\": 1, \"list\": [{\"sid\": 1, \"aid\": 1002, \"alname\": \"Stone Guard\", \"oid\": 20001, "
                + "\"oname\": \"Greta\", \"member\": 12, \"policy\": 1, \"force\": 480000, \"force_kill\": 0, \"desc\": \"\", \"lang\": 1, "
                + "\"gift_point\": 700, \"al_nick\": \"SG\", \"al_star\": 3, \"flag\": 2}]}");
            game.Run("input AllianceListInfo_uiwindow/member_input_item Stone", "click AllianceListInfo_uiwindow/search_btn");
            Assert.True(Player.Find("AllianceListInfo_uiwindow/member_tab").activeSelf);
            Assert.False(Player.Find("AllianceListInfo_uiwindow/no_list_lb").activeSelf);
        }
    }

    [Fact]
    public void MemberDialogLeadsToProfileAndRankChange()
    {
        using (TestGame game = Start())
        {
            List<string> got = Listen("PlayerInfo:action_open");
            // Ann comes from the model as a PlayerDetail and is sent with Mask's transform in a
            // Hashtable through game.Player.Send, since these values are objects.
            PlayerDetail ann = AllianceModel.PbToPd(AllianceModel.GetAllianceMemberById(10002));
            Hashtable map = new Hashtable();
            map.Add("player", ann);
            map.Add("trans", Player.Find("Mask_uiwindow").transform);
            game.Player.Send("AllianceMemberDialog:action_open", map);
            game.Run("click AllianceMemberDialog_uiwindow/manage_btn");
            Assert.True(WindowManager.GetAtive("AllianceManagePosition"));

            // rank 1 allows one member and Ben holds it already
            game.Run("click AllianceManagePosition_uiwindow/[1]pos_item", "click AllianceManagePosition_uiwindow/assign_btn");
            Assert.False(Sent(game, "al_pos_change"));
            Assert.Equal("No free " + DocmData.GetAlliancePostDesc(1) + " rank left.", Text("Error_uiwindow/err_desc"));

            // Rank 4 has room: assign sends Ann's id 10002 as key0 and rank 4 as key2, then closes
            // the position window.
            game.Run("click AllianceManagePosition_uiwindow/[4]pos_item", "click AllianceManagePosition_uiwindow/assign_btn");
            Assert.True(Sent(game, "al_pos_change key0=10002 key1=2 key2=4"));
            Assert.False(WindowManager.GetAtive("AllianceManagePosition"));

            // The dialog is reopened with the same map. Listen began before any step, so
            // view_player_btn must be the only step here that opens PlayerInfo.
            game.Player.Send("AllianceMemberDialog:action_open", map);
            game.Run("click AllianceMemberDialog_uiwindow/view_player_btn");
            Assert.Single(got);
        }
    }

    [Fact]
    public void NewhandQuitTipPopsOnARefreshAndLeadsToRecommendation()
    {
        string login = "{\"gem\": 500, \"newhand_al_quit_tip\": 1}";
        // Built without Start, so Mask is not opened; the login reply sets newhand_al_quit_tip.
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_login", login } }))
        {
            List<string> got = Listen("AllianceRecommend:action_open");
            // held back at login; the next base refresh pops it
            game.Run("wait 70");
            // After the wait, login_get must have been sent and the tip window must be open. Its
            // ok button hands off to AllianceRecommend once and closes the tip.
            Assert.True(Sent(game, "login_get"));
            Assert.True(WindowManager.GetAtive("AllianceNewhandQuitTip"));
            game.Run("click AllianceNewhandQuitTip_uiwindow/ok_btn");
            Assert.Single(got);
            Assert.False(WindowManager.GetAtive("AllianceNewhandQuitTip"));
        }
    }

    [Fact]
    public void NoticeBoardSavesAnEditedNoticeAndClosesOnAServerError()
    {
        using (TestGame game = Start())
        {
            game.Run("send AllianceNoticeBoard:action_open");
            Assert.Equal("Welcome to the alliance", Text("AllianceNoticeBoard_uiwindow/notice_desc"));
            game.Run("click AllianceNoticeBoard_uiwindow/desc_edit_button",
                "input AllianceNoticeBoard_uiwindow/itme_text_box Rally at dawn",
                "click AllianceNoticeBoard_uiwindow/desc_save_button");
            Assert.True(Sent(game, "al_notice_change key0=Rally at dawn"));
            Assert.True(WindowManager.GetAtive("AllianceNoticeBoard"));

            // The first save kept the window open. Once cmd/al_notice_change carries ret_code 1,
            // the same save still sends the request, but the board must close.
            game.Write("cmd/al_notice_change", "{\"res_header\": {\"ret_code\": 1}}");
            game.Run("click AllianceNoticeBoard_uiwindow/desc_edit_button",
                "input AllianceNoticeBoard_uiwindow/itme_text_box Rally at noon",
                "click AllianceNoticeBoard_uiwindow/desc_save_button");
            Assert.True(Sent(game, "al_notice_change key0=Rally at noon"));
            Assert.False(WindowManager.GetAtive("AllianceNoticeBoard"));
        }
    }

    [Fact]
    public void StoreListsItemsAndBuysIntoTheStore()
    {
        using (TestGame game = Start())
        {
            game.Run("send AllianceStore:action_open");
            Assert.Equal("Speed-up 5 min", Text("AllianceStore_uiwindow/[201][0]alliance_shop_item/name_desc"));
            // Going to history and then funds shows the funds row keyed by member name, [Ann],
            // with 800.
            game.Run("click AllianceStore_uiwindow/history_tab_btn", "click AllianceStore_uiwindow/funds_tab_btn");
            Assert.Equal("800", Text("AllianceStore_uiwindow/[Ann]history_loyalty_list_item/funds_desc"));

            game.Run("click AllianceStore_uiwindow/catalog_tab_btn",
                "click AllianceStore_uiwindow/[4001][0]Chancellor_catalog_list_item/clear_btn");
            Assert.True(Sent(game, "al_item_mark_clear key0=4001"));

            // the buy button sits three levels inside its row in the art
            game.Run("click AllianceStore_uiwindow/[4001][0]Chancellor_catalog_list_item/can_buy_tab_btn/bg/root/chancellor_buy_btn");
            Assert.Equal("Teleport", Text("AllianceStoreBuy_uiwindow/item_name_lb"));
            Assert.Equal("2,000", Text("AllianceStoreBuy_uiwindow/manage_page/own_lb"));
            // Typing 3 and buying must send item 4001 with 3 as key1 and close the buy window.
            game.Run("input AllianceStoreBuy_uiwindow/manage_desc 3", "click AllianceStoreBuy_uiwindow/manage_buy_btn");
            Assert.True(Sent(game, "al_item_buy key0=4001 key1=3"));
            Assert.False(WindowManager.GetAtive("AllianceStoreBuy"));
        }
    }

    [Fact]
    public void PostNoticeSendsTheTextAndRefusesBlankText()
    {
        using (TestGame game = Start())
        {
            game.Run("send PostNotice:action_open");
            // The value is set straight to spaces only; send must post nothing and show the text
            // for error 10201.
            UIInput input = Player.Find("PostNotice_uiwindow/text_box").GetComponent<UIInput>();
            input.value = "   ";
            game.Run("click PostNotice_uiwindow/send_btn");
            Assert.False(Sent(game, "al_wall_msg_add"));
            Assert.Equal(DocmData.GetErrorDesc(10201), Text("Error_uiwindow/err_desc"));

            // Error is closed before typing again; real text is then posted as key0, and
            // PostNotice closes.
            game.Run("send Error:action_close", "input PostNotice_uiwindow/text_box Hello wall", "click PostNotice_uiwindow/send_btn");
            Assert.True(Sent(game, "al_wall_msg_add key0=Hello wall"));
            Assert.False(WindowManager.GetAtive("PostNotice"));
        }
    }

    [Fact]
    public void ProfileLeadsToTheOwnAllianceThePortraitPickerAndAnAllysRank()
    {
        string ann = "{\"svr_player_info\": {\"uid\": 10002, \"uname\": \"Ann\", \"aid\": 1001, \"al_nick\": \"IW\", \"al_pos\": 2}}";
        using (TestGame game = Start(new Dictionary<string, string> { { "cmd/player_info_get", ann } }))
        {
            // With no player_id the profile is the player's own. Its alliance button must open
            // Alliance and its portrait button must open HeroChange.
            game.Run("send PlayerInfo:action_open", "click PlayerInfo_uiwindow/alliance_btn", "click PlayerInfo_uiwindow/king_change_icon_btn");
            Assert.True(WindowManager.GetAtive("Alliance"));
            Assert.True(WindowManager.GetAtive("HeroChange"));
            // A rename refresh must leave the name label ending in Bran; EndsWith allows text
            // before the name.
            game.Run("send PlayerInfo:action_refresh_player_name player_name=Bran");
            Assert.EndsWith("Bran", Text("PlayerInfo_uiwindow/king_name_desc"));

            // Ann's profile, loaded from the cmd/player_info_get reply, leads through manage to
            // the same rank change, and the same al_pos_change, as the member dialog.
            game.Run("send PlayerInfo:action_open player_id=10002", "click PlayerInfo_uiwindow/manage_btn",
                "click AllianceManagePosition_uiwindow/[4]pos_item", "click AllianceManagePosition_uiwindow/assign_btn");
            Assert.True(Sent(game, "al_pos_change key0=10002 key1=2 key2=4"));
        }
    }

    [Fact]
    public void OwnProfileShowsTheRenameButtonAfterAnothersProfile()
    {
        string ann = "{\"svr_player_info\": {\"uid\": 10002, \"uname\": \"Ann\"}}";
        using (TestGame game = Start(new Dictionary<string, string> { { "cmd/player_info_get", ann } }))
        {
            // Another player's profile is shown first, then the own one, whose rename button must
            // be active again.
            game.Run("send PlayerInfo:action_open player_id=10002", "send PlayerInfo:action_open");
            Assert.True(Player.Find("PlayerInfo_uiwindow/player_info/edit_name_btn").activeSelf);
        }
    }

    [Fact]
    public void InviteListRowOpensTheProfileWhoseInviteIsSentOnce()
    {
        string dora = "{\"svr_player_info\": {\"uid\": 10005, \"uname\": \"Dora\"}}";
        using (TestGame game = Start(new Dictionary<string, string> { { "cmd/player_info_get", dora } }))
        {
            game.Run("send AllianceInvite:action_open");
            Assert.Equal("Dora", Text("AllianceInvite_uiwindow/[10005]invite_list_item/name_desc"));
            // Clicking the row itself, not its invite button, must fetch Dora's profile and show
            // an invite button there.
            game.Run("click AllianceInvite_uiwindow/[10005]invite_list_item");
            Assert.True(Sent(game, "player_info_get key0=10005"));
            Assert.True(Player.Find("PlayerInfo_uiwindow/invite_btn").activeSelf);

            game.Run("click PlayerInfo_uiwindow/invite_btn");
            // One click must log exactly one al_invite for Dora, and the profile's invite button
            // then hides.
            Assert.Single(game.Requests().FindAll(r => r.StartsWith("al_invite key0=10005 key1=1 ")));
            Assert.False(Player.Find("PlayerInfo_uiwindow/invite_btn").activeSelf);
        }
    }
}
