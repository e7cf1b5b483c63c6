using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen: a progress bar that runs from "progress" towards "max_progress" by "rate" a
/// frame, the loaded size of a download, and a network sign.
/// </summary>
public class LoginView : WindowBaseView
{
    private float m_progress = 0f;
    private float m_max_progress = 0f;
    private float m_rate = 0f;

    public override void view_init(Hashtable map)
    {
        window_depth = 90;
        m_ui_container.Prepare("progress_bar", "progress_desc", "size_desc", "net_status");
    }

    private void preview_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        float progress = (float)map["progress"];
        if (progress > m_progress)
        {
            m_progress = progress;
        }
        m_max_progress = (float)map["max_progress"];
        if (map.ContainsKey("rate"))
        {
            m_rate = (float)map["rate"];
        }
        m_ui_container["net_status"].active = (bool)map["net"];
        if (map.ContainsKey("total_size"))
        {
            m_ui_container["size_desc"].text = map["loaded_size"] + "/" + map["total_size"];
        }
        ShowProgress();
    }

    void Update()
    {
        if (m_progress < m_max_progress)
        {
            m_progress = Mathf.Min(m_progress + m_rate, m_max_progress);
            ShowProgress();
        }
    }

    private void ShowProgress()
    {
        m_ui_container["progress_bar"].sliderValue = m_progress;
        m_ui_container["progress_desc"].text = (int)(m_progress * 100) + "%";
    }

    /// <summary>
    /// Login is over: the bar is full.
    /// </summary>
    public override IEnumerator view_open(Hashtable map)
    {
        m_progress = m_max_progress = 1f;
        ShowProgress();
        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
        Util.SetActive(m_trans, false);
        m_progress = m_max_progress = 0f;
        yield break;
    }
}
