using System.Collections.Generic;

/// <summary>
/// State of the city layout edit: whether the edit is on, the mode (0 free move, 1 erase = pick up
/// on click) and the positions of the buildings picked up and not yet placed again.
/// </summary>
public class EditModel
{
    public static bool isEdit = false;

    private static int s_edit_mode = 0;
    private static bool s_has_local_change = false;
    private static List<int> s_pick_up_list = new List<int>();

    /// <summary>
    /// True once a building was picked up or placed again since the edit began.
    /// </summary>
    public static bool hasLocalChange
    {
        get { return s_has_local_change; }
    }

    public static void Init()
    {
        isEdit = false;
        s_edit_mode = 0;
        s_has_local_change = false;
        s_pick_up_list.Clear();
    }

    public static void SetBeginEdit()
    {
        s_edit_mode = 0;
        s_has_local_change = false;
        s_pick_up_list.Clear();
    }

    public static void SetEndEdit()
    {
        s_edit_mode = 0;
        s_pick_up_list.Clear();
    }

    public static void SetEditMode(int mode)
    {
        s_edit_mode = mode;
    }

    public static BuildingBasic GetBuildingBasicByPos(int pos_id)
    {
        return BuildingModel.GetBuildingBasicByPos(pos_id);
    }

    /// <summary>
    /// -1 (no building selected) and positions already picked up are ignored.
    /// </summary>
    public static void AddPickUpPos(int pos_id)
    {
        if (pos_id < 0 || s_pick_up_list.Contains(pos_id))
        {
            return;
        }
        s_pick_up_list.Add(pos_id);
        s_has_local_change = true;
    }

    public static void RemovePickUpPos(int pos_id)
    {
        if (s_pick_up_list.Remove(pos_id))
        {
            s_has_local_change = true;
        }
    }

    /// <summary>
    /// Picked-up buildings grouped by building id, in the order they were first picked up; each
    /// group lists its positions in pick-up order.
    /// </summary>
    public static List<EditBuildingBasic> GetPickedUpList()
    {
        List<EditBuildingBasic> list = new List<EditBuildingBasic>();
        for (int i = 0; i < s_pick_up_list.Count; i++)
        {
            BuildingBasic basic = BuildingModel.GetBuildingBasicByPos(s_pick_up_list[i]);
            int index = list.FindIndex(x => x.m_building_basic.m_id == basic.m_id);
            if (index < 0)
            {
                EditBuildingBasic ebb = new EditBuildingBasic();
                ebb.m_building_basic = basic;
                ebb.m_pos_list = new List<int>();
                list.Add(ebb);
                index = list.Count - 1;
            }
            list[index].m_pos_list.Add(s_pick_up_list[i]);
        }
        return list;
    }
}
