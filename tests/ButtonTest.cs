/*
 * Drives the rally war window with TestGame's scripted send and click commands, then checks
 * labels, open windows and the requests TestGame recorded. The test moves from the help popup
 * through the speed-up dialog to the rally's target link, which broadcasts WorldMap:action_open
 * with the target's coordinates and closes the rally window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Buttons of windows whose other tests live elsewhere, against the sample state.
/// </summary>
public class ButtonTest
{
    static string Text(string path)
    {
        return Player.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void RallyWarExplainsSpeedsUpTheRallyAndShowsItsTarget()
    {
        using (TestGame game = new TestGame())
        {
            game.Run("send RallyWar:action_open", "click RallyWar_uiwindow/explain_btn");
            Assert.Equal("Rally war", Text("HelpInfo_uiwindow/word_help_page_title"));

            // Brand's rally on Rival's city at 13005: its speed-up fetches the detail again on closing.
            game.Run("send HelpInfo:action_close", "click RallyWar_uiwindow/[0][6001]attack_list_item",
                "click RallyWar_uiwindow/speedup_btn");
            Assert.True(WindowManager.GetAtive("SpeedUp"));
            game.Run("send SpeedUp:action_close");
            // The trailing space in the prefix keeps requests for a longer key such as 60010 from
            // being counted with rally 6001.
            Assert.Equal(2, game.Requests().FindAll(r => r.StartsWith("rally_war_info key0=6001 ")).Count);

            List<Hashtable> opened = new List<Hashtable>();
            // The listener goes in before the back button and target click so it records the map
            // open that the target link broadcasts.
            MsgManager.AddListener("WorldMap:action_open", (Hashtable map) => opened.Add(map));
            game.Run("send RallyWar:action_back_btn");
            Assert.Equal("Target: ()Rival", Text("RallyWar_uiwindow/[0][6001]attack_list_item/target_desc"));
            game.Run("click RallyWar_uiwindow/[0][6001]attack_list_item/target_root/target_desc_btn");
            // The target position 13005 comes out as x 13 and y 5, which fits 13 * 1000 + 5 =
            // 13005.
            Assert.Equal(13, (int)opened[0]["x"]);
            Assert.Equal(5, (int)opened[0]["y"]);
            Assert.False(WindowManager.GetAtive("RallyWar"));
        }
    }
}
