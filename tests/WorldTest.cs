/*
 * Drives the world-map windows through TestGame with text commands ("send", "click", "input",
 * "wait"), checking the labels they render and the request lines sent to the server. The helpers
 * build table overrides that TestGame writes over the sample state before start. They also read a
 * label by path, test whether any logged request starts with a prefix, and gather error window
 * texts. Each case builds its own TestGame with a fresh copy of the state. Some cases rewrite a
 * command's reply with Write partway through to drive the failure path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// The world map against the sample state: the city at 10001 (server 1), a farm at 11004, a wolf pack
/// (monster) at 12003, Rival's city at 13005, the throne at 400400; own march 5001 and Brand's rally
/// 6001 on Rival; troops 0 (100) and 1 (40) at home, two march queues of 1,000, a +200% load, a transport limit of 100,000. A list needs a shown window's camera (the main HUD's in the game), so another window
/// opens first where a list window is the first one.
/// </summary>
public class WorldTest
{
    // Two march speed-up items (function 44), two of the first owned.
    static Dictionary<string, string> Items()
    {
        // Starts from the sample game data, so only the item table differs and every other table
        // inside it stays as the sample has it.
        JsonObject game_data = (JsonObject)JsonNode.Parse(Sample("op_game_data"));
        // Replaces the whole item table, so items 801 and 802 are the only entries it holds; both
        // set a8 to 44.
        game_data["item"] = JsonNode.Parse("{\"801\":{\"a2\":100,\"a5\":1,\"a8\":44},\"802\":{\"a2\":200,\"a5\":1,\"a8\":44}}");
        // The bag holds two of 801 and none of 802, which MarchEffectUsesAnOwnedItem reads back as
        // an own count of "2" and a hidden use control on 802.
        return new Dictionary<string, string> { { "op_game_data", game_data.ToJsonString() }, { "svr_bag", "{\"item_list\":{\"801\":2}}" } };
    }

    // No march queue at all.
    static Dictionary<string, string> NoQueue()
    {
        // The busy-queue cases rely on this empty svr_buff list to leave the player with no march
        // queue.
        return new Dictionary<string, string> { { "svr_buff", "[]" } };
    }

    static string Sample(string table)
    {
        // Reads the untouched sample from the build output's data folder, not the game's state
        // folder, so it never sees tables written by Write.
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", table + ".json"));
    }

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    static bool Sent(TestGame game, string start)
    {
        // A prefix match: "item_use key0=801" also matches a line with further keys. The list is a
        // snapshot, so requests sent afterwards are not seen.
        return game.Requests().Any(r => r.StartsWith(start));
    }

    static List<string> Errors()
    {
        List<string> errors = new List<string>();
        // The caller holds the same list, so after each Run it already holds the content of every
        // error opened so far.
        MsgManager.AddListener("Error:action_open", (Hashtable map) => errors.Add((string)map["content"]));
        return errors;
    }

    [Fact]
    public void WorldMapAsksTheAreaAndATapOpensTheTilesWindow()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send WorldMap:action_open x=10 y=3");
            // Only the prefix is compared, so keys after key4 may take any value.
            Assert.True(Sent(game, "map_get key0=1 key1=8 key2=11 key3=1 key4=6"));
            // Position ids join x and y as x*1000+y. For example, 11004 shows as X:11 Y:4 in the
            // bookmark label below, and 12003 is Coord(12, 3).
            game.Run("click WorldMap_scene/map_root/11004");
            Assert.Equal("50,000", Text("WorldmapTile_uiwindow/resource_station_page/supply_num_desc"));
            Assert.Equal("Lv.1 Farmland", Text("WorldmapTile_uiwindow/resource_station_page/city_name_desc"));

            // The tile window hands a monster on to its own window.
            game.Run("click WorldMap_scene/map_root/12003");
            // The monster tap leaves the tile window shut and opens the monster's own window.
            Assert.False(WindowManager.GetAtive("WorldmapTile"));
            Assert.Equal("Lv.2 Wolf Pack", Text("MapMonster_uiwindow/monster_name_desc"));
            Assert.Equal("800/1,000", Text("MapMonster_uiwindow/hp_progress_bar/hp_desc"));
        }
    }

    [Fact]
    public void MonsterAttackSendsTheHeroOrSaysTheQueuesAreFull()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send MapMonster:action_open position_id=12003", "click MapMonster_uiwindow/hero_attack_btn");
            Assert.True(Sent(game, "march_hero_attack"));
            // The spaces on both sides keep key1=12003 from matching a longer value that merely
            // starts with those digits.
            Assert.Contains(game.Requests(), r => r.Contains(" key1=12003 key2=0 "));
        }
        // A second game with no march queue: the same taps must give the busy error and send no
        // attack.
        using (TestGame game = new TestGame(NoQueue()))
        {
            List<string> errors = Errors();
            game.Run("send MapMonster:action_open position_id=12003", "click MapMonster_uiwindow/hero_attack_btn");
            // Comparing with a one-element array also proves the error was raised exactly once.
            Assert.Equal(new[] { "All march queues are busy." }, errors);
            Assert.False(Sent(game, "march_hero_attack"));
        }
    }

    [Fact]
    public void CityAndThroneTilesShowOwnerAndRefuseAMarchWithoutQueue()
    {
        using (TestGame game = new TestGame(NoQueue()))
        {
            List<string> errors = Errors();
            game.Run("send WorldmapTile:action_open position_id=13005");
            Assert.Equal("Rival", Text("WorldmapTile_uiwindow/player_city_page/hero_name_desc"));
            // The tile window refuses an attack on a city without a queue, with the same message
            // as the monster window.
            game.Run("send WorldmapTile:action_attack_btn");
            Assert.Equal("All march queues are busy.", errors.Single());

            game.Run("send ThroneMap:action_open position_id=400400");
            Assert.Equal("Throne", Text("ThroneMap_uiwindow/throne_name_desc"));
            Assert.Equal("Unoccupied", Text("ThroneMap_uiwindow/owner_desc"));
            // Opening the throne's window leaves the tile window shut.
            Assert.False(WindowManager.GetAtive("WorldmapTile"));
        }
    }

    [Fact]
    public void MarchSelectSendsTheChosenTroopsAndNeedsSome()
    {
        using (TestGame game = new TestGame())
        {
            List<string> errors = Errors();
            game.Run("send MarchSelect:action_open type=0 pos=13005");
            // None chosen yet, out of the 100 troops of type 0 at home.
            Assert.Equal("0/100", Text("MarchSelect_uiwindow/[0][0]troop_item/troop_num_desc"));
            game.Run("click MarchSelect_uiwindow/next_btn");
            Assert.Equal("Choose troops to send.", errors.Single());

            // The fit button on the 40-strong troop picks all of them, shown against the 1,000 one
            // march queue carries.
            game.Run("click MarchSelect_uiwindow/[1][1]troop_item/troop_fit_btn");
            Assert.Equal("40/1,000", Text("MarchSelect_uiwindow/troop_num_desc"));
            game.Run("click MarchSelect_uiwindow/next_btn");
            // Spaces around each key keep a longer id or count from matching.
            Assert.Contains(game.Requests(), r => r.StartsWith("march_attack") && r.Contains(" key1=13005 ") && r.Contains(" key3=0:40 "));
            Assert.False(WindowManager.GetAtive("MarchSelect"));
        }
    }

    [Fact]
    public void MarchEffectUsesAnOwnedItem()
    {
        using (TestGame game = new TestGame(Items()))
        {
            game.Run("send MarchEffect:action_open status=0");
            Assert.Equal("2", Text("MarchEffect_uiwindow/[0][801]march_effect_item/own_num_desc"));
            // The item owned zero times gets no use control.
            Assert.False(Player.Find("MarchEffect_uiwindow/[1][802]march_effect_item/btn_root/use_status").activeSelf);
            game.Run("click MarchEffect_uiwindow/[0][801]march_effect_item/btn_root/use_status/use_btn");
            Assert.True(Sent(game, "item_use key0=801"));
            // Using an item closes the window as well as sending the request.
            Assert.False(WindowManager.GetAtive("MarchEffect"));
        }
    }

    [Fact]
    public void MarchListShowsOwnMarchesAndRecallsOne()
    {
        using (TestGame game = new TestGame())
        {
            // ThroneMap opens first because, as the summary says, a list window needs a shown
            // window's camera.
            game.Run("send ThroneMap:action_open position_id=400400", "send March:action_open");
            Assert.Equal("Aldric's marches", Text("March_uiwindow/march_list_page_title"));
            game.Run("click March_uiwindow/[5001][13]march_item/recall_use_gem_btn");
            // Recall names the march id 5001 from the item's path.
            Assert.True(Sent(game, "action_recall key0=5001"));
        }
    }

    [Fact]
    public void RallyWarListsDetailsLocksAndTellsHistory()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send RallyField:action_open");
            Assert.Equal("1,000 tiles", Text("RallyField_uiwindow/max_march_size_item/desc"));
            // An alliance member goes on to the alliance's rallies.
            game.Run("send RallyField:action_rallywar_btn");
            // The unread count of one is Brand's rally 6001 on Rival.
            Assert.Equal("1", Text("RallyWar_uiwindow/war_page/attack_war_num/unread_num_lb"));
            Assert.Equal("100/1,100", Text("RallyWar_uiwindow/[0][6001]attack_list_item/force_progress_bar/desc"));
            game.Run("click RallyWar_uiwindow/[0][6001]attack_list_item");
            // Tapping a rally both asks for its details and switches to the detail page.
            Assert.True(Sent(game, "rally_war_info key0=6001 key1=0"));
            Assert.True(Player.Find("RallyWar_uiwindow/war_detail_page").activeSelf);

            // Lock opens RallyLock, whose unlock button then buys a slot in rally 6001.
            game.Run("send RallyWar:action_lock_btn", "send RallyLock:action_unlock_btn");
            Assert.True(Sent(game, "rally_buy_slot key0=6001"));
            game.Run("send RallyWar:action_history_btn");
            Assert.True(Sent(game, "rally_history"));
            Assert.Equal("Rival", Text("RallyWar_uiwindow/history_list_root/[0]child0/defend_root/other_status/name_desc"));
        }
    }

    [Fact]
    public void RallyLockRefusesTheLeaderASecondSlot()
    {
        // String.Replace changes every "3001," in the sample to "1001,", the uid the Log window
        // shows for this player, so the player stands where 3001 stood.
        string rally = Sample("svr_rally_war_info").Replace("3001,", "1001,");
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_rally_war_info", rally } }))
        {
            List<string> errors = Errors();
            game.Run("send RallyWar:action_open", "send RallyWar:action_lock_btn", "send RallyLock:action_unlock_btn");
            // The lock refuses with a single error, and no buy request goes out.
            Assert.Equal("Your slot in this rally is taken already.", errors.Single());
            Assert.False(Sent(game, "rally_buy_slot"));
        }
    }

    [Fact]
    public void RallyTimeOffersTheWaitsAndGoesOnToTheMarch()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send RallyTime:action_open pos=13005 type=7");
            Assert.Equal("00:30", Text("RallyTime_uiwindow/item_list_root/[2]child0/time_desc"));
            // Setting the wait passes straight on to troop choice.
            game.Run("click RallyTime_uiwindow/set_btn");
            Assert.True(WindowManager.GetAtive("MarchSelect"));
        }
    }

    [Fact]
    public void BookmarksListAddAndNeedAName()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send ThroneMap:action_open position_id=400400", "send Bookmark:action_open");
            Assert.Equal("Wolves", Text("Bookmark_uiwindow/[1][12003]bookmark_item/normal_item_name"));
            // Tapping a bookmark asks the map for the area around that tile; only the prefix is
            // matched.
            game.Run("click Bookmark_uiwindow/[1][12003]bookmark_item");
            Assert.True(Sent(game, "map_get key0=1 key1=10 key2=13"));

            game.Run("send WorldmapTile:action_open position_id=11004", "click WorldmapTile_uiwindow/resource_station_page/book_mark_btn");
            // The rename dialog names the tile by kingdom, X and Y, split from 11004 as above.
            Assert.Equal("K:1 X:11 Y:4", Text("BookmarkRename_uiwindow/desc_lb"));
            game.Run("click BookmarkRename_uiwindow/confirm_btn");
            // Confirming with the given name sends the tile id and 1 as key1.
            Assert.True(Sent(game, "bookmark_add key0=11004 key1=1"));

            // The server refuses the name: the dialog stays with its message.
            game.Write("cmd/bookmark_add", "{\"res_header\":{\"ret_code\":10171}}");
            game.Run("send WorldmapTile:action_open position_id=11004", "click WorldmapTile_uiwindow/resource_station_page/book_mark_btn",
                "click BookmarkRename_uiwindow/confirm_btn");
            // The error text appears in the error window, and the rename dialog stays open for a
            // new name.
            Assert.Equal("Enter a name for the bookmark.", Text("Error_uiwindow/err_desc"));
            Assert.True(WindowManager.GetAtive("BookmarkRename"));
        }
    }

    [Fact]
    public void PrisonListsTheHeroesHeldAtACityAndHidesOnAnError()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send WorldmapTile:action_open position_id=13005", "send WorldmapTile:action_capture_btn");
            // The capture button on Rival's city asks for the prisons at 13005.
            Assert.True(Sent(game, "prison_info key0=1 key1=13005"));
            Assert.Equal("Heroes held by Rival", Text("Prison_uiwindow/title_desc"));
            Assert.Equal("Lv.12 Aldric", Text("Prison_uiwindow/[2001]prison_item/hero_name_desc"));

            // Closing Prison first lets the later check show that the failed request did not
            // reopen it.
            game.Run("send Prison:action_close");
            // From here on the prison request fails, and the window must stay hidden.
            game.Write("cmd/prison_info", "{\"res_header\":{\"ret_code\":20001}}");
            game.Run("send WorldmapTile:action_open position_id=13005", "send WorldmapTile:action_capture_btn");
            Assert.False(WindowManager.GetAtive("Prison"));
        }
    }

    [Fact]
    public void MonsterAndNestHelpDescribeTheTile()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send MonsterHelp:action_open position_id=12003");
            Assert.Equal("Lv.2 Wolf Pack", Text("MonsterHelp_uiwindow/basic_info_root/title_name_desc"));

            // NestHelp takes the tile object itself, which a command string cannot carry, so the
            // test broadcasts directly with the tile read from MapModel.
            Hashtable map = new Hashtable { { "position_id", 12003 }, { "map_tile_base", MapModel.GetTile(new Coord(12, 3)) } };
            MsgManager.Broadcast("NestHelp:action_open", map);
            // The label is read only after the game clock has run a short wait.
            game.Run("wait 0.1");
            Assert.Equal("Rewards of Wolf Pack", Text("NestHelp_uiwindow/detail_info/prompt_desc"));
        }
    }

    [Fact]
    public void TransportCarriesTheChosenResourcesWithinTheLoad()
    {
        using (TestGame game = new TestGame())
        {
            List<string> errors = Errors();
            game.Run("send AllianceAssistance:action_open page_state=0");
            Assert.Equal("Ann", Text("AllianceAssistance_uiwindow/[100105][138][1]transport_item/name_desc"));
            game.Run("click AllianceAssistance_uiwindow/[100105][138][1]transport_item/transport_btn",
                "click MarchSelect_uiwindow/[0][0]troop_item/troop_fit_btn");
            // The shown maximum is the sample's transport limit, not the troops' load.
            Assert.Equal("100,000", Text("MarchSelect_uiwindow/select_troops_page/load_max_desc"));
            game.Run("click MarchSelect_uiwindow/next_btn", "click MarchSelect_uiwindow/next_btn");
            // Two taps give only one error: the first tap moves on without complaint, and the
            // second finds no resources chosen.
            Assert.Equal("Choose resources to send.", errors.Single());

            // 100 Infantry carry 1,500 with the sample's load buff; the transport limit is higher.
            game.Run("input MarchSelect_uiwindow/[2]resource_item/input 2000", "click MarchSelect_uiwindow/next_btn");
            // 2,000 is more than the 1,500 that 100 Infantry carry (a base of 500 tripled by
            // +200%), so the load rule rejects it before the transport limit is reached.
            Assert.Equal("Your troops cannot carry that much.", errors.Last());
            // With 500 in resource 2, the max button on resource 1 takes only the 1,000 left,
            // giving 1,500 of 1,500.
            game.Run("input MarchSelect_uiwindow/[2]resource_item/input 500", "click MarchSelect_uiwindow/[1]resource_item/resource_max_btn");
            Assert.Equal("1,500/1,500", Text("MarchSelect_uiwindow/resource_num_desc"));
            game.Run("click MarchSelect_uiwindow/next_btn");
            // key3 lists resource items 0, 1 and 2 in order: 0, 1,000 and 500.
            Assert.Contains(game.Requests(), r => r.StartsWith("transport ") && r.Contains(" key1=100105 ") && r.Contains(" key3=0:1000:500 "));
        }
    }

    [Fact]
    public void MarchSelectRedrawsTheHeroIconAfterALookChange()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send MarchSelect:action_open type=0 pos=13005");
            Assert.Equal("avatar_1", Player.Find("MarchSelect_uiwindow/hero_select_box_btn/hero_icon").GetComponent<UITexture>().mainTexture.name);
            game.Run("send Hero:action_open", "click Hero_uiwindow/hero_big_icon_root");
            Assert.True(Player.Find("HeroChange_uiwindow/[1][2]Herochange_hero_list_item/unselect_hero_tab").activeSelf);
            game.Write("svr_player", Sample("svr_player").Replace("\"hero_avatar\": 1", "\"hero_avatar\": 2"));
            game.Run("click HeroChange_uiwindow/[1][2]Herochange_hero_list_item", "click HeroChange_uiwindow/buy_use_btn");
            Assert.Equal("avatar_2", Player.Find("MarchSelect_uiwindow/hero_select_box_btn/hero_icon").GetComponent<UITexture>().mainTexture.name);
        }
    }

    [Fact]
    public void AssistanceRequestCanBeSentWithTheSampleCapacity()
    {
        using (TestGame game = new TestGame())
        {
            List<string> errors = Errors();
            game.Run("send AllianceAssistance:action_open page_state=1");
            // With the sample's capacity the live send button shows and the disabled one is
            // hidden.
            Assert.True(Player.Find("AllianceAssistance_uiwindow/can_send_status/send_btn").activeSelf);
            Assert.False(Player.Find("AllianceAssistance_uiwindow/can_send_status/can_not_send_btn").activeSelf);
            game.Run("click AllianceAssistance_uiwindow/can_send_status/send_btn");
            Assert.Equal("Choose resources to send.", errors.Single());

            // Amounts in thousands: each field takes only what the others leave of the 100 the sample allows.
            game.Run("input AllianceAssistance_uiwindow/can_send_status/resource_item[1]/input 60",
                "input AllianceAssistance_uiwindow/can_send_status/resource_item[2]/input 50");
            // Field 2 is cut from 50 to 40, the 100 minus field 1's 60.
            Assert.Equal("40", Text("AllianceAssistance_uiwindow/can_send_status/resource_item[2]/input/desc"));
            // The capacity label wraps the figures in NGUI color tags, so the whole tagged text is
            // compared.
            Assert.Equal("[1F1F1F][4CCC40]100[-]/100[-]", Text("AllianceAssistance_uiwindow/can_send_status/capacity_desc"));
            game.Run("click AllianceAssistance_uiwindow/can_send_status/send_btn");
            // The fields are in thousands, so 60 and 40 go out as 60000 and 40000 in slots 1 and
            // 2.
            Assert.Contains(game.Requests(), r => r.StartsWith("al_assist_send key0=1 key1=0:60000:40000:0:0 "));
        }
    }
}
