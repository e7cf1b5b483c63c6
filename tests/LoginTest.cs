/*
 * Checks login with TestGame: the requests of a normal start, the error window and its retry, the
 * maintenance hold, how the tables of a reply are applied relative to their update messages, the
 * mask window's open count and the rating request. Building a TestGame already runs login, so each
 * test begins by checking the state login left, and replaced tables stand in for failing or
 * special replies.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTest
{
    private static UILabel Label(string path)
    {
        return Player.Find(path).GetComponent<UILabel>();
    }

    [Fact]
    public void LoginReachesTheCityAndFetchesChatAndEvents()
    {
        using (TestGame game = new TestGame())
        {
            List<string> requests = game.Requests();
            // init is always the first request of a login.
            Assert.StartsWith("init ", requests[0]);
            Assert.Contains(requests, r => r.StartsWith("chat "));
            Assert.Contains(requests, r => r.StartsWith("all_event_get "));
            Assert.True(DataManager.LoginOver);
            Assert.False(WindowManager.GetAtive("Login"));
            Assert.True(PluginManager.IsOpen("FreeMap"));
            Transform buildings = Player.Find("FreeMap_scene/building_root").transform;
            // The sample city has 11 buildings, and building 10001 carries a FreeObjHandle.
            Assert.Equal(11, buildings.childCount);
            Assert.NotNull(Player.Find("FreeMap_scene/building_root/10001").GetComponent<FreeObjHandle>());

            // Waiting 70 seconds of game time lets a timed login_get request go out after login.
            game.Player.Wait(70);
            Assert.Contains(game.Requests(), r => r.StartsWith("login_get "));
        }
    }

    [Fact]
    public void AnErrorReplyShowsTheErrorWindowAndOkRetries()
    {
        // The init reply is replaced with a non-zero ret_code, so login stops at the error window.
        Dictionary<string, string> tables = new Dictionary<string, string> { { "cmd/init", "{\"res_header\":{\"ret_code\":10001}}" } };
        using (TestGame game = new TestGame(tables))
        {
            Assert.False(DataManager.LoginOver);
            Assert.True(WindowManager.GetAtive("Error"));
            Assert.StartsWith("Network Error!", Label("Error_uiwindow/err_desc").text);

            // Deleting the replaced reply lets the retry get the normal init answer, so a second
            // init completes the login.
            System.IO.File.Delete(System.IO.Path.Combine(game.StateDir, "cmd", "init.json"));
            game.Run("click Error_uiwindow/ok_btn");
            Assert.Equal(2, game.Requests().Count(r => r.StartsWith("init ")));
            Assert.True(DataManager.LoginOver);
        }
    }

    [Fact]
    public void MaintenanceStopsLoginAndOpensTheMaintainWindow()
    {
        // A maintain status of 2 holds login at the maintain window.
        Dictionary<string, string> tables = new Dictionary<string, string> { { "op_maintain", "{\"status\":2,\"info\":\"Back soon\"}" } };
        using (TestGame game = new TestGame(tables))
        {
            Assert.False(DataManager.LoginOver);
            Assert.True(WindowManager.GetAtive("Maintain"));

            // With status 0 written, waiting 11 seconds lets the maintain check pass, after which
            // getdata is sent and login completes.
            game.Write("op_maintain", "{\"status\":0}");
            game.Player.Wait(11);
            game.Player.Settle();
            Assert.Contains(game.Requests(), r => r.StartsWith("getdata "));
            Assert.True(DataManager.LoginOver);
        }
    }

    [Fact]
    public void TablesOfAReplyAreSetBeforeTheirUpdatesAndKeptOnError()
    {
        using (TestGame game = new TestGame())
        {
            bool table_set_first = true;
            MsgManager.AddListener("data:action_svr_login_update", map =>
            {
                // The flag is ANDed on every update, so a single update whose table does not yet
                // hold the object the message carries makes it false.
                table_set_first &= ReferenceEquals(DataManager.GetTable("svr_login").m_net_param, map["net_param"]);
                Assert.Same(map["net_param"], map["svr_login"]);
            });
            // The reply has an error code and also a svr_login table: the error is reported and
            // the table is still applied, giving 7 gems.
            game.Write("cmd/rating_reward_collect", "{\"res_header\":{\"ret_code\":10003},\"res_data\":{\"svr_login\":{\"gem\":7}}}");
            int err_code = 0;
            MsgManager.AddListener("system:action_sync_request_err", map => err_code = (int)map["err_code"]);

            game.Run("send Rate:action_open", "click Rate_uiwindow/rate_btn");

            Assert.Equal(10003, err_code);
            Assert.True(table_set_first);
            Assert.Equal(7, UserData.GetGems());
        }
    }

    [Fact]
    public void MaskStaysUntilTheLastClose()
    {
        using (TestGame game = new TestGame())
        {
            // Two opens and one close leave the mask up; it hides only after the second close, so
            // opens are counted.
            game.Run("send Mask:action_open", "send Mask:action_open", "send Mask:action_close");
            Assert.True(WindowManager.GetAtive("Mask"));
            game.Run("send Mask:action_close");
            Assert.False(WindowManager.GetAtive("Mask"));
        }
    }

    [Fact]
    public void RateSendsTheRewardCount()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send Rate:action_open", "click Rate_uiwindow/rate_btn");
            // Rating sends rating_reward_collect with the reward count as key0.
            Assert.Contains(game.Requests(), r => r.StartsWith("rating_reward_collect key0=50"));
        }
    }
}
