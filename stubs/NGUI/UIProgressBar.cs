// Stand-in for NGUI: UIProgressBar, a 0..1 value (with optional steps) shown by a foreground widget.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    public static UIProgressBar current;

    public Transform thumb;
    public int numberOfSteps = 0;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected UIWidget mFG;
    protected UIWidget mBG;
    protected FillDirection mFill = FillDirection.LeftToRight;
    protected float mValue = 1f;

    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set { mFG = value; ForceUpdate(); }
    }

    public UIWidget backgroundWidget
    {
        get { return mBG; }
        set { mBG = value; }
    }

    public FillDirection fillDirection
    {
        get { return mFill; }
        set { mFill = value; ForceUpdate(); }
    }

    public float value
    {
        get
        {
            if (numberOfSteps > 1)
            {
                return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            }
            return mValue;
        }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before != this.value)
            {
                ForceUpdate();
                if (current == null)
                {
                    current = this;
                    try
                    {
                        EventDelegate.Execute(onChange);
                    }
                    finally
                    {
                        current = null;
                    }
                }
            }
        }
    }

    public float alpha
    {
        get
        {
            if (mFG != null)
            {
                return mFG.alpha;
            }
            return mBG != null ? mBG.alpha : 1f;
        }
        set
        {
            if (mFG != null)
            {
                mFG.alpha = value;
            }
            if (mBG != null)
            {
                mBG.alpha = value;
            }
        }
    }

    // a filled foreground sprite shows the value as its fill amount
    public virtual void ForceUpdate()
    {
        // A foreground that is not a filled sprite keeps its full size in this stub, whereas NGUI
        // shrinks it to the value through its draw region.
        UIBasicSprite sp = mFG as UIBasicSprite;
        if (sp != null && sp.type == UIBasicSprite.Type.Filled)
        {
            sp.fillAmount = value;
        }
        if (thumb != null && mBG != null)
        {
            Vector3[] c = mBG.localCorners;
            bool vertical = mFill == FillDirection.BottomToTop || mFill == FillDirection.TopToBottom;
            bool reversed = mFill == FillDirection.RightToLeft || mFill == FillDirection.TopToBottom;
            float f = reversed ? 1f - value : value;
            Vector3 local = vertical ? new Vector3((c[0].x + c[2].x) * 0.5f, Mathf.Lerp(c[0].y, c[1].y, f), 0f)
                : new Vector3(Mathf.Lerp(c[0].x, c[2].x, f), (c[0].y + c[1].y) * 0.5f, 0f);
            thumb.position = mBG.transform.TransformPoint(local);
        }
    }
}
