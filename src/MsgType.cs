/// <summary>
/// Action names whose ToString() is the message action ("action_open").
/// </summary>
public enum MsgType
{
    action_open,
    action_close,
}
