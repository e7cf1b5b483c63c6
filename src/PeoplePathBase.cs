using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A walking person of the city: plays "actor_status" animations on its Animator, walks to a
/// point at a steady pace, faces where it goes and calls MoveComplete on arrival.
/// m_path_list[0] is where it was put down; random moves stay within MOVE_RANGE of it.
/// </summary>
public class PeoplePathBase : MonoBehaviour
{
    public const float MOVE_SPEED = 30f;       // 每秒移动距离 (speed 1)
    public const float MOVE_RANGE = 60f;
    public const float ANIMATION_TIME = 1f;    // 一次动作的时长

    public Animator m_sp_animator;
    public string m_actor_name;
    public Transform m_cache_tran;
    public GameObject m_collect_cion;
    public SpaceInfo m_space_info;
    public List<Vector3> m_path_list = new List<Vector3>();
    public int m_cur_status;
    public int m_move_ani = 1;
    public Callback m_animation_callback;

    public virtual void Init(string actor)
    {
        InitPeople(actor);
    }

    protected void InitPeople(string actor)
    {
        m_actor_name = actor;
        m_cache_tran = transform;
        if (m_sp_animator == null)
        {
            m_sp_animator = GetComponentInChildren<Animator>();
        }
        m_path_list.Clear();
        m_path_list.Add(m_cache_tran.localPosition);
    }

    protected virtual void MoveComplete()
    {
    }

    /// <summary>
    /// A move or a wait for an animation is cut when the object is hidden, so its callback is
    /// dropped too.
    /// </summary>
    protected void OnEnable()
    {
        m_animation_callback = null;
    }

    protected void RandomMove(int speed)
    {
        Vector3 pos = m_path_list[0] + new Vector3(Random.Range(-MOVE_RANGE, MOVE_RANGE), Random.Range(-MOVE_RANGE, MOVE_RANGE) / 2, 0);
        MoveTo(pos, speed);
    }

    protected void MoveTo(Vector3 pos, int speed)
    {
        CheckDirection(pos);
        SwitchStatus(m_move_ani);
        StopCoroutine("MoveRoutine");
        StartCoroutine(MoveRoutine(pos, Mathf.Max(1, speed) * MOVE_SPEED));
    }

    private IEnumerator MoveRoutine(Vector3 pos, float speed)
    {
        while (true)
        {
            Vector3 offset = pos - m_cache_tran.localPosition;
            float step = speed * Time.deltaTime;
            if (offset.magnitude <= step)
            {
                break;
            }
            m_cache_tran.localPosition += offset * (step / offset.magnitude);
            yield return null;
        }
        m_cache_tran.localPosition = pos;
        MoveComplete();
    }

    /// <summary>
    /// Faces the sprite left or right toward the target.
    /// </summary>
    protected void CheckDirection(Vector3 target)
    {
        Vector3 scale = m_cache_tran.localScale;
        float x = Mathf.Abs(scale.x);
        scale.x = target.x < m_cache_tran.localPosition.x ? -x : x;
        m_cache_tran.localScale = scale;
    }

    /// <summary>
    /// Plays the status animation; with loop false the callback runs after it played times times.
    /// </summary>
    protected void SwitchStatus(int status, bool loop = true, Callback callback = null, int times = 1)
    {
        m_cur_status = status;
        m_animation_callback = callback;
        if (m_sp_animator != null)
        {
            m_sp_animator.enabled = true;
            m_sp_animator.Play(m_actor_name + "_" + status);
        }
        StopCoroutine("AnimationRoutine");
        if (!loop && callback != null)
        {
            StartCoroutine(AnimationRoutine(callback, times * ANIMATION_TIME));
        }
    }

    private IEnumerator AnimationRoutine(Callback callback, float time)
    {
        yield return new WaitForSeconds(time);
        if (m_animation_callback == callback)
        {
            m_animation_callback = null;
            callback();
        }
    }

    protected void RemoveSelf(int delay)
    {
        StopCoroutine("MoveRoutine");
        Destroy(gameObject, delay);
    }
}
