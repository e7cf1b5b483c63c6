/// <summary>
/// One data table as last received: its JSON, a sequence number that grows on every SetTable,
/// the server time of the answer and the request that brought it.
/// </summary>
public class DataTable
{
    public JSONObject m_data;
    public long m_seq_num;
    public long m_timestamp;
    public NetParam m_net_param;
}
