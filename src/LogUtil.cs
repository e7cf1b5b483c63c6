/// <summary>
/// Operate log: each line goes to the game server (Const.s_server_url) as an "operate_log" request.
/// </summary>
public class LogUtil
{
    public static void OperateLog(string log)
    {
        if (string.IsNullOrEmpty(log))
        {
            return;
        }
        MdNetParam param = new MdNetParam(Const.s_server_url, "operate_log");
        param.AddParam("key0", log);
        param.AddParam("key1", TimerManager.GameTime());
        NetProtocol.AsyncRequest(param);
    }
}
