/*
 * Checks the city's building windows by driving a TestGame. Each test builds a game, sometimes
 * with replaced tables, and runs scripted send, click, input and wait commands. It then checks
 * label texts, whether objects are active, which windows are open and which requests were
 * recorded. Some tests call game.Write partway through to replace a canned server reply or table,
 * so the same action can be repeated against a failure or new data. Refusals are read either
 * through a listener on Error:action_open or from the Error window's label.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Building windows of the city against the sample state: pos 10005 hospital, 30005 wall, 30003 farm,
/// 20005 market, 20001 research; troop 0 with 100 owned, 30 wounded; 10,000 gold; 300 population.
/// </summary>
public class CityTest
{
    /// <summary>
    /// Resolves the window path (list rows written as [n]) through Player.Find and returns the
    /// UILabel text, so the path must reach an object that carries a UILabel.
    /// </summary>
    static string Text(TestGame game, string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Matches by prefix against every recorded request, so "key1=4" would also match "key1=40";
    /// callers that end the prefix with a space pin the last value.
    /// </summary>
    static bool Sent(TestGame game, string start)
    {
        return game.Requests().Any(r => r.StartsWith(start));
    }

    [Fact]
    public void TroopDetailShowsTheTroopAndDismissesItsCount()
    {
        using (TestGame game = new TestGame())
        {
            // Opens the detail for troop 0; the name label then comes from that troop's design
            // data.
            game.Run("send TroopDetail:action_open troop_id=0");
            Assert.Equal("Infantry", Text(game, "TroopDetail_uiwindow/troop_name"));
            game.Run("click TroopDetail_uiwindow/dismiss_btn");
            // The dismiss request carries troop id 0 as key0 and, as key1, all 100 owned troops
            // from the sample state rather than a chosen count.
            Assert.True(Sent(game, "troop_dismiss key0=0 key1=100"));
        }
    }

    [Fact]
    public void HealTakesTheCountResourcesAllowAndRefusesNone()
    {
        using (TestGame game = new TestGame())
        {
            // 10,000 gold at 100 a troop would heal 100: all 30 wounded are offered.
            game.Run("send Hospital:action_open building_pos=10005", "click Hospital_uiwindow/[0]heal_list_item");
            Assert.Equal("30", Text(game, "HospitalHeal_uiwindow/num_lb"));
            game.Run("click HospitalHeal_uiwindow/heal_btn");
            // The heal request sends the count the window offered, 30, as key1.
            Assert.True(Sent(game, "troop_heal key0=0 key1=30"));

            string error = null;
            // The listener is added only after the first, successful heal, so it can capture only
            // the later refusal; it keeps the content field of the error message.
            MsgManager.AddListener("Error:action_open", (Hashtable map) => error = (string)map["content"]);
            // Reopens the heal window from the same row, then drags the slider to 0 before
            // pressing heal.
            game.Run("click Hospital_uiwindow/[0]heal_list_item", "input HospitalHeal_uiwindow/heal_slider_input 0", "click HospitalHeal_uiwindow/heal_btn");
            Assert.Equal("Choose at least one troop.", error);
            // Exactly one troop_heal exists overall, the first one, so the zero count was refused
            // without sending anything.
            Assert.Single(game.Requests(), r => r.StartsWith("troop_heal"));
        }
    }

    [Fact]
    public void HospitalListsWoundedAndItsSpace()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Hospital:action_open building_pos=10005");
            // The progress label pairs the 30 wounded with the hospital's 500 space as
            // "count/space".
            Assert.Equal("30/500", Text(game, "Hospital_uiwindow/progress_bar/Label"));
            // Each heal row is named by troop id and troop name joined with a hyphen.
            Assert.Equal("0-Infantry", Text(game, "Hospital_uiwindow/[0]heal_list_item/item_name"));
        }
    }

    [Fact]
    public void CitywallShowsDefenceAndRepairSpace()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Citywall:action_open building_pos=30005");
            // Both tab bars format their limit with a thousands separator, so 1000 reads "1,000".
            Assert.Equal("10/1,000", Text(game, "Citywall_uiwindow/train_tab_btn/tab_selected_bg/progress_bar/desc"));
            Assert.Equal("5/1,000", Text(game, "Citywall_uiwindow/heal_tab_btn/tab_selected_bg/progress_bar/desc"));
            Assert.Equal("1", Text(game, "Citywall_uiwindow/has_heal_status/num_desc"));
        }
        // A wall training that no alliance help was asked for offers the help button, as a healing does.
        long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600;
        // The single action ends 600 seconds from now and started 900 seconds before that end, so
        // it is 300 seconds into a 900-second run and still running when the window opens. The
        // other numbers in the array are passed exactly as written.
        string training = "[{\"basic\":[700,1001,0,0,0,0,0," + (end - 900) + ",900," + end + ",15,0,0,0,0],\"param\":[0,5]}]";
        // The constructor's table replaces svr_action_list, so this game's state holds only this
        // one action.
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_action_list", training } }))
        {
            game.Run("send Citywall:action_open building_pos=30005");
            // The help button is shown and the speed-up button is hidden, which is how the
            // training row differs from a plain running one.
            Assert.True(Player.Find("Citywall_uiwindow/training_item_tab/item_help_btn").activeSelf);
            Assert.False(Player.Find("Citywall_uiwindow/training_item_tab/item_speed_up_btn").activeSelf);
        }
    }

    [Fact]
    public void TrainTroopsTrainsTheCountResourcesAllow()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send TrainTroops:action_open troop_id=0 status=0");
            // 10,000 gold at 100 a troop, under the population of 300.
            Assert.Equal("100", Text(game, "TrainTroops_uiwindow/item_train_slider_input/num_lb"));
            // Sets the slider to 40, below the 100 offered, then trains.
            game.Run("input TrainTroops_uiwindow/item_train_slider_input 40", "click TrainTroops_uiwindow/train_btn");
            Assert.True(Sent(game, "troop_train key0=0 key1=40"));
        }
    }

    [Fact]
    public void DestroyRemovesTheBuildingAndStaysOpenOnAServerError()
    {
        using (TestGame game = new TestGame())
        {
            // Targets the farm at 30003; the confirm button's name is kept exactly as the window
            // spells it.
            game.Run("send Destroy:action_open building_pos=30003", "click Destroy_uiwindow/can_destory_btn");
            Assert.True(Sent(game, "building_remove key0=0 key1=30003"));
            // A reply without an error closes the window.
            Assert.False(WindowManager.GetAtive("Destroy"));

            // From here on building_remove answers ret_code 5, and the same remove leaves the
            // window open instead of closing it.
            game.Write("cmd/building_remove", "{\"res_header\":{\"ret_code\":5}}");
            game.Run("send Destroy:action_open building_pos=30003", "click Destroy_uiwindow/can_destory_btn");
            Assert.True(WindowManager.GetAtive("Destroy"));
        }
    }

    [Fact]
    public void ResourceBuildAndMarketShowTheirBuilding()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send ResourceBuild:action_open building_pos=30003");
            // The total capacity label uses a thousands separator.
            Assert.Equal("10,000", Text(game, "ResourceBuild_uiwindow/total_cap_lb"));
            // The name label joins the position, the number 15 and the building name with ": ".
            Assert.Equal("30003: 15: Farm", Text(game, "ResourceBuild_uiwindow/building_name_desc"));

            game.Run("send Market:action_open building_pos=20005");
            Assert.Equal("20005: 10: Marketplace", Text(game, "Market_uiwindow/building_name_desc"));
            // The market window shows its not_have_visit_status part.
            Assert.True(Player.Find("Market_uiwindow/not_have_visit_status").activeSelf);
        }
    }

    [Fact]
    public void ResearchStartsTheTechAndShowsTheServersRefusal()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Research:action_open building_pos=20001");
            // The first research row shows its category name, Economy.
            Assert.Equal("Economy", Text(game, "Research_uiwindow/[0]research_list_item/tech_type_meet_name_desc"));
            // Opening the first category and then its first tech fills the detail page that
            // research_btn acts on.
            game.Run("click Research_uiwindow/[0]research_list_item", "click Research_uiwindow/[0]tech_item");
            Assert.Equal("More food", Text(game, "Research_uiwindow/research_detail_page/detail_cur_level_desc"));
            game.Run("click Research_uiwindow/research_btn");
            Assert.True(Sent(game, "research_upgrade key0=0"));
            // As with Destroy, a successful upgrade closes the window.
            Assert.False(WindowManager.GetAtive("Research"));

            string error = null;
            MsgManager.AddListener("Error:action_open", (Hashtable map) => error = (string)map["content"]);
            // A non-zero ret_code on the repeated upgrade is shown through the error window, and
            // Research stays open.
            game.Write("cmd/research_upgrade", "{\"res_header\":{\"ret_code\":10009}}");
            game.Run("send Research:action_open building_pos=20001", "click Research_uiwindow/[0]research_list_item",
                "click Research_uiwindow/[0]tech_item", "click Research_uiwindow/research_btn");
            Assert.Equal("Choose at least one troop.", error);
            Assert.True(WindowManager.GetAtive("Research"));

            game.Run("send ResearchStatus:action_open tech_id=0");
            // The status window shows the tech's level as "current/max", here 0 of 2.
            Assert.Equal("0/2", Text(game, "ResearchStatus_uiwindow/level_desc"));
        }
    }

    [Fact]
    public void LevelUpItemBuysAndQueueAddSpeedsUpWithGems()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send LevelUpItem:action_open item_id=1 needed_num=2");
            Assert.Equal("1h", Text(game, "LevelUpItem_uiwindow/window_title_desc"));
            // The row as drawn: its name, its price and the buy button of its state.
            Assert.Equal("Builder-1h", Text(game, "LevelUpItem_uiwindow/items_list_root/[1]items_list_item/item_name"));
            // The first row has a price of 50 and shows its buy state rather than its owned state.
            Assert.Equal("50", Text(game, "LevelUpItem_uiwindow/[1]items_list_item/buy_item_status/need_lb"));
            Assert.False(Player.Find("LevelUpItem_uiwindow/[1]items_list_item/have_item_status").activeSelf);
            game.Run("click LevelUpItem_uiwindow/[1]items_list_item/item_status_root/buy_item_status/buy_btn");
            // The purchase request carries 1 as key0 and key1, and the shown price, 50, as key2.
            Assert.True(Sent(game, "item_buy key0=1 key1=1 key2=50"));

            // status=3 together with cost_gems=20 makes the instant button spend those 20 gems,
            // sent as key1.
            game.Run("send QueueAdd:action_open status=3 cost_gems=20", "click QueueAdd_uiwindow/instant_btn");
            Assert.True(Sent(game, "gem_speed_up key0=0 key1=20"));
        }
    }

    [Fact]
    public void EditSavesTheMovedBuildingsPlacesAndCancelPutsThemBack()
    {
        using (TestGame game = new TestGame())
        {
            // Erase mode picks the tapped farm up; its row in the list settles it on a free place.
            game.Run("send Edit:action_open", "click Edit_uiwindow/erase_model_btn", "click FreeMap_scene/building_root/30003");
            // The picked-up farm is listed by name while its map object is hidden.
            Assert.Equal("Farm", Text(game, "Edit_uiwindow/[0]building_list_item/item_name"));
            Assert.False(Player.Find("FreeMap_scene/building_root/30003").activeSelf);
            game.Run("click Edit_uiwindow/[0]building_list_item", "click Edit_uiwindow/save_btn");
            // The trailing space means key0 holds exactly the pair "30003:11004": the farm's
            // position and the place it was settled on.
            Assert.Single(game.Requests(), r => r.StartsWith("building_edit key0=30003:11004 "));
            // Saving leaves edit mode.
            Assert.False(EditModel.isEdit);

            // Single edit picks up the building it was given; cancel sends nothing and puts it back.
            game.Run("send Edit:action_open status=1 pos_id=20005", "click Edit_uiwindow/pick_up_btn");
            Assert.False(Player.Find("FreeMap_scene/building_root/20005").activeSelf);
            game.Run("send Edit:action_edit_cancle");
            Assert.True(Player.Find("FreeMap_scene/building_root/20005").activeSelf);
            // Still a single building_edit, the earlier save, so cancelling sent nothing.
            Assert.Single(game.Requests(), r => r.StartsWith("building_edit"));
        }
    }

    [Fact]
    public void MarketStartsATradeMissionOnlyWhileOneIsLeft()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Market:action_open building_pos=20005");
            // The title is built from the trade's target city name.
            Assert.Equal("Trade with Eastwatch", Text(game, "Market_uiwindow/trade_title_name_desc"));

            // The trade's reply brings the table with no mission left; the window redraws from it.
            game.Write("svr_trade", "{\"refresh_time\":4102444800,\"can_trade_num\":0,\"trade_list\":[{\"city_name\":\"Eastwatch\",\"reward_num\":20,\"trade_target_uid\":1002,\"trade_total_time\":600,\"trade_begin_time\":0,\"trade_end_time\":0,\"status\":0,\"type\":1}]}");
            // The start button inside the first row of the mission list triggers the trade.
            game.Run("click Market_uiwindow/ambassado_list_root/[0]child0/ambassado_start_tab_status/start_ambassado_btn");
            Assert.True(Sent(game, "trade key0=0 key1=4102444800"));
            // With can_trade_num 0, the window-level start button is swapped for its un_start
            // form.
            Assert.False(Player.Find("Market_uiwindow/start_ambassado_btn").activeSelf);
            Assert.True(Player.Find("Market_uiwindow/un_start_ambassado_btn").activeSelf);
        }
    }

    [Fact]
    public void AgeChangeAsksForTheNextAgeAndRedrawsTheCityOnlyOnSuccess()
    {
        // The castle at its top level with the player's age 1: the warning opens, its continue asks once.
        string city = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "svr_city_list.json"));
        string player = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "svr_player.json"));
        // Only the castle entry 10001 changes, from 1, 5 to 1, 10. The match depends on the file's
        // exact newline and eight-space indent; with other formatting nothing is replaced and the
        // castle stays below its top level.
        Dictionary<string, string> tables = new Dictionary<string, string> { { "svr_city_list", city.Replace("\"10001\": [\n        1,\n        5", "\"10001\": [1, 10") } };
        // The first age_upgrade already fails with ret_code 3, before any click.
        tables.Add("cmd/age_upgrade", "{\"res_header\":{\"ret_code\":3}}");
        using (TestGame game = new TestGame(tables))
        {
            // Waiting lets the start-up flow open the warning for the castle at its top level.
            game.Run("wait 2");
            Assert.True(WindowManager.GetAtive("GuideWarning"));
            FreeObjHandle castle = Player.Find("FreeMap_scene/building_root/10001").GetComponent<FreeObjHandle>();
            // The castle's status is 2 before the request and stays 2 after the failed one.
            Assert.Equal(2, castle.m_obj_info.m_status);
            game.Run("click GuideWarning_uiwindow/continue_btn");
            Assert.Single(game.Requests(), r => r.StartsWith("age_upgrade"));
            Assert.Equal(2, castle.m_obj_info.m_status);

            // A reply that raises the age to the last one ends the change: the castle is drawn built again.
            game.Write("cmd/age_upgrade", "{\"svr_player\":" + player.Replace("\"age\": 1", "\"age\": 3") + "}");
            game.Run("send FreeMap:action_age_change");
            // A successful age change redraws the same castle handle with status 3.
            Assert.Equal(3, castle.m_obj_info.m_status);
        }
    }
}
