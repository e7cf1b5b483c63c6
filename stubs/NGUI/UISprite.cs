// Stand-in for NGUI: UISprite, a widget showing a named sprite of an atlas.
public class UISprite : UIBasicSprite
{
    UIAtlas mAtlas;
    string mSpriteName;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public bool isValid
    {
        get { return GetAtlasSprite() != null; }
    }

    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null && !string.IsNullOrEmpty(mSpriteName) ? mAtlas.GetSprite(mSpriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && (mType == Type.Simple || mType == Type.Filled) && sp.width > 0 && sp.height > 0)
        {
            // This stub ignores sprite padding and pixel size, which NGUI adds into these
            // dimensions.
            SetDimensions(sp.width, sp.height);
        }
    }
}
