/*
 * Polls every 0.1 seconds until an icon's asset bundle reports as downloaded, then hands the icon
 * to IconCtrl.LoadIcon, applies the chosen size rule and removes itself from the object. IconCtrl
 * adds this component and calls SetIcon when a dynamic texture isn't ready yet, and calls
 * StopSetIcon once a texture has been found. CacheTexInfo saves the UITexture's border and type
 * and swaps in a temporary Focus look. StopSetIcon, or the download path, puts the saved values
 * back, so CacheTexInfo must run first for there to be anything to restore.
 */
using System;
using UnityEngine;

public class DynamicLoadIcon : MonoBehaviour
{
    //可能需要使用的属性
    [SerializeField]
    private string m_icon_name;
    [SerializeField]
    private bool m_pixel_perfect = false;
    [SerializeField]
    private bool m_has_init = false;
    [SerializeField]
    private UITexture m_tex;
    [SerializeField]
    private Vector4 m_size;							// 用于记录资源的border
    [SerializeField]
    private UIBasicSprite.Type m_tex_type;          //用于记录texture的UI type
    
	public static string m_pkg_name = "dyn_resource_icon";
    //图片大小限制
    [SerializeField]
    private float m_icon_size = -1;

    /// <summary>
    /// Resets both size options, so SetIconLimitSize or SetPixelPerfect only take effect when
    /// called after SetIcon. Any earlier polling is cancelled before a new one starts at once.
    /// </summary>
    public void SetIcon(string icon_name)
    {
        m_pixel_perfect = false;
        m_icon_size = -1;
        m_icon_name = icon_name;

        base.CancelInvoke();
        base.InvokeRepeating("CheckLoadIcon",0f,0.1f);
    }

    public void StopSetIcon()
    {
        base.CancelInvoke();
        // Restores only when CacheTexInfo saved values, and clearing the flag stops a second
        // restore from applying the same values again.
        if (m_has_init)
        {
            m_tex = transform.GetComponent<UITexture>();        //解决延迟loadicon贴图border错误问题
            if (m_tex != null)
            {
                m_tex.border = m_size;
                m_tex.type = m_tex_type;
            }
            m_has_init = false;
        }

    }

    private void CheckLoadIcon()
    {
		if (AssetUpdateManager.IsAssetDownloaded(m_pkg_name, m_icon_name + ".assetbundle", false))
        {
            if (m_has_init)
            {
                m_tex = transform.GetComponent<UITexture>();        //解决延迟loadicon贴图border错误问题
                if (m_tex != null)
                {
                    m_tex.border = m_size;
                    m_tex.type = m_tex_type;
                }
            }
            IconCtrl.LoadIcon(transform, m_icon_name, false);
            // -1 means no limit, and a size limit wins over pixel-perfect when both are set.
            if (m_icon_size != -1)
            {
                UiUtil.AdjustToMaxSize(transform, m_icon_size);
            }
            else if (m_pixel_perfect)
            {
                UiUtil.MakePixelPerfect(transform);
            }
            base.CancelInvoke();
            DestroyImmediate(this);
        }
    }

    public void SetIconLimitSize(float size)
    {
        m_icon_size = size;
    }

    public void SetPixelPerfect()
    {
        m_pixel_perfect = true;
    }

    public void CacheTexInfo()          //解决延迟loadicon贴图border错误问题
    {
        // Only the first call saves values, so a repeat call can't overwrite the saved border with
        // the temporary one.
        if (!m_has_init)
        {
            m_tex = transform.GetComponent<UITexture>();
            if (m_tex != null)
            {
                m_size = m_tex.border;
                m_tex_type = m_tex.type;
				m_tex.border = new Vector4 (6f,6f,6f,6f);
				m_tex.type = UIBasicSprite.Type.Focus;   //变更为focus 
                m_has_init = true;
            }
        }
    }


}
