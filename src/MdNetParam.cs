/// <summary>
/// Request built by the models: target url, command, request type and the keyN parameters.
/// A request type of -1 is not one that DataRefreshCtl retries.
/// </summary>
public class MdNetParam : NetParam
{
    // sent as "page" when set; pages start at 1
    public int m_cur_page;

    public MdNetParam(string url, string command)
        : this(url, command, -1, false, false)
    {
    }

    public MdNetParam(string url, string command, int request_type)
        : this(url, command, request_type, false, false)
    {
    }

    public MdNetParam(string url, string command, int request_type, bool can_abondon, bool reserved)
    {
        m_url = url;
        m_command = command;
        m_request_type = request_type;
    }

    public MdNetParam(string url, string command, eNetHttpMethod method, bool can_abondon, bool reserved)
        : this(url, command, -1, can_abondon, reserved)
    {
        m_method = method;
    }

    /// <summary>
    /// Replaces any earlier value under the same key.
    /// </summary>
    public void AddParam(string key, object value)
    {
        m_params[key] = value;
    }

    public void SetIsLogin()
    {
        m_is_login = 1;
    }

    public void SetTimeOut(int seconds)
    {
        m_time_out = seconds;
    }
}
