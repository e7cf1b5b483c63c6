using System.Collections;

/// <summary>
/// One server request and, once answered, its outcome. A param may be sent again; every send gets
/// a new sequence number and starts with error code 0.
/// </summary>
public class NetParam
{
    public string m_url;
    public string m_command;
    public eNetHttpMethod m_method = eNetHttpMethod.NET_GET;
    // key0..keyN and the other request fields, kept as given (int stays int)
    public Hashtable m_params = new Hashtable();
    public int m_request_type = -1;
    public int m_is_login;
    public int m_time_out = 15;

    public long m_seq_num;
    public bool m_sync;
    public int m_err_code;
    // seconds from send to answer
    public float m_time_cost;

    public Callback<NetParam> m_suc_callback;
    public Callback<NetParam> m_fail_callback;
}
