using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Widget helpers: colliders, alpha, layout of widgets against each other, colours and text.
/// </summary>
public static class UiUtil
{
    /// <summary>
    /// Max is past the last colour of the game's EnumColor.
    /// </summary>
    public enum EnumColor
    {
        Max = 108,
    }

    public static class StaticColor
    {
        public static Color White = GetEnumColor((int)global::EnumColor.White);
        public static Color Color_Grey = GetEnumColor((int)global::EnumColor.Color_Grey);
        public static Color Color_GT_Black1 = GetEnumColor((int)global::EnumColor.Color_GT_Black1);
        public static Color Color_GT_Green1 = GetEnumColor((int)global::EnumColor.Color_GT_Green1);
        public static Color Color_GT_Green3 = GetEnumColor((int)global::EnumColor.Color_GT_Green3);
        public static Color Color_GT_Red1 = GetEnumColor((int)global::EnumColor.Color_GT_Red1);
        public static Color Color_GT_White1 = GetEnumColor((int)global::EnumColor.Color_GT_White1);
    }

    private static string s_font_path = "font/font";
    private static Font s_font = null;

    // A colour name is matched by the first hue word it contains; other names are white.
    private static string[] s_hue_names = { "Violet", "Purple", "Orange", "Ochre", "Yellow", "Green", "Cyan", "Blue", "Red", "Brown", "Grey", "Gray", "Black", "White" };
    private static Color[] s_hue_colors =
    {
        new Color(0.62f, 0.35f, 0.85f), new Color(0.62f, 0.35f, 0.85f), new Color(1f, 0.55f, 0.1f),
        new Color(0.8f, 0.47f, 0.13f), new Color(1f, 0.85f, 0.2f), new Color(0.3f, 0.8f, 0.25f),
        new Color(0.2f, 0.85f, 0.85f), new Color(0.25f, 0.55f, 1f), new Color(0.9f, 0.2f, 0.15f),
        new Color(0.55f, 0.35f, 0.2f), new Color(0.6f, 0.6f, 0.6f), new Color(0.6f, 0.6f, 0.6f),
        new Color(0.12f, 0.12f, 0.12f), Color.white,
    };

    /// <summary>
    /// Turns every BoxCollider under root on or off and returns the largest one (null when none).
    /// </summary>
    public static BoxCollider SetClickable(Transform root, bool bClickable = true)
    {
        if (root == null)
        {
            return null;
        }
        BoxCollider max_collider = null;
        float max_area = -1f;
        BoxCollider[] colliders = root.GetComponentsInChildren<BoxCollider>(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = bClickable;
            float area = Mathf.Abs(colliders[i].size.x * colliders[i].size.y);
            if (area > max_area)
            {
                max_area = area;
                max_collider = colliders[i];
            }
        }
        return max_collider;
    }

    public static void SetSelfClickable(Transform trans, bool bClickable)
    {
        if (trans == null)
        {
            return;
        }
        BoxCollider collider = trans.GetComponent<BoxCollider>();
        if (collider != null)
        {
            collider.enabled = bClickable;
        }
    }

