// Stand-in for NGUI: UIRoot, the top of a UI hierarchy and its virtual screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Constrained;
    public int manualWidth = 640;
    public int manualHeight = 960;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;

    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
            {
                return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
            }
            // ConstrainedOnMobiles acts as Constrained on every platform here, and fitting both
            // width and height just gives manualHeight, where NGUI picks by aspect ratio.
            if (fitWidth && !fitHeight)
            {
                return Mathf.RoundToInt((float)manualWidth * Screen.height / Screen.width);
            }
            return manualHeight;
        }
    }

    public float pixelSizeAdjustment
    {
        get { return (float)activeHeight / Mathf.Max(1, Screen.height); }
    }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    void Awake()
    {
        list.Add(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }
}
