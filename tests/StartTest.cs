/*
 * Checks start-up end to end through TestGame. After start the manager object, the window root and
 * the Mask plugin exist, and a Mask open shows its window. The shared game clock drives login and
 * update requests to the server, and a system reload brings up a new manager object.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class StartTest
{
    [Fact]
    public void StartBringsManagersUpAndMessagesReachPlugins()
    {
        using (TestGame game = new TestGame())
        {
            Assert.NotNull(Manager.GetManagerObj());
            Assert.NotNull(WindowManager.s_root);
            Assert.True(PluginManager.IsRegistered("Mask"));

            game.Run("send Mask:action_open");
            Assert.True(WindowManager.GetAtive("Mask"));
            Assert.True(Player.Find("Mask_uiwindow/ui-load").activeSelf);
        }
    }

    [Fact]
    public void DataRefreshFiresOnTheGameClock()
    {
        using (TestGame game = new TestGame())
        {
            // Advances the player's clock, which TestGame also hands to the server, so both
            // refresh requests must already be in the logged request lines.
            game.Run("wait 120");
            Assert.Contains(game.Requests(), r => r.StartsWith("login_get "));
            Assert.Contains(game.Requests(), r => r.StartsWith("update "));
        }
    }

    [Fact]
    public void ReloadBringsTheManagersUpAgain()
    {
        using (TestGame game = new TestGame())
        {
            GameObject first = Manager.GetManagerObj();
            game.Run("send system:reload");
            Assert.NotNull(Manager.GetManagerObj());
            // NotSame shows that reload built a new manager object rather than keeping the first
            // one alive.
            Assert.NotSame(first, Manager.GetManagerObj());
            Assert.True(PluginManager.IsRegistered("Mask"));
        }
    }
}
