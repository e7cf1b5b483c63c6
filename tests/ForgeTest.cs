/*
 * Drives the forge windows against the sample state described above: the forge building and its
 * running forge, the normal forging list and its details, the equipment pack, crystal inlay,
 * removal and compose, suit detail and another player's equipment brief. Tests open windows with
 * scripted sends and clicks, then check labels, which child objects are active, which windows are
 * open and the exact request lines sent. Tables passed to TestGame replace a sample table or a
 * command reply, which sets up a running forge or a refused request. OpenPack and Sent shorten the
 * common steps of opening the bag and matching a request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The forge and its equipment windows against the sample state: the Iron series (helm 10011 and
/// mail 10021 need 2 iron ore, sword 10041 needs 5; 3 are owned), helms e_id 1 (a ruby in slot 0)
/// and 5001 in the bag, sword e_id 2 worn, crystals 301 x9 and 302 x1.
/// </summary>
public class ForgeTest
{
    // A forge action running for another hour.
    const string FORGING = "[{\"basic\": [77, 0, 0, 0, 0, 0, 0, 0, 3600, 4102444800, 7, 0], \"param\": [1, 10011]}]";

    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// A space is appended to the prefix, so "action_cancel key0=7" cannot match key0=77, while a
    /// bare name such as "equip_crystal_insert" still matches any of its requests.
    /// </summary>
    static bool Sent(TestGame game, string request)
    {
        return game.Requests().Exists(r => r.StartsWith(request + " "));
    }

    /// <summary>
    /// Opens the forge and then its equipment pack and returns the running game, which the caller
    /// disposes with using; tables, when given, go straight to TestGame.
    /// </summary>
    static TestGame OpenPack(Dictionary<string, string> tables = null)
    {
        TestGame game = new TestGame(tables);
        game.Run("send Forge:action_open", "click Forge_uiwindow/forge_main_page/equip_package_info_root");
        return game;
    }

    [Fact]
    public void ForgeShowsTheBuildingAndCancelsTheRunningForge()
    {
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "svr_action_list", FORGING } }))
        {
            game.Run("send Forge:action_open");
            // The building level reads as current over maximum.
            Assert.Equal("2/10", Text("Forge_uiwindow/building_level_desc"));
            // The forging panel shows because svr_action_list holds the running forge action.
            Assert.True(Player.Find("Forge_uiwindow/forge_main_page/forging_equip_info_root").activeSelf);

            // Cancel first asks for confirmation in the error window, and only ok sends
            // action_cancel with the action id 77 that opens FORGING's basic list.
            game.Run("click Forge_uiwindow/forging_cancel_btn", "click Error_uiwindow/ok_btn");
            Assert.True(Sent(game, "action_cancel key0=77"));
        }
    }

    [Fact]
    public void CancellingAForgeThatEndedSendsNothing()
    {
        using (TestGame game = new TestGame())
        {
            // With the sample action list nothing is forging, so confirming sends no cancel and
            // shows a message instead.
            game.Run("send Forge:action_open", "click Forge_uiwindow/forging_cancel_btn", "click Error_uiwindow/ok_btn");
            Assert.False(Sent(game, "action_cancel"));
            Assert.Equal("The forging has already ended", Text("Error_uiwindow/err_desc"));
        }
    }

    [Fact]
    public void ForgeNormalListsTheSeriesAndWhatEachPieceLacks()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Forge:action_open", "click Forge_uiwindow/forge_main_page/common_equip_info_root");
            Assert.Equal("Iron series", Text("ForgeNormal_uiwindow/[1]series_list_item/name_desc"));

            // [1] selects series 1, Iron, and the weapon tab lists the sword 10041.
            game.Run("click ForgeNormal_uiwindow/[1]series_list_item", "click ForgeNormal_uiwindow/weapon_tab_btn");
            Transform sword = Player.Find("ForgeNormal_uiwindow/normal_equip_list_root/[10041]normal_equip_item").transform;
            Assert.Equal("Iron Sword", sword.Find("name_desc").GetComponent<UILabel>().text);
            // Only 3 iron ore are owned and the sword needs 5, so the piece is marked as not
            // forgeable and its ore row shows the lack marker instead of the owned one.
            Assert.True(sword.Find("cannot_forge_status").gameObject.activeSelf);
            Assert.True(sword.Find("equip_require_root/[0][601]require_item/lack_status").gameObject.activeSelf);
            Assert.False(sword.Find("equip_require_root/[0][601]require_item/own_status").gameObject.activeSelf);
            // The quality most likely to come out (40% for the sword) is shown first.
            Assert.True(sword.Find("equip_quality_root/[2]normal_equip_item_quality_btn/tab_selected_bg").gameObject.activeSelf);
            // Only one quality tab is selected at a time.
            Assert.False(sword.Find("equip_quality_root/[1]normal_equip_item_quality_btn/tab_selected_bg").gameObject.activeSelf);

            // Another quality shows its own buffs.
            game.Run("click ForgeNormal_uiwindow/[10041]normal_equip_item/equip_quality_root/[3]normal_equip_item_quality_btn");
            // Selecting quality 3 replaces the buff row with that quality's value, +15.
            Assert.Equal("+15", Text("ForgeNormal_uiwindow/[10041]normal_equip_item/equip_quality_root/buff_root/num_desc"));
        }
    }

    [Fact]
    public void ForgeNormalPieceOpensItsForgingDetailsAndBackReturnsToTheList()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Forge:action_open", "click Forge_uiwindow/forge_main_page/common_equip_info_root",
                "click ForgeNormal_uiwindow/[1]series_list_item", "click ForgeNormal_uiwindow/weapon_tab_btn",
                "click ForgeNormal_uiwindow/normal_equip_list_root/[10041]normal_equip_item");
            Assert.Equal("Iron Sword", Text("ForgeNormal_uiwindow/forge_forging_details_page/window_top_root/title_desc"));
            Assert.Equal("Gold: 10K/9K", Text("ForgeNormal_uiwindow/forge_base_info_status/gold_num_root/desc"));
            // The footer shows the sword's forging time.
            Assert.Equal("02:00:00", Text("ForgeNormal_uiwindow/forge_footer_status/res_num/desc"));
            // The ore the sword asks for fills the first slot; a second slot takes one more of it.
            Assert.Equal("2", Text("ForgeNormal_uiwindow/matter_list_root/[601]material_item/num_desc"));
            game.Run("click ForgeNormal_uiwindow/[1]forge_material_info", "click ForgeNormal_uiwindow/matter_list_root/[601]material_item");
            Assert.Equal("1", Text("ForgeNormal_uiwindow/matter_list_root/[601]material_item/num_desc"));

            // Back hides the details page and shows the free list page again.
            game.Run("click ForgeNormal_uiwindow/forging_details_page_back_btn");
            Assert.True(Player.Find("ForgeNormal_uiwindow/forge_normal_free_page").activeSelf);
            Assert.False(Player.Find("ForgeNormal_uiwindow/forge_forging_details_page").activeSelf);
        }
    }

    [Fact]
    public void ForgePackListsTheBagByTabAndShowsAPiece()
    {
        using (TestGame game = OpenPack())
        {
            game.Run("click ForgePack_uiwindow/weapon_tab_btn");
            // Sword e_id 2 is worn, so on the weapon tab it carries the wear marker.
            Assert.True(Player.Find("ForgePack_uiwindow/equip_pack_list_root/[2]equip_pack_item/has_equip_status/wear_status").activeSelf);

            game.Run("click ForgePack_uiwindow/all_tab_btn", "click ForgePack_uiwindow/equip_pack_list_root/[1]equip_pack_item");
            // The all tab lists helm e_id 1, whose details give its name and its body position.
            Assert.Equal("Iron Helm", Text("ForgePack_uiwindow/forge_equip_details_page/window_top_root/title_desc"));
            Assert.Equal("Head", Text("ForgePack_uiwindow/equip_info_root/pos_name_desc"));
        }
    }

    [Fact]
    public void InlayNeedsAChosenCrystalAndSendsItForTheSlot()
    {
        using (TestGame game = OpenPack())
        {
            // Slot 0 already holds the ruby, so inlay goes to slot 1, and pressing inlay before
            // choosing a crystal sends nothing.
            game.Run("click ForgePack_uiwindow/[1]equip_pack_item",
                "click ForgePack_uiwindow/crystal_info_root/[1]slot_crystal_info/inlay_status/inlay_crystal_btn",
                "click ForgeHeroInlaySelectCrystal_uiwindow/inlay_btn");
            Assert.False(Sent(game, "equip_crystal_insert"));

            game.Run("click ForgeHeroInlaySelectCrystal_uiwindow/crystal_list_root/[302]crystal_list_item",
                "click ForgeHeroInlaySelectCrystal_uiwindow/inlay_btn");
            // The keys carry the helm's e_id 1, the chosen crystal 302 and slot 1, and sending
            // closes the select window.
            Assert.True(Sent(game, "equip_crystal_insert key0=1 key1=302 key2=1"));
            Assert.False(WindowManager.GetAtive("ForgeHeroInlaySelectCrystal"));
        }
    }

    [Fact]
    public void RemoveCrystalOffersTheFreeRowAndSendsIt()
    {
        using (TestGame game = OpenPack())
        {
            game.Run("click ForgePack_uiwindow/[1]equip_pack_item",
                "click ForgePack_uiwindow/crystal_info_root/[0]slot_crystal_info/move_status/move_crystal_btn");
            // Slot 0 holds the ruby, so the removal window describes it and lists the free removal
            // row first.
            Assert.Equal("Remove the level 1 crystal Ruby", Text("ForgeRemoveCrystal_uiwindow/remove_crystal_desc"));
            Assert.Equal("Free removal", Text("ForgeRemoveCrystal_uiwindow/[0]remove_item_list_item/title_desc"));

            game.Run("click ForgeRemoveCrystal_uiwindow/[0]remove_item_list_item/free_status/free_btn");
            // key0 is helm e_id 1 and key1 is slot 0; the free row sends zeros in the remaining
            // keys.
            Assert.True(Sent(game, "equip_crystal_remove key0=1 key1=0 key2=0 key3=0"));
        }
    }

    [Fact]
    public void ARemovalTheServerRefusesKeepsTheWindowWithItsMessage()
    {
        // The equip_crystal_remove reply is replaced with a non-zero ret_code so the removal is
        // refused.
        using (TestGame game = OpenPack(new Dictionary<string, string> { { "cmd/equip_crystal_remove", "{\"res_header\": {\"ret_code\": 20002}}" } }))
        {
            game.Run("click ForgePack_uiwindow/[1]equip_pack_item",
                "click ForgePack_uiwindow/crystal_info_root/[0]slot_crystal_info/move_status/move_crystal_btn",
                "click ForgeRemoveCrystal_uiwindow/[0]remove_item_list_item/free_status/free_btn");
            Assert.Equal("The crystal cannot be removed", Text("Error_uiwindow/err_desc"));
            // A refused removal shows the server's message but leaves the removal window open.
            Assert.True(WindowManager.GetAtive("ForgeRemoveCrystal"));
        }
    }

    [Fact]
    public void ComposeSendsTheChosenCrystalAndNeedsFourOfIt()
    {
        using (TestGame game = new TestGame())
        {
            // Crystal 302 is owned once, fewer than the four a compose needs, so compose neither
            // asks nor sends.
            game.Run("send ForgeCompose:action_open", "click ForgeCompose_uiwindow/crystal_mat_tab_btn",
                "click ForgeCompose_uiwindow/[3][302]crystal_mat_item", "click ForgeCompose_uiwindow/compose_btn");
            Assert.False(Sent(game, "matter_compose"));

            // Crystal 301 is owned nine times, enough for a compose, so a confirmation is asked
            // first.
            game.Run("click ForgeCompose_uiwindow/[3][301]crystal_mat_item", "click ForgeCompose_uiwindow/compose_btn");
            Assert.Equal("Compose these matters?", Text("Error_uiwindow/err_desc"));
            game.Run("click Error_uiwindow/right_btn");
            // Nothing is sent until right_btn confirms; key1 carries the chosen crystal 301.
            Assert.True(Sent(game, "matter_compose key0=3 key1=301 key2=0"));
        }
    }

    [Fact]
    public void AComposeTheServerRefusesClosesWithItsMessage()
    {
        // Unlike a refused removal, a refused compose shows its message and closes the compose
        // window.
        using (TestGame game = new TestGame(new Dictionary<string, string> { { "cmd/matter_compose", "{\"res_header\": {\"ret_code\": 20001}}" } }))
        {
            game.Run("send ForgeCompose:action_open", "click ForgeCompose_uiwindow/crystal_mat_tab_btn",
                "click ForgeCompose_uiwindow/[3][301]crystal_mat_item", "click ForgeCompose_uiwindow/compose_btn", "click Error_uiwindow/right_btn");
            Assert.Equal("Compose failed", Text("Error_uiwindow/err_desc"));
            Assert.False(WindowManager.GetAtive("ForgeCompose"));
        }
    }

    [Fact]
    public void SuitDetailCountsOwnedPiecesAndClosesForAnUnknownSuit()
    {
        using (TestGame game = OpenPack())
        {
            game.Run("click ForgePack_uiwindow/[1]equip_pack_item", "click ForgePack_uiwindow/suit_detail_btn");
            // Helms e_id 1 and 5001 count as 2 owned, the mail as 0 and the worn sword as 1, so a
            // worn piece counts as owned.
            Assert.Equal("Iron suit", Text("SuitDetail_uiwindow/suit_name"));
            List<string> owned = new List<string>();
            // GetComponentsInChildren returns only active labels, in hierarchy order, so each
            // piece's name is followed by its count.
            foreach (UILabel label in Player.Find("SuitDetail_uiwindow/suit_equip_list_root").GetComponentsInChildren<UILabel>())
            {
                owned.Add(label.text);
            }
            Assert.Equal(new[] { "Iron Helm", "Owned: 2", "Iron Mail", "Owned: 0", "Iron Sword", "Owned: 1" }, owned);

            // Suit 99 is not known, so the window closes as soon as it opens.
            game.Run("send SuitDetail:action_close", "send SuitDetail:action_open suit_id=99");
            Assert.False(WindowManager.GetAtive("SuitDetail"));
        }
    }

    [Fact]
    public void OthersEquipBriefShowsThePieceAndItsCrystals()
    {
        using (TestGame game = new TestGame())
        {
            // -1 marks an empty crystal slot, so only slot 1, holding 302, shows an icon.
            JSONObject json = new JSONObject("{\"id\": 10021, \"end_time\": 0, \"crystal\": [-1, 302, -1, -1], \"buff\": {}, \"mistery_buff\": {}}");
            Hashtable param = new Hashtable();
            param.Add("hero_svr_equip", HeroModel.ParseHeroSvrEquipment(json, 5));
            // The window opens from a direct broadcast carrying the parsed equipment, and the
            // short wait lets the game run before the labels are read.
            MsgManager.Broadcast(MsgHelper.Action("ForgeOthersEquipBrief", "action_open"), param);
            game.Run("wait 0.1");
            Assert.Equal("Iron Mail", Text("ForgeOthersEquipBrief_uiwindow/equip_title_desc"));
            Assert.False(Player.Find("ForgeOthersEquipBrief_uiwindow/equip_info_root/[0]slot_crystal_info/icon").activeSelf);
            Assert.True(Player.Find("ForgeOthersEquipBrief_uiwindow/equip_info_root/[1]slot_crystal_info/icon").activeSelf);
        }
    }

    [Fact]
    public void ForgeNormalHelpShowsTheForgingHelp()
    {
        using (TestGame game = new TestGame())
        {
            // The forging list's help button opens HelpInfo on the forging topic.
            game.Run("send Forge:action_open", "click Forge_uiwindow/forge_main_page/common_equip_info_root",
                "click ForgeNormal_uiwindow/normal_equip_help_btn");
            Assert.Equal("Forging", Text("HelpInfo_uiwindow/word_help_page_title"));
        }
    }
}
