/*
 * Wraps one Transform so views can read and write the NGUI components on it without null checks.
 * Child lookups by name are cached per node. When a wrapper belongs to a TransContainer, the
 * container hands out one wrapper per Transform, so those caches are shared. Each property finds
 * its component on the node at every call. Label properties fall back to the first UILabel below
 * the node, and alpha falls back to a UIPanel. The sorting setters reach every renderer in the
 * subtree, inactive ones included.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One node of a window as the views see it: child lookup by name and the values of the NGUI
/// components on it. A name that is not found gives a UITransform whose transform is null; its
/// setters do nothing and its getters give empty values.
/// </summary>
public class UITransform
{
    private Transform m_transform;
    private TransContainer m_container;
    /// <summary>
    /// Holds names that were found; misses are not kept, so a node added later is found on the next
    /// lookup.
    /// </summary>
    private Dictionary<string, UITransform> m_child_dict = new Dictionary<string, UITransform>();

    /// <summary>
    /// Without a container, each lookup from this wrapper makes new wrappers that are not shared.
    /// </summary>
    public UITransform(Transform trans)
    {
        m_transform = trans;
    }

    public UITransform(Transform trans, TransContainer container)
    {
        m_transform = trans;
        m_container = container;
    }

    public Transform transform
    {
        get { return m_transform; }
    }

    public GameObject gameObject
    {
        get { return m_transform == null ? null : m_transform.gameObject; }
    }

    /// <summary>
    /// The shallowest descendant with that name, found once and kept until it is destroyed.
    /// </summary>
    public UITransform this[string name]
    {
        get
        {
            UITransform ret;
            // A cached entry is reused only while its Transform is alive; Unity's == null is true
            // for destroyed objects, so a destroyed child is searched for again.
            if (m_child_dict.TryGetValue(name, out ret) && ret.m_transform != null)
            {
                return ret;
            }
            Transform trans = Util.GetTrans(m_transform, name);
            if (trans == null)
            {
                // A miss drops any stale entry and returns an empty wrapper that keeps the
                // container, so chained lookups such as this["a"]["b"] also give empty wrappers
                // instead of throwing.
                m_child_dict.Remove(name);
                return new UITransform(null, m_container);
            }
            // Going through the container keeps one wrapper per Transform.
            ret = m_container != null ? m_container[trans] : new UITransform(trans);
            m_child_dict[name] = ret;
            return ret;
        }
    }

    public UITransform this[Transform trans]
    {
        get { return m_container != null ? m_container[trans] : new UITransform(trans); }
    }

    public UITransform this[GameObject go]
    {
        get { return this[go == null ? null : go.transform]; }
    }

    public bool active
    {
        get { return m_transform != null && m_transform.gameObject.activeSelf; }
        set
        {
            if (m_transform != null)
            {
                // Goes through NGUITools.SetActive, while selfActive calls GameObject.SetActive
                // directly. Both getters read activeSelf, so they report true even under a hidden
                // parent.
                NGUITools.SetActive(m_transform.gameObject, value);
            }
        }
    }

    public bool selfActive
    {
        get { return m_transform != null && m_transform.gameObject.activeSelf; }
        set
        {
            if (m_transform != null)
            {
                m_transform.gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// The label on the node, or the first label below it (a button's caption).
    /// </summary>
    public string text
    {
        get
        {
            UILabel label = GetLabel();
            return label == null ? string.Empty : label.text;
        }
        set
        {
            UILabel label = GetLabel();
            if (label != null)
            {
                label.text = value;
            }
        }
    }

    /// <summary>
    /// Set: loads the icon texture. Get: the name of the texture shown.
    /// </summary>
    public string icon
    {
        get
        {
            UITexture tex = Get<UITexture>();
            return tex == null || tex.mainTexture == null ? string.Empty : tex.mainTexture.name;
        }
        set
        {
            if (m_transform != null)
            {
                // Setter and getter take different paths: set passes the name to
                // ResourceManager.LoadIcon, while get reports the texture name of the UITexture on
                // the node.
                ResourceManager.LoadIcon(m_transform, value);
            }
        }
    }

    public string sprite
    {
        get
        {
            UISprite sp = Get<UISprite>();
            return sp == null ? string.Empty : sp.spriteName;
        }
        set
        {
            UISprite sp = Get<UISprite>();
            if (sp != null)
            {
                sp.spriteName = value;
            }
        }
    }

    public Reward reward
    {
        // Only the reward's icon name is used.
        set { icon = value.m_icon_name; }
    }

    public float sliderValue
    {
        get
        {
            UIProgressBar bar = Get<UIProgressBar>();
            return bar == null ? 0f : bar.value;
        }
        set
        {
            UIProgressBar bar = Get<UIProgressBar>();
            if (bar != null)
            {
                bar.value = value;
            }
        }
    }

    public EventDelegate.Callback sliderCallBack
    {
        set
        {
            UIProgressBar bar = Get<UIProgressBar>();
            if (bar != null)
            {
                // SetCallback clears the list for null; otherwise EventDelegate.Set replaces the
                // whole list with this one callback.
                SetCallback(bar.onChange, value);
            }
        }
    }

    public UIInput input
    {
        get { return Get<UIInput>(); }
    }

    /// <summary>
    /// Runs when the typing is submitted.
    /// </summary>
    public EventDelegate.Callback inputCallBack
    {
        set
        {
            UIInput ui_input = Get<UIInput>();
            if (ui_input != null)
            {
                SetCallback(ui_input.onSubmit, value);
            }
        }
    }

    public EventDelegate.Callback inputChange
    {
        set
        {
            UIInput ui_input = Get<UIInput>();
            if (ui_input != null)
            {
                SetCallback(ui_input.onChange, value);
            }
        }
    }

    /// <summary>
    /// Runs when the node is tapped.
    /// </summary>
    public EventDelegate.Callback touchCallBack
    {
        set
        {
            if (m_transform == null)
            {
                return;
            }
            EventDelegate.Callback callback = value;
            // Wraps the parameterless callback to fit NGUI's click signature, ignoring the clicked
            // GameObject. This replaces any earlier click handler, and null removes it.
            UIEventListener.Get(m_transform.gameObject).onClick = callback == null ? (UIEventListener.VoidDelegate)null : delegate(GameObject go) { callback(); };
        }
    }

    public NativeEdit nativeEdit
    {
        // Makes a new NativeEdit on every read, wrapping the node's UIInput or null.
        get { return new NativeEdit(Get<UIInput>()); }
    }

    public Color color
    {
        get
        {
            UIWidget widget = Get<UIWidget>();
            // White when the node has no widget.
            return widget == null ? Color.white : widget.color;
        }
        set
        {
            UIWidget widget = Get<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
            }
        }
    }

    public EnumColor Label_Color
    {
        set
        {
            UILabel label = GetLabel();
            if (label != null)
            {
                // The enum value is mapped to a color by UiUtil.GetEnumColor.
                label.color = UiUtil.GetEnumColor((int)value);
            }
        }
    }

    public Color spriteRendercolor
    {
        set
        {
            SpriteRenderer sr = Get<SpriteRenderer>();
            if (sr != null)
            {
                sr.color = value;
            }
        }
    }

    public float alpha
    {
        get
        {
            UIRect rect = GetAlphaRect();
            // Reads 1 when the node has neither a widget nor a panel.
            return rect == null ? 1f : rect.alpha;
        }
        set
        {
            UIRect rect = GetAlphaRect();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    public int depth
    {
        get
        {
            UIWidget widget = Get<UIWidget>();
            return widget == null ? 0 : widget.depth;
        }
        set
        {
            UIWidget widget = Get<UIWidget>();
            if (widget != null)
            {
                widget.depth = value;
            }
        }
    }

    /// <summary>
    /// The widget's width and height.
    /// </summary>
    public Vector2 tex_size
    {
        get
        {
            UIWidget widget = Get<UIWidget>();
            return widget == null ? Vector2.zero : new Vector2(widget.width, widget.height);
        }
        set
        {
            UIWidget widget = Get<UIWidget>();
            if (widget != null)
            {
                // Rounds to whole pixels, e.g. (99.6, 40.4) gives 100 by 40.
                widget.SetDimensions(Mathf.RoundToInt(value.x), Mathf.RoundToInt(value.y));
            }
        }
    }

    /// <summary>
    /// Scales the icon so its larger side is this size.
    /// </summary>
    public float limit_tex_size
    {
        set { UiUtil.AdjustToMaxSize(m_transform, value); }
    }

    /// <summary>
    /// The printed size of the label's text.
    /// </summary>
    public Vector2 lb_size
    {
        get
        {
            UILabel label = GetLabel();
            return label == null ? Vector2.zero : label.printedSize;
        }
    }

    public BoxCollider boxcollider
    {
        get { return Get<BoxCollider>(); }
    }

    public bool clickable
    {
        set { UiUtil.SetClickable(m_transform, value); }
    }

    public Transform parent
    {
        get { return m_transform == null ? null : m_transform.parent; }
        set
        {
            if (m_transform != null)
            {
                m_transform.parent = value;
            }
        }
    }

    public int layer
    {
        get { return m_transform == null ? 0 : m_transform.gameObject.layer; }
        set { Util.SetLayer(gameObject, value); }
    }

    public int sortOrder
    {
        // The non-particle setters also change sprite renderers; the particle ones skip them.
        set { SetSorting(false, true, value); }
    }

    public int sortingLayerID
    {
        set { SetSorting(false, false, value); }
    }

    public int particleSortOrder
    {
        set { SetSorting(true, true, value); }
    }

    public int particleSortingId
    {
        set { SetSorting(true, false, value); }
    }

    public int NGUISortingId
    {
        set { SetSorting(false, false, value); }
    }

    public void MakePixelPerfect()
    {
        UiUtil.MakePixelPerfect(m_transform);
    }

    /// <summary>
    /// Shows this node and hides its siblings.
    /// </summary>
    public void SetTab()
    {
        if (m_transform == null)
        {
            return;
        }
        Transform parent_trans = m_transform.parent;
        if (parent_trans == null)
        {
            // With no parent there are no siblings, so the node is only shown.
            m_transform.gameObject.SetActive(true);
            return;
        }
        for (int i = 0; i < parent_trans.childCount; i++)
        {
            Transform child = parent_trans.GetChild(i);
            // childCount includes inactive children, so every sibling is turned off and this node
            // on.
            child.gameObject.SetActive(child == m_transform);
        }
    }

    /// <summary>
    /// Marks this button as the selected one of the buttons under its parent.
    /// </summary>
    public void SetButton()
    {
        if (m_transform == null || m_transform.parent == null)
        {
            return;
        }
        ButtonGroupGameobject group = m_transform.parent.GetComponent<ButtonGroupGameobject>();
        if (group == null)
        {
            // Adds the group to the parent on first use, so later calls on sibling buttons share
            // it.
            group = m_transform.parent.gameObject.AddComponent<ButtonGroupGameobject>();
        }
        group.ClickOnObject(m_transform);
    }

    private T Get<T>() where T : Component
    {
        return m_transform == null ? null : m_transform.GetComponent<T>();
    }

    private UIRect GetAlphaRect()
    {
        UIRect rect = Get<UIWidget>();
        // A widget is preferred; a UIPanel is used for panel nodes that have no widget.
        return rect != null ? rect : Get<UIPanel>();
    }

    private UILabel GetLabel()
    {
        UILabel label = Get<UILabel>();
        if (label == null && m_transform != null)
        {
            // Inactive children are searched too, so a label under a hidden child is still found.
            label = m_transform.GetComponentInChildren<UILabel>(true);
        }
        return label;
    }

    private void SetCallback(List<EventDelegate> list, EventDelegate.Callback callback)
    {
        if (callback == null)
        {
            // Null empties the list, removing every handler, not just the earlier one.
            list.Clear();
        }
        else
        {
            EventDelegate.Set(list, callback);
        }
    }

    /// <summary>
    /// Renderers on and below the node; the particle setters skip sprite renderers.
    /// </summary>
    private void SetSorting(bool is_particle, bool is_order, int value)
    {
        if (m_transform == null)
        {
            return;
        }
        // Includes renderers on inactive objects, so hidden parts get the same sorting when shown.
        Renderer[] renderers = m_transform.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (is_particle && renderers[i] is SpriteRenderer)
            {
                continue;
            }
            if (is_order)
            {
                renderers[i].sortingOrder = value;
            }
            else
            {
                renderers[i].sortingLayerID = value;
            }
        }
    }
}
