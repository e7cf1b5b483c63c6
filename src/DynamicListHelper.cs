/*
 * Calls the assigned list's OnUpdate every LateUpdate, skipping when unset.
 */
using UnityEngine;

public class DynamicListHelper : MonoBehaviour
{
	public DynamicScrollObjList m_cur_dynamic;
	void LateUpdate()
	{
		if(m_cur_dynamic != null)
		{
			m_cur_dynamic.OnUpdate();
		}
	}
}
