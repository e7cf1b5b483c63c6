// Stand-in for NGUI: UIAtlas and UISpriteData, a named list of sprites (no texture).
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
    public string name = "Sprite";
    public int x = 0;
    public int y = 0;
    public int width = 0;
    public int height = 0;
    public int borderLeft = 0;
    public int borderRight = 0;
    public int borderTop = 0;
    public int borderBottom = 0;
    public int paddingLeft = 0;
    public int paddingRight = 0;
    public int paddingTop = 0;
    public int paddingBottom = 0;

    public bool hasBorder
    {
        get { return (borderLeft | borderRight | borderTop | borderBottom) != 0; }
    }
}

public class UIAtlas : MonoBehaviour
{
    UIAtlas mReplacement;
    List<UISpriteData> mSprites = new List<UISpriteData>();

    public Material spriteMaterial;

    // an atlas with a replacement hands every request on to it
    public UIAtlas replacement
    {
        get { return mReplacement; }
        set
        {
            UIAtlas rep = value;
            if (rep == this)
            {
                rep = null;
            }
            // Only a replacement that is this atlas itself is refused here, and nothing is marked
            // changed; NGUI also clears the other atlas's link back to this one, so two atlases
            // cannot replace each other.
            mReplacement = rep;
        }
    }

    public List<UISpriteData> spriteList
    {
        get { return mReplacement != null ? mReplacement.spriteList : mSprites; }
        set
        {
            if (mReplacement != null)
            {
                mReplacement.spriteList = value;
            }
            else
            {
                mSprites = value ?? new List<UISpriteData>();
            }
        }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        foreach (UISpriteData sp in spriteList)
        {
            if (sp.name == name)
            {
                return sp;
            }
        }
        return null;
    }

    public List<string> GetListOfSprites()
    {
        List<string> ret = new List<string>();
        foreach (UISpriteData sp in spriteList)
        {
            ret.Add(sp.name);
        }
        return ret;
    }
}

public class UIFont : MonoBehaviour
{
    UIFont mReplacement;

    public UIAtlas atlas;
    public Font dynamicFont;
    public int defaultSize = 16;

    public UIFont replacement
    {
        get { return mReplacement; }
        set { mReplacement = value == this ? null : value; }
    }
}
