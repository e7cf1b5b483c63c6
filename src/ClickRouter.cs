using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI's generic event handler: a tap on a widget of "P_uiwindow" becomes "P:action_&lt;widget name&gt;"
/// with the widget under "button" and the text of every label and input of the window by name.
/// </summary>
public class ClickRouter : MonoBehaviour
{
    public static void Init(GameObject obj)
    {
        obj.AddComponent<ClickRouter>();
        UICamera.genericEventHandler = obj;
    }

    void OnClick()
    {
        Route("action_");
    }

    void OnDragStart()
    {
        Route("action_drag_");
    }

    private void Route(string prefix)
    {
        GameObject target = UICamera.hoveredObject;
        if (target == null)
        {
            return;
        }
        string plugin = WindowManager.GetWindowName(target.transform);
        if (plugin == string.Empty || target.name.EndsWith(WindowManager.WINDOW_END))
        {
            return;
        }

        Transform root = WindowManager.GetPluginTrans(plugin, false);
        Hashtable param = new Hashtable();
        HashSet<string> active_names = new HashSet<string>();
        if (root != null)
        {
            foreach (UILabel label in root.GetComponentsInChildren<UILabel>(true))
            {
                AddValue(param, active_names, label.name, label.text, label.gameObject.activeInHierarchy);
            }
            foreach (UIInput input in root.GetComponentsInChildren<UIInput>(true))
            {
                AddValue(param, active_names, input.name, input.value, input.gameObject.activeInHierarchy);
                if (input.label != null)
                {
                    AddValue(param, active_names, input.label.name, input.value, input.gameObject.activeInHierarchy);
                }
            }
        }
        param["button"] = target.transform;
        MsgManager.Broadcast(MsgHelper.Action(plugin, prefix + Util.GetActionName(target.name)), param);
    }

    /// <summary>
    /// Of two widgets with one name, an active one wins, then the first.
    /// </summary>
    private static void AddValue(Hashtable param, HashSet<string> active_names, string name, string value, bool active)
    {
        if (!param.ContainsKey(name) || active && !active_names.Contains(name))
        {
            param[name] = value;
        }
        if (active)
        {
            active_names.Add(name);
        }
    }
}
