/*
 * Builds and manages the visuals of one placed facility on the free map. Init wraps the transform
 * in a TransContainer, creates a FreeMapCreate grid of under-block cells once, then calls
 * SetScenePlace. That clears earlier children and, depending on the SpaceInfo status, instantiates
 * the building, its ground, level badge, level-up marker, animations, bubble and construction
 * scaffold, recording them in m_building_inst_obj. SetDepth then derives sort orders for these
 * from the root's vertical position, so objects placed lower get larger orders. Selection,
 * red/green build status and the looping color tween work on the same container nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class FreeObjHandle : MonoBehaviour
{
    #region 设施数据结构
    /// <summary>
    /// Holds the objects instantiated for the current display; SetScenePlace replaces it wholesale,
    /// and SetDepth reads each slot, skipping nulls.
    /// </summary>
    public struct BuildingInstantObj
    {
        public GameObject m_builded_obj; // 建筑
        public GameObject m_building_obj; // 地基
        public List<GameObject> m_animation_list; // 动画
        public GameObject m_level_obj;
        public GameObject m_levelup_obj;
        public GameObject m_bubble_obj;
        public GameObject m_building_done;
        public GameObject m_under_obj;

        /// <summary>
        /// The argument is unused; calling this constructor, unlike default(BuildingInstantObj),
        /// gives a non-null animation list, which SetDepth iterates without a null check.
        /// </summary>
        public BuildingInstantObj(bool reset)
        {
            m_builded_obj = null;
            m_building_obj = null;
            m_animation_list = new List<GameObject>();
            m_level_obj = null;
            m_levelup_obj = null;
            m_bubble_obj = null;
            m_building_done = null;
            m_under_obj = null;
        }
    }
    #endregion

    /// <summary>
    /// Build-finished effect, loaded once and then reused; after OnDisable destroys it, Unity's
    /// overloaded null check makes SetBuildDoneAni load a fresh one.
    /// </summary>
    private GameObject m_building_done_anim;
    private TransContainer m_ui_container;
    private Tweener m_tweener;
    private Transform m_tween_obj;
    /// <summary>
    /// Collider scale per cell on each axis; the collider is scaled by this times m_size, so size 3
    /// gives 75.
    /// </summary>
    private int m_collider_base_size = 25; // part1 * part2
    // 建筑路径
    private string m_asset_path = "prefab/scene/FreeMap/Prefab/";
    public BuildingInstantObj m_building_inst_obj = new BuildingInstantObj(true);
    private FreeMapCreate m_object_ct;
    public SpaceInfo m_obj_info;
    /// <summary>
    /// Local y of the building's "building" child, set in AddBuilded and added into both depth
    /// formulas.
    /// </summary>
    private float m_building_y;
    /// <summary>
    /// Left by SetDepth's loop as the animation count; the level, level-up, bubble and done offsets
    /// add it so they sort above every animation, including when the public depth setters are
    /// called alone.
    /// </summary>
    private int m_ani_count;
    private bool m_has_selected;
    #region path
    static string m_plugin_path = "prefab/scene/FreeMap/";
    static string m_building_path = "prefab/scene/FreeMap/Prefab/";
    static string m_texture_path = "prefab/scene/FreeMap/Texture/";
    static string m_building_animation_path = "prefab/scene/FreeMap/BuildingAnimation/";
    static string m_building_bubble_path = "prefab/scene/FreeMap/BuildingBubble/";
    static string m_animation_path = "animation/";
    #endregion

    public void Init(SpaceInfo info)
    {
        // Container lookups and the grid are created only on the first call; later calls just
        // replace the info and rebuild the visuals.
        if (m_ui_container == null)
        {
            m_ui_container = new TransContainer(transform);
            m_ui_container.Prepare("main_root", "block_mesh_collider", "select_root", "level");
        }
        m_obj_info = info;
        if (m_object_ct == null)
        {
            m_object_ct = gameObject.AddComponent<FreeMapCreate>();
            GameObject obj_ct = (GameObject)ResourceManager.Load(m_plugin_path + "free_obj_under_block", "");

            m_object_ct.Init(m_ui_container["block_root"].transform,
                        obj_ct, m_obj_info.m_size,
                        Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
            m_object_ct.CalCell();
        }
        SetScenePlace();
    }
    private void OnClick()
    {
        // Passes the click to the collider child so the tile handles it.
        m_ui_container["block_mesh_collider"].transform.SendMessage("OnClick");
    }
    public void SetDepth()
    {
        // With base depth d and n animations: scaffold particles d+2, hammer d+3, its two parts
        // d+1 and d-1, animation i at d+i+1, level d+n+10, level-up d+n+9, bubble d+n+11, done
        // effect d+n+13; the ground uses the unscaled UnderDepth. Example: d = 10000 with 2
        // animations puts the level at 10012.
        int depth = GetDepth();
        if (m_building_inst_obj.m_builded_obj != null)
        {
            m_ui_container[m_building_inst_obj.m_builded_obj].sortOrder = depth;
        }
        if (m_building_inst_obj.m_building_obj != null)
        {
            m_ui_container[m_building_inst_obj.m_building_obj].particleSortOrder = depth + 2;
            m_ui_container[m_building_inst_obj.m_building_obj]["hammer"].sortOrder = depth + 3;
            m_ui_container[m_building_inst_obj.m_building_obj]["100-1"].sortOrder = depth + 1;
            m_ui_container[m_building_inst_obj.m_building_obj]["100-2"].sortOrder = depth - 1;
        }
        // The field is the loop counter, so it holds the animation count afterwards for the
        // offsets below.
        for (m_ani_count = 0; m_ani_count < m_building_inst_obj.m_animation_list.Count; m_ani_count++)
        {
            m_ui_container[m_building_inst_obj.m_animation_list[m_ani_count]].sortOrder = depth + m_ani_count + 1;
        }
        if (m_building_inst_obj.m_level_obj != null)
        {
            m_ui_container[m_building_inst_obj.m_level_obj].sortOrder = depth + m_ani_count + 10;
        }
        SetLevelUpObjDepth(depth);
        SetBunbleDepth(depth);
        SetBuildingDoneDepth(depth);
        if (m_building_inst_obj.m_under_obj != null)
        {
            m_ui_container[m_building_inst_obj.m_under_obj].sortOrder = UnderDepth();
        }
    }
    public void SetLevelUpObjDepth(int cur_depth)
    {
        if (m_building_inst_obj.m_levelup_obj != null)
        {
            m_ui_container[m_building_inst_obj.m_levelup_obj].sortOrder = cur_depth + m_ani_count + 9;
        }
    }
    public void SetBunbleDepth(int cur_depth)
    {
        if (m_building_inst_obj.m_bubble_obj != null)
        {
            m_ui_container[m_building_inst_obj.m_bubble_obj].sortOrder = cur_depth + m_ani_count + 11;
        }

    }
    public void SetBuildingDoneDepth(int cur_depth)
    {
        if (m_building_inst_obj.m_building_done != null)
        {
            m_ui_container[m_building_inst_obj.m_building_done].sortOrder = cur_depth + m_ani_count + 13;
        }
    }
    public void TweenColor(bool flag)
    {
        // On true, a tween toward a grey tint on the current icon's sprite is created once and set
        // to loop forever back and forth (-1 loops, Yoyo); on false it is rewound, killed and
        // cleared, and the sprite forced back to white.
        if (flag)
        {
            if (m_tween_obj == null)
            {
                m_tween_obj = m_ui_container["main_root"][m_obj_info.m_cur_icon].transform;
            }
            if (m_tweener == null)
            {
                SpriteRenderer widget = m_tween_obj.GetOneWidget<SpriteRenderer>();
                // Target is RGB 131, 131, 118 out of 255, reached in 0.4 s with linear easing.
                m_tweener = widget.DOColor(new Color(131f / 255f, 131f / 255f, 118f / 255f), 0.4f).SetEase(Ease.Linear);
            }
            m_tweener.SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            if (m_tweener != null)
            {
                m_tweener.Restart(true);
                m_tweener.Kill(false);
                m_tweener = null;
                // 还原颜色为白色
                if (m_tween_obj != null)
                {
                    m_ui_container[m_tween_obj].spriteRendercolor = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// 判断是否被选中
    /// </summary>
    /// <returns></returns>
    public bool IsSelected()
    {
        return m_has_selected;
    }
    /// <summary>
    /// 设置建筑是否选中
    /// </summary>
    /// <param name="selected"></param>
    public void SetSelected(bool selected)
    {
        // Selecting shows the grid blocks and arrows, moves the root to sorting layer 1 and the
        // ring to layer 2, pulls the collider forward to z -4 instead of -2, hides the ground and
        // starts the color tween; deselecting reverses these and hides the ring. In edit mode the
        // ring stays hidden even when selected.
        m_has_selected = selected;
        m_ui_container["block_root"].selfActive = selected; // 地块检测碰撞
        // 地块是否可点击
        if (!EditModel.isEdit)
        {
            m_ui_container["select_root"].selfActive = selected;
        }
        else
        {
            m_ui_container["select_root"].selfActive = false;
        }
        // 旋转箭头
        m_ui_container["arrow_root"].active = selected;
        // 光圈
        if (selected)
        {
            m_ui_container.root.sortingLayerID = 1;
            m_ui_container["block_mesh_collider"].transform.localPosition = Vector3.back * 4;
            if (m_building_inst_obj.m_under_obj != null)
            {
                m_ui_container[m_building_inst_obj.m_under_obj].active = false;
            }
            m_ui_container["select_root"].sortingLayerID = 2;
        }
        else
        {
            m_ui_container.root.sortingLayerID = 0;
            m_ui_container["block_mesh_collider"].transform.localPosition = Vector3.back * 2;
            if (m_building_inst_obj.m_under_obj != null)
            {
                m_ui_container[m_building_inst_obj.m_under_obj].active = true;
            }
        }
        this.TweenColor(selected);
    }

    public void SetUnderStatus(bool status)
    {
        m_ui_container["block_root"].selfActive = status;
    }
    #region 地块碰撞操作
    /// <summary>
    /// 设建置状态 绿/红
    /// </summary>
    /// <param name="status">true 绿 false 红</param>
    public void SetBuildStatus(bool status)
    {
        // Tints every grid cell green or red at half opacity and toggles the matching
        // select/can_not_select indicator; the indicator is set inside the loop, so with no cells
        // it stays as it was.
        var iter = m_object_ct.GetObject().GetEnumerator();
        while (iter.MoveNext())
        {
            ObjBlockControl ctrl = iter.Current.Value.GetComponent<ObjBlockControl>();
            if (status)
            {
                ctrl.SetColor(Color.green);
                m_ui_container["select"].active = true;
                m_ui_container["can_not_select"].active = false;
            }
            else
            {
                ctrl.SetColor(Color.red);
                m_ui_container["select"].active = false;
                m_ui_container["can_not_select"].active = true;
            }
        }
    }
    private Dictionary<int, GameObject> GetObjects()
    {
        return m_object_ct.GetObject();
    }
    /// <summary>
    /// 获取设施占位坐标
    /// </summary>
    /// <returns></returns>
    public List<int> GetCoordList()
    {
        // Coordinates come from the static FreeMapCreate.GetAllCoords using only the stored id and
        // size, not from this object's grid.
        List<int> inst_obj = FreeMapCreate.GetAllCoords(m_obj_info.m_id, m_obj_info.m_size);
        return inst_obj;
    }
    /// <summary>
    /// 直接移动到某一位置
    /// </summary>
    /// <param name="pos"></param>
    public void MoveTo(Vector3 pos)
    {
        // Needs Init to have run, since the grid is created there.
        m_object_ct.MoveTo(pos);
    }
    #endregion
    /// <summary>
    /// 设施添加场景 level、选中区域
    /// </summary>
    #region building
    private void SetScenePlace()
    {
        // Rebuilds from scratch by status: 0 hides the whole object, 2 and 4 add the building plus
        // the construction scaffold, 3, 5 and 6 add the building only (status 3 gets extras inside
        // SetBuilding); other values add nothing and leave the root's active state as it was.
        m_building_inst_obj = new BuildingInstantObj(true);
        SpaceInfo cur_info = m_obj_info;
        Transform root = m_ui_container.root.transform;
        Transform cld = m_ui_container["main_root"].transform;
        Transform level_root = m_ui_container["level"].transform;
        // DestroyImmediate is needed in these loops: a deferred Destroy would leave childCount
        // unchanged and the loop would never end.
        while (cld.childCount > 0)
        {
            DestroyImmediate(cld.GetChild(0).gameObject);
        }
        while (level_root.childCount > 0)
        {
            DestroyImmediate(level_root.GetChild(0).gameObject);
        }
        m_ui_container[level_root].active = false;
        switch (cur_info.m_status)
        {
            case 0:
                m_ui_container.root.active = false;
                break;
            case 2:
            case 4:
                SetBuilding(cur_info);
                // Hidden again so a level badge added by SetBuilding stays invisible during
                // construction.
                m_ui_container[level_root].active = false;
                // 地基  物件 2017-4-26
                SetInBuilding(cld, root, cur_info);
                break;
            case 5:
                SetBuilding(cur_info);
                break;
            case 3:
                SetBuilding(cur_info);
                break;
            case 6:
                SetBuilding(cur_info);
                break;
        }
        // 地块碰撞器
        m_ui_container["block_root"].selfActive = false;
        // 光圈
        m_ui_container["select_root"].selfActive = false;

        // 地块大小
        Vector3 scale = Vector3.one * m_collider_base_size * m_obj_info.m_size;
        // Example: size 2 gives 50 per axis for the click collider and 32 for astar_mesh_collider,
        // which is 18 smaller.
        m_ui_container["block_mesh_collider"].transform.localScale = scale; //地块单位10
        m_ui_container["astar_mesh_collider"].transform.localScale = scale - Vector3.one * 18f;
        // 根节点坐标
        if (m_obj_info.m_size % 2 == 0)
        {
            // Even sizes keep x at 0 and odd sizes shift left by half the map cell width; both
            // raise the node by the cell height.
            m_ui_container["scale_root"].transform.localPosition = new Vector3(0, Const.FREE_MAP_HEIGHT, 0);
        }
        else
        {
            m_ui_container["scale_root"].transform.localPosition = new Vector3(-Const.FREE_MAP_WIDTH / 2, Const.FREE_MAP_HEIGHT, 0);
        }
        // Runs after all objects are created so each new one gets a sort order.
        SetDepth();
        // Top arrows get -30000 and bottom arrows 30000, far from the 10000-based building depths;
        // GetBornPos corner indices 3, 2, 1 and 0 place top-left, top-right, bottom-left and
        // bottom-right.
        m_ui_container["arrow_root"]["arrow_top_left"].sortOrder = -30000;
        m_ui_container["arrow_root"]["arrow_top_left"].transform.localPosition = FreeMapCreate.GetBornPos(0, m_obj_info.m_size, 3);
        m_ui_container["arrow_root"]["arrow_top_right"].sortOrder = -30000;
        m_ui_container["arrow_root"]["arrow_top_right"].transform.localPosition = FreeMapCreate.GetBornPos(0, m_obj_info.m_size, 2);
        m_ui_container["arrow_root"]["arrow_bottom_left"].sortOrder = 30000;
        m_ui_container["arrow_root"]["arrow_bottom_left"].transform.localPosition = FreeMapCreate.GetBornPos(0, m_obj_info.m_size, 1);
        m_ui_container["arrow_root"]["arrow_bottom_right"].sortOrder = 30000;
        m_ui_container["arrow_root"]["arrow_bottom_right"].transform.localPosition = FreeMapCreate.GetBornPos(0, m_obj_info.m_size, 0);
        m_ui_container["arrow_root"].active = false;
        m_ui_container["arrow_root"].sortingLayerID = 1;
    }

    /// <summary>
    /// Loads the badge named by the level (level 3 loads level-3), shows the level node and places
    /// the badge 20 right and 30 up from corner 1.
    /// </summary>
    private GameObject AddLevel(SpaceInfo space_info, Transform level_root)
    {
        GameObject obj = ResourceManager.LoadInstantiate(m_building_path + "level-" + space_info.m_building_level,
            "");
        m_ui_container[level_root].active = true;
        m_ui_container[obj].parent = level_root;
        m_ui_container[level_root].layer = level_root.gameObject.layer;
        obj.transform.localPosition = FreeMapCreate.GetBornPos(0, space_info.m_size, 1) + new Vector3(20, 30);
        return obj;
    }

    /// <summary>
    /// 创建已经建好的建筑
    /// </summary>
    /// <returns></returns>
    private GameObject AddBuilded(SpaceInfo space_info, Transform building_root)
    {
        // A missing prefab returns null and SetBuilding stops there, so no ground or extras are
        // added; otherwise the "building" child's y is cached for the depth formulas.
        string icon_name = space_info.m_cur_icon;
        GameObject go_building = ResourceManager.LoadInstantiate(m_building_path + icon_name, "");
        if (go_building == null)
        {
            Debuger.LogError("[building not exist]: " + icon_name);
            return null;
        }
        m_ui_container[go_building].parent = building_root;
        m_ui_container[go_building].layer = building_root.gameObject.layer;
        m_building_y = m_ui_container[go_building]["building"].transform.localPosition.y;

        return go_building;
    }

    /// <summary>
    /// The concatenation yields the same name, 1000-29, for every building; it is placed 5 right
    /// and 45 up from corner 0.
    /// </summary>
    private GameObject AddLevelUp(SpaceInfo space_info, Transform building_root)
    {
        GameObject obj = ResourceManager.LoadInstantiate(m_building_path + 1000 + "-" + 29, "");
        m_ui_container[obj].parent = building_root;
        m_ui_container[obj].layer = building_root.gameObject.layer;
        obj.transform.localPosition = FreeMapCreate.GetBornPos(0, space_info.m_size, 0) + new Vector3(5, 45, 0);
        return obj;
    }

    /// <summary>
    /// 创建建筑动画
    /// </summary>
    /// <param name="space_info"></param>
    /// <param name="building_root"></param>
    /// <param name="building_name"></param>
    private List<GameObject> LoadAnimation(SpaceInfo space_info, Transform building_root, string building_name)
    {
        // Probes names name-a1, name-a2, … until a load returns null, then name-p1, name-p2, … the
        // same way; these numbered sets are skipped only when extras exist and are marked mutually
        // exclusive. Each extra id then adds name-extra-p<id> and name-extra-a<id> when present.
        // Example: with a1, a2 and p1 present and no extras, three objects are returned.
        List<GameObject> temp_list = new List<GameObject>();
        // 1000-1000-p1.prefab
        if (space_info.m_extra_list.Count == 0 || space_info.m_is_mutex_extra == false)
        {
            int i = 1;
            while (true)
            {
                GameObject obj = ResourceManager.LoadInstantiate(m_building_animation_path + building_name + "-a" + i, "");
                if (obj == null)
                {
                    break;
                }
                m_ui_container[obj].parent = building_root;
                m_ui_container[obj].layer = building_root.gameObject.layer;
                m_ui_container[obj].active = true;
                Util.AdjustRenderQueue(obj.transform, 4000, 9512);
                temp_list.Add(obj);
                i++;
            }

            i = 1;
            while (true)
            {
                GameObject obj = ResourceManager.LoadInstantiate(m_building_animation_path + building_name + "-p" + i, "");
                if (obj == null)
                {
                    break;
                }
                m_ui_container[obj].parent = building_root;
                m_ui_container[obj].layer = building_root.gameObject.layer;
                m_ui_container[obj].active = true;
                Util.AdjustRenderQueue(obj.transform, 4000, 9512);
                temp_list.Add(obj);
                i++;
            }
        }
        if (space_info.m_extra_list.Count > 0)
        {
            for (int i = 0; i < space_info.m_extra_list.Count; i++)
            {
                Debug.Log("[extra ani : ]" + building_name + "-extra-p" + space_info.m_extra_list[i]);
                GameObject obj = ResourceManager.LoadInstantiate(m_building_animation_path + building_name + "-extra-p" + space_info.m_extra_list[i], "");
                if (obj != null)
                {
                    m_ui_container[obj].parent = building_root;
                    m_ui_container[obj].layer = building_root.gameObject.layer;
                    m_ui_container[obj].active = true;
                    Util.AdjustRenderQueue(obj.transform, 4000, 9512);
                    temp_list.Add(obj);
                }
                GameObject obj2 = ResourceManager.LoadInstantiate(m_building_animation_path + building_name + "-extra-a" + space_info.m_extra_list[i], "");
                if (obj2 != null)
                {
                    m_ui_container[obj2].parent = building_root;
                    m_ui_container[obj2].layer = building_root.gameObject.layer;
                    m_ui_container[obj2].active = true;
                    Util.AdjustRenderQueue(obj2.transform, 4000, 9512);
                    temp_list.Add(obj2);
                }
            }
        }

        return temp_list;
    }

    /// <summary>
    /// 显示建造完成
    /// </summary>
    private GameObject SetBuildDoneAni(SpaceInfo space_info, Transform root)
    {
        // Returns null only if the effect prefab fails to load; otherwise the cached effect is
        // reactivated at the root origin with unit scale.
        if (m_building_done_anim == null)
        {
            m_building_done_anim = ResourceManager.LoadInstantiate(m_animation_path + "ui-instant_finish", "");
            if (m_building_done_anim == null)
            {
                return null;
            }
            m_ui_container[m_building_done_anim].parent = root;
            m_ui_container[m_building_done_anim].layer = root.gameObject.layer;
        }
        m_ui_container[m_building_done_anim].active = true;
        m_ui_container[m_building_done_anim].transform.localPosition = new Vector3(0, 0, 0);
        m_ui_container[m_building_done_anim].transform.localScale = Vector3.one;
        return m_building_done_anim;
    }

    /// <summary>
    /// Name joins building id, "-bubble-" and the bubble number, so id 12 with bubble 2 loads
    /// 12-bubble-2; a missing prefab returns null and SetDepth skips it.
    /// </summary>
    private GameObject AddBubble(SpaceInfo space_info, Transform building_root)
    {
        GameObject go = ResourceManager.LoadInstantiate(m_building_bubble_path + space_info.m_building_id + "-bubble-" + space_info.m_show_bubble, "");
        if (go != null)
        {
            m_ui_container[go].parent = building_root;
            m_ui_container[go].layer = building_root.gameObject.layer;
            m_ui_container[go].transform.localPosition = space_info.m_bubble_offset;
        }
        return go;
    }

    // 地形大小
    private GameObject AddBuildingUnder(SpaceInfo space_info, Transform parent)
    {
        // Type 1 with size 3 loads under-1-3; a missing prefab logs type, size and id and returns
        // null, and SetDepth then skips the ground.
        GameObject under_obj = ResourceManager.LoadInstantiate(
            m_building_path + "under-" + space_info.m_under_type + "-" + space_info.m_size,
            "");
        if (under_obj == null)
        {
            //静帧上屏页面会报错
            Debuger.LogError("AddBuildingUnder not in size: " + space_info.m_under_type + " , " +
    space_info.m_size + " , " + space_info.m_id);
            return null;
        }
        m_ui_container[under_obj].parent = parent;
        m_ui_container[under_obj].transform.localPosition = Vector3.zero;
        m_ui_container[under_obj].layer = parent.gameObject.layer;
        return under_obj;
    }

    /// <summary>
    /// Scaffold index is size minus one, so size 3 loads in-building-2.
    /// </summary>
    private GameObject AddBuildingObj(SpaceInfo space_info, Transform parent)
    {
        GameObject go_building = ResourceManager.LoadInstantiate(
            m_building_path + "in-building-" + (space_info.m_size - 1),
            "");
        if (go_building == null)
        {
            Debuger.LogError("not in size.");
            return null;
        }
        m_ui_container[go_building].active = true;
        m_ui_container[go_building].parent = parent;
        m_ui_container[go_building].transform.localPosition = Vector3.zero;
        m_ui_container[go_building].layer = parent.gameObject.layer;
        return go_building;
    }

    private void SetBuilding(SpaceInfo space_info)
    {
        m_ui_container.root.active = true;
        Transform building_root = m_ui_container["main_root"].transform;
        Transform level_root = m_ui_container["level"].transform;

        // Badge only for levels above 0, types other than 1, and when the info does not suppress
        // it.
        if (space_info.m_building_level > 0 && space_info.m_type != 1 && !space_info.m_without_level)
        {
            m_building_inst_obj.m_level_obj = AddLevel(space_info, level_root);
        }
        GameObject building = AddBuilded(space_info, building_root);
        if (building == null)
            return;

        m_building_inst_obj.m_builded_obj = building;
        string building_name = building.name;

        // 地基
        m_building_inst_obj.m_under_obj = AddBuildingUnder(space_info, building_root);

        // level up
        if (space_info.m_status == 3)
        {
            // Only status 3 adds the level-up marker, animations and build-finished effect; type 1
            // gets the animations but never the marker or effect.
            if (space_info.m_can_level_up && space_info.m_type != 1)
            {
                m_building_inst_obj.m_levelup_obj = AddLevelUp(space_info, level_root);
            }
            m_building_inst_obj.m_animation_list = LoadAnimation(space_info, building_root, building_name);

            if (space_info.m_is_building_done && space_info.m_type != 1)
            {
                m_building_inst_obj.m_building_done = SetBuildDoneAni(space_info, building_root);
            }
        }
        if (space_info.m_show_bubble > 0)
        {
            m_building_inst_obj.m_bubble_obj = AddBubble(space_info, building_root);
        }
    }

    private void SetInBuilding(Transform parent, Transform place, SpaceInfo space_info)
    {
        // A null result leaves the scaffold slot null, which SetDepth skips.
        m_building_inst_obj.m_building_obj = AddBuildingObj(space_info, parent);
    }
    private int GetDepth()
    {
        // d = int(-(y + building_y + H)) * 5 + 10000, with the cast truncating toward zero before
        // scaling. Example: y = -100, building_y = 20, H = 30 gives 50 * 5 + 10000 = 10250.
        int depth = (int)(-(m_ui_container.root.transform.localPosition.y + m_building_y + Const.FREE_MAP_HEIGHT)) * 5 + 10000;
        return depth;
    }
    private int UnderDepth()
    {
        // Same truncated value without scaling or offset, so the ground sorts far below the
        // building; 50 in the example above.
        return (int)(-(m_ui_container.root.transform.localPosition.y + m_building_y + Const.FREE_MAP_HEIGHT));
    }
    #endregion

    private void OnDisable()
    {
        // Only the build-finished effect is destroyed; the record's slot is cleared, while
        // m_building_done_anim keeps the destroyed reference, which Unity reports as null.
        if (m_building_inst_obj.m_building_done != null)
        {
            Destroy(m_building_inst_obj.m_building_done);
            m_building_inst_obj.m_building_done = null;
        }
    }
}
