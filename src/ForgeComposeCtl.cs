/*
 * Drives a compose screen for owned materials. It keeps the chosen category, a sub-filter for
 * categories 1 and 2, the list of owned items on show, and a selected item with the item it
 * upgrades into, and writes all of these into the hash passed to RenderView after each action. Tab
 * handlers change the category or filter and reload the list from MatterModel, while item handlers
 * parse a type and id out of the clicked button's name and set the selection. Composing runs as a
 * chain of broadcasts: a button checks stock, a second action opens a two-button dialog through
 * the "Error" window, and that dialog's right button calls action_ok_compose, which sends the
 * request and then broadcasts action_refresh. An m_id of -1 marks "nothing selected" throughout,
 * and m_is_compose_all carries the one-or-all choice along that chain.
 */
using UnityEngine ;
using System.Collections ;
using System.Collections.Generic;

public class ForgeComposeCtl : WindowBaseCtl{
	/// <summary>
	/// Current category: 0, 3 and 4 load a plain GetMatterList, while 1 and 2 also apply the
	/// matching sub-filter below. Tab handlers set it, and action_refresh reads it to pick which
	/// MatterModel query to run.
	/// </summary>
	private int m_cur_matter_type = 0;
	/// <summary>
	/// Sub-filter used while category 1 is active. At 0 the list is unfiltered (GetMatterList); 1
	/// to 5 go to GetSoulMatterListByPos. It is not reset on tab switches, so returning to category
	/// 1 reapplies the last filter chosen.
	/// </summary>
	private int m_soul_pos_type = 0;
	/// <summary>
	/// Same role as m_soul_pos_type for category 2, holding 0 to 7 as set by the part tab handlers,
	/// with 0 meaning unfiltered.
	/// </summary>
	private int m_parts_buff_type = 0;
	
	/// <summary>
	/// Selection state, where an m_id of -1 means none. This initializer does not set that sentinel
	/// itself; action_forge_compose_page and action_ok_compose do, and every compose and item
	/// handler tests for it.
	/// </summary>
	private Matter m_cur_selected_matter = new Matter ();
	/// <summary>
	/// Item the selection composes into, looked up with the selection's type and its m_upgrade_id.
	/// It is always replaced together with the selection.
	/// </summary>
	private Matter m_cur_target_matter   = new Matter ();
	private List<Matter> m_own_mat_list  = new List<Matter>();
	
	/// <summary>
	/// Written by both compose buttons and both confirmation actions, and read only by
	/// action_ok_compose when it builds the request.
	/// </summary>
	private bool m_is_compose_all = false;
	
	private IEnumerator action_init( Hashtable hash_param )
	{
		yield return StartCoroutine( base.action_init( hash_param ) ) ;
	}

	public override IEnumerator action_open( Hashtable hash_param ) 
	{
		yield return StartCoroutine( base.action_open( hash_param ) ) ;
		// Renders only after the base open has finished, so the view is drawn on an opened window.
		RenderView( hash_param ) ;
	}
	
	public override IEnumerator action_close( Hashtable hash_param )
	{
		yield return StartCoroutine( base.action_close( hash_param ) ) ;
		
		// After the base close, an active "Forge" window is told to show its main page, so leaving
		// this screen returns there.
		if( WindowManager.GetAtive( "Forge" ) )
			MsgManager.Broadcast( MsgHelper.Action( "Forge", "action_forge_main_page" ), new Hashtable() ) ;
		RenderView( hash_param ) ;
	}
	
