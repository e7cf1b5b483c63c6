/*
 * Checks the hero, profile, skill, equipment, rename, combat-plan and knight-hall windows. Every
 * test builds its state from Tables, and passing a hero status also patches the sample player
 * file. Server failures are set up in advance as cmd/ entries that carry a ret_code, and each test
 * reads the message from the Error window's label. Plans count from 1 both in the tables (cur 1 is
 * the first list entry) and in the row indexes ([1], [2]) that the tests click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class HeroTest
{
    // The sample lord (hero) Aldric, two combat plans, a hero exp item, a knight exp item, one helm in
    // the bag and two knights, the second holding post 1; items, skills and the city (with a forge)
    // are the sample state's design data.
    static Dictionary<string, string> Tables(string hero_status = null)
    {
        // op_doc_data supplies every text the tests assert. Examples: "Lv.{0}" with 2 gives
        // "Lv.2", "{0}/{1}" joins a count and a limit, and error codes 10032, 10204 and 777 map to
        // the messages that are checked. svr_bag holds 208, 301 and 401 at counts 1, 2 and 1, so
        // the experience page shows 2 of item 301.
        Dictionary<string, string> tables = new Dictionary<string, string>
        {
            { "svr_bag", "{\"item_list\": {\"208\": 1, \"301\": 2, \"401\": 1}}" },
            { "svr_skill", "{\"101\": 1}" },
            { "svr_monster_skill", "{}" },
            { "svr_equip", "{\"unlock_pos\": [0, 1, 2, 3, 4, 5, 6]}" },
            { "svr_equip_list", "[{\"e_id\": 5001, \"id\": 10011, \"pos\": -1, \"crystal\": [], \"buff\": {}, \"mistery_buff\": {}, \"plan\": {}}]" },
            { "svr_hero_plan", "{\"cur\": 1, \"list\": [{\"name\": \"Attack\", \"equip\": {}, \"skill\": {\"101\": 2}}, {\"name\": \"Defence\", \"equip\": {}}]}" },
            { "svr_knight_list", "[[1, 0, 150, 0, 0], [2, 1, 50, 0, 0]]" },
            { "op_doc_data", "{\"label\": {\"6\": \"Lv.{0}\", \"8\": \"{0}/{1}\", \"20012\": \"Held by \"}, "
                + "\"error\": {\"10032\": \"Same name\", \"10204\": \"Hero is dead\", \"777\": \"Server says no\"}, "
                + "\"hero_skill\": {\"101\": {\"name\": \"Iron Will\", \"desc\": \"\"}}, \"monster_skill\": {\"201\": {\"name\": \"Beast Tamer\", \"desc\": \"\"}}, "
                + "\"knight\": {\"1\": {\"name\": \"Gawain\"}, \"2\": {\"name\": \"Percival\"}}}" },
        };
        // Without hero_status the sample player is used unchanged. With it, the text
        // "hero_status": 0 must appear in the file exactly as written, or the replace does
        // nothing.
        if (hero_status != null)
        {
            string player = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "svr_player.json"));
            tables.Add("svr_player", player.Replace("\"hero_status\": 0", "\"hero_status\": " + hero_status));
        }
        return tables;
    }

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// Returns false for a path that finds nothing. It uses activeInHierarchy, so a child of a
    /// hidden window counts as hidden, unlike the activeSelf checks in the other tests.
    /// </summary>
    static bool Active(string path)
    {
        GameObject obj = Player.Find(path);
        return obj != null && obj.activeInHierarchy;
    }

    [Fact]
    public void HeroPageShowsTheLordSkillTreeAndSwitchesPlan()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send Hero:action_open");
            Assert.Equal("Aldric", Text("Hero_uiwindow/hero_name_lb"));
            // The experience label is "current/needed", 120 of 800.
            Assert.Equal("120/800", Text("Hero_uiwindow/exp_lb"));
            // cur 1 selects the first plan in the list, "Attack".
            Assert.Equal("Attack", Text("Hero_uiwindow/hero_page/plan_name_lb"));

            game.Run("click Hero_uiwindow/skill_point_btn");
            Assert.True(Active("Hero_uiwindow/skill_tree_page"));
            Assert.Equal("Iron Will", Text("Hero_uiwindow/[0]tech_item/skill_name_lb"));
            // The point label shows the 2 points plan 1 puts into skill 101 as "2/2", which leaves
            // 0 points to spend.
            Assert.Equal("2/2", Text("Hero_uiwindow/[0]tech_item/skill_point_lb"));
            Assert.Equal("0", Text("Hero_uiwindow/remain_point_lb"));

            // Goes back, expands the plan list and picks its second row; the request names plan 2,
            // and the trailing space keeps it from also matching 20.
            game.Run("click Hero_uiwindow/skill_tree_back_btn", "click Hero_uiwindow/list_expand_head_btn", "click Hero_uiwindow/[2]plan_list_item");
            Assert.Contains(game.Requests(), r => r.StartsWith("hero_plan_change key0=2 "));
        }
    }

    [Fact]
    public void ProfileShowsTheLordOrAnotherPlayerWhoseHeroShowsHisEquipment()
    {
        Dictionary<string, string> tables = Tables();
        // The reply describes player 2 with a force of 125000 and one equipment piece in slot "2".
        tables.Add("cmd/player_info_get", "{\"svr_player_info\": {\"uid\": 2, \"uname\": \"Arthur\", \"force\": 125000, \"hero_name\": \"Gareth\", "
            + "\"equip\": {\"2\": {\"e_id\": 7, \"id\": 10021, \"end_time\": 0, \"crystal\": [], \"buff\": {}, \"mistery_buff\": {}}}}}");
        using (TestGame game = new TestGame(tables))
        {
            // Opening the profile from the hero's settings shows the lord's own force, 1500,
            // formatted as "1,500".
            game.Run("send Hero:action_open", "click Hero_uiwindow/setting_btn");
            Assert.Equal("1,500", Text("PlayerInfo_uiwindow/king_force_desc"));

            game.Run("send PlayerInfo:action_open player_id=2");
            // Opening another player's profile asks the server for that id and draws from the
            // reply.
            Assert.Contains(game.Requests(), r => r.StartsWith("player_info_get key0=2 "));
            Assert.Equal("125,000", Text("PlayerInfo_uiwindow/king_force_desc"));

            // Opening the hero from another player's profile shows that player's hero. Clicking
            // its slot 2 opens the brief view of someone else's gear rather than the picker.
            game.Run("click PlayerInfo_uiwindow/hero_btn", "click Hero_uiwindow/[2]equipment_item");
            Assert.Equal("Gareth", Text("Hero_uiwindow/hero_name_lb"));
            Assert.True(Active("ForgeOthersEquipBrief_uiwindow"));
        }
    }

    [Fact]
    public void HeroEquipmentSlotOpensThePickerOnlyForALiveHero()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            // The hero wears plan 1, so the picker dresses that plan.
            game.Run("send Hero:action_open", "click Hero_uiwindow/[1]equipment_item", "click HeroSelectEquip_uiwindow/wear_btn");
            // key0 is the worn plan 1, key1 is the bag equipment's e_id 5001, key2 is slot 1 and
            // key3 is 0.
            Assert.Contains(game.Requests(), r => r.StartsWith("hero_plan_equip key0=1 key1=5001 key2=1 key3=0 "));
        }
        // The game with hero status 2 gets the "Hero is dead" refusal: the revive part is shown
        // and the picker never opens.
        using (TestGame game = new TestGame(Tables("2")))
        {
            game.Run("send Hero:action_open", "click Hero_uiwindow/[1]equipment_item");
            Assert.Equal("Hero is dead", Text("Error_uiwindow/err_desc"));
            Assert.True(Active("Hero_uiwindow/revive_root"));
            Assert.False(Active("HeroSelectEquip_uiwindow"));
        }
    }

    [Fact]
    public void HeroExpItemIsUsedFromTheExperiencePage()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send Hero:action_open", "click Hero_uiwindow/add_exp_btn");
            // The row for item 301 shows the 2 held in svr_bag.
            Assert.Equal("2", Text("Hero_uiwindow/[301]exp_item/own_num_lb"));
            game.Run("click Hero_uiwindow/[301]exp_item/use_btn");
            Assert.Contains(game.Requests(), r => r.StartsWith("item_use key0=301 "));
        }
    }

    [Fact]
    public void HeroChangeBuysTheSelectedLookAndShowsAServerError()
    {
        Dictionary<string, string> tables = Tables();
        // Every avatar change fails with code 777, whose text is "Server says no".
        tables.Add("cmd/hero_avatar_change", "{\"res_header\": {\"ret_code\": 777}}");
        using (TestGame game = new TestGame(tables))
        {
            game.Run("send Hero:action_open", "click Hero_uiwindow/hero_big_icon_root");
            // The first row's look 1 carries the selected background when the window opens.
            Assert.True(Active("HeroChange_uiwindow/[0][1]Herochange_hero_list_item/hero_bg_sp"));

            game.Run("click HeroChange_uiwindow/[1][2]Herochange_hero_list_item", "click HeroChange_uiwindow/buy_use_btn");
            // Choosing row [1] look 2 and pressing buy sends 2 as key0, followed by 1, 200 and -1
            // as the bag and tables lead the window to send. The failing reply then shows its
            // message.
            Assert.Contains(game.Requests(), r => r.StartsWith("hero_avatar_change key0=2 key1=1 key2=200 key3=-1 "));
            Assert.Equal("Server says no", Text("Error_uiwindow/err_desc"));
        }
    }

    [Fact]
    public void HeroChangeOffersToBuyAnotherLookAndNotTheOneInUse()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send Hero:action_open", "click Hero_uiwindow/hero_big_icon_root", "click HeroChange_uiwindow/[1][2]Herochange_hero_list_item");
            // Another look offers buy-and-use and hides the no-use state.
            Assert.True(Active("HeroChange_uiwindow/buy_use_status"));
            Assert.False(Active("HeroChange_uiwindow/no_use_status"));

            game.Run("click HeroChange_uiwindow/[0][1]Herochange_hero_list_item");
            // Selecting the look already in use switches back to no_use_status.
            Assert.True(Active("HeroChange_uiwindow/no_use_status"));
        }
    }

    [Fact]
    public void HeroChangeNameRefusesTheSameNameAndUsesTheItem()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            // Typing the current name, Aldric, is refused with error 10032 and nothing is sent.
            game.Run("send HeroChangeName:action_open", "input HeroChangeName_uiwindow/change_name_input/label Aldric",
                "click HeroChangeName_uiwindow/use_btn");
            Assert.Equal("Same name", Text("Error_uiwindow/err_desc"));
            Assert.DoesNotContain(game.Requests(), r => r.StartsWith("hero_name_change"));

            game.Run("input HeroChangeName_uiwindow/change_name_input/label Lancelot", "click HeroChangeName_uiwindow/use_btn");
            // A new name goes out as key0, with key1 0 and key2 208, the item held once in the
            // bag.
            Assert.Contains(game.Requests(), r => r.StartsWith("hero_name_change key0=Lancelot key1=0 key2=208 "));
        }
    }

    [Fact]
    public void HeroResetSkillResetsTheHeroOrAPlan()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            // skill_type 0 resets the hero's own skills with the plain skill_reset request.
            game.Run("send HeroResetSkill:action_open skill_type=0 plan_id=0", "click HeroResetSkill_uiwindow/use_btn");
            Assert.Contains(game.Requests(), r => r.StartsWith("skill_reset key0=0 "));

            game.Run("send HeroResetSkill:action_open skill_type=1 plan_id=2", "click HeroResetSkill_uiwindow/use_btn");
            // skill_type 1 resets a plan instead: key0 is plan 2 and key1 is 1.
            Assert.Contains(game.Requests(), r => r.StartsWith("hero_plan_skill_reset key0=2 key1=1 "));
        }
    }

    [Fact]
    public void HeroSelectEquipPutsOnTheHeroWithoutAPlan()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            // With plan_id 0 the picker skips the plan request and puts the piece on directly,
            // sending e_id 5001 and slot 1.
            game.Run("send Hero:action_open", "send HeroSelectEquip:action_open pos=1 plan_id=0", "click HeroSelectEquip_uiwindow/wear_btn");
            Assert.Contains(game.Requests(), r => r.StartsWith("equip_put_on key0=5001 key1=1 "));
        }
    }

    [Fact]
    public void HeroSettingContactWritesToSupport()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send HeroSettingContact:action_open", "click HeroSettingContact_uiwindow/email_btn");
            // The support email button opens the mail writer.
            Assert.True(Active("MailWrite_uiwindow"));
        }
    }

    [Fact]
    public void CombatModeListsThePlansAndRenamesOne()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send Hero:action_open", "click Hero_uiwindow/list_bottom_btn");
            Assert.True(Active("CombatMode_uiwindow"));
            // Each plan is drawn at its 1-based row with the name from svr_hero_plan.
            Assert.Equal("Attack", Text("CombatMode_uiwindow/[1]mode_list_item/mode_name_desc"));
            Assert.Equal("Defence", Text("CombatMode_uiwindow/[2]mode_list_item/mode_name_desc"));

            game.Run("click CombatMode_uiwindow/[2]mode_list_item/rename_btn");
            Assert.True(Active("CombatMode_uiwindow/change_name_page"));
            // Renaming a row opens the rename page, with the input already holding that plan's
            // current name.
            Assert.Equal("Defence", Player.Find("CombatMode_uiwindow/change_name_input").GetComponent<UIInput>().value);
        }
    }

    [Fact]
    public void KnightHallListsKnightsAndPostsAndOpensExpUse()
    {
        Dictionary<string, string> tables = Tables();
        // Using an item fails with code 777, so the exp use later shows the error.
        tables.Add("cmd/item_use", "{\"res_header\": {\"ret_code\": 777}}");
        using (TestGame game = new TestGame(tables))
        {
            // A shown window lends the list its UI camera, as the main HUD does in the game.
            game.Run("send Hero:action_open", "send KnightHall:action_open status=0");
            // Knight 1 is listed at row [1] under its name from op_doc_data.
            Assert.Equal("Gawain", Text("KnightHall_uiwindow/[1]child0/hero_name_desc"));
            Assert.Equal("Lv.2", Text("KnightHall_uiwindow/[1]child0/hero_level_desc"));

            game.Run("click KnightHall_uiwindow/position_btn");
            // The post list shows post 1 as held by knight 2, built from the "Held by " label
            // followed by the knight's name.
            Assert.Equal("Held by Percival", Text("KnightHall_uiwindow/[1][1]child0/position_incumbent_desc"));
            game.Run("click KnightHall_uiwindow/[1][1]child0/assigned_status/btn_root/unassign_btn");
            // Unassigning sends the holder's knight id, 2.
            Assert.Contains(game.Requests(), r => r.StartsWith("hero_unassign key0=2 "));

            game.Run("click KnightHall_uiwindow/heroes_btn",
                "click KnightHall_uiwindow/[1]child0/not_top_level_status/can_upgrade_status/normal_status/btn_root/add_exp_btn");
            // The exp window opened for knight 1 shows its progress as "current/next", 50 of 200.
            Assert.Equal("50/200", Text("ExpUse_uiwindow/progress_bar/label"));

            game.Run("click ExpUse_uiwindow/[401]child0/owned_item_status/btn_root/use_btn");
            // Using one knight exp item 401 sends its id and count 1; the failing reply puts up
            // its message.
            Assert.Contains(game.Requests(), r => r.StartsWith("item_use key0=401 key1=1 "));
            Assert.Equal("Server says no", Text("Error_uiwindow/err_desc"));
        }
    }

    [Fact]
    public void KnightHallAssignOpensTheRowsPosition()
    {
        Dictionary<string, string> tables = Tables();
        // With both knights' second value at 0, no post is held, so row [0][1] shows its assign
        // button.
        tables["svr_knight_list"] = "[[1, 0, 150, 0, 0], [2, 0, 50, 0, 0]]";
        using (TestGame game = new TestGame(tables))
        {
            List<int> opened = new List<int>();
            // Records each pos_id carried by a KnightAssign open.
            MsgManager.AddListener("KnightAssign:action_open", map => opened.Add((int)map["pos_id"]));
            game.Run("send Hero:action_open", "send KnightHall:action_open status=0", "click KnightHall_uiwindow/position_btn",
                "click KnightHall_uiwindow/[0][1]child0/not_assigned_status/btn_root/assign_btn");
            // Exactly one open, and it carries post 1.
            Assert.Equal(new List<int> { 1 }, opened);
        }
    }
}
