// Stand-in for NGUI: SpringPosition, eases a transform towards a target position over frames.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public bool updateScrollView = false;
    public OnFinished onFinished;

    float mThreshold = 0f;

    void Awake()
    {
        // one the engine stand-in added to a placeholder stays where it is
        if (gameObject.IsPlaceholder)
        {
            target = transform.localPosition;
        }
    }

    void Update()
    {
        Vector3 pos = worldSpace ? transform.position : transform.localPosition;
        if (mThreshold == 0f)
        {
            mThreshold = Mathf.Max((target - pos).sqrMagnitude * 0.00001f, 1e-10f);
        }
        // Time.deltaTime is used even when ignoreTimeScale is set, and updateScrollView is never
        // read; NGUI's SpringPosition uses unscaled time in that case and refreshes its scroll
        // view.
        pos = NGUIMath.SpringLerp(pos, target, strength, Time.deltaTime);
        bool done = (target - pos).sqrMagnitude <= mThreshold;
        if (done)
        {
            pos = target;
        }
        if (worldSpace)
        {
            transform.position = pos;
        }
        else
        {
            transform.localPosition = pos;
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                SpringPosition before = current;
                current = this;
                try
                {
                    onFinished();
                }
                finally
                {
                    current = before;
                }
            }
        }
    }

    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = NGUITools.FindComponent<SpringPosition>(go);
        if (sp == null)
        {
            sp = go.AddComponent<SpringPosition>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.mThreshold = 0f;
        sp.enabled = true;
        return sp;
    }
}
