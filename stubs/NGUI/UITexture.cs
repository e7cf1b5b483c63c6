// Stand-in for NGUI: UITexture, a widget showing a whole texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    Texture mTexture;
    Vector4 mBorder = Vector4.zero;

    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public override Vector4 border
    {
        get { return mBorder; }
        set { mBorder = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && (mType == Type.Simple || mType == Type.Filled) && mTexture.width > 0 && mTexture.height > 0)
        {
            SetDimensions(mTexture.width, mTexture.height);
        }
    }
}
