/// <summary>
/// A player's VIP counts only until its end time (svr_player vip end time, PlayerDetail).
/// </summary>
public class VipModel
{
    public static bool IsVipActive(PlayerDetail player)
    {
        return player.m_vip_end_time > TimerManager.GameTime();
    }

    public static bool IsSelfVipActive()
    {
        return IsVipActive(PlayerModel.GetSelfPlayerDetail());
    }
}
