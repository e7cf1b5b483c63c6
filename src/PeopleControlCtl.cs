/*
 * Attaches one collect icon, chosen by building function type, to a citizen. Nothing happens if
 * the citizen has no PeoplePathBase, already carries an icon, or the prefab does not load.
 */
using UnityEngine;

/// <summary>
/// Citizens of the city scene: the icon over a citizen that shows what its building collects.
/// </summary>
public class PeopleControlCtl : MonoBehaviour
{
    public static string s_collect_icon_path = "prefab/scene/People/collect_icon_";
    public static Vector3 s_collect_icon_offset = new Vector3(0, 40, 0);

    public static void AddCollectIcon(GameObject people, int function_type)
    {
        PeoplePathBase path = people.GetComponent<PeoplePathBase>();
        // m_collect_cion records the attached icon, so repeated calls add at most one.
        if (path == null || path.m_collect_cion != null)
        {
            return;
        }
        // For example, function_type 3 loads the path ending in collect_icon_3.
        GameObject prefab = (GameObject)ResourceManager.Load(s_collect_icon_path + function_type, string.Empty);
        if (prefab == null)
        {
            return;
        }
        GameObject icon = Instantiate(prefab);
        icon.name = "collect_icon";
        icon.transform.parent = people.transform;
        Util.SetLayer(icon, people.layer);
        icon.transform.localPosition = s_collect_icon_offset;
        icon.transform.localScale = Vector3.one;
        path.m_collect_cion = icon;
    }
}
