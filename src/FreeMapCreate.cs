/*
 * Builds and manages a field of staggered-row map blocks. Init stores the size and cell
 * dimensions. CalCell destroys the previous blocks, walks a snapped rectangle of rows and columns,
 * trims it to a shape that narrows as the row coordinate grows, clones one block per kept cell
 * into a dictionary keyed by packed id, and then refreshes each block. Static helpers pack (x, y)
 * into one int id, convert between ids and positions with even rows shifted half a cell right, and
 * list the filled area or border ring around a center id. MoveTo and GetCenterChild need CalCell
 * to have produced the block with id 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class FreeMapCreate : MonoBehaviour
{
    /// <summary>
    /// CalCell attaches every new block to this parent and copies its layer onto the block.
    /// </summary>
    Transform m_map_block_parent;
    GameObject m_map_block;
    Transform m_root;

    /// <summary>
    /// Column count from Init's size. CalCell uses it for the horizontal extent, and minus the
    /// absolute row coordinate for each row's allowed width.
    /// </summary>
    int m_x_cell_num;
    /// <summary>
    /// Always twice the column count; half of it is the vertical extent.
    /// </summary>
    int m_y_cell_num;

    /// <summary>
    /// Init overwrites both defaults. The instance conversions use these fields, while the static
    /// helpers take sizes as parameters or read Const.
    /// </summary>
    int m_cell_width = Const.FREE_MAP_WIDTH;
    int m_cell_height = Const.FREE_MAP_HEIGHT;

    /// <summary>
    /// Holds the block CalCell instantiated most recently.
    /// </summary>
    GameObject cur_map_block;

    /// <summary>
    /// Packing base: id = x * 10 * MAX_SIZE + y, with a negative component stored as MAX_SIZE minus
    /// it. Coordinates round-trip when x ≤ 1000 and -8999 ≤ y ≤ 1000.
    /// </summary>
    static int MAX_SIZE = 1000;

    /// <summary>
    /// Packed id to block instance. CalCell fills it with Add, which throws if two cells produce
    /// the same id.
    /// </summary>
    Dictionary<int, GameObject> m_map_block_hash = new Dictionary<int, GameObject>();

    /// <summary>
    /// 初始化地图块
    /// </summary>
    /// <param name="cur_parent">父节点</param>
    /// <param name="instant_block"></param>
    /// <param name="size">构建地图规模：size * size</param> 
    public void Init(Transform cur_parent, GameObject instant_block, int size, int cell_width, int cell_height)
    {
        // Must run before CalCell. cell_height must be nonzero, because PosToId divides an int by
        // it.
        m_cell_width = cell_width;
        m_cell_height = cell_height;

        m_map_block_parent = cur_parent;
        m_map_block = instant_block;
        m_root = this.transform;
        m_x_cell_num = size;
        m_y_cell_num = 2 * size;
    }

    /// <summary>
    /// 根据id计算出位置
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Vector3 IdToPos(int id)
    {
        Coord tmp_coord = IdToCoord(id);
        // Example with width 100 and height 50: coord (3, 2) is an even row, so the offset is 50
        // and the result is (250, -50, 0).
        int tmp_x_offset = tmp_coord.m_y % 2 != 0 ? 0 : m_cell_width / 2;
        return new Vector3((tmp_coord.m_x - 1) * m_cell_width + tmp_x_offset, -(tmp_coord.m_y - 1) * m_cell_height, 0);
    }

    /// <summary>
    /// id转换位置信息
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public int PosToId(float x, float y)
    {
        // Inverse of IdToPos: (250, -50) gives row 50/50+1 = 2, offset 50, column (200/100)+1 = 3.
        // The int casts truncate toward zero, so inputs above y = 0 or left of the offset fall
        // into row or column 1 sooner than flooring would.
        var tmp = (int)(-y);
        tmp = tmp / m_cell_height + 1;
        int tmp_x_offset = (tmp) % 2 != 0 ? 0 : m_cell_width / 2;
        var tmp2 = (int)((x - tmp_x_offset) / m_cell_width) + 1;
        return CoordToId(tmp2, tmp);
    }

    /// <summary>
    /// 根据格网所在位置，取出格网的实际位置
    /// </summary>
    /// <param name="x_l"></param>
    /// <param name="y_l"></param>
    /// <returns></returns>
    public Vector3 FormatLocation(float x_l, float y_l)
    {
        // Snaps a point to the nearest cell corner. With width 100 and height 50, (130, -60) gives
        // row ceil(1.2) = 2; row+1 is odd, so there is no offset, x rounds to 100, and the result
        // is (100, -100, 0).
        y_l = Mathf.CeilToInt(-y_l / m_cell_height);
        int tmp_x_offset = (y_l + 1) % 2 != 0 ? 0 : m_cell_width / 2;
        x_l = Mathf.RoundToInt((x_l - tmp_x_offset) / m_cell_width) * m_cell_width + tmp_x_offset;
        return new Vector3(x_l, -y_l * m_cell_height, 0);
    }

    /// <summary>
    /// 按照规定的格子大小，创建地图网格组
    /// </summary>
    public void CalCell()
    {
        var tmp_offset_x = 0;
        var tmp_x = 0.0f;
        var tmp_y = 0.0f;

        // 根据格子数量和一个菱形格子的长度，计算出来的起始点和终点
        var tmp_start_x = m_x_cell_num / 2.0f;
        var tmp_start_y = m_y_cell_num / 2.0f;

        // Snapped corners of the scan rectangle. For size 2, width 100 and height 50, start is
        // (-200, 100) and end is (100, 0), so rows run at y = 100, 50 and 0.
        var tmp_start = (Vector2)FormatLocation(-(tmp_start_x + 1) * m_cell_width, tmp_start_y * m_cell_height);
        var tmp_end = (Vector2)FormatLocation(tmp_start_x * m_cell_width, -(tmp_start_y - 2) * m_cell_height);

        // Clears blocks from an earlier call so ids are not added twice.
        foreach (var e in m_map_block_hash.Values)
        {
            Destroy(e);
        }
        m_map_block_hash.Clear();

        int j = 1;
        // j steps columns and i steps rows. When a row passes tmp_end.x, the else branch sets j to
        // 0, and the loop increment brings it back to 1 for the next row.
        for (int i = 0; ; j++)
        {
            tmp_x = j * m_cell_width + tmp_start.x;
            if (tmp_x <= tmp_end.x)
            {
                tmp_y = -i * m_cell_height + tmp_start.y;
                // This binds as (-(int)start.y / height) % 2, which tests the parity of the start
                // row. Every second row is shifted half a cell, left or right depending on that
                // parity, so the rows stagger.
                if (-(int)tmp_start.y / m_cell_height % 2 == 0)
                {
                    tmp_offset_x = (i + 1) % 2 != 0 ? 0 : -m_cell_width / 2;
                }
                else
                {
                    tmp_offset_x = (i + 1) % 2 != 0 ? 0 : m_cell_width / 2;
                }
                tmp_x += tmp_offset_x;

                var tmp_id = PosToId(tmp_x, tmp_y);
                var tmp_coord = IdToCoord(tmp_id);
                // Allowed cells shrink by one per unit of absolute row coordinate. A cell whose x
                // lies beyond half that many widths on either side is skipped, and continue moves
                // on to the next column.
                var tmp_valide_num = m_x_cell_num - Mathf.Abs(tmp_coord.m_y);
                if (tmp_x <= 0)
                {
                    if (Mathf.Abs(tmp_x) > tmp_valide_num / 2.0f * m_cell_width)
                    {
                        continue;
                    }
                }
                else if (tmp_x >= (tmp_valide_num / 2.0f) * m_cell_width)
                {
                    continue;
                }

                cur_map_block = Instantiate(m_map_block);
                FreeCellControl freeMapBlockControl = cur_map_block.GetComponent<FreeCellControl>();
                if (freeMapBlockControl != null)
                {
                    freeMapBlockControl.Init();
                }
                cur_map_block.transform.parent = m_map_block_parent;
                Util.SetLayer(cur_map_block, m_map_block_parent.gameObject.layer);
                cur_map_block.transform.localScale = Vector3.one;
                // The block is named by its id so it can be matched to the dictionary key.
                cur_map_block.transform.localPosition = new Vector3(Mathf.RoundToInt(tmp_x), Mathf.RoundToInt(tmp_y));
                cur_map_block.name = tmp_id.ToString();

                m_map_block_hash.Add(tmp_id, cur_map_block);
            }
            else
            {
                i++;
                j = 0;
                tmp_y = -i * m_cell_height + tmp_start.y;
                // Rows descend, so the scan ends once a row lies below the end corner.
                if (tmp_y < tmp_end.y)
                {
                    break;
                }
            }
        }

        UpdateAllWorldMap();
    }

    /// <summary>
    /// 把整个无缝地图的格子移到指定位置
    /// </summary>
    /// <param name="pos"></param>
    public void MoveTo(Vector3 pos)
    {
        // Shifts the root by the negative of the center block's local position. If CalCell has not
        // created id 0, it logs an error and leaves the root unmoved.
        var child = GetCenterChild();
        if (child == null)
        {
            Debug.LogError("[MoveTo]: center child is null!");
            return;
        }
        m_root.localPosition = pos - child.transform.localPosition;
    }

    /// <summary>
    /// 返回整个节点地图
    /// </summary>
    /// <returns></returns>
    public Transform Root()
    {
        return m_root;
    }

    /// <summary>
    /// 取出（0，0）这个节点的对象
    /// （0，0）复数相加为0
    /// </summary>
    /// <returns></returns>
    public GameObject GetCenterChild()
    {
        // (0, 0) packs to id 0.
        var center_id = CoordToId(0, 0);
        if (m_map_block_hash.ContainsKey(center_id))
        {
            return m_map_block_hash[center_id];
        }
        return null;
    }

    /// <summary>
    /// 更新整个地图的所有节点
    /// </summary>
    public void UpdateAllWorldMap()
    {
        FreeCellControl cell_control = null;
        foreach (var e in m_map_block_hash)
        {
            cell_control = e.Value.GetComponent<FreeCellControl>();
            if (cell_control != null)
            {
                cell_control.SetMapBlock();
            }
        }
    }

    /// <summary>
    /// 获取当前地图对象信息
    /// </summary>
    public Dictionary<int, GameObject> GetObject()
    {
        // Returns the live dictionary, so changes made by callers alter this map's state.
        return m_map_block_hash;
    }

    #region coordstream

    public static int CoordToId(int x, int y)
    {
        int tmp_x = 0;

        //先扩充x
        x = x < 0 ? (MAX_SIZE - x) * MAX_SIZE * 10 : x * MAX_SIZE * 10;
        // Example: (-2, 3) gives (1000+2)*10000 + 3 = 10020003.
        y = y < 0 ? MAX_SIZE - y : y;

        tmp_x = x + y;
        return tmp_x;
    }

    public static Coord IdToCoord(int id)
    {
        int tmp_x = id / (MAX_SIZE * 10);
        int tmp_y = id % (MAX_SIZE * 10);

        // Decoding 10020003 gives 1002 and 3; 1002 exceeds MAX_SIZE, so x becomes 1000 - 1002 =
        // -2.
        tmp_x = tmp_x > MAX_SIZE ? MAX_SIZE - tmp_x : tmp_x;
        tmp_y = tmp_y > MAX_SIZE ? MAX_SIZE - tmp_y : tmp_y;

        return new Coord(tmp_x, tmp_y);
    }

    /// <summary>
    /// Same formula as the instance IdToPos, but with caller-supplied cell sizes.
    /// </summary>
    public static Vector3 IdToPos(int id, int cell_width, int cell_height)
    {
        Coord tmp_coord = IdToCoord(id);
        int tmp_x_offset = tmp_coord.m_y % 2 != 0 ? 0 : cell_width / 2;
        return new Vector3((tmp_coord.m_x - 1) * cell_width + tmp_x_offset, -(tmp_coord.m_y - 1) * cell_height, 0);
    }

    /// <summary>
    /// id转换位置信息
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public static int PosToId(float x, float y, int cell_width, int cell_height)
    {
        // Rounds -y up where the instance version truncates. With height 50, y = -49.5 maps to row
        // 2 here but to row 1 in the instance PosToId.
        var tmp = (int)Mathf.CeilToInt(-y);
        tmp = tmp / cell_height + 1;
        int tmp_x_offset = (tmp) % 2 != 0 ? 0 : cell_width / 2;
        var tmp2 = (int)((x - tmp_x_offset) / cell_width) + 1;
        return CoordToId(tmp2, tmp);
    }

    /// <summary>
    /// 获得出生点，根据中心点和规模大小，计算出合适的出生点
    /// direction 表示每4个区域可以有4个出生点
    /// 0-3
    /// </summary>
    /// <param name="id"></param>
    /// <param name="size"></param>
    public static Vector3 GetBornPos(int id, int size, int direction = 0)
    {
        var center_pos = IdToPos(id, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
        // 计算出 1/4和1/2长度
        var x = size * Const.FREE_MAP_WIDTH / 4.0f;
        var y = size * Const.FREE_MAP_HEIGHT / 2.0f;

        // 根据传入参数，决定位于哪个区域的出生点
        var born_pos = center_pos;
        // 0 and 1 go right or left with negative y, 2 and 3 with positive y; any other value keeps
        // the center. Example: size 4, width 100, height 50, direction 0 gives center + (100,
        // -100), then +50 because size is even.
        switch (direction)
        {
            case 0:
                born_pos += new Vector3(x, -y, 0);
                break;
            case 1:
                born_pos += new Vector3(-x, -y, 0);
                break;
            case 2:
                born_pos += new Vector3(x, y, 0);
                break;
            case 3:
                born_pos += new Vector3(-x, y, 0);
                break;
            default:
                break;
        }
        if(size % 2 == 0)
        {
            born_pos += Vector3.right * (Const.FREE_MAP_WIDTH / 2);
        }

        return born_pos;
    }

    /// <summary>
    /// 计算两个id对应的距离，根据id对应的位置
    /// </summary>
    public static int GetDistance(int id_x, int id_y)
    {
        var pos_x = IdToPos(id_x, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);
        var pos_y = IdToPos(id_y, Const.FREE_MAP_WIDTH, Const.FREE_MAP_HEIGHT);

        // Straight-line distance between the two cell positions using Const sizes, truncated to
        // int.
        return (int)(pos_x - pos_y).magnitude;
    }

    /// <summary>
    /// 根据中心点和区域规模，计算出全部的坐标
    /// </summary>
    /// <param name="center"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static List<int> GetAllCoords(int center, int size)
    {
        Coord center_coord = IdToCoord(center);
        /// 用于存储全部坐标数据
        List<int> all_coord = new List<int>();
        int coord_x = 0;

        /// 如果规模为1，则说明该模块已经处于中心点，无法再进行缩放，否则会出现错乱
        if (size == 1)
        {
            all_coord.Add(center);
            return all_coord;
        }
        // Left column of the center row. Even sizes put one extra cell right of center.
        if (size % 2 == 0)
        {
            coord_x = center_coord.m_x - (size / 2 - 1);
        }
        else
        {
            coord_x = center_coord.m_x - (size / 2);
        }
        /// 按照规模逐行进行赋值
        for (int index = size; index > 0; index--)
        {
            int tmp_x;
            /// y轴坐标是偶数，相对于中心点所在的一列左偏移，否则右偏移
            if (center_coord.m_y % 2 == 0)
            {
                tmp_x = coord_x + Mathf.CeilToInt((size - index) / 2.0f);
            }
            else
            {
                tmp_x = coord_x + (size - index) / 2;
            }
            int tmp_y = center_coord.m_y + (size - index);
            for (int i = 0; i < index; i++)
            {
                all_coord.Add(CoordToId(tmp_x + i, tmp_y));
            }
            // Mirrors each non-center row to the other side of the center row.
            if (size - index != 0)
            {
                tmp_y = center_coord.m_y - (size - index);
                for (int i = 0; i < index; i++)
                {
                    all_coord.Add(CoordToId(tmp_x + i, tmp_y));
                }
            }
        }

        return all_coord;
    }

    /// <summary>
    /// 传递当前中心坐标和规模，获得该结构的坐标信息，按照顺时针排列
    /// </summary>
    /// <param name="center">中心坐标</param>
    /// <param name="size">规模</param>
    /// <returns></returns>
    public static List<int> GetBorderCoords(int center, int size)
    {
        Coord center_coord = IdToCoord(center);
        /// 用于存储边框坐标数据
        List<int> all_coord = new List<int>();
        /// 上方的坐标，顶点到左边顶点
        List<int> coord_up_left = new List<int>();
        /// 上方的坐标，顶点到右边顶点
        List<int> coord_up_right = new List<int>();
        /// 下方的坐标，顶点到左边顶点
        List<int> coord_down_left = new List<int>();
        /// 下方的坐标，顶点到右边顶点
        List<int> coord_down_right = new List<int>();
        int coord_x = 0;

        if (size == 1)
        {
            all_coord.Add(center);
            return all_coord;
        }
        if (size % 2 == 0)
        {
            coord_x = center_coord.m_x - (size / 2 - 1);
        }
        else
        {
            coord_x = center_coord.m_x - (size / 2);
        }
        /// 按照规模逐行进行赋值
        for (int index = size; index > 0; index--)
        {
            int tmp_x;
            /// y轴坐标是偶数，相对于中心点所在的一列左偏移，否则右偏移
            if (center_coord.m_y % 2 == 0)
            {
                tmp_x = coord_x + Mathf.CeilToInt((size - index) / 2.0f);
            }
            else
            {
                tmp_x = coord_x + (size - index) / 2;
            }
            int tmp_y = center_coord.m_y + (size - index);
            // Only the end cells of each row are kept. A one-cell tip goes only into the left
            // lists, so it is not listed twice.
            coord_up_left.Add(CoordToId(tmp_x, tmp_y));
            if (index > 1)
            {
                coord_up_right.Add(CoordToId(tmp_x + (index - 1), tmp_y));
            }
            if (size - index != 0)
            {
                tmp_y = center_coord.m_y - (size - index);
                coord_down_left.Add(CoordToId(tmp_x, tmp_y));
                if (index > 1)
                {
                    coord_down_right.Add(CoordToId(tmp_x + (index - 1), tmp_y));
                }
            }
        }
        // Joins the lists so the ring is walked once: center-row left up to the top tip, back down
        // the right side, on to the bottom tip, and back up the left. Size 3 at (5, 4) yields 8
        // ids.
        all_coord.AddRange(coord_up_left);
        coord_up_right.Reverse();
        all_coord.AddRange(coord_up_right);
        all_coord.AddRange(coord_down_right);
        coord_down_left.Reverse();
        all_coord.AddRange(coord_down_left);

        return all_coord;
    }

    #endregion
}
