/*
 * Draws two IMGUI buttons for the Animator state named in m_ani: one plays it at speed 1, the
 * other rewinds it to time 0 and freezes it.
 */
using UnityEngine;

public class AnimationPlay : MonoBehaviour
{
    public string m_ani;

    Animator animator = null;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void OnGUI()
    {
        if (GUILayout.Button(m_ani))
        {
            animator.Play(m_ani);
            animator.speed = 1;
        }

        if (GUILayout.Button("stop " + m_ani))
        {
            animator.Play(m_ani, 0, 0);
            animator.speed = 0;
        }
    }
}
