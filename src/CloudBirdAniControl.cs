/*
 * Keeps a capped set of cloud or bird actors flying around a centre that moves. Init stores the
 * area size, actor kind, cap, speed and scale. Each GenerateItem call first removes actors that
 * are gone, no longer tweening or outside the area. It then spawns new ones at random points until
 * the cap is reached. m_actor_list and m_tween_list stay index-aligned, so entry i of each list
 * belongs to the same actor.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Keeps up to m_max_num birds or clouds flying across the area around the camera. GenerateItem
/// is called when the camera moves: actors out of the area or done flying are removed and new
/// ones start at random points of the area.
/// </summary>
public class CloudBirdAniControl
{
    private Transform m_parent;
    private Vector2 m_size;
    private int m_actor_type;
    private int m_max_num;
    private int m_speed;
    private float m_scale;
    private List<Transform> m_actor_list = new List<Transform>();
    private List<Tweener> m_tween_list = new List<Tweener>();

    public void Init(Transform parent, Vector2 size, int actor_type, int max_num, int speed, float scale)
    {
        m_parent = parent;
        m_size = size;
        m_actor_type = actor_type;
        m_max_num = max_num;
        // Speed is raised to at least 1 because it divides the flight duration in GenerateItem.
        m_speed = Mathf.Max(1, speed);
        m_scale = scale;
    }

    public void GenerateItem(Vector3 center)
    {
        if (m_parent == null)
        {
            return;
        }
        // Walks backwards so RemoveAt does not shift entries still to be checked; both lists lose
        // the same index so they stay paired.
        for (int i = m_actor_list.Count - 1; i >= 0; i--)
        {
            Transform actor = m_actor_list[i];
            // An actor goes if its object was destroyed, its tween is no longer active, or it
            // drifted more than a full area size from the centre, twice the half-size band it
            // spawns in.
            if (actor == null || !m_tween_list[i].IsActive() || !InArea(actor.localPosition, center))
            {
                m_tween_list[i].Kill();
                if (actor != null)
                {
                    Object.Destroy(actor.gameObject);
                }
                m_actor_list.RemoveAt(i);
                m_tween_list.RemoveAt(i);
            }
        }
        while (m_actor_list.Count < m_max_num)
        {
            GameObject actor = ActorFactory.CreateActor(m_actor_type, m_parent);
            // A null from the factory stops spawning, leaving fewer than m_max_num actors until
            // the next call.
            if (actor == null)
            {
                return;
            }
            Transform trans = actor.transform;
            trans.localScale = Vector3.one * m_scale;
            // The spawn point is uniform within half the area on each axis around the centre.
            trans.localPosition = new Vector3(center.x + Random.Range(-0.5f, 0.5f) * m_size.x,
                center.y + Random.Range(-0.5f, 0.5f) * m_size.y, 0);
            // 云横向飘动，鸟斜向飞行
            Vector3 dir = m_actor_type == ActorFactory.ActorType.Bird ? new Vector3(1, Random.Range(-0.5f, 0.5f), 0) : Vector3.right;
            // Half of the actors fly left, with the x scale negated to mirror them.
            if (Random.Range(0, 2) == 0)
            {
                dir.x = -dir.x;
                trans.localScale = new Vector3(-m_scale, m_scale, 1);
            }
            // Each flight covers m_size.x, so the speed is m_speed * 30 units per second: size.x
            // 1200 with speed 2 gives 20 seconds.
            float duration = m_size.x / (m_speed * 30f);
            m_actor_list.Add(trans);
            m_tween_list.Add(trans.DOLocalMove(trans.localPosition + dir * m_size.x, duration));
        }
    }

    private bool InArea(Vector3 pos, Vector3 center)
    {
        return Mathf.Abs(pos.x - center.x) <= m_size.x && Mathf.Abs(pos.y - center.y) <= m_size.y;
    }
}