    /// <summary>
    /// The panel's alpha when trans has a panel, else its widget's, else every widget's below it.
    /// </summary>
    public static void SetAlpha(Transform trans, float alpha)
    {
        if (trans == null)
        {
            return;
        }
        UIPanel panel = trans.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = alpha;
            return;
        }
        UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].alpha = alpha;
        }
    }

    /// <summary>
    /// The camera object, its Camera culling and its UICamera events all go to layer.
    /// </summary>
    public static void SetUICameraLayer(GameObject camera_obj, int layer)
    {
        if (camera_obj == null)
        {
            return;
        }
        camera_obj.layer = layer;
        Camera camera = camera_obj.GetComponent<Camera>();
        if (camera != null)
        {
            camera.cullingMask = 1 << layer;
        }
        UICamera ui_camera = camera_obj.GetComponent<UICamera>();
        if (ui_camera != null)
        {
            ui_camera.eventReceiverMask = 1 << layer;
        }
    }

    /// <summary>
    /// Moves down vertically so its top is gap below the bottom of up. With consider_inactive,
    /// hidden widgets count in the bounds.
    /// </summary>
    public static void SetWidgetUpDown(Transform up, Transform down, float gap = 0f, bool consider_inactive = false)
    {
        if (up == null || down == null)
        {
            return;
        }
        Bounds up_bounds = NGUIMath.CalculateRelativeWidgetBounds(down.parent != null ? down.parent : down, up, consider_inactive);
        Bounds down_bounds = NGUIMath.CalculateRelativeWidgetBounds(down, down, consider_inactive);
        Vector3 pos = down.localPosition;
        pos.y = up_bounds.min.y - gap - down_bounds.max.y * down.localScale.y;
        down.localPosition = pos;
    }

    /// <summary>
    /// Moves right horizontally so its left edge is gap after the right edge of left.
    /// </summary>
    public static void SetWidgetLeftRight(Transform left, Transform right, float gap = 0f, bool consider_inactive = false)
    {
        if (left == null || right == null)
        {
            return;
        }
        Bounds left_bounds = NGUIMath.CalculateRelativeWidgetBounds(right.parent != null ? right.parent : right, left, consider_inactive);
        Bounds right_bounds = NGUIMath.CalculateRelativeWidgetBounds(right, right, consider_inactive);
        Vector3 pos = right.localPosition;
        pos.x = left_bounds.max.x + gap - right_bounds.min.x * right.localScale.x;
        right.localPosition = pos;
    }

    /// <summary>
    /// Sizes the background widget to the content's height plus margin above and below, centred on
    /// the content and moved by offset_y.
    /// </summary>
    public static void SetBackgroundHeight(Transform content, Transform bg, int margin = 10, float offset_y = 0f)
    {
        if (content == null || bg == null)
        {
            return;
        }
        UIWidget widget = bg.GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(bg.parent != null ? bg.parent : bg, content);
        widget.height = Mathf.RoundToInt(bounds.size.y) + margin * 2;
        Vector3 pos = bg.localPosition;
        pos.y = bounds.center.y + offset_y;
        bg.localPosition = pos;
    }

    public static void UpdatePanel(Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        UIPanel panel = trans.GetComponent<UIPanel>();
        if (panel == null)
        {
            panel = NGUITools.FindInParents<UIPanel>(trans.gameObject);
        }
        if (panel != null)
        {
            panel.Refresh();
        }
    }

    public static void MakePixelPerfect(Transform trans)
    {
        UIWidget widget = trans == null ? null : trans.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Scales the widget, keeping its aspect, so its larger side is max_size.
    /// </summary>
    public static void AdjustToMaxSize(Transform trans, float max_size)
    {
        UIWidget widget = trans == null ? null : trans.GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        widget.MakePixelPerfect();
        float big = Mathf.Max(widget.width, widget.height);
        if (big <= 0f)
        {
            widget.width = widget.height = Mathf.RoundToInt(max_size);
            return;
        }
        float scale = max_size / big;
        widget.width = Mathf.RoundToInt(widget.width * scale);
        widget.height = Mathf.RoundToInt(widget.height * scale);
    }

    /// <summary>
    /// At most max_len characters, never cutting a surrogate pair; "..." marks a cut when
    /// ellipsis is set.
    /// </summary>
    public static string ConstrainStringSafe(string str, int max_len, bool ellipsis = true)
    {
        if (str == null || str.Length <= max_len)
        {
            return str;
        }
        int len = Math.Max(max_len, 0);
        if (len > 0 && char.IsHighSurrogate(str[len - 1]))
        {
            len--;
        }
        return str.Substring(0, len) + (ellipsis ? "..." : string.Empty);
    }

    /// <summary>
    /// NGUI colour markup: "[rrggbb]str[-]" with the colour of EnumColor color_idx.
    /// </summary>
    public static string InsertColorForString(int color_idx, string str)
    {
        Color c = GetEnumColor(color_idx);
        return string.Format("[{0:X2}{1:X2}{2:X2}]{3}[-]", Mathf.RoundToInt(c.r * 255f), Mathf.RoundToInt(c.g * 255f), Mathf.RoundToInt(c.b * 255f), str);
    }

    public static Color GetEnumColor(int color_idx)
    {
        return GetColorByName(((global::EnumColor)color_idx).ToString());
    }

    /// <summary>
    /// Any colour enum (EnumColor, UiUtil.EnumColor, ...): the colour is read from the member's name.
    /// </summary>
    public static Color GetEnumColor(Enum color)
    {
        return GetColorByName(color.ToString());
    }

    private static Color GetColorByName(string name)
    {
        for (int i = 0; i < s_hue_names.Length; i++)
        {
            if (name.IndexOf(s_hue_names[i], StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Color c = s_hue_colors[i];
                if (name.Contains("Deep") || name.Contains("Dark"))
                {
                    c = new Color(c.r * 0.6f, c.g * 0.6f, c.b * 0.6f);
                }
                else if (name.Contains("Light"))
                {
                    c = Color.Lerp(c, Color.white, 0.5f);
                }
                return c;
            }
        }
        return Color.white;
    }

    public static Font GetFont()
    {
        if (s_font == null)
        {
            s_font = Resources.Load<Font>(s_font_path);
        }
        return s_font;
    }

    /// <summary>
    /// Shows the VIP sprite "vip_&lt;level&gt;" on trans.
    /// </summary>
    public static void SetVipLevelIcon(Transform trans, int vip_level, bool is_show, bool pixel_perfect)
    {
        if (trans == null)
        {
            return;
        }
        trans.gameObject.SetActive(is_show && vip_level > 0);
        UISprite sprite = trans.GetComponent<UISprite>();
        if (sprite != null)
        {
            sprite.spriteName = "vip_" + vip_level;
            if (pixel_perfect)
            {
                sprite.MakePixelPerfect();
            }
        }
    }
}
