using UnityEngine;

/// <summary>
/// Advert items: one prefab per advert type, prefab/ui/ui_item/adv_item_&lt;type&gt;.
/// </summary>
public class AdvUtil
{
    public static string adv_item_name = "adv_item";

    /// <summary>
    /// Null when the type has no prefab.
    /// </summary>
    public static GameObject GetAdItemObject(int type, int layer, Transform parent)
    {
        GameObject obj = ResourceManager.LoadInstantiate("prefab/ui/ui_item/" + adv_item_name + "_" + type);
        if (obj == null)
        {
            return null;
        }
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        Util.SetLayer(obj, layer);
        return obj;
    }
}
