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
            Assert.NotSame(first, Manager.GetManagerObj());
            Assert.True(PluginManager.IsRegistered("Mask"));
        }
    }
}
