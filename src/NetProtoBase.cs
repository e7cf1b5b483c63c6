using System.Collections.Generic;

/// <summary>
/// Sequence numbers and the table of requests in flight, so an error code set by sequence number
/// (GuideModel answering a tutorial request offline) lands on the request itself.
/// </summary>
public class NetProtoBase
{
    private static long s_last_seq_num = 0;
    private static Dictionary<long, NetParam> s_in_flight = new Dictionary<long, NetParam>();

    public static void Init()
    {
        s_in_flight.Clear();
    }

    public static void UnInit()
    {
        s_in_flight.Clear();
    }

    public static void SetErrCode(long seq_num, int err_code)
    {
        NetParam param;
        if (s_in_flight.TryGetValue(seq_num, out param))
        {
            param.m_err_code = err_code;
        }
    }

    protected static void BeginRequest(NetParam param, bool sync)
    {
        param.m_seq_num = ++s_last_seq_num;
        param.m_sync = sync;
        param.m_err_code = 0;
        param.m_time_cost = 0;
        s_in_flight[param.m_seq_num] = param;
    }

    protected static void EndRequest(NetParam param, int err_code)
    {
        param.m_err_code = err_code;
        s_in_flight.Remove(param.m_seq_num);
    }
}
