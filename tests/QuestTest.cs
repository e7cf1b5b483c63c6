/*
 * Covers quest-related popups: the guide warning, rank, bounty and its reward popup, event reward
 * tips, the buff countdown, reward dialog, help info, reward show, daily login, the new-hand
 * tutorial and quest guides. Tests set server tables either when TestGame is built or later with
 * game.Write followed by MdUtil.RequestUpdate, then drive windows and read their labels, active
 * objects and requests. MainSceneOpen asserts that login reached the main scene before popups are
 * expected, and Step builds the tutorial step JSON used in op_guide_config.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Quests, the tutorial, tips, rewards, ranks and bounties.
/// </summary>
public class QuestTest
{
    /// <summary>
    /// A bounty table template: %NODE% is replaced with a finish_node list, for example [[101,0]],
    /// naming base entry 101.
    /// </summary>
    const string BOUNTY = "{\"has_bounty\":1,\"next_refresh_time\":1900000000,"
        + "\"goal\":{\"get_star\":4,\"s_stage\":[3,6,9],\"reward\":[[[1,0,100]],[[1,0,200]],[[1,0,300]]]},"
        + "\"base\":{\"101\":[[2,5,1,0,1],5,0,1,1,[5,10,20],[[[1,0,50]],[[1,0,80]],[[1,0,100]]],1,[1,2,3]]},"
        + "\"finish_node\":%NODE%,\"finish_bounty\":[]}";

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    static bool Shown(string path)
    {
        return Player.Find(path).activeSelf;
    }

    [Fact]
    public void GuideWarningShowsTheTextAndContinueSendsTheCallback()
    {
        using (TestGame game = new TestGame())
        {
            bool called = false;
            // The listener name is passed as call_back, so the continue button has to broadcast
            // exactly that message.
            MsgManager.AddListener("test:guide_back", (Hashtable map) => called = true);
            MainSceneOpen(game);
            game.Run("send GuideWarning:action_open text=Hi call_back=test:guide_back");
            Assert.Equal("Hi", Text("GuideWarning_uiwindow/new_hand_desc"));
            game.Run("click GuideWarning_uiwindow/continue_btn");
            Assert.True(called);
        }
    }

    [Fact]
    public void RankShowsTheChampionsAndClosesOnAServerError()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Rank:action_open");
            // Opening requests rank type 0 and fills the first row with points grouped by
            // thousands.
            Assert.Contains(game.Requests(), r => r.StartsWith("rank key0=0"));
            Assert.Equal("125,000", Text("Rank_uiwindow/rank_kingdom_list_root/[1]rank_item/kingdom_list_points"));
            Assert.Equal("Arthur", Text("Rank_uiwindow/rank_kingdom_list_root/[1]rank_item/kingdom_list_rank"));

            // Later rank replies fail, so switching to the kingdom tab requests again and the
            // window closes on the error.
            game.Write("cmd/rank", "{\"res_header\":{\"ret_code\":1}}");
            game.Run("click Rank_uiwindow/kingdom_group_btn");
            Assert.False(WindowManager.GetAtive("Rank"));
        }
    }

    [Fact]
    public void BountyShowsStarsAndGoalsAndClosesWithoutABounty()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Bounty:action_open");
            Assert.Equal("4/6", Text("Bounty_uiwindow/bounty_progress_bar/desc"));
            Assert.EndsWith("Train troops", Text("Bounty_uiwindow/goals_list_root/info_desc"));
        }
        // With has_bounty 0 the window closes as soon as it opens.
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_bounty", "{\"has_bounty\":0}" } }))
        {
            game.Run("send Bounty:action_open");
            Assert.False(WindowManager.GetAtive("Bounty"));
        }
    }

    [Fact]
    public void AFinishedBountyGoalPopsTheRewardOnceOnlyTheMainSceneIsOpen()
    {
        using (TestGame game = new TestGame())
        {
            MainSceneOpen(game);
            // Goal 101 is written as finished while HelpInfo covers the main scene.
            game.Write("svr_bounty", BOUNTY.Replace("%NODE%", "[[101,0]]"));
            game.Run("send HelpInfo:action_open src_type=8");
            // RequestUpdate applies the written table; the reward popup stays away while HelpInfo
            // is open and appears once it closes.
            MdUtil.RequestUpdate();
            game.Run("wait 1");
            Assert.False(WindowManager.GetAtive("BountyReward"));
            game.Run("send HelpInfo:action_close", "wait 1");
            Assert.True(WindowManager.GetAtive("BountyReward"));
            Assert.EndsWith("Train troops", Text("BountyReward_uiwindow/goal_info_root/info_desc"));
        }
    }

    [Fact]
    public void AnEventRewardNoticePopsAndOkLetsTheNextOneCome()
    {
        string tip = "[{\"event_id\":7,\"event_type\":1,\"reward_type\":1,\"num\":3,\"score_get\":900,\"score_list\":[100],\"reward\":[[3,1,500]]}]";
        using (TestGame game = new TestGame())
        {
            MainSceneOpen(game);
            game.Write("svr_event_reward_window", tip);
            MdUtil.RequestUpdate();
            game.Run("wait 1");
            Assert.True(WindowManager.GetAtive("EventRewardTip"));
            // The tip's num of 3 is shown as the rank number.
            Assert.Equal("3", Text("EventRewardTip_uiwindow/reward_type_root/rank_status/rank_no_desc"));
            game.Run("click EventRewardTip_uiwindow/ok_btn");
            Assert.False(WindowManager.GetAtive("EventRewardTip"));
            // OK clears PopTipsShowing, which is what lets the next queued tip come.
            Assert.False(PopTipsCtl.PopTipsShowing);
        }
    }

    [Fact]
    public void CountDownTicksTheBuffsTimeAndClosesWhenItRunsOut()
    {
        // The boost action ends 90 seconds from now and started an hour earlier, so the countdown
        // first reads 00:01:30, within "00:01:".
        long end = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 90;
        Dictionary<string, string> tables = new Dictionary<string, string>
        {
            { "op_game_data", "{\"boost\":{\"201\":{\"a0\":1}}}" },
            { "svr_action_list", "[{\"basic\":[1,0,0,0,0,0,0," + (end - 3600) + ",3600," + end + ",11,0],\"param\":[5,10,3600,201]}]" },
        };
        using (TestGame game = new TestGame(tables))
        {
            game.Run("send CountDown:action_open");
            string before = Text("CountDown_uiwindow/normal_tab/normal_desc");
            // Two seconds of waiting must change the displayed time.
            game.Run("wait 2");
            Assert.StartsWith("Time left: 00:01:", before);
            Assert.NotEqual(before, Text("CountDown_uiwindow/normal_tab/normal_desc"));
        }
        // With no boost action in the sample, the countdown closes itself within the two-second
        // wait.
        using (TestGame game = new TestGame())
        {
            game.Run("send CountDown:action_open", "wait 2");
            Assert.False(WindowManager.GetAtive("CountDown"));
        }
    }

    [Fact]
    public void RewardDialogDescribesTheTappedReward()
    {
        using (TestGame game = new TestGame())
        {
            Hashtable map = new Hashtable();
            // [3,1,500] parses as a food reward, and WindowManager.s_root is passed as the tapped
            // transform.
            map.Add(KEY.REWARD, DataUtil.ParseReward(new JSONObject("[3,1,500]")));
            map.Add(KEY.TRANS, WindowManager.s_root);
            // The map holds parsed objects, so it goes through Player.Send, and Settle lets the
            // window build before it is read.
            game.Player.Send("RewardDialog:action_open", map);
            game.Player.Settle();
            Assert.Equal("Food", Text("RewardDialog_uiwindow/item_name"));
            game.Run("send RewardDialog:action_close");
            Assert.False(WindowManager.GetAtive("RewardDialog"));
        }
    }

    [Fact]
    public void RewardDialogShowsTheNormalBackgroundAgainAfterAnEquipment()
    {
        using (TestGame game = new TestGame())
        {
            // An equipment reward comes first, then food; after both, the normal background must
            // be active again, so the equipment view does not carry over.
            foreach (string reward in new[] { "[23,1,1]", "[3,1,500]" })
            {
                Hashtable map = new Hashtable();
                map.Add(KEY.REWARD, DataUtil.ParseReward(new JSONObject(reward)));
                map.Add(KEY.TRANS, WindowManager.s_root);
                game.Player.Send("RewardDialog:action_open", map);
                game.Player.Settle();
                game.Run("send RewardDialog:action_close");
            }
            Assert.True(Shown("RewardDialog_uiwindow/normal_bg"));
        }
    }

    [Fact]
    public void HelpInfoShowsTheHelpTextOfItsSource()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send HelpInfo:action_open src_type=8");
            // Show returns the window's text, which holds both the topic title for source 8 and
            // its help text.
            Assert.Contains("Rankings", game.Player.Show("HelpInfo_uiwindow"));
            Assert.Contains("The strongest lords of the kingdom.", game.Player.Show("HelpInfo_uiwindow"));
        }
    }

    [Fact]
    public void RewardShowOpensWhenAReplyCarriesARewardWindow()
    {
        // A reward window in the login reply opens RewardShow right away, while an empty reward
        // list opens nothing.
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_reward_window", "{\"type\":0,\"chest_id\":0,\"get_type\":0,\"reward\":[[3,1,500]]}" } }))
        {
            Assert.True(WindowManager.GetAtive("RewardShow"));
            Assert.Contains("x500", game.Player.Show("RewardShow_uiwindow"));
            game.Run("click RewardShow_uiwindow/reward_ok_btn");
            Assert.False(WindowManager.GetAtive("RewardShow"));
        }
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_reward_window", "{\"type\":0,\"chest_id\":0,\"get_type\":0,\"reward\":[]}" } }))
        {
            Assert.False(WindowManager.GetAtive("RewardShow"));
        }
    }

    [Fact]
    public void DailyLoginShowsTheBoxesAndTheDaysStillNeeded()
    {
        using (TestGame game = new TestGame())
        {
            ConnLoginInfo info = new ConnLoginInfo();
            info.m_conn_login_days = 2;
            info.m_item_list = new List<ConnLoginItem>();
            // Five daily boxes with 100 to 500 food and the first two marked with status 2; box
            // [4] is day 5, so with 2 login days it shows 500 and 5 - 2 = 3 days still needed.
            for (int i = 0; i < 5; i++)
            {
                ConnLoginItem item = new ConnLoginItem();
                item.m_day_idx = i + 1;
                item.m_status = i < 2 ? 2 : 0;
                item.m_reward = DataUtil.ParseReward(new JSONObject("[3,1," + (i + 1) * 100 + "]"));
                info.m_item_list.Add(item);
            }
            Hashtable map = new Hashtable();
            map.Add("info", info);
            game.Player.Send("DailyLogin:action_open", map);
            game.Player.Settle();
            Assert.Equal("Login days: 2", Text("DailyLogin_uiwindow/login_count_desc"));
            game.Run("click DailyLogin_uiwindow/[4]item_giftbox");
            Assert.Equal("X500", Text("DailyLogin_uiwindow/item_detail_status_root/item_count_desc"));
            Assert.Equal("3 more days", Text("DailyLogin_uiwindow/item_detail_status_root/no_login_status/need_count_lb"));
        }
    }

    [Fact]
    public void TheTutorialRunsItsStepsAndReportsTheStageFinished()
    {
        Dictionary<string, string> tables = new Dictionary<string, string>
        {
            { "op_guide_trigger", "{\"1\":{\"id\":1,\"priority\":1,\"o\":{\"a0\":0,\"a1\":0,\"a2\":0}}}" },
            { "op_guide_config", "{\"1\":[" + Step(1).Replace("}", ",\"finish_quest_id\":11}") + "," + Step(2) + "]}" },
            { "svr_quest", "{\"top_quest_list_to_claim\":[]}" },
            { "cmd/guide_finish", "{\"res_header\":{\"ret_code\":1}}" },
        };
        // The guide_finish reply starts out refused, so the tutorial cannot end on the first try.
        using (TestGame game = new TestGame(tables))
        {
            Assert.True(WindowManager.GetAtive("NewHandGuide"));
            Assert.Equal("Welcome, my lord", Text("NewHandGuide_uiwindow/new_hand_caption/new_hand_desc"));
            game.Run("click NewHandGuide_uiwindow/new_hand_caption_next_button");
            Assert.Equal("Build your city", Text("NewHandGuide_uiwindow/new_hand_caption/new_hand_desc"));
            // Finishing step 1 puts quest 11 into the claim list.
            Assert.Equal("[11]", DataManager.GetTable("svr_quest").m_data["top_quest_list_to_claim"].ToString());

            // while the tutorial runs, GuideModel answers the quest claim itself
            NetProtocol.AsyncRequest(QuestModel.TopQuestToClaim(11));
            // Settle lets the request and its local answer complete before the claim list is
            // checked.
            game.Player.Settle();
            Assert.DoesNotContain(game.Requests(), r => r.StartsWith("quest_claim"));
            Assert.Equal("[]", DataManager.GetTable("svr_quest").m_data["top_quest_list_to_claim"].ToString());

            // the stage is done only when the server takes guide_finish
            game.Run("click NewHandGuide_uiwindow/new_hand_caption_next_button");
            Assert.Contains(game.Requests(), r => r.StartsWith("guide_finish "));
            // The refused guide_finish leaves the tutorial open.
            Assert.True(WindowManager.GetAtive("NewHandGuide"));
            // After an accepted reply is written, the guide_finish message closes the tutorial.
            game.Write("cmd/guide_finish", "{}");
            game.Run("send NewHandGuide:action_guide_finish");
            Assert.False(WindowManager.GetAtive("NewHandGuide"));
        }
    }

    [Fact]
    public void TheTutorialAnswersTrainingItself()
    {
        Dictionary<string, string> tables = new Dictionary<string, string>
        {
            { "op_guide_trigger", "{\"1\":{\"id\":1,\"priority\":1,\"o\":{\"a0\":0,\"a1\":0,\"a2\":0}}}" },
            { "op_guide_config", "{\"1\":[" + Step(1) + "]}" },
        };
        using (TestGame game = new TestGame(tables))
        {
            game.Run("send TrainTroops:action_open troop_id=0 status=0", "click TrainTroops_uiwindow/train_btn");
            // GuideModel answers itself and takes the requirement [3, 0, 100] (100 gold) from the stock.
            Assert.DoesNotContain(game.Requests(), r => r.StartsWith("troop_train"));
            Assert.Equal(9900, DataManager.GetTable("svr_city_list").m_data[0]["resource"][0].l);
        }
    }

    [Fact]
    public void QuestGuidePointsAtTheTargetAndReportsTheQuestWhenTapped()
    {
        // A quest guide step that points at an object named build_btn, is forced, and uses label
        // 2.
        string step = "{\"actiontype\":0,\"scenetype\":0,\"baseid\":0,\"click_button_type\":0,\"clickobj\":\"build_btn\",\"subclickobj\":\"\","
            + "\"forcecheck\":true,\"camera\":\"uiCamera\",\"scrollcamera\":\"\",\"scrollcamerapos\":0,\"scrollcameradirection\":0,\"blacklayer\":true,"
            + "\"labelid\":2,\"people\":\"\",\"captionstatus\":1,\"param\":\"\"}";
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "op_quest_guide_config", "{\"5\":[" + step + "]}" } }))
        {
            MainSceneOpen(game);
            // The named GameObject is the target the guide looks up, so the fake click button can
            // be placed.
            new GameObject("build_btn");
            // quest_guide_type 5 picks config key 5, and id 7 comes back as key1 of quest_finish.
            game.Run("send QuestGuide:action_open quest_guide_type=5 id=7", "wait 1");
            Assert.Equal("Build your city", Text("QuestGuide_uiwindow/new_hand_desc"));
            Assert.True(Shown("QuestGuide_uiwindow/fake_click_button"));
            game.Run("click QuestGuide_uiwindow/fake_click_button");
            Assert.Contains(game.Requests(), r => r.StartsWith("quest_finish key0=5 key1=7"));
            Assert.False(WindowManager.GetAtive("QuestGuide"));

            // a step that is not forced ends on a tap outside its target, reporting nothing
            game.Write("op_quest_guide_config", "{\"5\":[" + step.Replace("\"forcecheck\":true", "\"forcecheck\":false") + "]}");
            // RequestUpdate applies the rewritten config before the next guide opens.
            MdUtil.RequestUpdate();
            game.Run("send QuestGuide:action_open quest_guide_type=5 id=8", "wait 1", "click QuestGuide_uiwindow/ui_mask_layer_hide");
            Assert.False(WindowManager.GetAtive("QuestGuide"));
            Assert.DoesNotContain(game.Requests(), r => r.StartsWith("quest_finish key0=5 key1=8"));
        }
    }

    [Fact]
    public void QuestGuideToUpgradeABuildingPointsAtThatBuilding()
    {
        // Here the step's clickobj names building 9 instead of an object.
        string step = "{\"actiontype\":1,\"scenetype\":0,\"baseid\":0,\"click_button_type\":0,\"clickobj\":\"9\",\"subclickobj\":\"\","
            + "\"forcecheck\":true,\"camera\":\"uiCamera\",\"scrollcamera\":\"\",\"scrollcamerapos\":0,\"scrollcameradirection\":0,\"blacklayer\":true,"
            + "\"labelid\":2,\"people\":\"\",\"captionstatus\":1,\"param\":\"\"}";
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "op_quest_guide_config", "{\"5\":[" + step + "]}" } }))
        {
            MainSceneOpen(game);
            // Building 9 (the forge) stands at 30001 in the sample city.
            new GameObject("[30001]place");
            game.Run("send QuestGuide:action_open quest_guide_type=5 id=7", "wait 1");
            Assert.Equal("Build your city", Text("QuestGuide_uiwindow/new_hand_desc"));
            Assert.True(Shown("QuestGuide_uiwindow/fake_click_button"));
        }
    }

    // Popups wait for login to reach the city with nothing over it.
    static void MainSceneOpen(TestGame game)
    {
        // Login must be over and the current scene must be the main scene plugin.
        Assert.True(DataManager.LoginOver);
        Assert.Equal(Const.MAIN_SCENE_PLUGIN_NAME, SceneManager.GetCurScene());
    }

    /// <summary>
    /// Builds one op_guide_config step whose caption number is given; captions 1 and 2 show the
    /// welcome and build texts the tutorial test reads.
    /// </summary>
    static string Step(int caption)
    {
        return "{\"click_object\":\"\",\"black_layer\":1,\"caption_status\":1,\"arrow\":0,\"caption\":" + caption
            + ",\"target\":\"\",\"force_check\":0,\"camera\":\"\",\"action\":0,\"param\":\"\",\"sub_click_obj\":\"\",\"icon_name\":\"\"}";
    }
}
