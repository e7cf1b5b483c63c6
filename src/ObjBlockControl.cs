/*
 * Grid cell control that activates its own object when laid out and can tint its sprite at half
 * opacity, sorted to -30000.
 */
using UnityEngine;

public class ObjBlockControl : FreeCellControl
{
    Transform m_trans;
    public override void SetMapBlock()
    {
        if (m_trans == null)
        {
            m_trans = transform;
        }
        if (!m_trans.gameObject.activeSelf)
        {
            Util.SetActive(m_trans, true);
        }
    }
    public void SetColor(Color color)
    {
        // m_trans is cached only by SetMapBlock, so that must run first.
        SpriteRenderer collider = m_trans.GetOneWidget<SpriteRenderer>();
        if (collider != null)
        {
            collider.color = new Color(color.r, color.g, color.b, 0.5f);
            collider.sortingOrder = -30000;
        }
    }
}
