// Stand-in for NGUI: UIPlayTween, plays the tweens of a target (same group) and acts when they have all finished.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Trigger trigger = Trigger.OnClick;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive = 0;
    bool mForward = true;

    void Awake()
    {
        // the engine stand-in adds this to placeholder windows: behave like a window's open/close
        // tween (show before playing, hide after playing back)
        if (gameObject.IsPlaceholder)
        {
            ifDisabledOnPlay = EnableCondition.EnableThenPlay;
            disableWhenFinished = DisableCondition.DisableAfterReverse;
        }
    }

    /// <summary>
    /// No handler here serves the OnActivate triggers, so a component set to one of them never
    /// plays in this stub, whereas NGUI plays it when a UIToggle on the object changes.
    /// </summary>
    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Play(true);
        }
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
        {
            Play(true);
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && (trigger == Trigger.OnPress || trigger == (isPressed ? Trigger.OnPressTrue : Trigger.OnPressFalse)))
        {
            Play(isPressed);
        }
    }

    void OnHover(bool isOver)
    {
        if (enabled && (trigger == Trigger.OnHover || trigger == (isOver ? Trigger.OnHoverTrue : Trigger.OnHoverFalse)))
        {
            Play(isOver);
        }
    }

    void OnSelect(bool isSelected)
    {
        if (enabled && (trigger == Trigger.OnSelect || trigger == (isSelected ? Trigger.OnSelectTrue : Trigger.OnSelectFalse)))
        {
            Play(isSelected);
        }
    }

    public void Play()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay)
            {
                return;
            }
            NGUITools.SetActive(go, true);
        }
        if (playDirection == Direction.Reverse)
        {
            forward = !forward;
        }
        mForward = forward;
        List<UITweener> tweens = new List<UITweener>();
        foreach (UITweener tw in includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>())
        {
            if (tw.tweenGroup == tweenGroup)
            {
                tweens.Add(tw);
            }
        }
        // counted first: a tween can finish inside its Play call
        mActive = tweens.Count;
        // With no matching tweens, this stub still runs onFinished and disables the target only
        // for the matching direction; NGUI fires no onFinished then and disables the target for
        // any disable setting.
        if (mActive == 0)
        {
            Finish(forward);
            return;
        }
        foreach (UITweener tw in tweens)
        {
            EventDelegate.Add(tw.onFinished, OnFinished, true);
            if (playDirection == Direction.Toggle)
            {
                tw.Toggle();
            }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled))
                {
                    tw.Play(forward);
                    tw.ResetToBeginning();
                }
                tw.Play(forward);
            }
        }
    }

    void OnFinished()
    {
        if (--mActive == 0)
        {
            bool forward = UITweener.current != null ? UITweener.current.direction == Direction.Forward : mForward;
            Finish(forward);
        }
    }

    void Finish(bool forward)
    {
        mActive = 0;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if ((forward && disableWhenFinished == DisableCondition.DisableAfterForward)
            || (!forward && disableWhenFinished == DisableCondition.DisableAfterReverse))
        {
            NGUITools.SetActive(go, false);
        }
        UIPlayTween before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = before;
        }
    }
}
