/*
 * Drives the Log window and message routing through TestGame. The Log window opens, fires its end
 * message and renders the player's uid. A tap on its group button shows the tab, and its close
 * button hides it. Broadcasts for a window never loaded, an unknown action or an unknown plugin
 * return false.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class WindowTest
{
    [Fact]
    public void LogWindowOpensRendersAndRoutesTapsToItsCtl()
    {
        using (TestGame game = new TestGame())
        {
            string ended = null;
            // The listener is added before the send so it catches the end message of this open and
            // records the plugin name it carries.
            MsgManager.AddListener("Log:action_open:end", map => ended = (string)map["plugin"]);
            game.Run("send Log:action_open");
            Assert.Equal("Log", ended);
            Assert.True(WindowManager.GetAtive("Log"));
            Assert.Equal("1001", Player.Find("Log_uiwindow/uid_desc").GetComponent<UILabel>().text);
            // The tab starts hidden, so the next assertion proves the group button tap made it
            // visible.
            Assert.False(Player.Find("Log_uiwindow/log_tab").activeSelf);

            game.Run("click Log_uiwindow/log_group_btn");
            Assert.True(Player.Find("Log_uiwindow/log_tab").activeSelf);
            Assert.Equal("DEBUG", Player.Find("Log_uiwindow/[0]type_item/type_item_lb").GetComponent<UILabel>().text);

            game.Run("click Log_uiwindow/close_btn");
            Assert.False(WindowManager.GetAtive("Log"));
        }
    }

    [Fact]
    public void ClosingAWindowNeverLoadedLoadsNothingAndUnknownActionsAreDropped()
    {
        using (TestGame game = new TestGame())
        {
            // Broadcast returns false here, and GetPluginTrans with false then still returns null,
            // so closing Rank neither found nor created its window.
            Assert.False(MsgManager.Broadcast("Rank:action_close"));
            Assert.Null(WindowManager.GetPluginTrans("Rank", false));
            // Both a bad action on a known plugin and any action on an unknown plugin are
            // unhandled.
            Assert.False(MsgManager.Broadcast("Log:action_no_such_action"));
            Assert.False(MsgManager.Broadcast("NoSuchPlugin:action_open"));
        }
    }
}
