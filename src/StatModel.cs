/*
 * Keeps static load begin and end times and turns them into a total load duration in milliseconds
 * for analytics.
 */
using UnityEngine;


public class StatModel
{
	static float m_begin_time = 0;
	static float m_end_time;
	static bool m_is_valid_load;

	public StatModel()
	{
	}

	public static void SetLoadBeginTime(float time)
	{
		m_begin_time = time;
	}
	public static void SetLoadEndTime(float time)
	{
		m_end_time = time;
	}
	// used for analytics, SPO - time info
	public static int GetLoadTotalTime()
	{
		// A valid load whose end is before its begin is still running and is measured up to now.
		// An invalid load returns the elapsed time negated: begin 1.0 and end 3.5 give -2500.
		int time = 0;
		if (m_is_valid_load)
		{
            if (m_end_time >= m_begin_time)
            {
                time = (int)(1000 * (m_end_time - m_begin_time));
            }
            else
            {
                time = (int)(1000 * (Time.realtimeSinceStartup - m_begin_time));
            }
		}
		else
		{
			time = (int)(-1000.0f * (m_end_time - m_begin_time));
		}

		return time;
	}
	public static void SetValidLoad(bool valid)
	{
		m_is_valid_load = valid;
	}
}
