/*
 * Shows a small dialog describing one Reward beside the widget it was opened from. view_open makes
 * the root visible, fills the labels and icons in SetRewardDialog, then SetPosition works out
 * which screen quadrant holds the anchor widget. It points the arrow at the widget from below or
 * above and pushes the panel sideways toward the screen center. While the component is active,
 * Update closes the dialog on any new touch or mouse press by broadcasting RewardDialog CLOSE. The
 * constants are padding and offsets in the panel's local units, used by SetPosition.
 */
using UnityEngine;
using System;
using System.Collections;

public class RewardDialogView : WindowBaseView 
{
    /// <summary>
    /// Padding added to the measured content size when sizing the background, on each axis.
    /// </summary>
    private const float dialog_bg_x_offset = 35f;
    private const float dialog_bg_y_offset = 35f;
    private const float dialog_arrow_y_offset = 1.5f;
    private const float dialog_arrow_x_min_offset = 25f;
    /// <summary>
    /// The sideways shift of the panel grows from the min value for an anchor at the screen center
    /// to the max value for one at the screen edge.
    /// </summary>
    private const float dialog_arrow_x_max_offset = 110f;
    private const float arrow_y_up_offset = 12f;
    private const float arrow_y_down_offset = 13f;


    public RewardDialogView () : base(){}

    public override IEnumerator view_open(Hashtable map)
    {
        m_ui_container[m_trans].active = true;

        Reward reward = (Reward)map[KEY.REWARD];
        Transform trans = (Transform)map[KEY.TRANS];

        SetRewardDialog(reward);
        SetPosition(trans);

        yield break;
    }

    public override IEnumerator view_close(Hashtable map)
    {
         m_ui_container[m_trans].active = false;
        yield break;
    }

    void SetRewardDialog(Reward reward)
    {
        m_ui_container["item_desc"].text = DocmData.GetRewardsLabel(reward.m_type) + ": " + reward.m_desc;
        m_ui_container["item_name"].text = reward.m_name;
        m_ui_container["box_icon"].icon = reward.m_icon_name;
        m_ui_container["box_icon"].limit_tex_size = 74f;
        // These three are switched on first on every open, because the branches below may turn
        // them off and a reused dialog would otherwise keep them hidden.
        m_ui_container["sp_reward"].active = true;
        m_ui_container["quality_icon"].active = true;
        m_ui_container["normal_bg"].active = true;

        // Special rewards show a level. Crystal rewards hide the quality icon but keep the normal
        // background, and other special rewards show the quality icon in place of that background.
        if (RewardUtil.IsSpecialRewardType(reward))
        {
            m_ui_container["level"].text = DocmData.GetEscLabel(MiscInfo.LV, reward.m_level.ToString());

            if (IsCrystalReward(reward))
                m_ui_container["quality_icon"].active = false;
            else
            {
                m_ui_container["quality_icon"].icon = reward.m_quality_icon;
                m_ui_container["normal_bg"].active = false;
            }
        }
        else
            m_ui_container["sp_reward"].active = false;
    }

    //是否水晶奖励
    bool IsCrystalReward(Reward reward)
    {
        // True only for BUFF_CRYSTAL and CRYSTAL.
        return reward.m_type == RewardType.BUFF_CRYSTAL || 
               reward.m_type == RewardType.CRYSTAL ? true : false;
    }

