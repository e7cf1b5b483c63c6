/*
 * Calls the assigned list's OnUpdate in LateUpdate, after every Update, each frame.
 */
using UnityEngine;

public class DynamicInstantList : MonoBehaviour {
    public InstantianObjList m_cur_dynamic;
    
    private void LateUpdate() {
        if (m_cur_dynamic!=null) {
            m_cur_dynamic.OnUpdate();
        }
    }
}
