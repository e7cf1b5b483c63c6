/*
 * Places the member popup beside the row that opened it and closes the popup on outside clicks.
 * view_init reads the y positions of six marker objects once. SetCommonPage later maps the row's
 * widget bounds from the row's camera into this window's camera and clamps the popup panel and its
 * arrow between those cached limits. It picks one of two panel layouts by comparing the viewer's
 * alliance position with the member's. Update checks each frame for a new touch or mouse press and
 * sends a close broadcast unless the hit collider belongs to one of the dialog's buttons.
 */
using System.Collections;
using UnityEngine;

public class AllianceMemberDialogView : WindowBaseView
{
    /// <summary>
    /// World-space y limits: the manage pair bounds manage_root, the not_manage pair bounds
    /// no_manage_root, and the arrow pair bounds the arrow.
    /// </summary>
    private float C_MANAGE_TOP;
    private float C_NOT_MANAGE_TOP;
    private float C_MANAGE_BOTTOM;
    private float C_NOT_MANAGE_BOTTOM;
    private float C_ARROW_TOP;
    private float C_ARROW_BOTTOM;

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        // The markers are sampled only here, so moving them after init does not change the
        // clamping.
        C_MANAGE_TOP = m_ui_container["manage_top"].transform.position.y;
        C_NOT_MANAGE_TOP = m_ui_container["not_manage_top"].transform.position.y;
        C_MANAGE_BOTTOM = m_ui_container["manage_bottom"].transform.position.y;
        C_NOT_MANAGE_BOTTOM = m_ui_container["not_manage_bottom"].transform.position.y;
        C_ARROW_TOP = m_ui_container["arrow_top"].transform.position.y;
        C_ARROW_BOTTOM = m_ui_container["arrow_bottom"].transform.position.y;
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_ui_container[m_trans].active = true;
        SetCommonPage(hash_param);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        m_ui_container[m_trans].active = false;
        yield break;
    }

    private void SetCommonPage(Hashtable hash_param)
    {
        Transform trans = (Transform)hash_param["trans"];
        PlayerDetail player = (PlayerDetail)hash_param["player"];

        int cur_player_pos = UserData.GetAlliancePos();
        // The manage layout is used only when the viewer's position is at least 5 and strictly
        // above the member's; for example, viewer 5 with member 4 gives manage, while viewer 5
        // with member 5 or viewer 4 with member 1 gives no_manage.
        bool is_arrow_down = (cur_player_pos >= 5 && cur_player_pos > player.m_alliance_position_id);
        UITransform arrow_obj;
        float max_y;
        float min_y;
        if (is_arrow_down)
        {
            arrow_obj = m_ui_container["manage_root"];
            max_y = C_MANAGE_TOP;
            min_y = C_MANAGE_BOTTOM;
        }
        else
        {
            arrow_obj = m_ui_container["no_manage_root"];
            max_y = C_NOT_MANAGE_TOP;
            min_y = C_NOT_MANAGE_BOTTOM;
        }

        arrow_obj.SetTab();
        Camera self_camera = m_camera_obj.m_camera.GetComponent<Camera>();
        Camera other_camera = UICamera.FindCameraForLayer(trans.gameObject.layer).GetComponent<Camera>();
        // If no camera is found for the row's layer, positioning stops and the dialog closes
        // itself.
        if (other_camera == null)
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceMemberDialog", "action_close"), null);
            return;
        }
        // The centre of the row's bounds goes from world to screen through the row's camera, then
        // from screen to world through this window's camera, giving a y in this window's space.
        Bounds bound = NGUIMath.CalculateAbsoluteWidgetBounds(trans);
        Vector3 scree_pos = other_camera.WorldToScreenPoint(bound.center);
        Vector3 world_pos = self_camera.ScreenToWorldPoint(scree_pos);

        // The arrow and the panel both take the row's y; their x and z keep their current values.
        Vector3 arrow_pos = m_ui_container["arrow"].transform.position;
        arrow_pos.y = world_pos.y;

        Vector3 move_pos = arrow_obj.transform.position;
        move_pos.y = world_pos.y;

        // The panel is clamped; for example, with limits 1.0 and -1.0, a row at y 1.4 puts the
        // panel at 1.0, and a row at y 0.3 leaves it at 0.3.
        if(move_pos.y > max_y)
        {
            move_pos.y = max_y;
        }
        else if(move_pos.y < min_y)
        {
            move_pos.y = min_y;
        }

        // The arrow is clamped against its own limits, so it can keep following a row after the
        // panel has stopped at its bound.
        if(arrow_pos.y > C_ARROW_TOP)
        {
            arrow_pos.y = C_ARROW_TOP;
        }
        else if(arrow_pos.y < C_ARROW_BOTTOM)
        {
            arrow_pos.y = C_ARROW_BOTTOM;
        }

        m_ui_container["arrow"].transform.position = arrow_pos;
        arrow_obj.transform.position = move_pos;
    }

    void Update()
    {
        // Only a touch that has just begun counts; moving or held touches are ignored.
        if(Input.touchCount > 0)
        {
            if(Input.GetTouch(0).phase == TouchPhase.Began)
            {
                CloseWindow(Input.GetTouch(0).position);
            }
        }
        // A new left or right mouse press is handled the same way as a new touch.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            CloseWindow(Input.mousePosition);
        }
    }

    void CloseWindow(Vector3 pos)
    {
        // With no current UI camera there is nothing to test, so the dialog closes outright.
        Camera camera_ = UICamera.currentCamera;
        if (camera_ != null)
        {
            RaycastHit hit;
            Ray ray = camera_.ScreenPointToRay(pos);
            // A press that hits nothing under the camera's culling mask leaves the dialog open; a
            // hit on any collider not matched by IsFilterName closes it.
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, camera_.cullingMask))
            {
                if(!IsFilterName(hit.collider.gameObject.name))
                {
                    MsgManager.Broadcast(MsgHelper.Action("AllianceMemberDialog", "action_close"), null);
                }
            }
        }
        else
        {
            MsgManager.Broadcast(MsgHelper.Action("AllianceMemberDialog", "action_close"), null);
        }
    }

    bool IsFilterName(string name)
    {
        // This is a substring match, so any object whose name contains one of these button names,
        // such as view_player_btn_bg, also keeps the dialog open.
        return name.Contains("view_player_btn") || name.Contains("reinforce_btn") || name.Contains("transport_btn") || name.Contains("manage_btn");
    }
}
