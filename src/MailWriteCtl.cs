/*
 * Controller for the mail compose window. action_open reads the optional keys of the incoming map
 * into locals, normalizes the address and content, and passes a fixed set of keys to the view
 * through RenderView. m_send_type and iap_content stay in fields from open until action_send_btn,
 * which sends back the type, plus the in-app content only for type 4.
 */
using System.Collections;

using System.Collections.Generic;

/// <summary>
/// メールライト画面スクリプト
/// 
/// </summary>
public class MailWriteCtl : WindowBaseCtl
{
	// メール送信先
	private int m_send_type;
	/// <summary>
	/// Set on open from iap_content and empty otherwise; it is sent along only for type 4.
	/// </summary>
	private string iap_content;

	public override IEnumerator action_init(Hashtable map)
	{
		yield return StartCoroutine(base.action_init(map));
		yield break;
	}

	public override IEnumerator action_open(Hashtable map)
	{
		yield return StartCoroutine(base.action_open(map));

		if (!gameObject.activeSelf) gameObject.SetActive(true);

		string address = string.Empty;
		string title = string.Empty;
		string content = string.Empty;
		bool is_re = false;
		bool can_addr_edit = true;
		string call_back = string.Empty;
		string plugin_name = string.Empty;
		Hashtable call_back_param = new Hashtable();
		int uid = -1;
		iap_content = string.Empty;
		if(map.ContainsKey("uid"))
		{
			uid = (int)map["uid"];
		}

		if (map.ContainsKey("type"))
		{
			m_send_type = (int)map["type"];

			//リクエスト要望画面の場合
			if (m_send_type == 4)
			{
				// Type 4 fixes the address to a label and locks it; removing address_list and
				// can_addr_edit from the map keeps later steps from overriding both.
				address = DocmData.GetLabel(63022);
				can_addr_edit = false;
				// メール返信したい場合、差出人アドレスは変えないので
				if (map.ContainsKey("address_list")) map.Remove("address_list");
				if (map.ContainsKey("can_addr_edit")) map.Remove("can_addr_edit");
			}
		}
		else
		{
			// No type key means type 0.
			m_send_type = 0;
		}

		if (map.Contains("iap_content"))
		{
			iap_content = (string)map["iap_content"];
		}

		//プレイヤー送りの場合、プレイヤー名を取得
		if (map.ContainsKey("address_list"))
		{
			// Names are joined with semicolons: ["a", "b"] builds ";a;b", and Substring(1) drops
			// the leading separator to give "a;b". An empty list leaves the address empty.
			List<string> address_list = new List<string>();
			address_list = (List<string>)map["address_list"];
			foreach (string name in address_list)
			{
				address = address + ";" + name;
			}
			if (!string.IsNullOrEmpty(address))
			{
				address = address.Substring(1);
			}
		}
		if (map.ContainsKey("is_re"))
		{
			is_re = (bool)map["is_re"];
		}
		if (map.ContainsKey("content"))
		{
			content = (string)map["content"];
		}

		// Skipped for type 4. from and to are joined as "from&to" into a header label, followed by
		// the content and a closing label, each on its own line.
		if (map.ContainsKey("from") && map.ContainsKey("to") && m_send_type != 4)
		{
			string param = (string)map["from"] + '&' + (string)map["to"];
			content = DocmData.GetEscLabel(46007, param) + '\n' + content + '\n' + DocmData.GetLabel(46008) + '\n';
		}

		if (map.ContainsKey("can_addr_edit"))
		{
			can_addr_edit = (bool)map["can_addr_edit"];
		}
		if (map.ContainsKey("call_back"))
		{
			call_back = (string)map["call_back"];
		}
		if (map.ContainsKey("call_back_param"))
		{
			call_back_param = (Hashtable)map["call_back_param"];
		}

		// Every value was read into a local first, so the keys passed to the view come from these
		// locals after ClearParam.
		ClearParam(map);
		AddParam(map, "type", m_send_type);
		AddParam(map, "address", address);
		AddParam(map, "content", content);
		AddParam(map, "can_addr_edit", can_addr_edit);
		AddParam(map, "call_back", call_back);
		AddParam(map, "call_back_param", call_back_param);
		AddParam(map, "uid", uid);

		// view更新
		RenderView(map);

		yield return false;
	}

	public override IEnumerator action_close(Hashtable map)
	{
		ClearParam(map);		
		RenderView(map);
		yield return null;
	}

	/// <summary>
	/// 確認ダイアログで戻るボタンを押下
	/// </summary>
	public IEnumerator action_close_btn(Hashtable map)
	{
		ClearParam(map);
		RenderView(map);
		yield break;
	}

	/// <summary>
	/// Broadcasts action_close to the MailWrite controller and yields what Broadcast returns.
	/// </summary>
	public IEnumerator action_confirm_close(Hashtable map)
	{
		ClearParam(map);
		yield return MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_close"), null);
	}

	/// <summary>
	/// 送信ボタン押下
	/// </summary>
	public IEnumerator action_send_btn(Hashtable map)
	{
		ClearParam(map);
		AddParam(map, "type", m_send_type);
		// The in-app content goes along only for type 4, and only when it is non-empty.
		if (m_send_type == 4 && iap_content != string.Empty)
		{
			AddParam(map, "iap_content", iap_content);
		}
		RenderView(map);
		yield return false;
	}

	/// <summary>
	/// 所持メッセージボタン押下
	/// </summary>
	public IEnumerator action_to_input_sp(Hashtable map)
	{
		ClearParam(map);
		// view更新
		RenderView(map);
		yield return false;
	}

	/// <summary>
	/// 黒背景ボタンを押下
	/// </summary>
	public IEnumerator action_black_bg(Hashtable map)
	{
		ClearParam(map);
		// view更新
		RenderView(map);
		yield break;
	}
}
