/*
 * Keeps a pool of cell objects, keyed by tile id, in step with the camera. CalCellByCamera finds
 * the cell nearest the camera and builds the set of ids in a window around it. Cells whose ids
 * left the window go onto a free list and are handed to ids that entered; NewCell makes more when
 * that list runs out, and the leftovers are destroyed. m_cell_hash is the only state kept between
 * calls, so each call only moves the cells that changed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out the world map cells around its camera: cell (x, y) sits at (x * width, -y * height)
/// and is named after its tile id (CityModel.CoordToId). Cells that leave the view are reused for
/// the ones that come in, and every shown cell is redrawn by its CellControl.
/// </summary>
public class MapBlockCreate : MonoBehaviour
{
    public Transform m_camera;
    public GameObject m_map_block;
    public string m_map_block_path = "prefab/scene/WorldMap/map_block";
    public int m_cell_width = 256;
    public int m_cell_height = 128;
    public int m_x_cell_num = 7;
    public int m_y_cell_num = 13;

    /// <summary>
    /// Tile id to the cell object placed for it. Every entry is a child of this transform, already
    /// named and positioned for its id.
    /// </summary>
    private Dictionary<int, GameObject> m_cell_hash = new Dictionary<int, GameObject>();

    public int CellWidth
    {
        get { return m_cell_width; }
    }

    public int CellHeight
    {
        get { return m_cell_height; }
    }

    public Coord GetCurCameraCenter()
    {
        Vector3 pos = m_camera.localPosition;
        // Rounds to the cell whose centre is nearest, with exact halves going to the lower cell; y
        // is negated because rows run downward. With width 256, x 384 gives ceil(1.0) = 1 and x
        // 400 gives ceil(1.0625) = 2.
        return new Coord(Mathf.CeilToInt(pos.x / m_cell_width - 0.5f), Mathf.CeilToInt(-pos.y / m_cell_height - 0.5f));
    }

    public Vector3 CoordToLocalPos(Vector3 coord)
    {
        return new Vector3(coord.x * m_cell_width, -coord.y * m_cell_height, 0);
    }

    public void CalCellByCamera()
    {
        if (m_map_block == null)
        {
            // Loaded from m_map_block_path only when no prefab was assigned, and kept for later
            // calls; m_camera has no such fallback and must be set.
            m_map_block = (GameObject)ResourceManager.Load(m_map_block_path, string.Empty);
        }
        Coord center = GetCurCameraCenter();
        // Negative coordinates would share ids with others, so the view stops at row and column 0.
        HashSet<int> show_set = new HashSet<int>();
        // Integer halves give center ± 6 rows and center ± 3 columns, so 13 x 7 cells; an even
        // count would give one extra. Only the lower side is clamped.
        for (int y = Mathf.Max(0, center.m_y - m_y_cell_num / 2); y <= center.m_y + m_y_cell_num / 2; y++)
        {
            for (int x = Mathf.Max(0, center.m_x - m_x_cell_num / 2); x <= center.m_x + m_x_cell_num / 2; x++)
            {
                show_set.Add(CityModel.CoordToId(x, y));
            }
        }

        List<GameObject> free_list = new List<GameObject>();
        // The keys are copied because removing entries while enumerating the dictionary's own key
        // collection would throw.
        List<int> old_ids = new List<int>(m_cell_hash.Keys);
        for (int i = 0; i < old_ids.Count; i++)
        {
            if (!show_set.Contains(old_ids[i]))
            {
                free_list.Add(m_cell_hash[old_ids[i]]);
                m_cell_hash.Remove(old_ids[i]);
            }
        }

        foreach (int id in show_set)
        {
            GameObject cell;
            if (!m_cell_hash.TryGetValue(id, out cell))
            {
                if (free_list.Count > 0)
                {
                    // Taking from the end makes RemoveAt cheap; which freed cell is reused does
                    // not matter, since it is renamed and moved.
                    cell = free_list[free_list.Count - 1];
                    free_list.RemoveAt(free_list.Count - 1);
                }
                else
                {
                    cell = NewCell();
                }
                Coord coord = CityModel.IdToCoord(id);
                // Only new or reused cells are renamed and repositioned; cells that stayed in view
                // keep their place.
                cell.name = id.ToString();
                cell.transform.localPosition = CoordToLocalPos(new Vector3(coord.m_x, coord.m_y, 0));
                m_cell_hash.Add(id, cell);
            }
            CellControl cell_control = cell.GetComponent<CellControl>();
            if (cell_control != null)
            {
                // Every shown cell is redrawn on each call, not only the ones that moved.
                cell_control.SetMapBlock();
            }
        }

        for (int i = 0; i < free_list.Count; i++)
        {
            // Freed cells not needed for incoming ids are destroyed, so the pool never grows past
            // one window.
            Destroy(free_list[i]);
        }
    }

    private GameObject NewCell()
    {
        // Init runs only here, once per instance; reused cells skip it.
        GameObject cell = Instantiate(m_map_block);
        cell.transform.parent = transform;
        Util.SetLayer(cell, gameObject.layer);
        // Scale is reset after parenting because assigning transform.parent keeps the world scale
        // by changing localScale.
        cell.transform.localScale = Vector3.one;
        CellControl cell_control = cell.GetComponent<CellControl>();
        if (cell_control != null)
        {
            cell_control.Init();
        }
        return cell;
    }
}