    void Update()
    {
        // Only the first touch is checked, and only in the frame it begins, so a held finger does
        // not send close again on every frame.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began) //判断手指是否按下
                MsgManager.Broadcast(MsgHelper.Action("RewardDialog", ACTION.CLOSE), null);
        }
        // Left or right mouse button down also closes the dialog.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) //mouse left or right
            MsgManager.Broadcast(MsgHelper.Action("RewardDialog", ACTION.CLOSE), null);
    }

    //不同方向调整箭头位置，调整公共信息对话框位置
    void SetPosition(Transform trans)
    {
        Camera panel_camera = m_camera_obj.m_camera.GetComponent<Camera>();
        UICamera layer_ui_camera = UICamera.FindCameraForLayer(trans.gameObject.layer);
        Camera ui_camera = layer_ui_camera != null ? layer_ui_camera.GetComponent<Camera>() : null;

        // Without a UI camera for the anchor's layer its screen position cannot be computed, so
        // the dialog is closed instead of being placed.
        if (null == ui_camera)
        {
            MsgManager.Broadcast(MsgHelper.Action("RewardDialog", ACTION.CLOSE), null);
            return;
        }

        Vector3 screen_center_left_up = new Vector3(0, Screen.height, 0); 
        Vector3 screen_center_right_down = new Vector3(Screen.width, 0, 0); 
        // This is the screen midpoint, for example (540, 960) on a 1080×1920 screen. The quadrant
        // test compares the anchor against it.
        Vector3 screen_center_point = (screen_center_left_up + screen_center_right_down) / 2; 
        Bounds trans_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(trans);
        Vector3 trans_screen_point = ui_camera.WorldToScreenPoint(trans_bounds.center);
        // The background is hidden while measuring so the bounds cover only the content. It is
        // then centered on that content and made larger by the padding, for example content 200×80
        // gives a background of 235×115.
        m_ui_container[KEY.COMMON_INFO]["bg"].active = false;
        Bounds dialog_bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container[KEY.COMMON_INFO].transform);
        m_ui_container[KEY.COMMON_INFO]["bg"].active = true;
        m_ui_container[KEY.COMMON_INFO]["bg"].transform.localPosition = new Vector3(dialog_bounds.center.x, dialog_bounds.center.y, 0);
        m_ui_container[KEY.COMMON_INFO]["bg"].tex_size = new Vector2(dialog_bounds.size.x + dialog_bg_x_offset, dialog_bounds.size.y + dialog_bg_y_offset);

        // The bounds are measured again so they now include the resized background, which the
        // panel placement below uses.
        dialog_bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container[KEY.COMMON_INFO].transform);//计算四周空间有效绘制区域

        int region_center_index = 0;
        // Case 1 is top-right, 2 top-left, 3 bottom-left and 4 everything else. A point lying
        // exactly on a center line falls to case 4.
        if (trans_screen_point.x > screen_center_point.x && trans_screen_point.y > screen_center_point.y)
        {
            region_center_index = 1;
        }
        else if (trans_screen_point.x < screen_center_point.x && trans_screen_point.y > screen_center_point.y)
        {
            region_center_index = 2;
        }
        else if (trans_screen_point.x < screen_center_point.x && trans_screen_point.y < screen_center_point.y)
        {
            region_center_index = 3;
        }
        else
        {
            region_center_index = 4;
        }

        Vector3 new_panel_pos = Vector3.zero;
        switch (region_center_index)
        {
            case 1:
                // For an anchor in the top half, the arrow is set at the anchor's lower edge,
                // nudged down and rotated to point up, and the panel hangs below it.
                m_ui_container["arrow_bg"].transform.position = panel_camera.ScreenToWorldPoint(trans_screen_point) + Vector3.down * (trans_bounds.extents.y);
                m_ui_container["arrow_bg"].transform.localPosition -= Vector3.up * arrow_y_up_offset;
                m_ui_container["arrow_bg"].transform.localEulerAngles = new Vector3(0, 0, -90f);
                // Example: an anchor at x 810 on a 1080-wide screen gives x_lerp 0.5, so x_offset
                // is 25 + 0.5 × 85 = 67.5 and the panel moves 67.5 left.
                float x_lerp = Mathf.InverseLerp(screen_center_point.x, screen_center_right_down.x, trans_screen_point.x);
                float x_offset = dialog_arrow_x_min_offset + x_lerp * (dialog_arrow_x_max_offset - dialog_arrow_x_min_offset);
                // Subtracting the bounds center puts the center of the panel's bounds at arrow y −
                // 1.5 − half height, so the top edge ends 1.5 below the arrow.
                new_panel_pos = new Vector3(m_ui_container["arrow_bg"].transform.localPosition.x - x_offset, m_ui_container["arrow_bg"].transform.localPosition.y - dialog_arrow_y_offset - 
                                             dialog_bounds.extents.y - dialog_bounds.center.y, 0);
                break;
            case 2:
                m_ui_container["arrow_bg"].transform.position = panel_camera.ScreenToWorldPoint(trans_screen_point) + Vector3.down * (trans_bounds.extents.y);
                m_ui_container["arrow_bg"].transform.localPosition -= Vector3.up * arrow_y_up_offset;
                m_ui_container["arrow_bg"].transform.localEulerAngles = new Vector3(0, 0, -90f);
                // Here InverseLerp runs from the center toward x 0, so anchors nearer the left
                // edge push the panel further right.
                x_lerp = Mathf.InverseLerp(screen_center_point.x, screen_center_left_up.x, trans_screen_point.x);
                x_offset = dialog_arrow_x_min_offset + x_lerp * (dialog_arrow_x_max_offset - dialog_arrow_x_min_offset);
                new_panel_pos = new Vector3(m_ui_container["arrow_bg"].transform.localPosition.x + x_offset, m_ui_container["arrow_bg"].transform.localPosition.y - dialog_arrow_y_offset - 
                                             dialog_bounds.extents.y - dialog_bounds.center.y, 0);
                break;
            case 3:
                // For an anchor in the bottom half, the arrow is set at the anchor's upper edge,
                // nudged up and rotated the other way, and the panel sits above it.
                m_ui_container["arrow_bg"].transform.position = panel_camera.ScreenToWorldPoint(trans_screen_point) - Vector3.down * (trans_bounds.extents.y);
                m_ui_container["arrow_bg"].transform.localPosition += Vector3.up * arrow_y_down_offset;
                m_ui_container["arrow_bg"].transform.localEulerAngles = new Vector3(0, 0, 90f);
                x_lerp = Mathf.InverseLerp(screen_center_point.x, screen_center_left_up.x, trans_screen_point.x);
                x_offset = dialog_arrow_x_min_offset + x_lerp * (dialog_arrow_x_max_offset - dialog_arrow_x_min_offset);
                // The signs are mirrored from the top cases, so the bottom edge of the panel's
                // bounds ends 1.5 above the arrow.
                new_panel_pos = new Vector3(m_ui_container["arrow_bg"].transform.localPosition.x + x_offset, m_ui_container["arrow_bg"].transform.localPosition.y + dialog_arrow_y_offset + 
                                             dialog_bounds.extents.y - dialog_bounds.center.y, 0);
                break;
            case 4:
                m_ui_container["arrow_bg"].transform.position = panel_camera.ScreenToWorldPoint(trans_screen_point) - Vector3.down * (trans_bounds.extents.y);
                m_ui_container["arrow_bg"].transform.localPosition += Vector3.up * arrow_y_down_offset;
                m_ui_container["arrow_bg"].transform.localEulerAngles = new Vector3(0, 0, 90f);
                x_lerp = Mathf.InverseLerp(screen_center_point.x, screen_center_right_down.x, trans_screen_point.x);
                x_offset = dialog_arrow_x_min_offset + x_lerp * (dialog_arrow_x_max_offset - dialog_arrow_x_min_offset);
                new_panel_pos = new Vector3(m_ui_container["arrow_bg"].transform.localPosition.x - x_offset, m_ui_container["arrow_bg"].transform.localPosition.y + dialog_arrow_y_offset +  
                                             dialog_bounds.extents.y - dialog_bounds.center.y, 0);
                break;
            default:
                break;
        }

        // With no case matched this would be the zero vector, but every anchor point falls into
        // one of the four cases.
        m_ui_container[KEY.COMMON_INFO].transform.localPosition = new_panel_pos;
    }
}
