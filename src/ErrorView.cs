/*
 * Shows an error or confirm dialog from a hash table. view_init registers the four status roots,
 * and the three button roots under normal_root, as two tab groups. view_open then sets the
 * message, shows the root for the given status and, for status 0 only, shows one button root and
 * sets its labels. view_init must run before view_open, because the container's named nodes and
 * the tab groups are filled there. view_close only hides the window.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The error and confirm dialog. Status 0: one button (ok), two (left, right) or three (left, center,
/// right) by "button_num"; 1: ok and cancel; 2: retry and mail us; 3: one center button.
/// </summary>
public class ErrorView : WindowBaseView
{
    private TabGroup m_status_tabs = new TabGroup();
    private TabGroup m_button_tabs = new TabGroup();

    public override void view_init(Hashtable map)
    {
        window_depth = 95;
        m_ui_container.Prepare("err_desc", "normal_root", "confirm_root", "retry_root", "center_root",
            "one_btn_root", "two_btn_root", "three_btn_root");
        // The roots array in view_open maps status 0, 1, 2 and 3 onto these four names in this
        // order, so a status outside 0..3 cannot be shown.
        m_status_tabs.AddTab(m_ui_container["normal_root"].transform);
        m_status_tabs.AddTab(m_ui_container["confirm_root"].transform);
        m_status_tabs.AddTab(m_ui_container["retry_root"].transform);
        m_status_tabs.AddTab(m_ui_container["center_root"].transform);
        m_button_tabs.AddTab(m_ui_container["normal_root"]["one_btn_root"].transform);
        m_button_tabs.AddTab(m_ui_container["normal_root"]["two_btn_root"].transform);
        m_button_tabs.AddTab(m_ui_container["normal_root"]["three_btn_root"].transform);
    }

    public override IEnumerator view_open(Hashtable map)
    {
        Util.SetActive(m_trans, true);
        m_ui_container["err_desc"].text = (string)map["err_desc"];

        // The map must hold a boxed int under "status" and a string under "err_desc", because the
        // unboxing casts throw on a missing key or on another type.
        int status = (int)map["status"];
        string[] roots = { "normal_root", "confirm_root", "retry_root", "center_root" };
        m_status_tabs.SetTab(m_ui_container[roots[status]].transform);
        if (status == 0)
        {
            string[] button_roots = { "one_btn_root", "two_btn_root", "three_btn_root" };
            // Clamping keeps any button_num within 1..3, so 0 shows the one-button root and 5
            // shows the three-button root; button_num - 1 then indexes button_roots.
            int button_num = Mathf.Clamp((int)map["button_num"], 1, 3);
            UITransform buttons = m_ui_container["normal_root"][button_roots[button_num - 1]];
            m_button_tabs.SetTab(buttons.transform);
            // All three labels are tried on whichever button root is shown. A label whose text is
            // absent from the map is not touched.
            SetButtonLabel(buttons, "left_lb", (string)map["left_lb"]);
            SetButtonLabel(buttons, "right_lb", (string)map["right_lb"]);
            SetButtonLabel(buttons, "center_lb", (string)map["center_lb"]);
        }
        yield break;
    }

    private void SetButtonLabel(UITransform buttons, string name, string text)
    {
        // A null text is skipped, so that label keeps the text it had before this opening.
        if (text != null)
        {
            buttons[name].text = text;
        }
    }

    public override IEnumerator view_close(Hashtable map)
    {
        Util.SetActive(m_trans, false);
        yield break;
    }
}
