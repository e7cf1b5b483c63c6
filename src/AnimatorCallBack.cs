/*
 * Forwards an animation-end name to this object and its ancestors as AnimationOverCallBackParent;
 * a missing receiver is not an error.
 */
using UnityEngine;

public class AnimatorCallBack : MonoBehaviour
{
    Transform trans;
    /// <summary>
    /// 动画回调
    /// </summary>
    /// <param name="name"></param>
    void AnimationOverCallBack(string name)
    {
        if (trans == null)
        {
            trans = transform;
        }
        trans.SendMessageUpwards("AnimationOverCallBackParent", name, SendMessageOptions.DontRequireReceiver);
    }
}
