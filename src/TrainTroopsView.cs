/*
 * Drives the troop training and mercenary purchase window. view_init registers widget paths,
 * builds a three-node requirement tab group and loads item templates. view_open takes brief and
 * detail from its parameters, plays the open tween, fills the troop info, then branches on the
 * status parameter. Status 0 shows normal training requirements (a rely list, or an item list with
 * a count slider); any other status shows mercenary buy buttons priced in purple coins. The item
 * slider and its input box update each other and the train time, and the slider also refreshes
 * per-requirement needs, the gem cost and the shared static s_need_resource.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainTroopsView : WindowBaseView
{
	/// <summary>
	/// TabGroup - 需求界面状态切换(可以训练，不可以训练)
	/// </summary>
	private TabGroup tab_requirements_status_group = new TabGroup();
	/// <summary>
	/// TabGroup - 训练按钮状态切换(正常:spawn,研究所未建造:lock,正在训练:training_status)
	/// </summary>
	private TabGroup tab_train_btn_status_group = new TabGroup();

	/// <summary>
	/// Taken from the window root in view_init; both close paths fall back to hiding the root
	/// directly when it is null.
	/// </summary>
	UIPlayTween play_tween;

	/// <summary>
	/// Public and static, so any code can read it; UpdateGemLabel overwrites it with TrainModel's
	/// answer each time the item slider moves, and the last value stays after the window closes.
	/// </summary>
	public static bool s_need_resource = true;

	/// <summary>
	/// 添加动态计算位置的物件
	/// </summary>
	private string[] needAddWidgetObj = new string[]
	{
		"train_troops_lack_resources_status",	//不可以训练，缺乏资源状态节点
		"train_troops_lack_rely_status",		//不可以训练，缺乏依赖状态节点
		"train_troops_lack_item_status",		//不可以训练，缺乏道具状态节点
		"train_mercenary_item_root",			//佣兵界面，缺点
		"train_item_requirements_root",			//正常界面，缺点
		"items_can_train_status",				//不可以训练，可以训练道具状态节点
		"lack_items_status",					//可以训练，不可以训练道具状态节点
		"can_train_status",						//可以训练，可以训练状态节点
		"lack_resources_status",				//可以训练，不可以训练资源状态节点
		"resource_req_panel",					//正常界面，需求列表
		"resource_req_list",					//需求列表
		"item_icon_root",						//正常界面，icon root
		"info_root",							//正常界面, 信息
		"train_slider_input",					//正常界面(训练和事件按钮)，可以输入的训练数量
		"train_slider",							//正常界面(训练和事件按钮)，训练数量选择滑块
		"train_time",							//正常界面(训练按钮)，训练时间
		"item_train_slider_input",				//不可以训练部队道具界面，可以输入的训练数量
		"item_train_slider",					//不可以训练部队道具界面，训练数量选择滑块
		"meet_status_root",						//满足状态按钮
		"guide_status_root",					//需引导状态按钮
		"rely_info_root",						//依赖信息
		"item_list_bg_sp",						//正常界面，道具列表背景
		"item_req_list",						//正常界面，道具需求资源列表
		"item_req_panel"						//正常界面，道具需求资源窗口(用于拖动)
	};

	/// <summary>
	/// 需要用到的资源列表
	/// </summary>
	private string resource_item_name = "requirement_item";
	/// <summary>
	/// Resource item template, loaded from m_item_path in view_init.
	/// </summary>
	private GameObject resource_list_obj;
	private InstantianObjList m_resource_list_inst = new InstantianObjList();

	/// <summary>
	/// 依赖列表
	/// </summary>
	private string rely_item_name = "rely_requirement_item";
	/// <summary>
	/// Rely item template plus its instantiator, which view_init binds to the rely panel and list;
	/// SetRelyRequirementList asks it for one item per requirement.
	/// </summary>
	private GameObject rely_list_obj;
	private InstantianObjList m_rely_list_inst = new InstantianObjList();

	/// <summary>
	/// Both are set in view_open; UpdateItemValue replaces m_troop_detail with a fresh copy from
	/// TrainModel, so every later reader sees that refreshed data.
	/// </summary>
	private TroopDetail m_troop_detail;
	private TroopBrief m_troop_brief;

	/// <summary>
	/// 状态-0:正常训练界面，其他:佣兵界面
	/// </summary>
	private int status;

	/// <summary>
	/// 构造函数
	/// </summary>
	public TrainTroopsView () {}

	/// <summary>
	/// 初始化窗口视图，参数包括 module
	/// </summary>
	/// <param name="map">窗口初始化参数</param>
	/// <returns>（无）</returns>
	public override void view_init (Hashtable map)
	{
		// Fetched first because view_close and view_close_btn both test it for null.
		play_tween = m_trans.GetComponent<UIPlayTween>();

		// Registers the listed paths with the container before any of them is looked up by name
		// below.
		m_ui_container.Prepare(needAddWidgetObj);

		// SetRequirementsStatus later picks one of these three status nodes through this group.
		tab_requirements_status_group.AddTab(m_ui_container["train_troops_lack_resources_status"].transform);
		tab_requirements_status_group.AddTab(m_ui_container["train_troops_lack_rely_status"].transform);
		tab_requirements_status_group.AddTab(m_ui_container["train_troops_lack_item_status"].transform);

		//获得item初始模板
		resource_list_obj = (GameObject)ResourceManager.Load(m_item_path + resource_item_name, string.Empty);
		rely_list_obj = (GameObject)ResourceManager.Load(m_item_path + rely_item_name, string.Empty);

		// Vertical, one-per-line list driven by the rely template; it is filled only when
		// SetRelyRequirementList runs.
		m_rely_list_inst.Init(m_ui_container["rely_req_panel"].transform,
							  m_ui_container["rely_req_list"].transform,
							  rely_list_obj, 
							  60f, 
							  180f, 
							  1, 
							  InstantianObjList.ScrollDirection.Vertical, 
							  false);
	}

	/// <summary>
	/// action-打开界面
	/// </summary>
	/// <param name="hash_param">窗口参数</param>
	/// <returns>（无）</returns>
	public override IEnumerator view_open (Hashtable hash_param)
	{
		// Brief and detail must both be present, or nothing is shown or rendered; brief is read
		// first, so a call with brief but no detail still replaces m_troop_brief.
		if(!hash_param.ContainsKey("brief")) yield break;
		m_troop_brief = (TroopBrief)hash_param["brief"];

		if(!hash_param.ContainsKey("detail")) yield break;
		m_troop_detail = (TroopDetail)hash_param["detail"];

		// The root is made visible and the open tween started, then the content is filled in
		// during the same call.
		Util.SetActive(m_trans,true);
		play_tween.Play(true);

		// SetTroopBasicInfo reads m_troop_detail as well as the brief, so detail must already be
		// assigned above.
		SetTroopBasicInfo(m_troop_brief);
		// Also stores status, which view_close_btn later uses to choose which window to notify.
		SelectNormalOrMercenary(hash_param);

		yield break;
	}
	
	/// <summary>
	/// 关闭窗口
	/// </summary>
	/// <param name="hash_param">窗口控制位</param>
	/// <returns>（无）</returns>
	public override IEnumerator view_close(Hashtable hash_param) {
		// Without a tween the root is hidden at once.
		if (play_tween != null) {
			play_tween.Play (false);
		} else {
			m_ui_container [m_trans].active = false;
		}
		yield break;
	}

	private IEnumerator view_close_btn(Hashtable map){

		if (play_tween != null) {
			play_tween.Play (false);
		} else {
			m_ui_container [m_trans].active = false;
		}

		//此方法状态为1时，标示打开完MysteryShop
		//但并没有打开TrainTroop界面
		//所以 应该在内部进行自己的逻辑判断做出关闭TrainTroop界面的数据处理
		if(status == 0) {
			// Status 0 reopens the Train window with re_position set to false.
			Hashtable hash_table = new Hashtable ();
			hash_table.Add ("re_position", false);

			MsgManager.Broadcast(MsgHelper.Action("Train", "action_open"),hash_table);
		} else {
			MsgManager.Broadcast(MsgHelper.Action("MysteryShop", "action_refresh_mercenary"),new Hashtable());
		}

		yield break;
	}
	
	/// <summary>
	/// 武将属性按钮
	/// </summary>
	private IEnumerator view_item_stats_btn(Hashtable map){

		// troop_id must be present as an int, or the unboxing cast throws; dismiss_callback is
		// forwarded as is, null when absent, and TroopDetailCtl keeps it for after a dismissal.
		int troop_id = (int)map ["troop_id"];

		Hashtable hash_table = new Hashtable ();
		hash_table.Add ("troop_id", troop_id);
		hash_table.Add ("dismiss_callback", map["dismiss_callback"]);

		MsgManager.Broadcast (MsgHelper.Action("TroopDetail","action_open"), hash_table);

		yield break;
	}

	/// <summary>
	/// 训练按钮
	/// </summary>
	/// <returns>The train btn.</returns>
	/// <param name="map">Map.</param>
	private IEnumerator view_train_btn(Hashtable map){
		yield break;
	}

	/// <summary>
	/// 作用：初期化部队基本信息
	/// </summary>
	/// <param name="brief">Brief.</param>
	void SetTroopBasicInfo(TroopBrief brief)
	{
		//设置图标显示
		m_ui_container ["item_icon_root"] ["item_icon_sp"].icon = brief.m_icon_name;
		
		//基本信息
		m_ui_container["info_root"]["item_name"].text = brief.m_name;
		m_ui_container["info_root"]["item_type"].text = DocmData.GetLabel(17001) + m_troop_detail.m_attribute.m_category_desc; //种族: 
		m_ui_container["info_root"]["item_force"].text = DocmData.GetLabel(17005) + m_troop_detail.m_attribute.m_force.ToString(); //成军速度:
		// Strategy troops use a different label pair and a different green for the strong text;
		// both branches fill the same two labels.
		if(m_troop_detail.m_attribute.m_is_strategy){
			m_ui_container["info_root"]["item_strong"].text = DocmData.GetLabel(17047) + m_troop_detail.m_attribute.m_strong_vs;//水陆克制:
			m_ui_container["info_root"]["item_strong"].color = UiUtil.StaticColor.Color_GT_Green3;
			m_ui_container["info_root"]["item_weak"].text = DocmData.GetLabel(17048) + m_troop_detail.m_attribute.m_weak_vs;//水陆克制:
		}else{
			m_ui_container["info_root"]["item_strong"].text = DocmData.GetLabel(17003) + m_troop_detail.m_attribute.m_strong_vs; //克制:
			m_ui_container["info_root"]["item_strong"].color = UiUtil.StaticColor.Color_GT_Green1;
			m_ui_container["info_root"]["item_weak"].text = DocmData.GetLabel(17004) + m_troop_detail.m_attribute.m_weak_vs; //被克制:
		}

	}

	/// <summary>
	/// 显示不同的界面
	/// 1.佣兵界面
	/// 2.正常部队训练界面
	/// </summary>
	void SelectNormalOrMercenary(Hashtable hash_param){

		// status must be in the parameters as an int, or the cast throws.
		status = (int)hash_param["status"];

		//正常
		if(status == 0){
			// Normal mode shows the requirements root, hides the mercenary root, and lets the tab
			// group choose the status node.
			m_ui_container["train_item_requirements_root"].active = true;
			m_ui_container["train_mercenary_item_root"].active = false;

			SetRequirementsStatus();
		//佣兵
		} else {
			// Mercenary mode hides two status nodes directly rather than through the tab group;
			// SetMercenaryStatus toggles the rely node.
			m_ui_container["train_troops_lack_resources_status"].active = false;
			m_ui_container["train_troops_lack_item_status"].active = false;
			m_ui_container["train_mercenary_item_root"].active = true;

			SetMercenaryStatus(hash_param);
		}
	}
	
	/// <summary>
	/// 目前整个界面中涉及到佣兵界面刷新的就只有部队购买界面了
	/// 所以这里只写到佣兵购买界面即可
	/// </summary>
	/// <param name="hash_param">Hash_param.</param>
	void SetMercenaryStatus(Hashtable hash_param){

		SelectedMercenaryNeedData need_data = (SelectedMercenaryNeedData)hash_param["mercenary_data"];

		int total_coin = need_data.m_own_purple_coin;
		List<int> num_list = need_data.m_train_num_list;

		if(m_troop_brief.m_can_train) {
			m_ui_container["train_btn_root"].active = true;
			m_ui_container["train_troops_lack_rely_status"].active = false;

			// Each child of train_btn_root is one buy button for one quantity, matched to num_list
			// by index, so num_list needs at least as many entries as there are children.
			for(int i=0,total=m_ui_container["train_btn_root"].transform.childCount;i<total;i++){
				Transform item_trans = m_ui_container["train_btn_root"].transform.GetChild(i);

				// Puts the quantity into the button's own name by prefixing Util.AddParam's
				// output.
				m_ui_container[item_trans].transform.name = Util.AddParam(num_list[i]) + m_ui_container[item_trans].transform.name;

				// Total price is unit purple price times quantity; a unit price of 50 with
				// quantity 10 shows 500, comma-grouped.
				m_ui_container[item_trans]["price_root"]["purple_price_desc"].text = Util.LongValueToCommaString(m_troop_detail.m_attribute.m_purple_price * num_list[i]);
				m_ui_container[item_trans]["price_root"]["num_desc"].text = "X " + num_list[i].ToString();

				// Affordable only when owned coins reach the total: with 499 coins and a 500 total
				// the cant_buy tab and a red price show, with 500 the buy tab and a purple price.
				if(total_coin < m_troop_detail.m_attribute.m_purple_price * num_list[i]){
					m_ui_container[item_trans]["cant_buy_btn"].SetTab();
					m_ui_container[item_trans]["price_root"]["purple_price_desc"].color = UiUtil.GetEnumColor(ColorType.Red1);
				} else {
					m_ui_container[item_trans]["buy_btn"].SetTab();
					m_ui_container[item_trans]["price_root"]["purple_price_desc"].color = UiUtil.GetEnumColor(ColorType.Purple1);
				}

			}
		} else {
			// Without can_train, the buy buttons are hidden and the rely requirement list is shown
			// instead.
			m_ui_container["train_btn_root"].active = false;
			m_ui_container["train_troops_lack_rely_status"].active = true;

			SetRelyRequirementList();
		}

	}

	/// <summary>
	/// 作用：根据不同的type，显示不同的页面
	/// </summary>
	void SetRequirementsStatus()
	{
		// Status 3 selects the rely list; 2 and every other value select the item list with the
		// slider.
		if(m_troop_detail.m_requirement_status == 3){
			tab_requirements_status_group.SetTab(m_ui_container["train_troops_lack_rely_status"].transform);
			SetRelyRequirementList();
		}else if(m_troop_detail.m_requirement_status == 2){
			tab_requirements_status_group.SetTab(m_ui_container["train_troops_lack_item_status"].transform);
			SetItemRequirementList();
		}else{
			tab_requirements_status_group.SetTab(m_ui_container["train_troops_lack_item_status"].transform);
			SetItemRequirementList();
		}

	}
	
	/// <summary>
	/// 刷新需求列表
	/// </summary>
	void UpdateResourceRequirementList(int num){

		// child_num counts only kept requirements, so resource items fill slots 0, 1, 2 without
		// gaps; types [3,5,0] fill slots 0 and 1.
		int child_num = 0;
		for(int i=0,total =m_troop_detail.m_requirement.Count;i<total;i++){
			Requirement requirement = m_troop_detail.m_requirement[i];

			// Slot name comes from child_num, not from i.
			string requirement_item_name = Util.AddParam(child_num)+resource_item_name;

			//黄金 粮食 铁矿
			if(requirement.m_type == 3 || requirement.m_type == 6 || requirement.m_type == 0) {

				UITransform requirement_item_trans = m_ui_container["train_troops_lack_resources_status"]["resource_req_panel"]["resource_req_list"][requirement_item_name];
				requirement_item_trans.active = true;

				//是否为上限显示
				if(requirement.m_is_the_limit) {
					// One of the three status nodes gets the text and the other two are hidden;
					// the shown required amount scales with num, the owned amount does not.
					requirement_item_trans["requirement_item_status"]["no_meet_status"].active = false;
					requirement_item_trans["requirement_item_status"]["meet_status"].active = false;
					requirement_item_trans["requirement_item_status"]["limit_status"]["item_resource_lb"].text = DocmData.GetEscLabel(8,Util.LongValueToString(requirement.m_require * num,1) + "&"
					                                                                                   + Util.LongValueToString(requirement.m_own,1));
				//是否满足
				} else if(requirement.m_meeted){
					
					requirement_item_trans["requirement_item_status"]["no_meet_status"].active = false;
					requirement_item_trans["requirement_item_status"]["limit_status"].active = false;
					requirement_item_trans["requirement_item_status"]["meet_status"]["item_resource_lb"].text = DocmData.GetEscLabel(8,Util.LongValueToString(requirement.m_require * num,1) + "&"
																																				   + Util.LongValueToString(requirement.m_own,1));
				} else {
					
					requirement_item_trans["requirement_item_status"]["meet_status"].active = false;
					requirement_item_trans["requirement_item_status"]["limit_status"].active = false;
					requirement_item_trans["requirement_item_status"]["no_meet_status"]["item_resource_lb"].text = DocmData.GetEscLabel(8,Util.LongValueToString(requirement.m_require * num,1) + "&"
																																				  + Util.LongValueToString(requirement.m_own,1));
				}

				//道具图标
				requirement_item_trans["item_icon_sp"].icon = requirement.m_icon_name;

				child_num++;
			}

		}
		
		//剩下的不需要的进行隐藏
		for(int i = child_num;i < 6;i++){
			
			// Slots from child_num up to 5 are hidden, so this list holds six slots.
			string requirement_item_name = Util.AddParam(i)+resource_item_name;
			
			m_ui_container["train_troops_lack_resources_status"]["resource_req_panel"]["resource_req_list"][requirement_item_name].active = false;
		}

		// The choice between can_train and lack_resources depends only on m_max_train_num, not on
		// num.
		if(m_troop_detail.m_max_train_num > 0) {
			m_ui_container["can_train_status"].active = true;
			m_ui_container["lack_resources_status"].active = false;
		} else {
			m_ui_container["can_train_status"].active = false;
			m_ui_container["lack_resources_status"].active = true;
		}
	}
	
	/// <summary>
	/// 更新缺乏道具状态
	/// </summary>
	void SetItemRequirementList()
	{
		//滑动栏的最高值参考值
		float default_reference_slider_value = 1f;

		//只要资源是预算不足状态
		for(int i=0,total=m_troop_detail.m_requirement.Count;i<total;i++)
		{
			// Only the first requirement that is both a limit and type 3 is checked, and the loop
			// stops there.
			Requirement requirement = m_troop_detail.m_requirement[i];

			// When that requirement's id is 0 or 1 and total upkeep exceeds total production, the
			// starting slider target drops to 95% of the maximum.
			if(requirement.m_is_the_limit && requirement.m_type == 3) {
				if(requirement.m_id == 1 || requirement.m_id == 0) {
					if(ResourceModel.GetTotalUpkeep(requirement.m_id) > ResourceModel.GetTotalProduction(requirement.m_id)){
						default_reference_slider_value = 0.95f;
					}
				}

				break;
			}
		}

		// Hooks the item slider and input box to the "2" handlers and makes both interactive.
		m_ui_container["item_train_slider_input"].inputCallBack = TrainInputOverCallBack2;
		m_ui_container["item_train_slider"].sliderCallBack = OnTrainSliderChange2;
		m_ui_container["item_train_slider_input"].clickable = true;
		UiUtil.SetSelfClickable(m_ui_container["item_train_slider"]["slider_thumb"].transform,true);

		// Truncated product: max 200 at 0.95 gives 190; a max of 0 gives 0, raised to 1 below so
		// the count never starts at zero.
		int hope_slide_value = (int)(m_troop_detail.m_max_train_num * default_reference_slider_value);

		if(hope_slide_value <= 0)
			hope_slide_value = 1;

		m_ui_container["item_train_slider_input"]["num_lb"].text = Util.LongValueToCommaString(hope_slide_value);
		// The slider's scale is m_max_population_num, not m_max_train_num: a count of 190 with
		// population 400 puts it at 0.475.
		m_ui_container["item_train_slider"].sliderValue =  (1.0f * hope_slide_value) / m_troop_detail.m_max_population_num;
		
		m_ui_container["items_can_train_status"].active = true;
		m_ui_container["lack_items_status"].active = false;

		// Called directly so input, time, item rows and gem cost match the slider; it recomputes
		// the count from the slider and overwrites num_lb.
		OnTrainSliderChange2();

		int cur_train_num = 1;
		// Reads back the count OnTrainSliderChange2 wrote, which after rounding can differ from
		// hope_slide_value; the initial 1 is always overwritten.
		cur_train_num = (int)Util.CommaStringToLongValue(m_ui_container["item_train_slider_input"]["num_lb"].text);

		bool is_can_not_instant_train = false;
		for(int i=0,total=m_troop_detail.m_requirement.Count;i<total;i++){
			Requirement requirement = m_troop_detail.m_requirement[i];
			
			// Slots here are indexed by i, one per requirement, unlike the resource list.
			string requirement_item_name = Util.AddParam(i)+resource_item_name;
			
			UITransform requirement_item_trans = m_ui_container["train_troops_lack_item_status"]["item_req_panel"]["item_req_list"][requirement_item_name];
			
			requirement_item_trans.active = true;
			
			//是否为上限显示
			if(requirement.m_is_the_limit) {
				requirement_item_trans["requirement_item_status"]["no_meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["limit_status"].active = true;
				requirement_item_trans["requirement_item_status"]["limit_status"]["item_resource_lb"].text = Util.LongValueToString(requirement.m_own, 1);
				//是否满足
			} else if(requirement.m_meeted){
				
				requirement_item_trans["requirement_item_status"]["no_meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["limit_status"].active = false;
				requirement_item_trans["requirement_item_status"]["meet_status"].active = true;
				requirement_item_trans["requirement_item_status"]["meet_status"]["item_resource_lb"].text = Util.LongValueToString(requirement.m_own, 1);
			} else {

				// Any unmet requirement that is not a limit turns off instant training.
				is_can_not_instant_train = true;

				requirement_item_trans["requirement_item_status"]["meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["limit_status"].active = false;
				requirement_item_trans["requirement_item_status"]["no_meet_status"].active = true;
				requirement_item_trans["requirement_item_status"]["no_meet_status"]["item_resource_lb"].text = Util.LongValueToString(requirement.m_own, 1);
 			}
			
			//道具图标
			requirement_item_trans["item_icon_sp"].icon = requirement.m_icon_name;

			// Need text is the per-troop requirement times the count, rounded up with CeilToInt; 4
			// per troop with 25 troops shows 100.
			requirement_item_trans["need_desc"].text = DocmData.GetLabel(89) + Util.LongValueToString(Mathf.CeilToInt(requirement.m_require * cur_train_num),1);

			UiUtil.SetWidgetLeftRight(requirement_item_trans["requirement_item_status"].transform,requirement_item_trans["need_desc"].transform,0f,true);
		}

		// Only one of the two instant buttons is shown, depending on the flag above.
		if(is_can_not_instant_train){
			m_ui_container["instant_root"]["instant_train_btn"].active = false;
			m_ui_container["instant_root"]["can_not_instant_btn"].active = true;
		} else {
			m_ui_container["instant_root"]["instant_train_btn"].active = true;
			m_ui_container["instant_root"]["can_not_instant_btn"].active = false;
		}
		
		//剩下的不需要的进行隐藏
		for(int i = m_troop_detail.m_requirement.Count;i < 6;i++){
			
			string requirement_item_name = Util.AddParam(i)+resource_item_name;
			
			// Slots from the requirement count up to 5 are hidden.
			UITransform requirement_item_trans = m_ui_container["train_troops_lack_item_status"]["item_req_panel"]["item_req_list"][requirement_item_name];

			requirement_item_trans.active = false;
		}
	}
	
	/// <summary>
	/// 刷新需求列表
	/// </summary>
	void UpdateItemValue(int num){
		
 		bool is_can_not_instant_train = false;

		// Reloads detail on every call, replacing the shared field so the gem label and callbacks
		// read the fresh copy.
		m_troop_detail = TrainModel.GetTroopDetail(m_troop_detail.m_id);

		for(int i=0,total=m_troop_detail.m_requirement.Count;i<total;i++){
			// When num exceeds m_max_train_num, the requirement is replaced by
			// TrainModel.UpdateRequirementMeet's result for num, so the status nodes reflect the
			// larger count; otherwise the stored status is used.
			Requirement requirement = m_troop_detail.m_requirement[i];
			
			//如果超出可训练的最大数量则只对道具对应的need_desc进行改变
			if(num > m_troop_detail.m_max_train_num) requirement = TrainModel.UpdateRequirementMeet(requirement,num);

			string requirement_item_name = Util.AddParam(i)+resource_item_name;
			
			// Unlike SetItemRequirementList, this neither activates nor hides slots and leaves
			// icons as they were set there.
			UITransform requirement_item_trans = m_ui_container["train_troops_lack_item_status"]["item_req_panel"]["item_req_list"][requirement_item_name];

			//是否为上限显示
			if(requirement.m_is_the_limit) {
				requirement_item_trans["requirement_item_status"]["no_meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["limit_status"].active = true;
				requirement_item_trans["requirement_item_status"]["limit_status"]["item_resource_lb"].text = Util.LongValueToString(requirement.m_own, 1);
				//是否满足
			} else if(requirement.m_meeted){
				
				requirement_item_trans["requirement_item_status"]["no_meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["limit_status"].active = false;
				requirement_item_trans["requirement_item_status"]["meet_status"].active = true;
				requirement_item_trans["requirement_item_status"]["meet_status"]["item_resource_lb"].text = Util.LongValueToString(requirement.m_own, 1);
			} else {
				
				is_can_not_instant_train = true;

				requirement_item_trans["requirement_item_status"]["meet_status"].active = false;
				requirement_item_trans["requirement_item_status"]["limit_status"].active = false;
				requirement_item_trans["requirement_item_status"]["no_meet_status"].active = true;
				requirement_item_trans["requirement_item_status"]["no_meet_status"]["item_resource_lb"].text = Util.LongValueToString(requirement.m_own, 1);	
			}
			
			// Same rounded-up need text as the initial fill, now for the slider's count.
			requirement_item_trans["need_desc"].text = DocmData.GetLabel(89) + Util.LongValueToString(Mathf.CeilToInt(requirement.m_require * num), 1);
			
			UiUtil.SetWidgetLeftRight(requirement_item_trans["requirement_item_status"].transform,
			                          requirement_item_trans["need_desc"].transform,0f,true);
		}
		
		if(is_can_not_instant_train){
			m_ui_container["instant_root"]["instant_train_btn"].active = false;
			m_ui_container["instant_root"]["can_not_instant_btn"].active = true;
		} else {
			m_ui_container["instant_root"]["instant_train_btn"].active = true;
			m_ui_container["instant_root"]["can_not_instant_btn"].active = false;
		}

	}

	/// <summary>
	/// 依赖关系列表
	/// </summary>
	void SetRelyRequirementList()
	{
		// GopInstantiate fills the list with one transform per requirement; DataUtil then writes
		// each requirement into them in order.
		List<Transform> rely_item_trans_list = new List<Transform>();
		m_rely_list_inst.GopInstantiate(m_troop_detail.m_requirement.Count,ref rely_item_trans_list,true,false);

		DataUtil.SetRequireListValues(rely_item_trans_list,m_troop_detail.m_requirement,true);

	}

	/// <summary>
	/// 训练件userInput-输入框文字改变事件
	/// </summary>
	void TrainInputOverCallBack()
	{
		// With max 50: empty input becomes 0 and clamps to 1, "80" clamps to 50, and "abc" falls
		// back to 50.
		string new_num_str = m_ui_container["train_slider_input"].text;
		int result;

		if(string.IsNullOrEmpty(new_num_str)) new_num_str = "0";
			
		if(!int.TryParse(new_num_str, out result)) result = m_troop_detail.m_max_train_num;

		if (result < 1)
			result = 1;
		else if (result > m_troop_detail.m_max_train_num)
			result = m_troop_detail.m_max_train_num;
		
		// The slider stays 0 when m_max_train_num is not positive; otherwise the ratio is taken
		// against m_max_population_num.
		float slider_value = 0.0f;
		if(m_troop_detail.m_max_train_num > 0)
		{
			slider_value = (1.0f * result) / m_troop_detail.m_max_population_num;
		}
		
		m_ui_container["train_slider"].sliderValue = slider_value;
		// Writes the clamped value back into the input that raised this callback.
		UIInput.current.value = result.ToString();

		m_ui_container["train_time"]["time_lb"].text = Util.SecToDHMS (TrainModel.GetRealTrainTime(m_troop_detail.m_id,result,-1,-1,-1,false));
	}
	
	/// <summary>
	/// 滑动训练滑动条事件
	/// </summary>
	void OnTrainSliderChange()
	{
		// Slider to count: population times slider value, rounded; population 400 at 0.3 gives
		// 120, and a result of 0 becomes 1.
		int result_num = Mathf.RoundToInt(m_troop_detail.m_max_population_num * m_ui_container["train_slider"].sliderValue);
		if(result_num == 0) result_num = 1;

		m_ui_container["train_slider_input"].input.value = result_num.ToString();
		m_ui_container["train_time"]["time_lb"].text = Util.SecToDHMS (TrainModel.GetRealTrainTime(m_troop_detail.m_id,result_num,-1,-1,-1,false));

		UpdateResourceRequirementList(result_num);
	}

	/// <summary>
	/// 训练面板userInput-输入框文字改变事件
	/// </summary>
	void TrainInputOverCallBack2()
	{
		// Commas are stripped first, so "1,200" becomes 1200; with population 400 that clamps to
		// 400, and "0" clamps to 1.
		string new_num_str = m_ui_container["item_train_slider_input"].text;
		new_num_str = Util.CommaStringToLongValue(new_num_str).ToString();

		int result;
		
		if(string.IsNullOrEmpty(new_num_str)) new_num_str = "0";

		// Unparsable text still falls back to m_max_train_num, but the upper clamp below uses
		// m_max_population_num.
		if(!int.TryParse(new_num_str, out result)) result = m_troop_detail.m_max_train_num;

		if (result < 1)
			result = 1;
		else if (result > m_troop_detail.m_max_population_num)
			result = m_troop_detail.m_max_population_num;
		
		float slider_value = 0.0f;
		if(m_troop_detail.m_max_population_num > 0)
		{
			slider_value = (1.0f * result) / m_troop_detail.m_max_population_num;
		}
		
		m_ui_container["item_train_slider"].sliderValue = slider_value;
		// Written back comma-grouped, matching how OnTrainSliderChange2 formats it.
		UIInput.current.value = Util.LongValueToCommaString(result);

		m_ui_container["item_train_time"]["time_lb"].text = Util.SecToDHMS (TrainModel.GetRealTrainTime(m_troop_detail.m_id,result,-1,-1,-1,false));
	}
	
	/// <summary>
	/// 训练面板滑动训练滑动条事件
	/// </summary>
	void OnTrainSliderChange2()
	{
		// Same mapping as OnTrainSliderChange, but on the item slider; it then refreshes item rows
		// and the gem label with the count.
		int result_num = Mathf.RoundToInt(m_troop_detail.m_max_population_num * m_ui_container["item_train_slider"].sliderValue);
		if(result_num == 0) result_num = 1;
		
		m_ui_container["item_train_slider_input"].input.value = Util.LongValueToCommaString(result_num);
		m_ui_container["item_train_time"]["time_lb"].text = Util.SecToDHMS (TrainModel.GetRealTrainTime(m_troop_detail.m_id,result_num,-1,-1,-1,false));

		UpdateItemValue(result_num);
		UpdateGemLabel(result_num);
	}

	void UpdateGemLabel(int cur_num){
		// Both the gem price and the need-resource flag come from TrainModel for the current
		// count.
		int price = TrainModel.GetTrainGems(m_troop_detail.m_id,cur_num);

		s_need_resource = TrainModel.GetNeedResoruce(m_troop_detail.m_id,cur_num);
		m_ui_container["item_train_gem"]["gem_lb"].text = Util.LongValueToCommaString(price);

	}
}
