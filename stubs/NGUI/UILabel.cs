// Stand-in for NGUI: UILabel, a text widget; sizes come from NGUIText's rough metric.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    string mText = "";
    int mFontSize = 16;
    Overflow mOverflow = Overflow.ShrinkContent;

    public UIFont bitmapFont;
    public Font trueTypeFont;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;
    public int spacingX = 0;
    public int spacingY = 0;
    public int maxLineCount = 0;
    public bool supportEncoding = true;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            ProcessText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = Mathf.Clamp(value, 0, 256);
            ProcessText();
        }
    }

    public UIFont font
    {
        get { return bitmapFont; }
        set { bitmapFont = value; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            ProcessText();
        }
    }

    public bool multiLine
    {
        get { return maxLineCount != 1; }
        // Unlike NGUI, changing this does not run ProcessText again, so a resizing label keeps its
        // old size until its text changes.
        set { maxLineCount = value ? 0 : 1; }
    }

    public Vector2 printedSize
    {
        get
        {
            Setup();
            return NGUIText.CalculatePrintedSize(mText);
        }
    }

    public string processedText
    {
        get
        {
            Setup();
            string ret;
            NGUIText.WrapText(mText, out ret);
            return ret;
        }
    }

    void Setup()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.spacingX = spacingX;
        NGUIText.spacingY = spacingY;
        NGUIText.rectWidth = mOverflow == Overflow.ResizeFreely ? 1000000 : mWidth;
        NGUIText.rectHeight = mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight ? 1000000 : mHeight;
        NGUIText.maxLines = maxLineCount;
    }

    // ResizeFreely / ResizeHeight labels take the size of their text
    public void ProcessText()
    {
        // ShrinkContent and ClampContent labels are left as they are here, whereas NGUI shrinks
        // the font until the text fits or cuts off the text that does not fit.
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
        {
            return;
        }
        Vector2 size = printedSize;
        int w = mOverflow == Overflow.ResizeFreely ? Mathf.CeilToInt(size.x) : mWidth;
        SetDimensions(w, Mathf.CeilToInt(size.y));
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)
        {
            ProcessText();
        }
    }
}