	private IEnumerator action_forge_compose_page( Hashtable hash_param ){
		
		// Entry point for the page: resets the selection and target to the -1 sentinel and every
		// filter to 0 before loading the list.
		m_cur_selected_matter = new Matter();
		m_cur_selected_matter.m_id = -1;
		
		m_cur_target_matter = new Matter();
		m_cur_target_matter.m_id = -1;
		
		m_cur_matter_type = 0;
		m_soul_pos_type = 0;
		m_parts_buff_type = 0;
		
        // Because m_cur_matter_type was just set to 0, the final else branch runs here and the
        // list comes from GetMatterList(0).
        if (m_cur_matter_type == 1)
        {
            m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
        }
        else if (m_cur_matter_type == 2)
        {
            m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
        }
        else
        {
            m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
        }
		
		// Writes the same set of keys that action_refresh writes, so the view receives the full
		// state on entry.
		AddParam( hash_param, "cur_selected_matter", m_cur_selected_matter );
		AddParam( hash_param, "cur_target_matter", m_cur_target_matter );
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
        AddParam(hash_param, "parts_buff_type", m_parts_buff_type);
        
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_back_btn( Hashtable hash_param )
	{
		// Routes through this plugin's own action_close, so the return-to-Forge step there also
		// runs.
		MsgManager.Broadcast( MsgHelper.Action( m_cur_plugin, "action_close" ), new Hashtable() ) ;
		yield break;
	}
	
	public IEnumerator action_refresh( Hashtable hash_param ){
		
		// Reloads with the same category and filter rule as the page action, so counts reflect
		// current stock after a compose or after the Get window calls back.
		if (m_cur_matter_type == 1) {
			m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		} else if (m_cur_matter_type == 2) {
			m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		} else {
			m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		}
		
		
		// Re-reads the selection by its stored type and id to get a current m_num, then derives
		// the target from the freshly read m_upgrade_id.
		if (m_cur_selected_matter.m_id != -1) {
			m_cur_selected_matter = MatterModel.GetMatterById(m_cur_selected_matter.m_matter_type, m_cur_selected_matter.m_id);
			m_cur_target_matter = MatterModel.GetMatterById(m_cur_selected_matter.m_matter_type, m_cur_selected_matter.m_upgrade_id);
		} 
		
		// Drops the selection when there is none or its stock is zero or below. For example, a
		// re-read returning m_num 0 resets both selection and target to -1, while m_num 3 keeps
		// the selection even though the compose buttons need at least 4.
		if (m_cur_selected_matter.m_id == -1 || (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_num <= 0)) {
			m_cur_selected_matter = new Matter();
			m_cur_selected_matter.m_id = -1;
			m_cur_target_matter = new Matter();
			m_cur_target_matter.m_id = -1;
		} 
		
        // re_pos defaults to true when the caller did not supply it; the item handlers and
        // action_ok_compose pass false. This class only forwards the value to the view.
        bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;

        AddParam(hash_param, "re_pos", re_pos);
		AddParam( hash_param, "cur_selected_matter", m_cur_selected_matter );
		AddParam( hash_param, "cur_target_matter", m_cur_target_matter );
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
        AddParam(hash_param, "parts_buff_type", m_parts_buff_type);

		RenderView( hash_param );
		yield break;
	}
	
	
	
	public IEnumerator action_help_info_btn( Hashtable hash_param )
	{
        Hashtable param = new Hashtable();
		// Opens the HelpInfo window with src_type 15, then renders this window again with the
		// incoming hash.
		param.Add("src_type", 15);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
		RenderView( hash_param );
		yield break;
		
	}
	
	
	public IEnumerator action_soul_mat_tab_btn( Hashtable hash_param )
	{
		// Switches to category 1. With position filter 0 it shows the whole category, otherwise
		// the last chosen position. The current selection is left unchanged.
		m_cur_matter_type = 1;
		if(m_soul_pos_type == 0)
			m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		else
            m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_parts_mat_tab_btn( Hashtable hash_param )
	{
        m_cur_matter_type = 2;
        // Switches to category 2 with the same rule as the soul tab, using m_parts_buff_type as
        // the filter.
        if (m_parts_buff_type == 0)
            m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
        else
            m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
        AddParam(hash_param, "parts_buff_type", m_parts_buff_type);
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_crystal_mat_tab_btn( Hashtable hash_param )
	{
		// Categories 3 and 4 have no sub-filter, so both of these tabs only set the type and
		// reload the plain list.
		m_cur_matter_type = 3;
		m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_special_crystal_mat_tab_btn( Hashtable hash_param )
	{
		m_cur_matter_type = 4;
		m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_material_mat_tab_btn( Hashtable hash_param )
	{
		// Category 0 tab. Its list query matches the one used when the page opens.
		m_cur_matter_type = 0;
		m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		AddParam( hash_param, "cur_matter_type", m_cur_matter_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_all_soul_tab_btn( Hashtable hash_param )
	{
		m_soul_pos_type = 0;
		// Queries with m_cur_matter_type, which the category 1 tab sets, so the unfiltered list
		// matches the category on show.
		m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_head_soul_tab_btn( Hashtable hash_param )
	{
		// Positions 1 to 5 each fetch the list filtered by position. Only the stored number
		// differs across these five handlers.
		m_soul_pos_type = 1;
		m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_chest_soul_tab_btn( Hashtable hash_param )
	{
		m_soul_pos_type = 2;
		m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_leg_soul_tab_btn( Hashtable hash_param )
	{
		m_soul_pos_type = 3;
		m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_weapon_soul_tab_btn( Hashtable hash_param )
	{
		m_soul_pos_type = 4;
		m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}

	public IEnumerator action_widget_soul_tab_btn( Hashtable hash_param )
	{
		m_soul_pos_type = 5;
		m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "soul_pos_type", m_soul_pos_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action__d__d_soul_mat_item( Hashtable hash_param ){
		// The button's name is the data source: Util.GetParamList splits it, entry 0 is the matter
		// type and entry 1 the id. A non-numeric entry logs an error and stops without rendering.
		Transform tran = (Transform) hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		
		int mat_type = 0;
		if (!int.TryParse(param_list[0], out mat_type)) {
			Debug.LogError("param error");
			yield break;
		}
		
		int mat_id = 0;
		if (!int.TryParse(param_list[1], out mat_id)) {
			Debug.LogError("param error");
			yield break;
		}
		
		// Clicking the item that is already selected returns early and leaves the view as it is.
		if (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_matter_type == mat_type && m_cur_selected_matter.m_id == mat_id) {
			Debug.Log("selected same matter");
			yield break;
		}
		
		Matter matter = MatterModel.GetMatterById(mat_type, mat_id);
		// If the item is not found (m_id -1) or has no stock, it is not selected. Instead,
		// action_refresh is broadcast with re_pos false, which reloads the list and clears any
		// stale selection.
		if (matter.m_id == -1 || (matter.m_id != -1 && matter.m_num <= 0)) {
            Hashtable param = new Hashtable();
            param.Add("re_pos", false);

			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh"), param);
			yield break;
		}
		
		m_cur_selected_matter = matter;
		m_cur_target_matter = MatterModel.GetMatterById(mat_type, matter.m_upgrade_id);
		
		AddParam( hash_param, "cur_selected_matter", m_cur_selected_matter );
		AddParam( hash_param, "cur_target_matter", m_cur_target_matter );
		
		
		// The list is reloaded so the counts shown agree with the newly read selection.
		m_own_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		

        // re_pos is forced to false for item clicks and passed to the view.
        bool re_pos = false;
        AddParam(hash_param, "re_pos", re_pos);
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_all_part_tab_btn( Hashtable hash_param )
	{
		// Clears the part filter and shows the whole category held in m_cur_matter_type.
		m_parts_buff_type = 0;
		m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_attack_part_tab_btn( Hashtable hash_param )
	{
        // Part filters 1 to 7 each fetch the list through GetPartsMatterListByBuff. Only the
        // stored number differs across these handlers.
        m_parts_buff_type = 1;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_life_part_tab_btn( Hashtable hash_param )
	{
		m_parts_buff_type = 2;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_defend_part_tab_btn( Hashtable hash_param )
	{
		m_parts_buff_type = 3;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_strategy_troop_part_tab_btn( Hashtable hash_param )
	{
		m_parts_buff_type = 4;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_hero_part_tab_btn( Hashtable hash_param )
	{
		m_parts_buff_type = 5;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action_economy_part_tab_btn( Hashtable hash_param )
	{
		m_parts_buff_type = 6;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}

	public IEnumerator action_other_part_tab_btn( Hashtable hash_param )
	{
		m_parts_buff_type = 7;
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
		AddParam( hash_param, "parts_buff_type", m_parts_buff_type );
		AddParam( hash_param, "own_mat_list", m_own_mat_list );
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action__d__d_parts_mat_item( Hashtable hash_param ){
		
		// Same parsing, same-item check and stock check as the soul item handler.
		Transform tran = (Transform) hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		
		int mat_type = 0;
		if (!int.TryParse(param_list[0], out mat_type)) {
			Debug.LogError("param error");
			yield break;
		}
		
		int mat_id = 0;
		if (!int.TryParse(param_list[1], out mat_id)) {
			Debug.LogError("param error");
			yield break;
		}
		
        if (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_matter_type == mat_type && m_cur_selected_matter.m_id == mat_id) {
            Debug.Log("selected same matter");
            yield break;
        }

        Matter matter = MatterModel.GetMatterById(mat_type, mat_id);
        if (matter.m_id == -1 || (matter.m_id != -1 && matter.m_num <= 0))
        {
            Hashtable param = new Hashtable();
            param.Add("re_pos", false);

            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh"), param);
            yield break;
        }

        m_cur_selected_matter = matter;
        m_cur_target_matter = MatterModel.GetMatterById(mat_type, matter.m_upgrade_id);

        AddParam(hash_param, "cur_selected_matter", m_cur_selected_matter);
        AddParam(hash_param, "cur_target_matter", m_cur_target_matter);


        // Only this reload differs from the soul item handler: it keeps the current part filter
        // applied.
        m_own_mat_list = MatterModel.GetPartsMatterListByBuff(m_parts_buff_type);
        AddParam(hash_param, "own_mat_list", m_own_mat_list);


        bool re_pos = false;
        AddParam(hash_param, "re_pos", re_pos);
		RenderView( hash_param );
		yield break;
	}
	
	public IEnumerator action__d__d_crystal_mat_item( Hashtable hash_param ){
		
		// Same selection flow again, but the reload below uses the plain list for the current
		// category, so it serves both crystal tabs.
		Transform tran = (Transform) hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		
		int mat_type = 0;
		if (!int.TryParse(param_list[0], out mat_type)) {
			Debug.LogError("param error");
			yield break;
		}
		
		int mat_id = 0;
		if (!int.TryParse(param_list[1], out mat_id)) {
			Debug.LogError("param error");
			yield break;
		}
		
        if (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_matter_type == mat_type && m_cur_selected_matter.m_id == mat_id) {
            Debug.Log("selected same matter");
            yield break;
        }

        Matter matter = MatterModel.GetMatterById(mat_type, mat_id);
        if (matter.m_id == -1 || (matter.m_id != -1 && matter.m_num <= 0))
        {
            Hashtable param = new Hashtable();
            param.Add("re_pos", false);

            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh"), param);
            yield break;
        }

        m_cur_selected_matter = matter;
        m_cur_target_matter = MatterModel.GetMatterById(mat_type, matter.m_upgrade_id);

        AddParam(hash_param, "cur_selected_matter", m_cur_selected_matter);
        AddParam(hash_param, "cur_target_matter", m_cur_target_matter);


        m_own_mat_list = MatterModel.GetMatterList(m_cur_matter_type);
        AddParam(hash_param, "own_mat_list", m_own_mat_list);

        bool re_pos = false;
        AddParam(hash_param, "re_pos", re_pos);

		RenderView( hash_param );
		yield break;
	}

	
	/// <summary>
	/// Asks for confirmation by broadcasting to action_compose_one, after checking for a
	/// selection and enough stock.
	/// </summary>
	public IEnumerator action_compose_btn( Hashtable hash_param )
	{
		if (m_cur_selected_matter.m_id == -1) {
			Debug.LogError("must select compose matter");
			yield break;
		}
		
		// A single compose needs at least 4 of the selected item. For example, m_num 5 passes here
		// but fails the compose-all check, which needs 8.
		if (m_cur_selected_matter.m_num < 4) {
			Debug.LogError("not enough compose");
			yield break;
		}
		
		// The flag is set before broadcasting so it already holds the choice when the confirmation
		// action runs.
		m_is_compose_all = false;
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_compose_one"), new Hashtable());
		yield break;
	}
	
	public IEnumerator action_compose_all_btn( Hashtable hash_param )
	{
		if (m_cur_selected_matter.m_id == -1) {
			Debug.LogError("must select compose matter");
			yield break;
		}
		
		// Compose-all needs at least 8 in stock. m_num 7 logs and stops.
		if (m_cur_selected_matter.m_num < 8) {
			Debug.LogError("not enough compose");
			yield break;
		}
		
		m_is_compose_all = true;
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_compose_all"), new Hashtable());
		yield break;
	}
	
	public IEnumerator action_compose_one( Hashtable hash_param ) {

        // Sets the flag again so the confirmation path carries the right choice even when this
        // action is broadcast directly.
        m_is_compose_all = false;

        Hashtable err_param = new Hashtable();
        err_param.Add("status", 0);
        err_param.Add("title", DocmData.GetLabel(49192));
        err_param.Add("content", DocmData.GetLabel(49244));
        err_param.Add("button_num", 2);
        err_param.Add("left_btn_lb", DocmData.GetLabel(17));
        err_param.Add("right_btn_lb",DocmData.GetLabel(49192));
 
 		// Only the right button gets a callback here, and it points at action_ok_compose, so the
 		// request is sent only from that button.
 		err_param.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_ok_compose"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		yield break;
	}
	public IEnumerator action_compose_all( Hashtable hash_param ){

        // Builds the same dialog as action_compose_one. The flag value is the only difference.
        m_is_compose_all = true;

        Hashtable err_param = new Hashtable();
        err_param.Add("status", 0);
        err_param.Add("title", DocmData.GetLabel(49192));
        err_param.Add("content", DocmData.GetLabel(49244));
        err_param.Add("button_num", 2);
        err_param.Add("left_btn_lb", DocmData.GetLabel(17));
        err_param.Add("right_btn_lb",DocmData.GetLabel(49192));
 
 		err_param.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_ok_compose"));
        MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		yield break;
	}
	
	public IEnumerator action_ok_compose( Hashtable hash_param ){
		
		// Sends the selected type, id and the one-or-all flag, then waits for the SyncRequest
		// coroutine to finish before reading the error code.
		MdNetParam mdnp = EquipmentModel.RequestComposeMatter(m_cur_selected_matter.m_matter_type, m_cur_selected_matter.m_id, m_is_compose_all);
		yield return StartCoroutine( NetProtocol.SyncRequest( mdnp ) );
		
		int err_code = NetProtocol.GetErrCode( mdnp, true );
		// A non-zero error closes this window through its own action_close instead of refreshing.
		if( err_code != 0 ){
			MsgManager.Broadcast( MsgHelper.Action( m_cur_plugin, "action_close" ), new Hashtable() ) ;
			yield break;
		}
		
			// Clears the selection before refreshing so the view starts with nothing selected
			// after a compose.
			m_cur_selected_matter = new Matter();
			m_cur_selected_matter.m_id = -1;
			m_cur_target_matter = new Matter();
			m_cur_target_matter.m_id = -1;

            Hashtable param = new Hashtable();
            // re_pos false is passed so action_refresh does not fall back to its default of true.
            param.Add("re_pos", false);

			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh"), param);
		yield break;
	}
	
	public IEnumerator action_get_soul_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable();
		// Opens the Get window with a chest list of 7 and 5 and a title label. Its callback names
		// action_refresh, so the list and selection can be re-read when Get calls back.
		param.Add("chest_type_status", 1);
		
		List<int> chest_type_list = new List<int>();
		chest_type_list.Add(7);
		chest_type_list.Add(5);
		
		param.Add("chest_type_list", chest_type_list);
    	param.Add("window_title", DocmData.GetLabel(61003));
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		yield break;
	}
	
	public IEnumerator action_get_parts_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable();
		// Same as action_get_soul_btn, except the chest list is 7 and 6.
		param.Add("chest_type_status", 1);
		
		List<int> chest_type_list = new List<int>();
		chest_type_list.Add(7);
		chest_type_list.Add(6);
		
		param.Add("chest_type_list", chest_type_list);
    	param.Add("window_title", DocmData.GetLabel(61003));
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		yield break;
	}
	
	public IEnumerator action_get_crystal_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable();
		// Uses the single "chest_type" key instead of a list and title. The same value, 3, is sent
		// from both crystal buttons.
		param.Add("chest_type", 3);
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		yield break;
	}
	
	public IEnumerator action_get_material_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable();
		// Same as action_get_soul_btn, except the chest list is 7 and 2.
		param.Add("chest_type_status", 1);
		
		List<int> chest_type_list = new List<int>();
		chest_type_list.Add(7);
		chest_type_list.Add(2);
		
		param.Add("chest_type_list", chest_type_list);
    	param.Add("window_title", DocmData.GetLabel(61003));
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		yield break;
	}
	
	public IEnumerator action_get_special_crystal_btn( Hashtable hash_param )
	{
		Hashtable param = new Hashtable();
		// Identical to action_get_crystal_btn, so both crystal categories open the same Get view
		// with the refresh callback.
		param.Add("chest_type", 3);
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		yield break;
	}
}
