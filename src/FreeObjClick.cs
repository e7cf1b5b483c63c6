using System.Collections;
using UnityEngine;

/// <summary>
/// The tap collider of a city building (block_mesh_collider of the free_obj prefab, under its
/// FreeObjHandle): hands the tap to the city scene with the building.
/// </summary>
public class FreeObjClick : MonoBehaviour
{
    void OnClick()
    {
        Hashtable param = new Hashtable();
        param.Add("building", GetComponentInParent<FreeObjHandle>());
        MsgManager.Broadcast(MsgHelper.Action(Const.MAIN_SCENE_PLUGIN_NAME, "action_building_click"), param);
    }
}
