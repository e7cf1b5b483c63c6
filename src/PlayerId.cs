//玩家id
public struct PlayerId
{
    public long m_sender_id;
    public long m_receiver_id;
    /// <summary>
    /// Marks both ids as invalid (-1); a default PlayerId holds 0 in both instead.
    /// </summary>
    public void Init()
    {
        m_sender_id = MailDetail.INVALID_MAIL_ID;
        m_receiver_id = MailDetail.INVALID_MAIL_ID;
    }
    /// <summary>
    /// Equal when the ids match directly or crosswise, so sender 5 with receiver 9 equals sender 9
    /// with receiver 5.
    /// </summary>
    public static bool operator ==(PlayerId p1, PlayerId p2)
    {
        return ((p1.m_receiver_id == p2.m_receiver_id &&
                p1.m_sender_id == p2.m_sender_id) ||
                (p1.m_receiver_id == p2.m_sender_id &&
                p1.m_sender_id == p2.m_receiver_id));
    }

    /// <summary>
    /// Exact negation of ==.
    /// </summary>
    public static bool operator !=(PlayerId p1, PlayerId p2)
    {
        return !((p1.m_receiver_id == p2.m_receiver_id &&
                  p1.m_sender_id == p2.m_sender_id) ||
                 (p1.m_receiver_id == p2.m_sender_id &&
                  p1.m_sender_id == p2.m_receiver_id));
    }
};
