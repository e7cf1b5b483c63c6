/*
 * Runs one-shot callbacks once a game clock reaches their due time. TimerManager attaches itself
 * as a component and uses InvokeRepeating to call CheckTimer every Interval seconds. CheckTimer
 * takes each due TimerInfo out of the shared static list before invoking its callback with the
 * entry's parameters. The clock is the value last passed to SetGameTime plus the whole real
 * seconds since that call, so due times use that value's units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimerInfo
{
    public long m_run_time;
    public long m_type;
    public Callback<Hashtable> m_call_back;
    public Hashtable m_param;
                
    public TimerInfo(long run_time, Callback<Hashtable> call_back = null, long timer_type = -1)
    {
        this.m_run_time = run_time;
        this.m_call_back = call_back;
        this.m_type = timer_type;
        m_param = new Hashtable();
    }

    /// <summary>
    /// Hashtable.Add throws on an existing key, so the old entry is removed first and a repeated
    /// key simply overwrites its value.
    /// </summary>
    public void AddParam(object k, object v)
    {
        if (this.m_param.Contains(k))
        {
            this.m_param.Remove(k);
        }
        m_param.Add(k, v);
    }
}

/// <summary>
/// 计时器管理类
/// </summary>
public class TimerManager : Manager 
{
    private static TimerManager m_timer_manager = null;

    private static float m_interval = 1;

    /// <summary>
    /// 所有计时器
    /// </summary>
    private static BetterList<TimerInfo> m_timer_objects = new BetterList<TimerInfo>();

    /// <summary>
    /// 时间补丁
    /// 在计时器启动后，调用 SetGameTime 可以将经过的时间加入补丁
    /// </summary>
    private static long s_fake_time = 0;

    /// <summary>
    /// 最后一次校准时间的时间戳
    /// </summary>
    private static float s_last_sync = 0;
        

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Init()
    {
        m_timer_objects.Clear();

        // 添加计算器
        m_timer_manager = Manager.GetManagerObj().AddComponent<TimerManager>();

        m_timer_manager.StartTimer();
        
    }

    /// <summary>
    /// 反初始化
    /// </summary>
    public static void UnInit()
    {
        if (m_timer_manager != null)
        {
            m_timer_manager.StopTimer();
        }

        m_timer_objects.Clear();
    }

    /// <summary>
    /// 启动计时
    /// </summary>
    public void StartTimer()
    {
		// Cancels every Invoke on this component so a second StartTimer never runs two schedules.
		// Interval is read only here, so a later change to it takes effect on the next StartTimer.
		CancelInvoke();
        InvokeRepeating("RunTimer", 0.0f, Interval);
    }

    /// <summary>
    /// 停止计时
    /// </summary>
    public void StopTimer()
    {
		CancelInvoke("RunTimer");
    }

    private void RunTimer()
    {
        CheckTimer();
    }

    /// <summary>
    /// 每一帧的时间间隔
    /// </summary>
    public static float Interval
    {
        get { return m_interval; }
        set { m_interval = value; }
    }


    /// <summary>
    /// A timer_type other than -1 removes every queued timer of that type before appending, so at
    /// most one timer per type stays queued. The index advances only when nothing was removed,
    /// because RemoveAt shifts the next entry into i.
    /// </summary>
    public static void AddTimer(TimerInfo item)
    {
        if (item.m_type != -1)
        {
            for (int i = 0; i < m_timer_objects.size; )
            {
                if (m_timer_objects[i].m_type == item.m_type)
                {
                    m_timer_objects.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
        }

        m_timer_objects.Add(item);
    }

    public static TimerInfo GetTimer(int type)
    {
        for (int i = 0; i < m_timer_objects.size; ++i)
        {
            if (m_timer_objects[i].m_type == type)
            {
                return m_timer_objects[i];
            }
        }
        
        return null;
    }

    /// <summary>
    /// 执行计时器
    /// </summary>
    public static void CheckTimer()
    {
        // The size is reread on each pass, so a timer added by a callback with a due time already
        // reached fires in this same pass. The entry leaves the list before its callback runs, so
        // the callback may add it again as a new timer.
        for (int i = 0; i < m_timer_objects.size; )
        {
            if (m_timer_objects[i].m_run_time <= GameTime())
            {
                TimerInfo info = m_timer_objects[i];
                
                m_timer_objects.RemoveAt(i);
                
                if (info.m_call_back != null)
                {
                    info.m_call_back(info.m_param);
                }
            }
            else
            {
                ++i;
            }
        }
    }

    public static void SetGameTime(long time)
    {
        s_fake_time = time;
        s_last_sync = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Until SetGameTime gets a non-zero time this returns 0, so only timers with m_run_time &lt;=
    /// 0 fire. Example: SetGameTime(1000) at realtime 50.0, then at realtime 53.7 the result is
    /// 1000 + 3 = 1003, because the elapsed seconds are truncated.
    /// </summary>
    public static long GameTime()
    {
        if (s_fake_time == 0)
        {
            return 0;
        }

        return s_fake_time + (long)(Time.realtimeSinceStartup - s_last_sync);
    }

    /// <summary>
    /// Seconds since the last SetGameTime, not rounded; before any call it is the time since
    /// startup.
    /// </summary>
    public static float DeltaTime()
    {
        return Time.realtimeSinceStartup - s_last_sync;
    }
}
