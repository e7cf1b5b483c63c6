/*
 * Drives a citizen that wanders around a space. Init makes one random move; each MoveComplete call
 * then plays an idle animation whose end starts the StopForAWhile pause, followed by another
 * random move until a random move budget runs out. At that point it walks back to its first path
 * point and then schedules RemoveSelf. SetBuilding switches to a mode that walks to a fixed
 * offset, then plays the building animation. A click plays a touch animation and afterwards runs
 * the callback it interrupted.
 */
using UnityEngine;
using System.Collections;

public class CitizenPath : PeoplePathBase
{
    public enum CITIZEN_ACTION_STATUS
    {
        move = 1, // 移动
        stop_1 = 2, // 伸懒腰
        stand = 3, // 站立
        touch = 4, // 点击
        building = 5, // 盖房子
    }

    bool m_is_building = false;
    bool m_building = false;
    int m_move_count = -1;
    Vector3 m_start_pos;
    Callback m_last_callback;

    public override void Init(string actor)
    {
        InitPeople(actor);
        RandomMove(1);
        AnimatorStateInfo animatInfo = m_sp_animator.GetCurrentAnimatorStateInfo(0);
    }
    protected override void MoveComplete()
    {
        if (!m_is_building)
        {
            // -1 marks a fresh cycle: pick 4 to 6 moves (the int Random.Range excludes its upper
            // bound) and remember the first path point as the return target.
            if (m_move_count == -1)
            {
                // 每次移动随机
                m_move_count = Random.Range(4, 7);
                m_start_pos = m_path_list[0];
            }
            if (m_move_count > 0)
            {
                int idx = Random.Range(0, 2);
                // idx 0 plays status 3 (stand) and idx 1 plays status 2 (stop_1); the animation's
                // end callback starts the pause.
                int move_state = idx == 0 ? 3 : 2;
                SwitchStatus(move_state, false, new Callback(IntervalAnimationOverCallBack));
                m_move_count--;
                if (m_collect_cion == null)
                {
                    PeopleControlCtl.AddCollectIcon(gameObject, m_space_info.m_function_type);
                }
            }
            else
            {
                int next_time = Random.Range(5, 10);
                RemoveSelf(next_time);
            }
        }
        else
        {
            // Building mode takes two completions: the first walks to a fixed offset, the second
            // faces the origin and plays status 5.
            if (!m_building)
            {
                Vector3 pos = new Vector3(0.1f, 0.1f, 0);
                MoveTo(pos, 1);
                m_building = true;
            }
            else
            {
                Vector3 move_to = new Vector3(0, 0, 0);
                CheckDirection(move_to);
                SwitchStatus(5);

                m_building = false;
            }
        }
    }
    public void SetBuilding(bool building)
    {
        m_is_building = building;
        // Cancels a pending pause so it cannot start a move after the mode change.
        StopCoroutine("StopForAWhile");
        MoveComplete();
    }

    void IntervalAnimationOverCallBack()
    {
        StopCoroutine("StopForAWhile");
        StartCoroutine("StopForAWhile");
    }

    IEnumerator StopForAWhile()
    {
        // OnEnable treats a disabled animator as an interrupted pause and resumes moving.
        m_sp_animator.enabled = false;
        yield return new WaitForSeconds(Random.Range(1, 3));
        if (m_move_count > 0)
        {
            RandomMove(1);
        }
        else
        {
            MoveTo(m_start_pos, 1);
        }
    }

    void OnEnable()
    {
        if (m_cache_tran != null)
        {
            base.OnEnable();
            if (m_sp_animator.enabled == false)
            {
                if (m_move_count > 0)
                {
                    RandomMove(1);
                }
                else
                {
                    MoveTo(m_start_pos, 1);
                }
            }
        }
    }

    void TouchAnimationOverCallBack()
    {
        SwitchStatus(m_move_ani, true);
        if (m_last_callback != null)
        {
            m_last_callback();
            m_last_callback = null;
        }
    }

    void OnClick()
    {
        // Delegates with the same target and method compare equal, so this skips clicks while a
        // touch animation is already playing.
        if (new Callback(TouchAnimationOverCallBack) != m_animation_callback)
        {
            m_last_callback = m_animation_callback;
            SwitchStatus((int)CITIZEN_ACTION_STATUS.touch, false, new Callback(TouchAnimationOverCallBack), 1);
            MusicManager.Play(m_actor_name + "_" + m_cur_status, true);
        }
    }
}
