/*
 * Tests the shop, in-app purchase, boost, speed-up, resource and mystery shop windows end to end
 * through a TestGame. Each test builds tables from Tables(), overrides some, then scripts server
 * replies with game.Write("cmd/…") before the step whose request they answer. It drives the game
 * with "send", "click" and "wait" lines and checks label text found by UI path, along with the
 * request lines the server recorded. Errors() subscribes to the Error window's open message so a
 * test can read the newest error text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTest
{
    // Items: 3 misc (100 gems), 5 boost of function 101, 6 speed-up of 300 s, 7 gold pack; the player owns 5, 6 and 7.
    static Dictionary<string, string> Tables()
    {
        // A new dictionary is built on every call, so a test can add or replace tables without
        // touching other tests. op_doc_data maps the label and error codes to the exact strings
        // the assertions compare, for example error 1201 to "Not enough gems".
        return new Dictionary<string, string>
        {
            ["op_game_data"] = @"{""basic"":{""consume_remind"":1000},
                ""item"":{""3"":{""a1"":0,""a2"":100,""a5"":1},""5"":{""a1"":2,""a2"":50,""a5"":1,""a8"":101},
                    ""6"":{""a1"":1,""a2"":30,""a5"":1,""a8"":10001,""a12"":[[19,0,300]]},""7"":{""a1"":3,""a2"":60,""a5"":1,""a8"":10009}},
                ""boost"":{""1"":{""a2"":[101],""a3"":1,""a4"":1}},
                ""resource"":{""0"":[0,1],""1"":[0,1],""2"":[0,1],""3"":[0,1],""4"":[0,1]}}",
            ["svr_bag"] = @"{""item_list"":{""5"":1,""6"":3,""7"":2}}",
            ["op_doc_data"] = @"{""label"":{""26013"":""Own: {0}"",""26005"":""Buy"",""57018"":""Step {0} of {1}"",""57014"":""Too few coins"",""57015"":""Skip?""},
                ""error"":{""10038"":""Store refused"",""10014"":""Not credited"",""1201"":""Not enough gems""},
                ""item"":{""3"":{""name"":""Shield""},""6"":{""name"":""Speed Up 5m""},""7"":{""name"":""Gold""}},
                ""buff_reward"":{""1"":{""name"":""Troop Attack""}},
                ""resource"":[{""name"":""Gold""},{""name"":""Food""},{""name"":""Wood""},{""name"":""Stone""},{""name"":""Ore""}]}",
        };
    }

    static string Text(string path)
    {
        // Paths are slash-separated object names in the running Player; list items carry ids in
        // brackets, such as [3]normal_item for item 3.
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    static bool Sent(TestGame game, string line)
    {
        // Matching is by prefix, so extra keys after the expected ones still pass; Requests()
        // returns a copy taken under a lock on the server's list.
        return game.Requests().Any(r => r.StartsWith(line));
    }

    // The content of every Error window the code opens (its View is not this area's).
    static List<string> Errors()
    {
        List<string> errors = new List<string>();
        DataManager.LoginOver = true;
        // Only the "content" field is kept; errors.Last() throws if no Error window has opened
        // yet.
        MsgManager.AddListener("Error:action_open", (Hashtable map) => errors.Add((string)map["content"]));
        return errors;
    }

    [Fact]
    public void ShopListsItemsBuysAndShowsTheServerError()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            List<string> errors = Errors();
            // This reply is written before the shop opens and puts one of item 3 into svr_bag,
            // which is why the count moves from "Own: 0" to "Own: 1" after the buy.
            game.Write("cmd/item_buy", @"{""res_data"":{""svr_bag"":{""item_list"":{""3"":1}}}}");
            game.Run("send Mask:action_open", "send Shop:action_open");
            Assert.Equal("Shield", Text("Shop_uiwindow/[3]normal_item/item_name"));
            Assert.Equal("Own: 0", Text("Shop_uiwindow/[3]normal_item/item_num"));

            game.Run("click Shop_uiwindow/[3]normal_item/item_price/buy_btn");
            // key0=3 and key2=100 match item 3 and its 100-gem price in the item table.
            Assert.True(Sent(game, "item_buy key0=3 key1=1 key2=100"));
            Assert.Equal("Own: 1", Text("Shop_uiwindow/[3]normal_item/item_num"));

            // Swapping the reply to ret_code 1201 makes the same click fail, and its text comes
            // from the error map.
            game.Write("cmd/item_buy", @"{""res_header"":{""ret_code"":1201}}");
            game.Run("click Shop_uiwindow/[3]normal_item/item_price/buy_btn");
            Assert.Equal("Not enough gems", errors.Last());
        }
    }

    [Fact]
    public void StoreRefusesTheBundleAndAPaidOneIsCreditedOrRetried()
    {
        Dictionary<string, string> tables = Tables();
        // The bundle's instant_id 7, project 71 and endtime 4000000000 make up the list item path
        // [7][71][4000000000]; bonus [[0,3,2]] shows as reward item 3 with count 2.
        tables["op_iap_promote"] = @"{""promote_normal"":{""instant_id"":7,""starttime"":0,""endtime"":4000000000,""project_list"":[
            {""project_id"":71,""ui_style"":"""",""flag"":0,""gems"":600,""starttime"":0,""endtime"":4000000000,""localization"":{""1"":{""name"":""Starter"",""desc"":""""}},""bonus"":[[0,3,2]]}]}}";
        using (TestGame game = new TestGame(tables))
        {
            List<string> errors = Errors();
            game.Run("send Mask:action_open", "send Iap:action_open");
            Assert.Equal("Buy", Text("Iap_uiwindow/[7][71][4000000000]normal_item/promote_buy_btn/buy_lb"));

            game.Run("click Iap_uiwindow/[7][71][4000000000]normal_item/promote_buy_btn");
            Assert.Equal("Starter", Text("IapMoreInformation_uiwindow/win_title"));
            Assert.Equal("2", Text("IapMoreInformation_uiwindow/[3]reward_item/reward_num_lb"));
            game.Run("click IapMoreInformation_uiwindow/buy_btn");
            // With no paid result set, the purchase stops at the store and error 10038's text is
            // shown.
            Assert.Equal("Store refused", errors.Last());
            // A retry with no store-paid purchase waiting fails like the refusal.
            game.Run("send Iap:action_retry");
            Assert.False(Sent(game, "iap_purchase"));

            // The flag is static and outlives this test, so the finally block resets it even when
            // an assertion fails.
            AppStore.s_test_pay_result = true;
            try
            {
                // ret_code 1 makes the crediting step fail, which shows error 10014's text.
                game.Write("cmd/iap_purchase", @"{""res_header"":{""ret_code"":1}}");
                game.Run("click IapMoreInformation_uiwindow/buy_btn");
                Assert.True(Sent(game, "iap_purchase key0= key1=7 key2=71"));
                Assert.Equal("Not credited", errors.Last());

                game.Write("cmd/iap_purchase", "{}");
                game.Run("send Iap:action_retry");
                // Two iap_purchase requests show the retry resent the paid purchase; with the
                // empty reply it is credited and the detail window closes.
                Assert.Equal(2, game.Requests().Count(r => r.StartsWith("iap_purchase")));
                Assert.False(WindowManager.GetAtive("IapMoreInformation"));
            }
            finally
            {
                AppStore.s_test_pay_result = false;
            }
        }
    }

    [Fact]
    public void DelayedPurchaseShowsTheGems()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send IapDelayPurchase:action_open gem=100");
            // The gem count passed in the message is inserted into the description.
            Assert.Equal("iap delay purchase successfully! you get 100 gems", Text("IapDelayPurchase_uiwindow/description_lb"));
        }
    }

    [Fact]
    public void PassBoxNeedsEnoughCoinsAndReplaysTheCallback()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            // With 5 coins owned against 3 needed, the skip prompt shows and cant_pass_btn is
            // hidden; reopening with 2 coins swaps both.
            game.Run("send MysteryShopPassCurBox:action_open own_coin=5 need_coin=3 callback=IapDelayPurchase:action_open");
            Assert.Equal("Skip?", Text("MysteryShopPassCurBox_uiwindow/remind_desc"));
            Assert.False(Player.Find("MysteryShopPassCurBox_uiwindow/cant_pass_btn").activeSelf);
            game.Run("send MysteryShopPassCurBox:action_open own_coin=2");
            Assert.Equal("Too few coins", Text("MysteryShopPassCurBox_uiwindow/remind_desc"));
            Assert.False(Player.Find("MysteryShopPassCurBox_uiwindow/pass_btn").activeSelf);

            // Passing closes the box and opens the window named by the callback message.
            game.Run("send MysteryShopPassCurBox:action_open own_coin=5", "click MysteryShopPassCurBox_uiwindow/pass_btn");
            Assert.False(WindowManager.GetAtive("MysteryShopPassCurBox"));
            Assert.True(WindowManager.GetAtive("IapDelayPurchase"));
        }
    }

    [Fact]
    public void BoostDetailListsItsItemsAndUsesOne()
    {
        using (TestGame game = new TestGame(Tables()))
        {
            game.Run("send Mask:action_open", "send Buff:action_open");
            // Item 5 is listed under this boost because its function 101 is in boost 1's list.
            Assert.Equal("Troop Attack", Text("Buff_uiwindow/[1][1]buff_normal_list_item/name_desc"));

            game.Run("click Buff_uiwindow/[1][1]buff_normal_list_item", "click Buff_uiwindow/[5]buff_items_list_item/a/b/item_use_btn");
            // Using a boost item sends -1 as key1, where the speed-up test sends the action id.
            Assert.True(Sent(game, "item_use key0=5 key1=-1"));
        }
    }

    [Fact]
    public void SpeedUpUsesAnItemOnTheAction()
    {
        Dictionary<string, string> tables = Tables();
        // The action's id 900 is the first value of basic and is the id the window is opened with.
        tables["svr_action_list"] = @"[{""basic"":[900,0,0,0,0,0,0,0,3600,4000000000,4,0]}]";
        using (TestGame game = new TestGame(tables))
        {
            game.Run("send Mask:action_open", "send SpeedUp:action_open action_id=900L action_type=4");
            Assert.Equal("Speed Up 5m", Text("SpeedUp_uiwindow/[6]speedup_list_item/title"));

            game.Run("click SpeedUp_uiwindow/[6]speedup_list_item/use_item_btn");
            Assert.True(Sent(game, "item_use key0=6 key1=900"));
        }
    }

    [Fact]
    public void ResourceTabListsOwnedPacksAndUsesOne()
    {
        Dictionary<string, string> tables = Tables();
        tables["svr_city_list"] = @"[{""basic"":[0,0,0,0,0,0,0,0,0],""resource"":[10,95,30,40,50],
            ""production"":{""0"":[0,0,100,0],""1"":[0,36000,100,0],""2"":[0,0,100,0],""3"":[0,0,100,0],""4"":[0,0,100,0]}}]";
        using (TestGame game = new TestGame(tables))
        {
            // 36,000 food an hour for 20 s makes 200 more than the 95 owned: the stock stops at its capacity.
            game.Run("wait 20", "send Mask:action_open", "send Resource:action_open status=0");
            Assert.Equal("Gold", Text("Resource_uiwindow/[7][60]child0/title_lb"));
            // The food stock reads 100, not 295, because production stops at capacity.
            Assert.Equal("100", Text("Resource_uiwindow/food_tab"));

            game.Run("click Resource_uiwindow/[7][60]child0/a/b/use_btn");
            Assert.True(Sent(game, "item_use key0=7"));
        }
    }

    [Fact]
    public void MysteryShopSellsForPurpleCoinsAndSkipsAStep()
    {
        Dictionary<string, string> tables = Tables();
        tables["svr_player"] = @"{""purple_coin"":8}";
        tables["svr_city_list"] = @"[{""building"":{}}]";
        // Purple coins 8 and pass price 3 drive both checks: the second good costs 9, more than
        // owned, and the pass sends 3.
        tables["svr_mystery_shop"] = @"{""index"":1,""max"":5,""refresh_time"":4000000000,""pass"":1,""pass_price"":3,""goods"":[[0,3,1,4],[0,6,2,9]]}";
        using (TestGame game = new TestGame(tables))
        {
            List<string> errors = Errors();
            game.Write("cmd/mystery_shop_pass", @"{""res_data"":{""svr_mystery_shop"":{""index"":2,""max"":5,""refresh_time"":4000000000,""goods"":[[0,7,1,2]]}}}");
            // Mask is closed again so the clicks below reach the shop window.
            game.Run("send Mask:action_open", "send MysteryShop:action_open", "send Mask:action_close");
            // Goods row [0,6,2,9] is list entry 1 and shows item 6's name with its count 2.
            Assert.Equal("Speed Up 5m * 2", Text("MysteryShop_uiwindow/[1]mystery_list_item/item_name_desc"));

            game.Write("cmd/mystery_shop_buy", @"{""svr_player"":{""purple_coin"":4}}");
            // The click on the 9-coin good only shows the error and sends nothing; the buy of
            // entry 0 at 4 coins is the single request.
            game.Run("click MysteryShop_uiwindow/[1]mystery_list_item/cant_buy_btn", "click MysteryShop_uiwindow/[0]mystery_list_item/buy_btn");
            Assert.Equal("Too few coins", errors.Last());
            Assert.Equal(1, game.Requests().Count(r => r.StartsWith("mystery_shop_buy")));
            Assert.True(Sent(game, "mystery_shop_buy key0=0 key1=4"));
            // One coin count, under the window's top, and it reads the coins left after the buy.
            Transform window = Player.Find("MysteryShop_uiwindow").transform;
            Assert.Single(window.GetComponentsInChildren<Transform>(true), t => t.name == "purple_btn");
            // The buy reply sets purple_coin to 4, i.e. 8 less the 4 paid.
            Assert.Equal("4", Text("MysteryShop_uiwindow/window_top_root/purple_btn/desc"));

            // The pass button opens the confirmation box, whose pass button sends the pass price
            // 3.
            game.Run("click MysteryShop_uiwindow/pass_btn", "click MysteryShopPassCurBox_uiwindow/pass_btn");
            Assert.True(Sent(game, "mystery_shop_pass key0=3"));
            // The pass reply moves index from 1 to 2 with max 5, giving "Step 2 of 5".
            Assert.Equal("Step 2 of 5", Text("MysteryShop_uiwindow/static_info_root/shop_info/progress_desc"));
            Assert.True(Player.Find("MysteryShop_uiwindow/static_info_root/shop_info/progress_desc").activeInHierarchy);
        }
    }
}
