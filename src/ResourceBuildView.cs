/*
 * Renders the resource building panel from the map filled by ResourceBuildCtl. view_init caches
 * the named widgets, puts the two upkeep panels in one tab group, sets up a vertical CameraView
 * over the scroll view and records the default positions of the scroll view and its bottom_right
 * anchor. view_open fills the production, capacity and upkeep labels, sets the icons for the
 * function type, then calls SetBuildHelpDesc to shift the scroll view by the help text's height
 * before refreshing the CameraView. view_close blocks clicks and either plays the open tween in
 * reverse or hides the root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResourceBuildView : BuildingBaseView
{
    UIPlayTween m_play_tween;
    private CameraView m_camera_view;

    /// <summary>
    /// These are captured once in view_init. SetBuildHelpDesc always offsets from these saved
    /// values, not from the current position, so opening the panel again does not add up the
    /// shifts.
    /// </summary>
    private Vector3 m_resource_build_scroll_view_default_pos;
    private Vector3 m_resource_build_scroll_view_bottom_right_default_pos;

    private LevelHelpInfo m_help_info;
    /// <summary>
    /// Holds upkeep_status and no_upkeep_status so that SetTab shows one of them at a time.
    /// </summary>
    private TabGroup m_upkeep_tab_group = new TabGroup();

    public ResourceBuildView()
        : base()
    {
        
    }

    public override void view_init(Hashtable map)
    {
        base.view_init(map);

        m_ui_container.Prepare(new string[] { 
                                                "self_pro_lb",
                                                "total_pro_lb",
                                                "total_cap_lb",
                                                "total_bon_lb",
                                                "upkeep_lb",
                                                "upkeep_status",
                                                "no_upkeep_status",

                                                "total_bon_title",
                                                "total_cap_title",

                                                "resource_build_scroll_view"
                                            });

        m_upkeep_tab_group.AddTab(m_ui_container["upkeep_status"].transform);
        m_upkeep_tab_group.AddTab(m_ui_container["no_upkeep_status"].transform);

        // This can be null. Both view_open and view_close check it, and without a tween view_close
        // hides the root instead.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();

        m_camera_view = new CameraView();
        m_camera_view.Init(m_ui_container["resource_build_scroll_view"].transform, CameraView.ScrollDirection.Vertical);

        m_resource_build_scroll_view_default_pos = m_ui_container["resource_build_scroll_view"].transform.localPosition;
        m_resource_build_scroll_view_bottom_right_default_pos = m_ui_container["resource_build_scroll_view"]["bottom_right"].transform.localPosition;
    }

    public override IEnumerator view_open(Hashtable map)
    {
        // Clicks are switched back on here because view_close turns them off.
        UiUtil.SetClickable(transform, true);

        Util.SetActive(m_trans, true);
        if (m_play_tween != null)
            m_play_tween.Play(true);

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, ACTION.SET_BUILDING_INFO), new Hashtable());

        // The casts below rely on the controller's keys. Casting a null value to a class gives
        // null, while the int unbox further down throws if KEY.FUNCTION_TYPE is missing.
        m_help_info = (LevelHelpInfo)map[KEY.HELP_INFO];
        string resource_name = (string)map[KEY.RESOURCE_NAME];
        ResourceBuildingBrief resource_build_brief = (ResourceBuildingBrief)map[KEY.RESOURCE_BUILD_BRIEF];
        m_ui_container["self_pro_lb"].text = DocmData.GetEscLabel(TextInfo.DataTable, Util.LongValueToCommaString(resource_build_brief.m_self_production));
        m_ui_container["total_pro_lb"].text = DocmData.GetEscLabel(TextInfo.DataTable, Util.LongValueToCommaString(resource_build_brief.m_total_production));
        m_ui_container["total_cap_lb"].text = Util.LongValueToCommaString(resource_build_brief.m_total_capacity);
        m_ui_container["total_bon"].active = false;

        m_ui_container["self_pro_title"].text = DocmData.GetEscLabel(44003, resource_name);            //%s 自身生产
        m_ui_container["total_pro_title"].text = DocmData.GetEscLabel(44004, resource_name);            //%s 每小时生产
        m_ui_container["total_cap_title"].text = DocmData.GetEscLabel(44005, resource_name);            //%s最大存储
        m_ui_container["total_bon_title"].text = DocmData.GetEscLabel(44012, resource_name);            //%s 总加成

        // upkeep_lb is only written when the building has upkeep. Otherwise the no-upkeep panel is
        // shown and the label keeps its old text.
        if (resource_build_brief.m_is_upkeep)
        {
            m_upkeep_tab_group.SetTab(m_ui_container["upkeep_status"].transform);
            m_ui_container["upkeep_lb"].text = DocmData.GetEscLabel(TextInfo.DataTable, Util.LongValueToCommaString(resource_build_brief.m_upkeep));
        }
        else
        {
            m_upkeep_tab_group.SetTab(m_ui_container["no_upkeep_status"].transform);
        }

        Transform resource_build_info_transform = m_ui_container["resource_build_info_root"].transform;
        Transform help_transform = m_ui_container["help_info_btn_root"].transform;
        UiUtil.SetWidgetUpDown(resource_build_info_transform, help_transform, 20, true);

        int function_type = (int)map[KEY.FUNCTION_TYPE];
        // An unhandled function type changes no icons, so the icons set on an earlier open stay.
        // Only the food case also sets the upkeep panel's icon.
        switch (function_type)
        { 
            case FunctionType.FOOD:
                SetFoodIcon();
                break;
            case FunctionType.WOOD:
                SetWoodIcon();
                break;
            case FunctionType.STONE:
                SetStoneIcon();
                break;
            case FunctionType.ORE:
                SetOreIcon();
                break;
        }

        // This must come after m_help_info is read from the map above, because it lays out that
        // text.
        SetBuildHelpDesc();

        // The CameraView is refreshed after the scroll view has been moved, so it works from the
        // shifted position.
        m_camera_view.UpdateView(true, false, true);

        yield return false;
    }

    void SetBuildHelpDesc()
    {
        //构造要显示的物品详情
        m_ui_container["help_info_content_root"]["build_help_desc"].text = m_help_info.m_content;
        // The background is sized to the text before the bounds are measured, so the measured
        // height includes the background.
        UiUtil.SetBackgroundHeight(m_ui_container["help_info_content_root"]["build_help_desc"].transform, m_ui_container["help_info_content_root"]["build_help_bg"].transform, 20, 0);

        Bounds relative_bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["help_info_content_root"].transform);
        // Example: if the help block measures 120 high, the scroll view is placed 120 below its
        // default y and bottom_right is placed 120 above its own default y.
        float buf_height = relative_bounds.size.y;
        m_ui_container["resource_build_scroll_view"].transform.localPosition = m_resource_build_scroll_view_default_pos + new Vector3(0.0f, -buf_height, 0.0f);
        // The two offsets are equal and opposite in local space. Both start from the saved
        // defaults rather than the current positions.
        m_ui_container["resource_build_scroll_view"]["bottom_right"].transform.localPosition = m_resource_build_scroll_view_bottom_right_default_pos + new Vector3(0.0f, buf_height, 0.0f);
    }

    void SetFoodIcon()
    {
        m_ui_container["self_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, 87);
        m_ui_container["total_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 2);
        m_ui_container["total_cap"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 3);
        m_ui_container["upkeep_status"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 1);
    }

    void SetWoodIcon()
    {
        m_ui_container["self_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, 88);
        m_ui_container["total_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 4);
        m_ui_container["total_cap"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 5);
    }

    void SetStoneIcon()
    {
        m_ui_container["self_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, 89);
        m_ui_container["total_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 8);
        m_ui_container["total_cap"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 9);
    }

    void SetOreIcon()
    {
        m_ui_container["self_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.BUFF_SMALL_ICON, 90);
        m_ui_container["total_pro"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 6);
        m_ui_container["total_cap"]["text_box"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.TEXT_BOX_ICON, 7);
    }

    public override IEnumerator view_close(Hashtable map)
    {
        // Clicks on the panel are turned off, and the collider that SetClickable returns is
        // switched back on.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }

        yield break;
    }
}
