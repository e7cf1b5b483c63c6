/*
 * Shows the rally field summary and the building's help text. view_init records the default local
 * positions of the scroll view and its bottom_right child once. Each open fills four stat rows
 * from "rally_field_brief", sets their icons, writes the help text, and then offsets both
 * positions by the measured help height. Offsets are always applied to the recorded defaults, so
 * repeated opens do not add up. Closing plays the tween backwards, or deactivates the window when
 * there is no tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RallyFieldView : BuildingBaseView
{
    UIPlayTween play_tween;
    CameraView m_camera_view;

    Vector3     m_rallyfield_scroll_view_default_pos;
    Vector3     m_rallyfield_scroll_view_bottom_right_default_pos;
    LevelHelpInfo m_help_info;

    public override void view_init(Hashtable map)
    {
        base.view_init(map);

        m_ui_container.Prepare(new string[]{});
        play_tween = m_trans.GetComponent<UIPlayTween>();

        m_camera_view = new CameraView();
        m_camera_view.Init(m_ui_container["rallyfield_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        // These defaults are captured only once and are the fixed base for the offsets in
        // SetBuildHelpDesc.
        m_rallyfield_scroll_view_default_pos = m_ui_container["rallyfield_scroll_view"].transform.localPosition;
        m_rallyfield_scroll_view_bottom_right_default_pos = m_ui_container["rallyfield_scroll_view"]["bottom_right"].transform.localPosition;
    }


    public override IEnumerator view_open(Hashtable map)
    {
        UiUtil.SetClickable(base.transform, true);
        Util.SetActive(m_trans, true);
        
        if (null != play_tween)
        {
            play_tween.Play();
        }

        // Asks this view's own controller plugin to fill in the shared building info.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), new Hashtable());

        // Cast without a check, so the controller must supply "rally_field_brief" before
        // rendering.
        RallyFieldBrief rally_field_brief = (RallyFieldBrief)map["rally_field_brief"];

        m_ui_container["march_num_item"]["desc"].text = rally_field_brief.m_march_count.ToString();
        m_ui_container["troops_num_item"]["desc"].text = Util.LongValueToCommaString(rally_field_brief.m_troops_num);
        m_ui_container["rally_war_num_item"]["desc"].text = Util.LongValueToCommaString(rally_field_brief.m_rally_war_num);
        m_ui_container["max_march_size_item"]["desc"].text = DocmData.GetEscLabel(64, Util.LongValueToCommaString(rally_field_brief.m_max_march_size));

        m_ui_container["march_num_item"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, (int)GUIType.GUI_RALLY_FIELD_MARCH_COUNT);
        m_ui_container["troops_num_item"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, (int)GUIType.GUI_RALLY_FIELD_TROOPS_NUM);
        m_ui_container["rally_war_num_item"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, (int)GUIType.GUI_RALLY_FIELD_WAR_NUM);
        m_ui_container["max_march_size_item"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, (int)GUIType.GUI_MARCH_MAX_TROOPS);

        //Function information
        m_help_info = (LevelHelpInfo)map["help_info"];
        SetBuildHelpDesc();

        // The scroll camera is updated last, after the help block has moved the scroll view.
        m_camera_view.UpdateView();
        yield return false;
    }

    private void SetBuildHelpDesc()
    {
        m_ui_container["help_info_content_root"]["build_help_desc"].text = m_help_info.m_content;
        // The text is set and the background resized before the bounds are measured, so the height
        // includes the new content.
        UiUtil.SetBackgroundHeight(m_ui_container["help_info_content_root"]["build_help_desc"].transform, m_ui_container["help_info_content_root"]["build_help_bg"].transform, 20);

        Bounds content_bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["help_info_content_root"].transform);
        float desc_height = content_bounds.size.y;

        // For example, a help height of 120 moves the scroll view 120 down and bottom_right 120 up
        // from their defaults. Because bottom_right is a child of the scroll view, at unit scale
        // the two shifts cancel and it stays where it was on screen.
        m_ui_container["rallyfield_scroll_view"].transform.localPosition = m_rallyfield_scroll_view_default_pos + new Vector3(0, -desc_height, 0);
        m_ui_container["rallyfield_scroll_view"]["bottom_right"].transform.localPosition = m_rallyfield_scroll_view_bottom_right_default_pos + new Vector3(0, desc_height, 0);
    }

    public override IEnumerator view_close(Hashtable map)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (null != max_box_collider)
        {
            max_box_collider.enabled = true;
        }

        // With a tween, hiding is left to the reversed tween. Without one, the window is
        // deactivated at once.
        if (null != play_tween)
        {
            play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield return false;
    }
}
