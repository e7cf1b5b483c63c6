/*
 * Controls the help window. action_open resets its lookup keys (id, level, quality) to defaults,
 * reads any given values from the params and asks HelpModel for a LevelHelpInfo. It then
 * broadcasts to its own build, text or equipment page action, chosen by the info's display type,
 * and each page action forwards the info to the view. On the equipment page, each quality tab
 * changes m_quality and fetches again, while m_quipment_quality keeps the quality given at open.
 */
using System.Collections;

/// <summary>
/// 帮助界面
/// </summary>
public class HelpInfoCtl : WindowBaseCtl
{
	private long m_id = 0;
	private int m_lv = -1;
	private int m_quality = -1;
	/// <summary>
	/// Quality passed at open; it is sent with every equipment page so the view can tell whether
	/// the shown quality is the one opened with.
	/// </summary>
	private int m_quipment_quality = 0;
	private int m_src_type = (int)HELP_INFO_SRC_TYPE.NONE;

	public override IEnumerator action_init(Hashtable map)
	{
		yield return StartCoroutine(base.action_init(map));
	}

	public override IEnumerator action_open(Hashtable map)
	{
		yield return StartCoroutine(base.action_open(map));

		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

		// src_type is required, since a missing key unboxes null and throws; id must be boxed as a
		// long and lv and quality as ints, or the casts throw.
		m_src_type = (int)map["src_type"];
		// Reset on every open so a key left out now does not reuse the previous open's value.
		m_id = 0;
		m_lv = -1;
		m_quality = -1;
		m_quipment_quality = 0;
		if (map.ContainsKey("id"))
		{
			m_id = (long)map["id"];
		}
		if (map.ContainsKey("lv"))
		{
			m_lv = (int)map["lv"];
		}
		if (map.ContainsKey("quality"))
		{
			m_quality = (int)map["quality"];
			m_quipment_quality = m_quality;		//用于记录选择的装备品阶
		}

		// The view renders the open itself before the broadcast below selects a page.
		RenderView(map);

		LevelHelpInfo help_info = HelpModel.GetHelpInfo(m_src_type, m_id, m_lv, m_quality);
		Hashtable param = new Hashtable();
		param.Add("help_info", help_info);
		// BUILD and BUILD_1 share the build page; any other unknown type only logs, so this call
		// opens no page.
		switch (help_info.m_display_type)
		{
			case (int)HELP_INTO_DISPLAY_TYPE.BUILD:
			case (int)HELP_INTO_DISPLAY_TYPE.BUILD_1:
				MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open_build_help_page"), param);
				break;

			case (int)HELP_INTO_DISPLAY_TYPE.TEXT:
				MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open_word_help_page"), param);
				break;

			case (int)HELP_INTO_DISPLAY_TYPE.EQUIPMENT:
				MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open_equipment_info_page"), param);
				break;

			default:
				UnityEngine.Debug.Log("HELP_INTO_DISPLAY_TYPE error!");
				break;
		}
	}

	public override IEnumerator action_close(Hashtable map)
	{
		RenderView(map);

		yield break;
	}

	public IEnumerator action_close_btn(Hashtable map)
	{
		// Closing goes through a broadcast to this window's own close action rather than calling
		// action_close directly.
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_close"));
		yield break;
	}

	//打开建筑、水晶、符文的帮助
	private IEnumerator action_open_build_help_page(Hashtable map)
	{
		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];

		AddParam(map, "help_info", help_info);

		RenderView(map);

		yield break;
	}

	//打开帮助
	private IEnumerator action_open_word_help_page(Hashtable map)
	{
		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];

		AddParam(map, "help_info", help_info);

		RenderView(map);

		yield break;
	}

	//打开水晶或开启属性
	private IEnumerator action_open_crystal_info_page(Hashtable map)
	{
		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];

		AddParam(map, "help_info", help_info);

		RenderView(map);
		yield break;
	}
	
	//打开装备属性
	private IEnumerator action_open_equipment_info_page(Hashtable map)
	{
		LevelHelpInfo help_info = (LevelHelpInfo)map["help_info"];

		AddParam(map, "help_info", help_info);
		// m_quipment_quality is sent rather than the tab's m_quality; the view clears the info's
		// current level when the info's quality differs from it.
		AddParam(map, "quipment_quality", m_quipment_quality);

		RenderView(map);
		yield break;
	}

	//装备不同品质的切换
	private IEnumerator action_grey_tab_btn(Hashtable map)
	{
		// Each tab sets m_quality to its constant and rebuilds only the equipment page; id, level
		// and source type keep their values from the open.
		m_quality = (int)QUIPMENT_QUALITY.GREY;
		refresh_equipment_win();
		yield break;
	}

	private IEnumerator action_white_tab_btn(Hashtable map)
	{
		m_quality = (int)QUIPMENT_QUALITY.WHITE;
		refresh_equipment_win();
		yield break;
	}

	private IEnumerator action_green_tab_btn(Hashtable map)
	{
		m_quality = (int)QUIPMENT_QUALITY.BLUE;
		refresh_equipment_win();
		yield break;
	}

	private IEnumerator action_blue_tab_btn(Hashtable map)
	{
		m_quality = (int)QUIPMENT_QUALITY.PURPLE;
		refresh_equipment_win();
		yield break;
	}

	private IEnumerator action_violet_tab_btn(Hashtable map)
	{
		m_quality = (int)QUIPMENT_QUALITY.GOLD;
		refresh_equipment_win();
		yield break;
	}

	private IEnumerator action_yellow_tab_btn(Hashtable map)
	{
		m_quality = (int)QUIPMENT_QUALITY.ORANGE;
		refresh_equipment_win();
		yield break;
	}

	private void refresh_equipment_win()
	{
		Hashtable param = new Hashtable();
		// Same lookup as action_open but with the tab's quality, always routed to the equipment
		// page whatever the display type.
		LevelHelpInfo help_info = HelpModel.GetHelpInfo(m_src_type, m_id, m_lv, m_quality);
		param.Add("help_info", help_info);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open_equipment_info_page"), param);
	}
}
