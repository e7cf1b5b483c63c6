// Stand-in for NGUI: UIBasicSprite, what sprites and textures share (type, fill, flip).
public abstract class UIBasicSprite : UIWidget
{
    public enum Type
    {
        Simple,
        Sliced,
        Tiled,
        Filled,
        Advanced,
        Focus,
    }

    public enum FillDirection
    {
        Horizontal,
        Vertical,
        Radial90,
        Radial180,
        Radial360,
    }

    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    protected Type mType = Type.Simple;
    protected float mFillAmount = 1f;

    public FillDirection fillDirection = FillDirection.Radial360;
    public bool invert = false;
    public Flip flip = Flip.Nothing;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        // This stub only stores the clamped value; NGUI also marks the widget changed when the
        // value differs.
        set { mFillAmount = UnityEngine.Mathf.Clamp01(value); }
    }
}
