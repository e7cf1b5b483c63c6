/*
 * Pairs a MailChat with a Transform in one plain value type.
 */
#region Namespaces

using UnityEngine;

#endregion

internal struct ChatTranform
{
    public MailChat m_chat;
    public Transform m_tran;
}
