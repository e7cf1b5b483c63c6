/*
 * Draws an IMGUI debug menu whose buttons broadcast a reload message or queue event reward popups,
 * and times several ways of reaching SetPos. OnGUI resets the shared cursor fields on each pass,
 * and every button takes its position from GetWidth and then GetHeight. Each Add...Tips method
 * fills an EventRewardTipDetail with fixed goals and rewards and hands it to PopTipsCtl.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using DG.Tweening;
using System;

public class TestMethod : MonoBehaviour {
   
    private LuaState m_lua;
    private int     m_pos_x = 50;
    private int     m_pos_y = 50;


    void Start ()
    { 
	}

    int GetWidth()
    {
        return m_pos_x;
    }

    /// <summary>
    /// Moves the cursor 70 down, or once it has reached 400, moves one column 150 to the right and
    /// restarts at 50. GetWidth is evaluated first in each Rect, so the button that triggers the
    /// wrap keeps the old column: after y 420, the next button lands at (50,50) and the one after
    /// at (200,120).
    /// </summary>
    int GetHeight()
    {
        if(m_pos_y < 400)
        {
           m_pos_y += 70;
        }
        else
        {
            m_pos_x += 150;
            m_pos_y = 50;
        }
        return m_pos_y;
    }

    void SetFont()
    {
        Font font = UiUtil.GetFont();
        // Needs an active object named Label_dynamic that has a UILabel; otherwise Find returns
        // null and the next line throws.
        GameObject label_obj = GameObject.Find("Label_dynamic");
        UILabel label = label_obj.GetComponent<UILabel>();
        label.trueTypeFont = font;
    }


    void OnGUI()
    {
        // Starting y at 0 puts the three buttons at (50,70), (50,140) and (50,210).
        m_pos_x = 50;
        m_pos_y = 0;

        if (GUI.Button(new Rect(GetWidth(), GetHeight(), 100, 50), "AddGoalTips"))
        {  
           MsgManager.Broadcast(MsgHelper.Action("system", "reload"), null);
           // Leaves OnGUI, so the other two buttons are not drawn in this pass.
           return;
        }

        if (GUI.Button(new Rect(GetWidth(), GetHeight(), 100, 50), "AddRankTips"))
        {
            AddRankTips();
        }

        if (GUI.Button(new Rect(GetWidth(), GetHeight(), 100, 50), "AddAllianceGoalTips"))
        {
            AddAllianceGoalTips();
        }
    }

    void AddGoalTips()
    {
        EventRewardTipDetail detail = new EventRewardTipDetail();
        detail.Init();
        detail.m_id = 7887987;
        detail.m_event_type = GameEvent.Type.PERSONAL;
        detail.m_reward_type = 0;
        detail.m_goal_list = new List<int>() { 1000, 2000, 3000 };
        detail.m_score = NGUITools.RandomRange(1500, 1999);
        // Integer division counts whole thousands, so a score of 1750 gives 1 reached goal; the
        // cap of 3 matches the three goals.
        detail.m_reached_goal = Mathf.Min(3, detail.m_score / 1000);
        detail.m_reward_list = DataUtil.ParseRewardList(new JSONObject("[[10,26,1],[10,25,1],[10,24,1],[10,1,1],[10,0,1],[10,0,1],[10,0,1],[10,0,1],[10,0,1]]"));
        PopTipsCtl.AddEventRewardTips(detail);

        // The same detail instance is passed again with only its score and reached goal changed,
        // which gives 2 here and 3 below.
        detail.m_score = NGUITools.RandomRange(2000, 2999);
        detail.m_reached_goal = Mathf.Min(3, detail.m_score / 1000);
        PopTipsCtl.AddEventRewardTips(detail);

        detail.m_score = NGUITools.RandomRange(3000, 3999);
        detail.m_reached_goal = Mathf.Min(3, detail.m_score / 1000);
        PopTipsCtl.AddEventRewardTips(detail);
    }

    void AddAllianceGoalTips()
    {
        EventRewardTipDetail detail = new EventRewardTipDetail();
        detail.Init();
        detail.m_event_type = GameEvent.Type.ALLIANCE;
        detail.m_reward_type = 0;
        detail.m_goal_list = new List<int>() { 1000, 2000, 3000 };
        detail.m_score = NGUITools.RandomRange(1500, 3500);
        // A score from 1500 to 3500 gives 1 to 3 reached goals, for example 2600 gives 2.
        detail.m_reached_goal = Mathf.Min(3, detail.m_score / 1000);
        detail.m_reward_list = DataUtil.ParseRewardList(new JSONObject("[[10,26,1],[10,25,1],[10,24,1],[10,1,1],[10,0,1],[10,0,1],[10,0,1],[10,0,1],[10,0,1]]"));
        PopTipsCtl.AddEventRewardTips(detail);
    }

    void AddRankTips()
    {
        EventRewardTipDetail detail = new EventRewardTipDetail();
        detail.Init();
        detail.m_event_type = GameEvent.Type.PERSONAL;
        // Reward type 1 comes with a rank instead of a reached goal count, and m_reached_goal
        // keeps whatever Init set.
        detail.m_reward_type = 1;
        detail.m_goal_list = new List<int>() { 1000, 3000, 8000 };
        detail.m_score = 2000;
        detail.m_rank = 5;
        detail.m_reward_list = DataUtil.ParseRewardList(new JSONObject("[[10,26,1],[10,25,1],[10,24,1],[10,1,1],[10,0,1],[10,0,1],[10,0,1],[10,0,1],[10,0,1]]"));
        PopTipsCtl.AddEventRewardTips(detail);
    }

    void TestGetMethod()
    {
        // Each loop runs 10000 times and logs the real seconds it took. The reflection loop only
        // looks SetPos up and does not call it. The last loop runs after this transform is
        // broadcast under the key "trans".
        float start_time = Time.realtimeSinceStartup;
        for(int i=0; i<10000; i++)
        {
            System.Reflection.MethodInfo method = this.GetType().GetMethod("SetPos");
            if (method != null) { } else Debuger.LogWarning("---");
        }
        Debuger.LogWarning("[reflection]: " + (Time.realtimeSinceStartup - start_time));
        start_time = Time.realtimeSinceStartup;

        for (int i = 0; i < 10000; i++)
        {
           SetPos();           
        }
        Debuger.LogWarning("[native]: " + (Time.realtimeSinceStartup - start_time));


        start_time = Time.realtimeSinceStartup;
        for (int i = 0; i < 10000; i++)
        {
            MsgManager.Broadcast("SetPos", null);
        }
        Debuger.LogWarning("[Broadcast]: " + (Time.realtimeSinceStartup - start_time));

        Hashtable trans = new Hashtable();
        trans.Add("trans", this.transform);
        MsgManager.Broadcast("SetTransform", trans);

        start_time = Time.realtimeSinceStartup;
        for (int i = 0; i < 10000; i++)
        {
            MsgManager.Broadcast("SetPosLua", null);
        }
        Debuger.LogWarning("[lua]: " + (Time.realtimeSinceStartup - start_time));
    }
    
    public void SetPos()
    {
        transform.position = Vector3.zero; ;
    }


}
