/*
 * Checks mail list and detail, mail writing, alliance broadcasts and chat fetching. Mail and Page
 * build the server's JSON, which Tables supplies as the canned cmd/mail_detail_get reply. List
 * rows are addressed as [index][mail id], and requests are matched by prefix with a trailing space
 * that ends the last key. The chat tests check ChatModel after the fetches that follow login,
 * either with no commands at all or after waiting for a retry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MailTest
{
    /// <summary>
    /// Root paths of the two mail windows, prefixed onto every row and button path.
    /// </summary>
    const string LIST = "MailListInfo_uiwindow";
    const string DETAIL = "MailDetail_uiwindow";

    /// <summary>
    /// Puts the id first, the sender name at index 4 and the type at index 8 of "base". Title and
    /// content are "T" and "C" followed by the id, so Mail(501, ...) reads T501 and C501. The
    /// reward text is inserted raw, for example "[]" or "[[3,1,500]]".
    /// </summary>
    static string Mail(long id, int type, string from, int read, string reward, int star = 0)
    {
        return "{\"base\":[" + id + ",1797250000,1,2001,\"" + from + "\",1001,0,0," + type + ",[],\"KNT\",3,4,\"Me\",\"\"],"
            + "\"text\":{\"title\":\"T" + id + "\",\"content\":\"C" + id + "\",\"url\":\"\"},"
            + "\"star\":" + star + ",\"read\":" + read + ",\"reward\":" + reward + ",\"collect\":0}";
    }

    /// <summary>
    /// total_num equals the number of mails passed and cur_page is always 1; with no mails the
    /// entries array is empty. unread_num is fixed at 1 whatever the mails say.
    /// </summary>
    static string Page(params string[] mails)
    {
        return "{\"svr_mail_detail_list\":{\"total_num\":" + mails.Length + ",\"unread_num\":1,\"cur_page\":1,\"entries\":["
            + string.Join(",", mails) + "]}}";
    }

    /// <summary>
    /// Reads the arguments as key, value, key, value. A later duplicate key overwrites the earlier
    /// one, and an odd count throws when pairs[i + 1] runs past the end.
    /// </summary>
    static Dictionary<string, string> Tables(params string[] pairs)
    {
        Dictionary<string, string> tables = new Dictionary<string, string>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            tables[pairs[i]] = pairs[i + 1];
        }
        return tables;
    }

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// A prefix match: "mail_read key0=0:501 " with its space cannot match 0:5010, while "mail_read
    /// key0=0:502" with no space matches any 502 request.
    /// </summary>
    static bool Sent(TestGame game, string request)
    {
        return game.Requests().Any(r => r.StartsWith(request));
    }

    // The mail box is missing: an empty MailDetail window stands under the list, as the box would.
    static void OpenList(TestGame game)
    {
        game.Run("send MailDetail:action_open mail_type=1", "send MailListInfo:action_open mail_type=1");
    }

    [Fact]
    public void MailListLoadsTheTypeAndMarksItsUnreadMailRead()
    {
        // Mail 501 from Alice is unread and mail 502 from Bob is read; both are of type 1.
        string page = Page(Mail(501, 1, "Alice", 0, "[]"), Mail(502, 1, "Bob", 1, "[]"));
        using (TestGame game = new TestGame(Tables("cmd/mail_detail_get", page)))
        {
            OpenList(game);
            Assert.True(Sent(game, "mail_detail_get key0=1 "));
            // An unread row shows the content in its unread state, and a read row shows the sender
            // in its read state.
            Assert.Equal("C501", Text(LIST + "/[0][501]mail_list_item/have_unread_status/content_lb"));
            Assert.Equal("Bob", Text(LIST + "/[1][502]mail_list_item/no_unread_status/title_lb"));
            Assert.True(Player.Find(LIST + "/[0][501]mail_list_item/bg_status/unread_bg").activeSelf);
            Assert.True(Player.Find(LIST + "/[1][502]mail_list_item/bg_status/have_read_bg").activeSelf);

            // Mark-all-read sends only the unread mail 501, as "type:id" with type 0. Its row is
            // then redrawn in the read state.
            game.Run("click " + LIST + "/mail_readed_btn");
            Assert.True(Sent(game, "mail_read key0=0:501 "));
            Assert.False(Sent(game, "mail_read key0=0:502"));
            Assert.Equal("Alice", Text(LIST + "/[0][501]mail_list_item/no_unread_status/title_lb"));
        }
    }

    [Fact]
    public void LoadMoreAsksForTheNextPage()
    {
        // Says 25 mails exist while returning only one, so loading more is possible.
        string page = Page(Mail(501, 1, "Alice", 0, "[]")).Replace("\"total_num\":1", "\"total_num\":25");
        using (TestGame game = new TestGame(Tables("cmd/mail_detail_get", page)))
        {
            OpenList(game);
            game.Run("send MailListInfo:action_add_more_mail_item");
            // The extra request still asks for type 1 and ends with the page number 2.
            Assert.Contains(game.Requests(), r => r.StartsWith("mail_detail_get key0=1 ") && r.EndsWith(" page=2"));
        }
    }

    [Fact]
    public void MailWithRewardIsDeletedOnlyAfterCollecting()
    {
        // Only mail 501 carries a reward.
        string page = Page(Mail(501, 1, "Alice", 0, "[[3,1,500]]"), Mail(502, 1, "Bob", 1, "[]"));
        using (TestGame game = new TestGame(Tables("cmd/mail_detail_get", page)))
        {
            OpenList(game);
            game.Run("click " + LIST + "/[0][501]mail_list_item");
            Assert.Equal("T501", Text(DETAIL + "/mail_detail_page/title_lb"));
            Assert.True(Sent(game, "mail_read key0=0:501 "));
            // On the first of two mails, the previous button is hidden and the next button is
            // shown.
            Assert.False(Player.Find(DETAIL + "/mail_detail_page/last_page_btn").activeSelf);
            Assert.True(Player.Find(DETAIL + "/mail_detail_page/next_page_btn").activeSelf);

            game.Run("click " + DETAIL + "/delete_btn");
            Assert.Equal("Collect the reward before deleting this mail.", Text("Error_uiwindow/err_desc"));
            // The uncollected reward blocks the delete before any request is sent.
            Assert.False(Sent(game, "mail_del"));

            game.Run("click Error_uiwindow/ok_btn", "click " + DETAIL + "/collect_btn");
            // Collecting sends the plain id, without the "0:" prefix that read and delete use.
            Assert.True(Sent(game, "mail_reward_collect key0=501 "));
            Assert.True(Player.Find(DETAIL + "/mail_detail_page/collected_lb").activeSelf);

            // After the reward is collected, the confirmed delete goes out, and the list moves 502
            // up to row 0 and hides the old row 1.
            game.Run("click " + DETAIL + "/delete_btn", "click Error_uiwindow/ok_btn");
            Assert.True(Sent(game, "mail_del key0=0:501 "));
            Assert.Equal("Bob", Text(LIST + "/[0][502]mail_list_item/no_unread_status/title_lb"));
            Assert.False(Player.Find(LIST + "/[1][502]mail_list_item").activeSelf);
        }
    }

    [Fact]
    public void StarredMailIsNotDeletedAndAFailedDeleteKeepsIt()
    {
        string page = Page(Mail(501, 1, "Alice", 1, "[]"), Mail(502, 1, "Bob", 1, "[]"));
        // Every mail_del fails with ret_code 7.
        using (TestGame game = new TestGame(Tables("cmd/mail_detail_get", page, "cmd/mail_del", "{\"res_header\":{\"ret_code\":7}}")))
        {
            OpenList(game);
            game.Run("click " + LIST + "/[1][502]mail_list_item", "click " + DETAIL + "/mark_btn");
            Assert.True(Sent(game, "mail_star key0=0:502 "));
            // Starring 502 from the detail lights the star icon there.
            Assert.True(Player.Find(DETAIL + "/mail_detail_page/mark_btn/star_icon").activeSelf);
            game.Run("click " + DETAIL + "/delete_btn");
            Assert.Equal("Starred mail cannot be deleted.", Text("Error_uiwindow/err_desc"));

            // Unstars, then deletes and confirms; the failed delete leaves the detail open on the
            // same mail.
            game.Run("click Error_uiwindow/ok_btn", "click " + DETAIL + "/mark_btn", "click " + DETAIL + "/delete_btn", "click Error_uiwindow/ok_btn");
            Assert.True(Sent(game, "mail_unstar key0=0:502 "));
            Assert.True(Sent(game, "mail_del key0=0:502 "));
            Assert.True(WindowManager.GetAtive("MailDetail"));
            Assert.Equal("T502", Text(DETAIL + "/mail_detail_page/title_lb"));
        }
    }

    [Fact]
    public void ConversationIsReloadedAfterAReplyAndBlocksTheOtherPlayerOnConfirm()
    {
        // Alice (2001) wrote to the player (1001 in the sample state); a conversation is display type 0.
        string page = Page(Mail(5000000601, 0, "Alice", 0, "[]"));
        using (TestGame game = new TestGame(Tables("cmd/mail_detail_get", page)))
        {
            MailBrief brief = new MailBrief();
            brief.m_display_type = 0;
            brief.m_player_id.m_sender_id = 2001;
            brief.m_icon_name = "player-3";
            Hashtable open = new Hashtable();
            open.Add("mail_type", 0);
            open.Add("mail_brief", brief);
            // The brief is an object, which the command text cannot carry, so the open is sent
            // directly with a Hashtable.
            game.Player.Send("MailDetail:action_open", open);
            // A conversation open alone does not show the window; the reply callback below loads
            // and shows it.
            Assert.False(WindowManager.GetAtive("MailDetail"));

            game.Run("send MailDetail:action_reply_call_back");
            // The conversation is fetched by type 0 and the other player's id, then its unread
            // line is marked read.
            Assert.True(Sent(game, "mail_detail_get key0=0 key1=2001 "));
            Assert.True(Sent(game, "mail_read key0=0:5000000601 "));
            // The name label puts the alliance nick in parentheses before the sender.
            Assert.Equal("(KNT)Alice", Text(DETAIL + "/player_mail_page/player_name_lb"));
            // Conversation rows take a third index after the mail id.
            Assert.Equal("C5000000601", Text(DETAIL + "/[0][5000000601][0]mail_list_item/content_lb"));

            game.Run("click " + DETAIL + "/block_btn", "click Error_uiwindow/right_btn");
            // Blocking needs the confirm button and sends the player's id, name and 3.
            Assert.True(Sent(game, "black_list_insert key0=2001 key1=Alice key2=3 "));
            Assert.True(Player.Find(DETAIL + "/block_btn/block_icon").activeSelf);
            game.Run("click " + DETAIL + "/block_btn");
            // Unblocking is sent without any confirm step and clears the icon.
            Assert.True(Sent(game, "black_list_remove key0=2001 "));
            Assert.False(Player.Find(DETAIL + "/block_btn/block_icon").activeSelf);

            // A conversation line has its own delete button, which also asks for confirmation.
            game.Run("click " + DETAIL + "/[0][5000000601][0]mail_list_item/item_delete_btn", "click Error_uiwindow/ok_btn");
            Assert.True(Sent(game, "mail_del key0=0:5000000601 "));
        }
    }

    [Fact]
    public void MailWriteSendsTheTypedMailAndRefusesAnEmptyRecipient()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send MailWrite:action_open", "input MailWrite_uiwindow/content_input Hello Bob", "click MailWrite_uiwindow/send_btn");
            // Content without a recipient is refused and no mail_send goes out.
            Assert.Equal("Please enter a recipient.", Text("Error_uiwindow/err_desc"));
            Assert.False(Sent(game, "mail_send"));

            game.Run("click Error_uiwindow/ok_btn", "input MailWrite_uiwindow/to_input Bob", "click MailWrite_uiwindow/send_btn");
            // key2 goes out empty, key3 carries the typed content, and a successful send closes
            // the writer.
            Assert.True(Sent(game, "mail_send key0=0 key1=Bob key2= key3=Hello Bob "));
            Assert.False(WindowManager.GetAtive("MailWrite"));
        }
    }

    [Fact]
    public void BroadcastSendsTheTypedAdAndShowsTheServerError()
    {
        using (TestGame game = new TestGame(Tables("cmd/send_alliance_ad", "{\"res_header\":{\"ret_code\":10500}}")))
        {
            game.Run("send Broadcast:action_open");
            // With no running ad, the content label shows the default text.
            Assert.Equal("Join our alliance!", Text("Broadcast_uiwindow/broadcast_root/bc_content_desc"));

            game.Run("input Broadcast_uiwindow/send_broadcast_status/bc_input Join KNT now", "click Broadcast_uiwindow/send_btn");
            Assert.True(Sent(game, "send_alliance_ad key0=0 key1=Join KNT now "));
            // Code 10500 is shown as "#error:10500", and the window stays open.
            Assert.Equal("#error:10500", Text("Error_uiwindow/err_desc"));
            Assert.True(WindowManager.GetAtive("Broadcast"));
        }
    }

    [Fact]
    public void BroadcastShowsTheRunningAdOfTheOwnAlliance()
    {
        string ad = "{\"id\":0,\"type\":0,\"end_time\":4102444800,\"content\":\"We recruit\",\"alliance\":{\"sid\":1,\"aid\":11,"
            + "\"alname\":\"Knights\",\"oid\":1,\"oname\":\"Al\",\"member\":3,\"policy\":1,\"force\":0,\"force_kill\":0,"
            + "\"desc\":\"\",\"lang\":0,\"gift_point\":0,\"al_nick\":\"KNT\"}}";
        // The alliance in svr_alliance has the same aid, 11, as the ad's alliance, which makes the
        // ad the player's own.
        using (TestGame game = new TestGame(Tables("svr_adv", ad, "svr_alliance", "{\"base\":[11,\"Knights\"]}")))
        {
            game.Run("send Broadcast:action_open");
            Assert.True(Player.Find("Broadcast_uiwindow/display_broadcast_status").activeSelf);
            // The title puts the ad's al_nick in parentheses before the alliance name.
            Assert.Equal("(KNT)Knights is recruiting", Text("Broadcast_uiwindow/broadcast_root/bc_title_desc"));
            Assert.Equal("We recruit", Text("Broadcast_uiwindow/broadcast_root/bc_content_desc"));
        }
    }

    [Fact]
    public void ChatIsFetchedAfterLoginWithoutBlockedSendersAndAgainFromTheNewestLine()
    {
        // The reply blocks sender 2002, Bob, adds one system broadcast with the params "Alice&10",
        // and has two global lines with ids 1001 and 1002.
        string chat = "{\"svr_black_list\":[[2002,\"Bob\",4]],"
            + "\"svr_broadcast\":[{\"tick\":1,\"type\":1,\"params\":\"Alice&10\"}],"
            + "\"svr_chat\":{\"global_list\":["
            + "[1001,2001,\"Alice\",\"Hello world\",\"Knights\",0,11,0,\"\",1,3,0,0,0,0,\"KNT\",\"\",1797250000],"
            + "[1002,2002,\"Bob\",\"Hi Alice\",\"\",0,0,0,\"\",0,4,0,0,0,0,\"\",\"\",1797250100]],"
            + "\"group_list\":[],\"push_list\":[]}}";
        using (TestGame game = new TestGame(Tables("cmd/chat", chat)))
        {
            // The first chat request after login asks from gtime 0.
            Assert.True(Sent(game, "chat ") && game.Requests().First(r => r.StartsWith("chat ")).Contains(" gtime=0 "));
            // A later poll asks from 1002, the id of the newest line received.
            Assert.Contains(game.Requests(), r => r.StartsWith("chat ") && r.Contains(" gtime=1002 "));
            // The stand-in answers every poll with the same lines, so they may come twice.
            List<string> lines = ChatModel.GetChatList(0, 0).Select(c => c.m_user_name + ": " + c.m_content).Distinct().ToList();
            // Bob's line is dropped because he is blocked, and the broadcast becomes a line from
            // System with Alice and 10 filled into its text.
            Assert.Equal(new[] { "Alice: Hello world", "System: Alice reached level 10!" }, lines);
        }
    }

    [Fact]
    public void ASystemChatLineWithoutParamsKeepsTheOtherLines()
    {
        // The first line has sender 0, an empty name and no params; it must not stop the line
        // after it.
        string chat = "{\"svr_chat\":{\"global_list\":["
            + "[1000,0,\"\",\"Server restarts soon\",\"\",0,0,0,\"\",0,0,0,0,0,0,\"\",\"\",1797249900],"
            + "[1001,2001,\"Alice\",\"Hello world\",\"Knights\",0,11,0,\"\",1,3,0,0,0,0,\"KNT\",\"\",1797250000]],"
            + "\"group_list\":[],\"push_list\":[]}}";
        using (TestGame game = new TestGame(Tables("cmd/chat", chat)))
        {
            List<string> lines = ChatModel.GetChatList(0, 0).Select(c => c.m_content).Distinct().ToList();
            // Both lines are kept, in their order in the reply.
            Assert.Equal(new[] { "Server restarts soon", "Hello world" }, lines);
        }
    }

    [Fact]
    public void AFailedChatFetchIsRetried()
    {
        using (TestGame game = new TestGame(Tables("cmd/chat", "{\"res_header\":{\"ret_code\":5}}")))
        {
            // Counts the fetches made during start-up before waiting.
            int count = game.Requests().Count(r => r.StartsWith("chat "));
            game.Run("wait 5");
            // Waiting 5 adds exactly one more chat request after the failed one.
            Assert.Equal(count + 1, game.Requests().Count(r => r.StartsWith("chat ")));
        }
    }
}
