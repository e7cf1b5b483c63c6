/*
 * Caches the player's reports on the client and turns server JSON into records ready for display.
 * Server data arrives through DataManager tables. UpdateStatus reads the unread counters,
 * CheckAndUpdateReportTotalList fills the paged main list of report groups, and
 * CheckAndUpdateReportDetailList fills the separate per-group lists kept for report types 4, 10
 * and 12. Each report passes through ParseReportDetail, which parses its type-specific content,
 * works out the player's side, turns attack results to that side and then picks icons, pictures
 * and titles. Read and delete actions first change the cached lists and counters through
 * OperateReport, then send the accepted ids with NetProtocol.AsyncRequest in batches of at most
 * 40. Init must run before the lists are used, because it gives the three static lists their
 * starting state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReportModel
{
	public enum REPORT_TYPE
	{
		ALLIANCE_DEFENSE = 1,
	}

	public enum ReportIllustEnum
	{
		ALLIANCERALLYWAR = 1,
	}

	/// <summary>
	/// Largest number of entries put into one read or delete request. The batching loops split
	/// bigger selections at 40: for example, 85 accepted ids go out as requests of 40, 40 and 5.
	/// </summary>
	private const int m_max_request_num_once = 40;

	/// <summary>
	/// Unread count for the whole player, taken from the server status table. It is lowered locally
	/// as reports are marked read, so it changes before the next status update arrives.
	/// </summary>
	public static int m_unread_num;

	public static bool m_has_new;

	/// <summary>
	/// Newest report id seen in the last status read. A value of 0 means no status has been read
	/// since Init or Clear, and UpdateStatus uses that to avoid reporting a change on the first
	/// read.
	/// </summary>
	public static long m_newest_id;

	/// <summary>
	/// First-level list with one ReportDetail per report group. Each entry is built from the
	/// group's head report plus the group's unread and total counts, and the list is filled page by
	/// page.
	/// </summary>
	private static DetailReportList m_main_report_list;

	/// <summary>
	/// Second-level list for groups of type 4 or 10. Its entries are the individual reports inside
	/// such a group.
	/// </summary>
	private static DetailReportList m_occupy_report_list;

	/// <summary>
	/// Second-level list for groups of type 12.
	/// </summary>
	private static DetailReportList m_visit_report_list;

	/// <summary>
	/// Research id that city scout reports drop when the scout level is below 9.
	/// </summary>
	private static int SCOUT_ID = 62;

	/// <summary>
	/// Resets the counters and gives each of the three static lists its starting state through
	/// DetailReportList.Init. It must run before any other member touches the lists, since Clear
	/// and the read and delete operations work on what Init set up.
	/// </summary>
	public static void Init()
	{
		m_unread_num = 0;
		m_has_new = false;
		m_newest_id = 0L;
		m_main_report_list = default(DetailReportList);
		m_main_report_list.Init();
		m_occupy_report_list = default(DetailReportList);
		m_occupy_report_list.Init();
		m_visit_report_list = default(DetailReportList);
		m_visit_report_list.Init();
	}

	/// <summary>
	/// Resets the counters and empties the three cached lists in place, so the next status read and
	/// list fetches start from nothing.
	/// </summary>
	public static void Clear()
	{
		m_unread_num = 0;
		m_has_new = false;
		m_newest_id = 0L;
		m_main_report_list.Clear();
		m_occupy_report_list.Clear();
		m_visit_report_list.Clear();
	}

	/// <summary>
	/// Copies the server status into the static counters. It returns true only when a different
	/// newest-report id has appeared since the previous call. Example: a stored id of 120 and a
	/// server id of 125 gives true. A stored id of 0 (the first call after Init) gives false even
	/// when the server reports 125, and the stored id then becomes 125. A missing or invalid table
	/// leaves every counter unchanged and returns false.
	/// </summary>
	public static bool UpdateStatus()
	{
		bool result = false;
		DataTable table = DataManager.GetTable("svr_stat");
		JSONObject data = (table != null) ? table.m_data : null;
		if (table != null && JSONObject.IsValid(data))
		{
			if (m_newest_id != data["report_newest_id"].l && m_newest_id != 0)
			{
				result = true;
			}
			// m_has_new follows the server's has_report value and decides whether
			// MainReportListFirstPageIsNeedUpdate asks for a refetch.
			if (data["has_report"].l > 0)
			{
				m_has_new = true;
			}
			else
			{
				m_has_new = false;
			}
			m_newest_id = data["report_newest_id"].l;
			m_unread_num = (int)data["unread_report"].l;
		}
		return result;
	}

	/// <summary>
	/// Turns the cached main list into display rows. The counters are copied, and each cached
	/// ReportDetail goes through ParseReportBrief in list order, so the rows cover every page
	/// fetched so far.
	/// </summary>
	public static MainReportList GetMainReportList(int page = 1)
	{
		MainReportList mainReportList = new MainReportList();
		mainReportList.Init();
		mainReportList.m_sum = m_main_report_list.m_sum;
		mainReportList.m_unread_num = m_main_report_list.m_unread_num;
		mainReportList.m_cur_page = m_main_report_list.m_cur_page;
		mainReportList.m_update_time = m_main_report_list.m_update_time;
		List<ReportBrief> list = new List<ReportBrief>();
		foreach (ReportDetail report_detail in m_main_report_list.m_report_detail_list)
		{
			ReportBrief item = ParseReportBrief(report_detail);
			list.Add(item);
		}
		mainReportList.m_report_brief_list = list;
		return mainReportList;
	}

	/// <summary>
	/// Deletes whole report groups chosen from the main list. Each id is handled locally by
	/// OperateReport with op_type 1 (whole group) and operate_type 1 (delete). Only the ids it
	/// accepts go into the server request, which is split into batches of 40.
	/// </summary>
	public static void MainReportListDelete(List<long> id_list)
	{
		List<MailParam> list = new List<MailParam>();
		MailParam mailParam = new MailParam();
		// Marks the groups read locally first, without sending read requests. Their unread counts
		// are therefore taken off the counters before the entries are removed.
		MainReportListRead(id_list, false);
		foreach (long item in id_list)
		{
			// The batch check runs before the next id is added, so a full batch of 40 is sent
			// before the 41st id is considered.
			if (list.Count >= 40)
			{
				MdNetParam param = RequestDeleteReportList(list);
				NetProtocol.AsyncRequest(param);
				list.Clear();
			}
			long val = item;
			// The group type is looked up before OperateReport removes the entry from the main
			// list. After removal the lookup would give -1.
			if (OperateReport(val, 1, GetReportTypeInReportTotalList(item), 1))
			{
				mailParam.m_mail_id = val;
				mailParam.m_op_type = 1;
				list.Add(mailParam);
			}
		}
		// Sends the remainder. When no ids were accepted no request is made, which also keeps the
		// request builder from receiving an empty list.
		if (list.Count > 0)
		{
			MdNetParam param2 = RequestDeleteReportList(list);
			NetProtocol.AsyncRequest(param2);
		}
	}

	/// <summary>
	/// Marks whole groups from the main list as read. OperateReport returns false when a group had
	/// nothing unread, and such ids are left out of the request. With send_request false only the
	/// local counters change, which is how MainReportListDelete uses this method.
	/// </summary>
	public static void MainReportListRead(List<long> id_list, bool send_request = true)
	{
		List<MailParam> list = new List<MailParam>();
		MailParam mailParam = new MailParam();
		foreach (long item in id_list)
		{
			if (list.Count >= 40 && send_request)
			{
				MdNetParam param = RequestMarkAsReadReportList(list);
				NetProtocol.AsyncRequest(param);
				list.Clear();
			}
			long val = item;
			if (OperateReport(val, 1, GetReportTypeInReportTotalList(item), 0))
			{
				mailParam.m_mail_id = val;
				mailParam.m_op_type = 1;
				list.Add(mailParam);
			}
		}
		if (list.Count > 0 && send_request)
		{
			MdNetParam param2 = RequestMarkAsReadReportList(list);
			NetProtocol.AsyncRequest(param2);
		}
	}

	/// <summary>
	/// True when the main list has never been fetched (update time 0) or when the server status
	/// reported new reports.
	/// </summary>
	public static bool MainReportListFirstPageIsNeedUpdate()
	{
		bool result = false;
		if (m_main_report_list.m_update_time == 0 || m_has_new)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// True while more pages remain. Example with a page size of 20, a current page of 2 and a sum
	/// of 45: 40 &lt; 45, so another page is needed. At page 3, 60 is not below 45, so no page is
	/// needed.
	/// </summary>
	public static bool MainReportListNewPageIsNeedUpdate()
	{
		bool result = false;
		if (m_main_report_list.m_cur_page * Const.MAIL_NUM_PER_PAGE < m_main_report_list.m_sum)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns the second-level list for the main-list entry at main_idx. Types 4 and 10 return the
	/// cached occupy list and type 12 returns the cached visit list. The other listed types return
	/// a fresh list holding just that entry. A type outside the switch gives the fresh empty list.
	/// main_idx must be a valid index into the main list.
	/// </summary>
	public static DetailReportList GetDetailReportList(int main_idx)
	{
		DetailReportList detailReportList = new DetailReportList();
		detailReportList.Init();
		ReportDetail reportDetail = m_main_report_list.m_report_detail_list[main_idx];
		switch (reportDetail.m_type)
		{
		case 10:
		case 4:
			detailReportList = m_occupy_report_list;
			break;
		case 12:
			detailReportList = m_visit_report_list;
			break;
		case 0:
		case 1:
		case 2:
		case 3:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 11:
		case 13:
		case 14:
			detailReportList.m_report_detail_list.Add(reportDetail);
			break;
		}
		return detailReportList;
	}

	/// <summary>
	/// Deletes single reports inside an opened group of the given type. op_type 0 means one report,
	/// not the whole group.
	/// </summary>
	public static void DetailReportListDelete(int type, List<long> id_list)
	{
		// Marks the reports read locally first, so the unread counters drop before the reports
		// leave the lists.
		DetailReportListRead(type, id_list, false);
		List<MailParam> list = new List<MailParam>();
		MailParam mailParam = new MailParam();
		foreach (long item in id_list)
		{
			if (list.Count >= 40)
			{
				MdNetParam param = RequestDeleteReportList(list);
				NetProtocol.AsyncRequest(param);
				list.Clear();
			}
			long val = item;
			if (OperateReport(val, 0, type, 1))
			{
				mailParam.m_mail_id = val;
				mailParam.m_op_type = 0;
				list.Add(mailParam);
			}
		}
		if (list.Count > 0)
		{
			MdNetParam param2 = RequestDeleteReportList(list);
			NetProtocol.AsyncRequest(param2);
		}
	}

	/// <summary>
	/// Marks single reports inside a group as read. Reports that were already read make
	/// OperateReport return false and are not sent. With send_request false only the local state
	/// changes.
	/// </summary>
	public static void DetailReportListRead(int type, List<long> id_list, bool send_request = true)
	{
		List<MailParam> list = new List<MailParam>();
		MailParam mailParam = new MailParam();
		foreach (long item in id_list)
		{
			if (list.Count >= 40 && send_request)
			{
				MdNetParam param = RequestMarkAsReadReportList(list);
				NetProtocol.AsyncRequest(param);
				list.Clear();
			}
			long val = item;
			if (OperateReport(val, 0, type, 0))
			{
				mailParam.m_mail_id = val;
				mailParam.m_op_type = 0;
				list.Add(mailParam);
			}
		}
		if (list.Count > 0 && send_request)
		{
			MdNetParam param2 = RequestMarkAsReadReportList(list);
			NetProtocol.AsyncRequest(param2);
		}
	}

	/// <summary>
	/// Decides whether a group's second-level list must be fetched again. For types 4, 10 and 12
	/// the list is stale when it was never fetched or was fetched before the main list's last
	/// refresh. Example: a detail update time of 500 against a main update time of 620 gives true.
	/// Every other type returns false, because it has no separate list.
	/// </summary>
	public static bool DetailReportListIsNeedUpdate(ReportBrief brief)
	{
		bool result = false;
		int type = brief.m_type;
		long num = 0L;
		switch (type)
		{
		case 10:
		case 4:
			num = m_occupy_report_list.m_update_time;
			if (num == 0 || num < m_main_report_list.m_update_time)
			{
				result = true;
			}
			break;
		case 12:
			num = m_visit_report_list.m_update_time;
			if (num == 0 || num < m_main_report_list.m_update_time)
			{
				result = true;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Decides whether the group's second-level list has more pages to load. It uses the same test
	/// as the main list, current page times page size below the sum. Types other than 4, 10 and 12
	/// return false.
	/// </summary>
	public static bool DetailReportListIsNeedUpdate(ReportDetail detail)
	{
		bool result = false;
		int type = detail.m_type;
		int num = 0;
		int num2 = 0;
		switch (type)
		{
		case 10:
		case 4:
			num = m_occupy_report_list.m_cur_page;
			num2 = m_occupy_report_list.m_sum;
			if (num * Const.MAIL_NUM_PER_PAGE < num2)
			{
				result = true;
			}
			break;
		case 12:
			num = m_visit_report_list.m_cur_page;
			num2 = m_visit_report_list.m_sum;
			if (num * Const.MAIL_NUM_PER_PAGE < num2)
			{
				result = true;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Applies a read or a delete to the main-list entry with mail_id and keeps the counters in
	/// step. operate_type 0 reads and 1 deletes; op_type 0 acts on one report inside the group and
	/// 1 on the whole group. flag is cleared when a read finds nothing unread, which tells callers
	/// not to send a request. If no entry has the id, nothing changes and flag keeps its value.
	/// </summary>
	private static void OperateReportInTotalList(long mail_id, int op_type, int operate_type, ref bool flag)
	{
		ReportDetail item = new ReportDetail();
		for (int i = 0; i < m_main_report_list.m_report_detail_list.Count; i++)
		{
			if (mail_id != m_main_report_list.m_report_detail_list[i].m_id)
			{
				continue;
			}
			// The entry is changed on a local copy and written back by index, so the list holds
			// the new values.
			item = m_main_report_list.m_report_detail_list[i];
			switch (operate_type)
			{
			case 0:
				if (op_type == 0)
				{
					// Single read: the group, the main list and the player-wide count each lose
					// one unread report. Example: a group unread count of 3, a main unread count
					// of 10 and a global count of 12 become 2, 9 and 11.
					if (item.m_unread_num > 0)
					{
						item.m_unread_num--;
						m_main_report_list.m_unread_num--;
						m_unread_num--;
					}
					else
					{
						flag = false;
					}
				}
				else if (item.m_unread_num > 0)
				{
					// Whole-group read: the group's entire unread count is taken off the main
					// list. The player-wide count is then set to the main list's count rather than
					// lowered separately. Example: a main unread count of 10 and a group holding 4
					// give 6, and the global count also becomes 6.
					m_main_report_list.m_unread_num -= item.m_unread_num;
					m_unread_num = m_main_report_list.m_unread_num;
					item.m_unread_num = 0;
				}
				else
				{
					flag = false;
				}
				item.m_has_read = true;
				m_main_report_list.m_report_detail_list[i] = item;
				break;
			case 1:
				// Single delete: the group shrinks by one report. When its total reaches 0, the
				// entry itself is removed and the main sum drops by one.
				if (op_type == 0)
				{
					item.m_total_num--;
					m_main_report_list.m_report_detail_list[i] = item;
					if (m_main_report_list.m_report_detail_list[i].m_total_num == 0)
					{
						m_main_report_list.m_report_detail_list.Remove(m_main_report_list.m_report_detail_list[i]);
						m_main_report_list.m_sum--;
					}
				}
				else
				{
					// Whole-group delete removes the entry and lowers the sum straight away,
					// whatever the group's total was.
					m_main_report_list.m_sum--;
					item.m_total_num = 0;
					m_main_report_list.m_report_detail_list[i] = item;
					m_main_report_list.m_report_detail_list.Remove(m_main_report_list.m_report_detail_list[i]);
				}
                break;
			}
			// Stops at the first entry with a matching id.
			break;
			
		}
	}

	/// <summary>
	/// Applies a read or delete locally and returns whether the id should be sent to the server.
	/// Types 4, 10 and 12 first change their second-level list through OperateReportList. When that
	/// list is not loaded, the change goes only to the main list. Other types go straight to the
	/// main list. The main list is then updated under mail_id, which may be replaced by the id of
	/// the group's current first report, because main-list entries carry their head report's id.
	/// </summary>
	private static bool OperateReport(long report_id, int op_type, int type, int operate_type)
	{
		bool flag = false;
		bool need_remove = false;
		long mail_id = report_id;
		switch (type)
		{
		case 4:
		case 10:
			if (m_occupy_report_list.m_report_detail_list.Count > 0)
			{
				if (OperateReportList(report_id, op_type, operate_type, ref m_occupy_report_list, ref need_remove))
				{
					// After a change, the group's main-list entry is found by the id of the first
					// report left in the detail list. When no first report exists, the original id
					// is kept.
					long id = GetFirstReportInDetailList(m_occupy_report_list.m_report_detail_list).m_id;
					if (id != MailDetail.INVALID_MAIL_ID)
					{
						mail_id = id;
					}
					// need_remove means the group has no reports left, so its cached detail list
					// is reset.
					if (need_remove)
					{
						m_occupy_report_list.Clear();
					}
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			break;
		case 12:
			if (m_visit_report_list.m_report_detail_list.Count > 0)
			{
				if (OperateReportList(report_id, op_type, operate_type, ref m_visit_report_list, ref need_remove))
				{
					long id2 = GetFirstReportInDetailList(m_visit_report_list.m_report_detail_list).m_id;
					if (id2 != MailDetail.INVALID_MAIL_ID)
					{
						mail_id = id2;
					}
					if (need_remove)
					{
						m_visit_report_list.Clear();
					}
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			break;
		default:
			flag = true;
			break;
		case 0:
		case 1:
		case 2:
		case 3:
			flag = true;
			break;
		}
		// When the detail-list change did nothing, the main-list update is skipped and false is
		// returned, so the id is not sent.
		if (flag)
		{
			OperateReportInTotalList(mail_id, op_type, operate_type, ref flag);
		}
		return flag;
	}

	/// <summary>
	/// Applies a read or delete to one cached second-level list and reports whether anything
	/// changed. With op_type 0 only the report with mail_id is touched: a read marks it read if it
	/// was unread, and a delete removes it, lowers m_sum and sets need_remove when the sum reaches
	/// 0. With op_type 1 the whole list is affected: a read marks every unread report read, and a
	/// delete clears the list and sets need_remove.
	/// </summary>
	private static bool OperateReportList(long mail_id, int op_type, int operate_type, ref DetailReportList detailml, ref bool need_remove)
	{
		bool result = false;
		if (op_type == 0)
		{
			for (int i = 0; i < detailml.m_report_detail_list.Count; i++)
			{
				if (detailml.m_report_detail_list[i].m_id != mail_id)
				{
					continue;
				}
				switch (operate_type)
				{
				case 0:
					// Reading a report that is already read returns false, which keeps it out of
					// the read request.
					if (!detailml.m_report_detail_list[i].m_has_read)
					{
						detailml.m_unread_num--;
						ReportDetail item = detailml.m_report_detail_list[i];
						item.m_has_read = true;
						detailml.m_report_detail_list[i] = item;
						result = true;
					}
					break;
				case 1:
				{
					long id = detailml.m_report_detail_list[i].m_id;
					detailml.m_report_detail_list.Remove(detailml.m_report_detail_list[i]);
					detailml.m_sum--;
					if (detailml.m_sum == 0)
					{
						need_remove = true;
					}
					else
					{
						// The removed report may have been the group's head in the main list. The
						// main-list entry carrying the removed id is replaced by the new first
						// report. If the removed report was not the head, no entry matches and
						// nothing changes.
						UpdateReportInTotalList(id, GetFirstReportInDetailList(detailml.m_report_detail_list));
					}
					result = true;
					break;
				}
				}
				break;
			}
			return result;
		}
		for (int j = 0; j < detailml.m_report_detail_list.Count; j++)
		{
			switch (operate_type)
			{
			case 0:
				if (!detailml.m_report_detail_list[j].m_has_read)
				{
					detailml.m_unread_num--;
					ReportDetail item2 = detailml.m_report_detail_list[j];
					item2.m_has_read = true;
					detailml.m_report_detail_list[j] = item2;
					result = true;
				}
				break;
			case 1:
				detailml.Clear();
				need_remove = true;
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the first report, or a default record with m_id -1 when the list is empty. Callers
	/// test the id before using the record.
	/// </summary>
	private static ReportDetail GetFirstReportInDetailList(List<ReportDetail> rd_list)
	{
		ReportDetail result = default(ReportDetail);
		result.m_id = -1L;
		if (rd_list.Count > 0)
		{
			result = rd_list[0];
		}
		return result;
	}

	/// <summary>
	/// Replaces the main-list entry whose id is report_id with rd, keeping that entry's unread
	/// count, total count and position. It is used when a group's head report is deleted and the
	/// next report becomes the head.
	/// </summary>
	private static void UpdateReportInTotalList(long report_id, ReportDetail rd)
	{
		for (int i = 0; i < m_main_report_list.m_report_detail_list.Count; i++)
		{
			if (report_id == m_main_report_list.m_report_detail_list[i].m_id)
			{
				rd.m_unread_num = m_main_report_list.m_report_detail_list[i].m_unread_num;
				rd.m_total_num = m_main_report_list.m_report_detail_list[i].m_total_num;
				m_main_report_list.m_report_detail_list.Remove(m_main_report_list.m_report_detail_list[i]);
				m_main_report_list.m_report_detail_list.Insert(i, rd);
				break;
			}
		}
	}

	/// <summary>
	/// Builds occupation result rows from a second-level list. Each entry's m_param is cast to
	/// ReportParamDispatch, so every entry must carry dispatch parameters, as GetReportParam
	/// creates for types 4 and 10. Resources are copied only for result 0. Rewards are always
	/// copied, and m_has_reward is true when either reward list is non-empty. Results 6 and 7 get a
	/// result text; other results leave it unset.
	/// </summary>
	public static List<ResourceReport> GetOccupyReportList(DetailReportList drl)
	{
		List<ResourceReport> list = new List<ResourceReport>();
		using (List<ReportDetail>.Enumerator enumerator = drl.m_report_detail_list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ReportDetail current = enumerator.Current;
				ResourceReport item = new ResourceReport();
				item.m_id = current.m_id;
				item.m_time = current.m_time;
				item.m_source_wild_name = current.m_target_city_name;
				item.m_source_wild_level = current.m_target_wild_level;
				item.m_target_coord = current.m_target_coord;
				item.m_has_reward = false;
				item.m_target_server_id = current.m_target_server_id;
				if (current.m_result == 0)
				{
					item.m_resource_list = ((ReportParamDispatch)current.m_param).m_resource_list;
				}
				ReportParamDispatch reportParamDispatch = (ReportParamDispatch)current.m_param;
				item.m_reward_list = reportParamDispatch.m_reward_list;
				item.m_extra_reward_list = reportParamDispatch.m_extra_reward_list;
				if (item.m_reward_list.Count > 0 || item.m_extra_reward_list.Count > 0)
				{
					item.m_has_reward = true;
				}
				item.m_result = current.m_result;
				switch (current.m_result)
				{
				case 6:
					item.m_result_desc = DocmData.GetLabel(38088);
					break;
				case 7:
					item.m_result_desc = DocmData.GetLabel(38087);
					break;
				}
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Returns the type of the main-list entry with mail_id, or -1 when it is not cached. A value
	/// of -1 falls into OperateReport's default branch, which only updates the main list.
	/// </summary>
	public static int GetReportTypeInReportTotalList(long mail_id)
	{
		int result = -1;
		using (List<ReportDetail>.Enumerator enumerator = m_main_report_list.m_report_detail_list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ReportDetail current = enumerator.Current;
				if (current.m_id == mail_id)
				{
					result = current.m_type;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Stores one page of the main list from the svr_report_total_list table. Page 1 clears the
	/// list and replaces its entries; later pages append, so pages must arrive in order to avoid
	/// gaps or duplicates. The counters and the update time are overwritten by every page.
	/// DetailReportListIsNeedUpdate compares against this update time.
	/// </summary>
	public static void CheckAndUpdateReportTotalList()
	{
		JSONObject jSONObject = null;
		DataTable table = DataManager.GetTable("svr_report_total_list");
		if (table != null && JSONObject.IsValid(table.m_data))
		{
			jSONObject = table.m_data;
			int num = (int)jSONObject["cur_page"].l;
			if (num == 1)
			{
				m_main_report_list.Clear();
			}
			m_main_report_list.m_sum = (int)jSONObject["total_num"].l;
			m_main_report_list.m_unread_num = (int)jSONObject["unread_num"].l;
			m_main_report_list.m_cur_page = (int)jSONObject["cur_page"].l;
			m_main_report_list.m_update_time = TimerManager.GameTime();
			List<ReportDetail> list = new List<ReportDetail>();
			JSONObject jSONObject2 = jSONObject["entries"];
			for (int i = 0; i < jSONObject2.list.Count; i++)
			{
				ReportDetail rd = new ReportDetail();
				// Each entry is the group's head report plus the group's own unread and total
				// counts.
				ParseReportDetail(jSONObject2[i]["head_report"], ref rd);
				rd.m_unread_num = (int)jSONObject2[i]["unread_num"].l;
				rd.m_total_num = (int)jSONObject2[i]["total_num"].l;
				list.Add(rd);
			}
			if (num == 1)
			{
				m_main_report_list.m_report_detail_list = list;
			}
			else
			{
				m_main_report_list.m_report_detail_list.AddRange(list);
			}
		}
	}

	/// <summary>
	/// Stores one page of a second-level list from the svr_report_detail_list table, skipping
	/// entries that fail to parse. The target cache is chosen from the type of the first parsed
	/// entry: 4 or 10 goes to the occupy list and 12 to the visit list. Any other type is not
	/// stored. Page 1 replaces the cached entries and later pages append. The counters and update
	/// time are overwritten each time.
	/// </summary>
	public static void CheckAndUpdateReportDetailList()
	{
		JSONObject jSONObject = null;
		DataTable table = DataManager.GetTable("svr_report_detail_list");
		if (table != null && JSONObject.IsValid(table.m_data))
		{
			jSONObject = table.m_data;
			DetailReportList detailReportList = new DetailReportList();
			detailReportList.m_sum = (int)jSONObject["total_num"].l;
			detailReportList.m_unread_num = (int)jSONObject["unread_num"].l;
			detailReportList.m_cur_page = (int)jSONObject["cur_page"].l;
			detailReportList.m_update_time = TimerManager.GameTime();
			List<ReportDetail> list = new List<ReportDetail>();
			JSONObject jSONObject2 = jSONObject["entries"];
			for (int i = 0; i < jSONObject2.list.Count; i++)
			{
				ReportDetail rd = new ReportDetail();
				if (ParseReportDetail(jSONObject2[i], ref rd))
				{
					list.Add(rd);
				}
			}
			detailReportList.m_report_detail_list = list;
			// With no usable entries nothing is cached, and the previous list stays as it was.
			if (list.Count == 0)
			{
				Debug.LogError("no detail mail info");
			}
			else
			{
				long m_id = list[0].m_id;
				int type = list[0].m_type;
				switch (type)
				{
				case 10:
				case 4:
					m_occupy_report_list.m_sum = detailReportList.m_sum;
					m_occupy_report_list.m_unread_num = detailReportList.m_unread_num;
					m_occupy_report_list.m_cur_page = detailReportList.m_cur_page;
					m_occupy_report_list.m_update_time = detailReportList.m_update_time;
					if (detailReportList.m_cur_page == 1)
					{
						m_occupy_report_list.m_report_detail_list = detailReportList.m_report_detail_list;
					}
					else
					{
						m_occupy_report_list.m_report_detail_list.AddRange(detailReportList.m_report_detail_list);
					}
					break;
				case 12:
					m_visit_report_list.m_sum = detailReportList.m_sum;
					m_visit_report_list.m_unread_num = detailReportList.m_unread_num;
					m_visit_report_list.m_cur_page = detailReportList.m_cur_page;
					m_visit_report_list.m_update_time = detailReportList.m_update_time;
					if (detailReportList.m_cur_page == 1)
					{
						m_visit_report_list.m_report_detail_list = detailReportList.m_report_detail_list;
					}
					else
					{
						m_visit_report_list.m_report_detail_list.AddRange(detailReportList.m_report_detail_list);
					}
					break;
				}
			}
		}
	}

	public static int GetUnreadReportNum()
	{
		return m_unread_num;
	}

	public static bool HasNewReport()
	{
		return m_has_new;
	}

	/// <summary>
	/// Builds the main-list row for one cached report. Id, counts and result are copied first. The
	/// title and content text are then chosen by report type and, for most types, by result and by
	/// the player's side. With m_category 1 the target's names are used, otherwise the source's.
	/// Results not handled keep the report's own title as content. Unknown types get an empty title
	/// and content.
	/// </summary>
	private static ReportBrief ParseReportBrief(ReportDetail rd)
	{
		ReportBrief reportBrief = new ReportBrief();
		reportBrief.m_id = rd.m_id;
		reportBrief.m_type = rd.m_type;
		reportBrief.m_time = rd.m_time;
		reportBrief.m_unread_num = rd.m_unread_num;
		reportBrief.m_total_num = rd.m_total_num;
		reportBrief.m_resource_icon = string.Empty;
		reportBrief.m_icon_name = rd.m_self_result_icon_name;
		reportBrief.m_result = rd.m_result;
		switch (rd.m_type)
		{
		case 0:
			reportBrief.m_title = DocmData.GetLabel(38147);
			// Results 0 and 1 choose a win or loss icon and a text naming the other side. Any
			// other result falls back to the prepared title.
			if (rd.m_result == 0 || rd.m_result == 1)
			{
				if (rd.m_result == 0)
				{
					reportBrief.m_result_icon = DataUtil.GetIconName(ICON_TYPE.ATTACK_REPORT_RESULT, 0);
				}
				else
				{
					reportBrief.m_result_icon = DataUtil.GetIconName(ICON_TYPE.ATTACK_REPORT_RESULT, 1);
				}
				// GetFullUserName combines name, kingdom and alliance for the side opposite the
				// player: the target when the category is 1, the source otherwise.
				reportBrief.m_content = ((rd.m_category != 1) ? DocmData.GetEscLabel(38157, DataUtil.GetFullUserName(rd.m_source_user_name, rd.m_source_kindom_id, rd.m_source_alliance_name)) : DocmData.GetEscLabel(38155, DataUtil.GetFullUserName(rd.m_target_user_name, rd.m_target_kindom_id, rd.m_target_alliance_name)));
			}
			else
			{
				reportBrief.m_content = rd.m_title;
			}
			break;
		case 5:
			reportBrief.m_title = DocmData.GetLabel(38147);
			if (rd.m_result == 0 || rd.m_result == 1)
			{
				if (rd.m_result == 0)
				{
					reportBrief.m_result_icon = DataUtil.GetIconName(ICON_TYPE.ATTACK_REPORT_RESULT, 0);
				}
				else
				{
					reportBrief.m_result_icon = DataUtil.GetIconName(ICON_TYPE.ATTACK_REPORT_RESULT, 1);
				}
				reportBrief.m_content = ((rd.m_category != 1) ? DocmData.GetEscLabel(38297, DataUtil.GetFullUserName(rd.m_source_user_name, rd.m_source_kindom_id, rd.m_source_alliance_name)) : DocmData.GetEscLabel(38296, DataUtil.GetFullUserName(rd.m_target_user_name, rd.m_target_kindom_id, rd.m_target_alliance_name)));
			}
			else
			{
				reportBrief.m_content = rd.m_title;
			}
			break;
		case 1:
			reportBrief.m_title = DocmData.GetLabel(38148);
			if (rd.m_result == 0)
			{
				reportBrief.m_content = ((rd.m_category != 1) ? DocmData.GetEscLabel(38153, DataUtil.GetFullUserName(rd.m_source_user_name, rd.m_source_kindom_id, rd.m_source_alliance_name)) : DocmData.GetEscLabel(38151, DataUtil.GetFullUserName(rd.m_target_user_name, rd.m_target_kindom_id, rd.m_target_alliance_name)));
			}
			else
			{
				reportBrief.m_content = rd.m_title;
			}
			break;
		case 3:
		case 6:
		case 11:
			reportBrief.m_title = DocmData.GetLabel(38145);
			if (rd.m_result == 0)
			{
				if (rd.m_category == 1)
				{
					// Without an alliance name only the user name is shown. Otherwise label 76 is
					// given alliance and user packed into one '&'-joined argument string.
					if (rd.m_target_alliance_name.Equals(string.Empty))
					{
						reportBrief.m_content = DocmData.GetEscLabel(38159, rd.m_target_user_name);
					}
					else
					{
						reportBrief.m_content = DocmData.GetEscLabel(38159, DocmData.GetEscLabel(76, rd.m_target_alliance_name + "&" + rd.m_target_user_name));
					}
				}
				else if (rd.m_source_alliance_name.Equals(string.Empty))
				{
					reportBrief.m_content = DocmData.GetEscLabel(38160, rd.m_source_user_name);
				}
				else
				{
					reportBrief.m_content = DocmData.GetEscLabel(38160, DocmData.GetEscLabel(76, rd.m_source_alliance_name + "&" + rd.m_source_user_name));
				}
			}
			else
			{
				reportBrief.m_content = rd.m_title;
			}
			break;
		case 2:
			reportBrief.m_title = DocmData.GetLabel(38146);
			if (rd.m_result == 0)
			{
				reportBrief.m_content = ((rd.m_category != 1) ? DocmData.GetEscLabel(38100, DocmData.GetEscLabel(76, rd.m_source_alliance_name + "&" + rd.m_source_user_name)) : DocmData.GetEscLabel(38098, DocmData.GetEscLabel(76, rd.m_target_alliance_name + "&" + rd.m_target_user_name)));
			}
			else
			{
				reportBrief.m_content = rd.m_title;
			}
			break;
		case 4:
		case 10:
			reportBrief.m_title = DocmData.GetLabel(38144);
			if (rd.m_result == 0)
			{
				// The content shows the amount of the first resource with a positive m_own,
				// together with that resource's icon. When no resource is positive, the amount is
				// 0 and icon id 0 is used. The cast relies on GetReportParam having stored
				// dispatch parameters for types 4 and 10.
				List<Resource> m_resource_list = ((ReportParamDispatch)rd.m_param).m_resource_list;
				long num = 0L;
				int num2 = 0;
				using (List<Resource>.Enumerator enumerator = m_resource_list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						Resource current = enumerator.Current;
						if (current.m_own > 0)
						{
							num = current.m_own;
							num2 = current.m_id;
							break;
						}
					}
				}
				reportBrief.m_content = DocmData.GetEscLabel(60, Util.LongValueToString(num));
				reportBrief.m_resource_icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, num2);
			}
			else
			{
				reportBrief.m_content = rd.m_title;
			}
			break;
		case 12:
		{
			reportBrief.m_title = DocmData.GetLabel(38323);
			ReportParamVisit reportParamVisit = (ReportParamVisit)rd.m_param;
			// Category 2 shows the target-side reward when the visit succeeded. A failed visit
			// forces the row result to 1 and uses a fixed text. Other categories show the
			// source-side reward.
			if (rd.m_category == 2)
			{
				if (reportParamVisit.m_visit_result)
				{
					reportBrief.m_content = DocmData.GetEscLabel(60, Util.LongValueToString(reportParamVisit.m_target_reward_num));
				}
				else
				{
					reportBrief.m_result = 1;
					reportBrief.m_content = DocmData.GetLabel(46071);
				}
			}
			else
			{
				reportBrief.m_content = DocmData.GetEscLabel(60, Util.LongValueToString(reportParamVisit.m_source_reward_num));
			}
			break;
		}
		case 7:
		case 8:
		case 9:
			reportBrief.m_title = DocmData.GetLabel(38147);
			reportBrief.m_content = rd.m_title;
			break;
		case 13:
			reportBrief.m_title = DocmData.GetLabel(38347);
			reportBrief.m_content = DocmData.GetLabel(38349);
			break;
		case 14:
			reportBrief.m_title = DocmData.GetLabel(38347);
			reportBrief.m_content = DocmData.GetLabel(38348);
			break;
		default:
			reportBrief.m_title = string.Empty;
			reportBrief.m_content = string.Empty;
			break;
		}
		return reportBrief;
	}

	/// <summary>
	/// Finds a cached report by id, searching the main list, then the occupy list, then the visit
	/// list. Returns a record with m_id -1 when none of them holds it. The main list holds group
	/// head reports, so single reports inside a group are found in the later lists.
	/// </summary>
	public static ReportDetail GetReportDetail(long report_id)
	{
		ReportDetail result = default(ReportDetail);
		result.m_id = -1L;
		using (List<ReportDetail>.Enumerator enumerator = m_main_report_list.m_report_detail_list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ReportDetail current = enumerator.Current;
				if (current.m_id == report_id)
				{
					result = current;
					break;
				}
			}
		}
		if (result.m_id == -1)
		{
			using (List<ReportDetail>.Enumerator enumerator2 = m_occupy_report_list.m_report_detail_list.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					ReportDetail current2 = enumerator2.Current;
					if (current2.m_id == report_id)
					{
						result = current2;
						break;
					}
				}
			}
		}
		if (result.m_id == -1)
		{
			using (List<ReportDetail>.Enumerator enumerator3 = m_visit_report_list.m_report_detail_list.GetEnumerator())
			{
				while (enumerator3.MoveNext())
				{
					ReportDetail current3 = enumerator3.Current;
					if (current3.m_id == report_id)
					{
						result = current3;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Parses the report held in the svr_report_info table, but only when its id matches report_id,
	/// so a table holding a different report is ignored. A uid of -1 sets the side by the player's
	/// alliance; any other uid sets it from that user's point of view. When nothing is parsed, the
	/// result has m_id -1.
	/// </summary>
	public static ReportDetail GetOpReportDetail(long report_id, int uid)
	{
		ReportDetail result = default(ReportDetail);
		result.m_id = -1L;
		DataTable table = DataManager.GetTable("svr_report_info");
		if (table != null && JSONObject.IsValid(table.m_data))
		{
			long l = table.m_data["base"][0].l;
			if (l == report_id)
			{
				ParseReportDetail(table.m_data, ref result, true, uid);
			}
		}
		return result;
	}

	/// <summary>
	/// Posts a chat message that shares the report. The text is chosen by type and result and names
	/// the other side, with the alliance when there is one. Types without a case, or results
	/// outside the tested ones, send an empty text, but the report id and share flag still go with
	/// the message. Afterwards the alliance chat tick time is broadcast on
	/// data:action_chat_time_update.
	/// </summary>
	public static void ShareReport(ReportDetail report)
	{
		Chat defaultChat = ChatModel.GetDefaultChat(1);
		string text = string.Empty;
		switch (report.m_type)
		{
		case 5:
			if (report.m_result == 0 || report.m_result == 1)
			{
				if (report.m_category == 1)
				{
					text = ((!string.IsNullOrEmpty(report.m_target_alliance_name)) ? DocmData.GetEscLabel(31039, DocmData.GetEscLabel(76, report.m_target_alliance_name + "&" + report.m_target_user_name)) : DocmData.GetEscLabel(31039, report.m_target_user_name));
				}
				else
				{
					text = ((!string.IsNullOrEmpty(report.m_source_alliance_name)) ? DocmData.GetEscLabel(31040, DocmData.GetEscLabel(76, report.m_source_alliance_name + "&" + report.m_source_user_name)) : DocmData.GetEscLabel(31040, report.m_source_user_name));
				}
			}
			break;
		case 0:
			if (report.m_result == 0 || report.m_result == 1)
			{
				if (report.m_category == 1)
				{
					text = ((!string.IsNullOrEmpty(report.m_target_alliance_name)) ? DocmData.GetEscLabel(31021, DocmData.GetEscLabel(76, report.m_target_alliance_name + "&" + report.m_target_user_name)) : DocmData.GetEscLabel(31021, report.m_target_user_name));
				}
				else
				{
					text = ((!string.IsNullOrEmpty(report.m_source_alliance_name)) ? DocmData.GetEscLabel(31020, DocmData.GetEscLabel(76, report.m_source_alliance_name + "&" + report.m_source_user_name)) : DocmData.GetEscLabel(31020, report.m_source_user_name));
				}
			}
			break;
		case 1:
			if (report.m_result == 0)
			{
				if (report.m_category == 1)
				{
					text = ((!string.IsNullOrEmpty(report.m_target_alliance_name)) ? DocmData.GetEscLabel(31022, DocmData.GetEscLabel(76, report.m_target_alliance_name + "&" + report.m_target_user_name)) : DocmData.GetEscLabel(31022, report.m_target_user_name));
				}
				else
				{
					text = ((!string.IsNullOrEmpty(report.m_source_alliance_name)) ? DocmData.GetEscLabel(31023, DocmData.GetEscLabel(76, report.m_source_alliance_name + "&" + report.m_source_user_name)) : DocmData.GetEscLabel(31023, report.m_source_user_name));
				}
			}
			break;
		case 8:
		{
			ReportParamHeroDispose reportParamHeroDispose = (ReportParamHeroDispose)report.m_param;
			if (reportParamHeroDispose.m_is_self)
			{
				// Uses only the first hero the dictionary yields, because the loop breaks after
				// one item.
				foreach (int key in reportParamHeroDispose.m_hero_hash.Keys)
				{
					ReportParamCaptorHero reportParamCaptorHero = reportParamHeroDispose.m_hero_hash[key];
					text = DocmData.GetEscLabel(31036, reportParamCaptorHero.m_name);
					break;
				}
			}
			else
			{
				text = DocmData.GetEscLabel(31037, reportParamHeroDispose.m_captor.m_name);
			}
			break;
		}
		case 9:
		{
			ReportParamHeroAttack reportParamHeroAttack = (ReportParamHeroAttack)report.m_param;
			if (report.m_result == 0)
			{
				// A monster with hp left and one with hp 0 get different texts. Label 43 is given
				// level and name as one '&'-joined string.
				text = ((reportParamHeroAttack.m_monster.m_current_hp > 0) ? DocmData.GetEscLabel(31021, DocmData.GetEscLabel(43, string.Concat(report.m_target_wild_level, "&", report.m_target_user_name))) : DocmData.GetEscLabel(31041, DocmData.GetEscLabel(43, string.Concat(report.m_target_wild_level, "&", report.m_target_user_name))));
			}
			break;
		}
		case 13:
		case 14:
		{
			ReportParamTax reportParamTax = (ReportParamTax)report.m_param;
			if (report.m_type == 13)
			{
				// Both tax types show only the first amount of the tax resource list. Type 14 also
				// puts the king's name in front of it.
				text = DocmData.GetEscLabel(31047, Util.LongValueToString(reportParamTax.m_resource_list[0]));
				break;
			}
			string text2 = reportParamTax.m_king_name;
			string content = text2 + "&" + Util.LongValueToString(reportParamTax.m_resource_list[0]);
			text = DocmData.GetEscLabel(31048, content);
			break;
		}
		}
		defaultChat.m_content = text;
		defaultChat.m_is_share_report = true;
		defaultChat.m_report_id = report.m_id;
		ChatModel.SendMessage(defaultChat);
		Hashtable hashtable = new Hashtable();
		hashtable.Add("alliance_time", ChatModel.GetAllianceTickTime());
		MsgManager.Broadcast("data:action_chat_time_update", hashtable);
	}

	/// <summary>
	/// Fills rd from one report's JSON. Returns false when the JSON is invalid, the content fails
	/// to parse or any step throws. The steps run in a fixed order: base fields and coordinates,
	/// display type, type-specific content, the player's side (m_category), the side-corrected
	/// result, and only then the icons, picture and titles that depend on all of these.
	/// alliance_report and uid choose how the side is decided: own report, alliance report (uid -1)
	/// or a report shared by uid.
	/// </summary>
	public static bool ParseReportDetail(JSONObject report_json, ref ReportDetail rd, bool alliance_report = false, int uid = -1)
	{
		if (!JSONObject.IsValid(report_json))
		{
			return false;
		}
		try
		{
			// The base array holds id, time, type and result at indexes 0 to 3.
			rd.m_id = report_json["base"][0].l;
			rd.m_time = report_json["base"][1].l;
			rd.m_type = (int)report_json["base"][2].l;
			rd.m_result = (int)report_json["base"][3].l;
			if (report_json.HasField("read"))
			{
				rd.m_has_read = (int)report_json["read"].l == 1;
			}
			rd.m_source_user_id = (int)report_json["from"][0].l;
			rd.m_source_city_id = (int)report_json["from"][1].l;
			rd.m_source_coord = CityModel.IdToCoord(rd.m_source_city_id);
			rd.m_source_alliance_id = (int)report_json["from"][2].l;
			rd.m_source_wild_type = (int)report_json["from"][3].l;
			rd.m_source_wild_level = (int)report_json["from"][4].l;
			// Server id and kingdom id are optional trailing entries. A missing kingdom id falls
			// back to the player's own kingdom.
			if (report_json["from"].list.Count > 6)
			{
				rd.m_source_sever_id = (int)report_json["from"][6].l;
			}
			if (report_json["from"].list.Count > 7)
			{
				rd.m_source_kindom_id = (int)report_json["from"][7].l;
			}
			else
			{
				rd.m_source_kindom_id = UserData.KindomId;
			}
			rd.m_source_user_name = report_json["name_info"][0].str;
			rd.m_source_city_name = report_json["name_info"][1].str;
			rd.m_source_alliance_name = report_json["name_info"][2].str;
			rd.m_source_server_name = report_json["name_info"][3].str;
			rd.m_target_user_id = (int)report_json["to"][0].l;
			rd.m_target_city_id = (int)report_json["to"][1].l;
			rd.m_target_coord = CityModel.IdToCoord(rd.m_target_city_id);
			rd.m_target_alliance_id = (int)report_json["to"][2].l;
			rd.m_target_wild_type = (int)report_json["to"][3].l;
			rd.m_target_wild_level = (int)report_json["to"][4].l;
			if (report_json["to"].list.Count > 6)
			{
				rd.m_target_server_id = (int)report_json["to"][6].l;
			}
			if (report_json["to"].list.Count > 7)
			{
				rd.m_target_kindom_id = (int)report_json["to"][7].l;
			}
			else
			{
				rd.m_target_kindom_id = UserData.KindomId;
			}
			rd.m_target_user_name = report_json["name_info"][4].str;
			rd.m_target_city_name = report_json["name_info"][5].str;
			rd.m_target_alliance_name = report_json["name_info"][6].str;
			rd.m_target_server_name = report_json["name_info"][7].str;
			rd.m_distance = MarchSelectModel.GetDistance(rd.m_source_coord, rd.m_target_coord);
			// The display type is worked out from the target array before GetReportParam runs,
			// because scout parsing chooses its level rules from it.
			rd.m_display_type = GetReportDisplayType(report_json["to"], rd.m_type);
			rd.m_is_self_active = rd.m_source_user_id == UserData.GetUserId();
			// Target name fix-up. Wild type 0 takes the name of the map tile at the target
			// coordinate. Other non-zero types except 7 take the tile name of their wild type, and
			// type 7 keeps the city name sent by the server. An empty target (user id 0) then
			// shows the place name as its user name.
			if (rd.m_target_wild_type == 0)
			{
				int tileTypeByPos = MapModel.GetTileTypeByPos(rd.m_target_coord.m_x, rd.m_target_coord.m_y);
				rd.m_target_city_name = DocmData.TileName(tileTypeByPos);
				if (rd.m_target_user_id == 0)
				{
					rd.m_target_user_name = rd.m_target_city_name;
				}
			}
			else if (rd.m_target_wild_type != 7)
			{
				rd.m_target_city_name = DocmData.TileName(rd.m_target_wild_type);
				if (rd.m_target_user_id == 0)
				{
					rd.m_target_user_name = rd.m_target_city_name;
				}
			}
			if (!GetReportParam(ref rd, report_json["content"]))
			{
				return false;
			}
			// The side depends on the parsed content, since SetAttackReinforceCategopy reads the
			// helper lists, so it is set after GetReportParam.
			if (alliance_report)
			{
				if (uid == -1)
				{
					SetAllianceReportCategory(ref rd);
				}
				else
				{
					SetShareReportCategory(ref rd, uid);
				}
			}
			else
			{
				SetReportCategory(ref rd);
			}
			// This must follow the side step, because it flips results for category 2. The icons
			// and titles below read the corrected result.
			FixReportResult(ref rd);
			switch (rd.m_type)
			{
			case 0:
			case 5:
			case 6:
				rd.m_type_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_TYPE, 35);
				break;
			case 1:
				rd.m_type_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_TYPE, 34);
				break;
			}
			GetReportResultIconName(ref rd);
			GetReportIllust(ref rd);
			GetReportTitleDesc(ref rd);
			// Runs after the titles are chosen, so only later readers of m_param see the m_is_self
			// value based on the sharer.
			SetShareHeroReport(alliance_report, uid, ref rd);
			return true;
		}
		catch (Exception ex)
		{
			// Any exception logs its message and stack trace, and the report counts as unparsed.
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			Debug.LogError(ex.StackTrace);
			return false;
		}
	}

	/// <summary>
	/// Sets the result icons used in the player's own list and in alliance lists. Types 0 and 5
	/// choose the alliance icon by whether the result is 0. Types 7, 8, 9, 12, 13 and 14 set only
	/// the own icon and leave m_al_result_icon_name as it was. Unknown types use the same icon as
	/// types 4 and 10.
	/// </summary>
	private static void GetReportResultIconName(ref ReportDetail rd)
	{
		switch (rd.m_type)
		{
		case 0:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 0);
			rd.m_al_result_icon_name = ((rd.m_result != 0) ? DataUtil.GetIconName(ICON_TYPE.ALLIANCE_REPORT_RESULT, 1) : DataUtil.GetIconName(ICON_TYPE.ALLIANCE_REPORT_RESULT, 0));
			break;
		case 1:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 1);
			rd.m_al_result_icon_name = rd.m_self_result_icon_name;
			break;
		case 2:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 2);
			rd.m_al_result_icon_name = rd.m_self_result_icon_name;
			break;
		case 3:
		case 6:
		case 11:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 3);
			rd.m_al_result_icon_name = rd.m_self_result_icon_name;
			break;
		case 5:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 0);
			rd.m_al_result_icon_name = ((rd.m_result != 0) ? DataUtil.GetIconName(ICON_TYPE.ALLIANCE_REPORT_RESULT, 1) : DataUtil.GetIconName(ICON_TYPE.ALLIANCE_REPORT_RESULT, 0));
			break;
		case 9:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 0);
			break;
		case 7:
		case 8:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 0);
			break;
		case 4:
		case 10:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 4);
			rd.m_al_result_icon_name = rd.m_self_result_icon_name;
			break;
		case 12:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 12);
			break;
		case 13:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 5);
			break;
		case 14:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 5);
			break;
		default:
			rd.m_self_result_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_RESULT, 4);
			rd.m_al_result_icon_name = rd.m_self_result_icon_name;
			break;
		}
	}

	/// <summary>
	/// Sets the player's side. Type 4 gets 3. Otherwise the value is 1 when the player sent the
	/// report and 2 when the player is the target. For any other player, such as a reinforcing
	/// ally, the helper lists decide between 1 and 2.
	/// </summary>
	private static void SetReportCategory(ref ReportDetail rd)
	{
		if (rd.m_type == 4)
		{
			rd.m_category = 3;
		}
		else if (rd.m_source_user_id == UserData.GetUserId())
		{
			rd.m_category = 1;
		}
		else if (rd.m_target_user_id == UserData.GetUserId())
		{
			rd.m_category = 2;
		}
		else
		{
			bool flag = SetAttackReinforceCategopy(rd);
			if (flag)
			{
				rd.m_category = 1;
			}
			else
			{
				rd.m_category = 2;
			}
		}
	}

	/// <summary>
	/// Returns false when the player is among the defender's helpers and true when the player is
	/// among the attacker's helpers. The defender list is checked first, so a player in both lists
	/// counts as a defender. Every other case, including other types and results, returns true.
	/// </summary>
	private static bool SetAttackReinforceCategopy(ReportDetail rd)
	{
		bool result = true;
		if (rd.m_type == 0 || rd.m_type == 5)
		{
			if (rd.m_result == 0 || rd.m_result == 1)
			{
				ReportParamAggression reportParamAggression = (ReportParamAggression)rd.m_param;
				for (int i = 0; i < reportParamAggression.m_helper_list.Count; i++)
				{
					if (reportParamAggression.m_helper_list[i].m_user_id == UserData.GetUserId())
					{
						return false;
					}
				}
				for (int j = 0; j < reportParamAggression.m_attacker_helper_list.Count; j++)
				{
					if (reportParamAggression.m_attacker_helper_list[j].m_user_id == UserData.GetUserId())
					{
						return true;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Alliance reports take the side from the alliance ids. When neither alliance is the player's,
	/// m_category keeps its previous value.
	/// </summary>
	private static void SetAllianceReportCategory(ref ReportDetail rd)
	{
		if (rd.m_source_alliance_id == UserData.GetAllianceId())
		{
			rd.m_category = 1;
		}
		else if (rd.m_target_alliance_id == UserData.GetAllianceId())
		{
			rd.m_category = 2;
		}
	}

	/// <summary>
	/// Shared reports are seen from uid's side. The value is 1 when uid is the sender or the
	/// player's alliance is the sending alliance, and 2 for everything else.
	/// </summary>
	private static void SetShareReportCategory(ref ReportDetail rd, int uid)
	{
		if (rd.m_source_user_id == uid || rd.m_source_alliance_id == UserData.GetAllianceId())
		{
			rd.m_category = 1;
		}
		else
		{
			rd.m_category = 2;
		}
	}

	/// <summary>
	/// For attack types 0 and 5, results 0 and 1 are swapped when the category is 2, so the result
	/// reads from the player's side. Example: an attack stored as result 0 shows as result 1 to the
	/// defender. Other results and types are left alone.
	/// </summary>
	private static void FixReportResult(ref ReportDetail rd)
	{
		if (rd.m_type == 0 || rd.m_type == 5)
		{
			if (rd.m_result == 0)
			{
				if (rd.m_category == 2)
				{
					rd.m_result = 1;
				}
			}
			else if (rd.m_result == 1 && rd.m_category == 2)
			{
				rd.m_result = 0;
			}
		}
	}

	/// <summary>
	/// Creates the type-specific content object, stores it in rd.m_param and returns whether
	/// parsing succeeded. Content is parsed only for results 0 and 1, and also 11 for types 3 and
	/// 11. Other results store an empty object and return true. Hero types 7 and 8 and tax types 13
	/// and 14 always parse. Types without a case leave m_param unset and return true.
	/// </summary>
	private static bool GetReportParam(ref ReportDetail rd, JSONObject param_json)
	{
		bool result = true;
		bool flag = rd.m_result == 0 || rd.m_result == 1;
		switch (rd.m_type)
		{
		case 2:
		case 4:
		case 6:
		case 10:
		{
			ReportParamDispatch param7 = new ReportParamDispatch(false);
			if (flag)
			{
				result = ParseDispatchParam(param_json, ref param7);
			}
			rd.m_param = param7;
			break;
		}
		case 1:
		{
			ReportParamScout param11 = default(ReportParamScout);
			param11 = new ReportParamScout();
			if (flag)
			{
				result = ParseScoutParam(param_json, ref param11);
				// The visible scout details are then trimmed by scout level, with separate rules
				// for city, throne and wild targets. City reports also have their building entries
				// merged.
				if (rd.m_display_type == REPORT_DISPLAY_TYPE.SCOUT_CITY)
				{
					UpdateCityScoutReportByScoutLevel(ref param11);
					param11.m_building_list = UpdateScoutBuildingList(param11.m_building_list);
				}
				else if (rd.m_display_type == REPORT_DISPLAY_TYPE.SCOUT_THRONE)
				{
					UpdateThroneScoutReportByScoutLevel(ref param11);
				}
				else
				{
					UpdateWildScoutReportByScoutLevel(ref param11, rd);
				}
			}
			rd.m_param = param11;
			break;
		}
		case 0:
		case 5:
		{
			ReportParamAggression param6 = default(ReportParamAggression);
			param6 = new ReportParamAggression();
			if (flag)
			{
				result = ParseAggressionParam(param_json, ref param6);
			}
			rd.m_param = param6;
			break;
		}
		case 9:
		{
			ReportParamHeroAttack param9 = default(ReportParamHeroAttack);
			param9 = new ReportParamHeroAttack();
			if (flag)
			{
				result = ParseHeroAttackParam(param_json, ref param9);
				if (param9.m_reward_list.Count > 0)
				{
					param9.m_show_attack_reward = true;
				}
				if (param9.m_extra_list.Count > 0)
				{
					param9.m_show_extra_reward = true;
				}
				// These flags choose which optional sections the hero report view shows.
				if (param9.m_hero.m_level == GameData.GetMaxLevel())
				{
					param9.m_show_hero_maxlevel = true;
				}
				if (param9.m_monster.m_current_hp > 0)
				{
					param9.m_show_next_bonus = true;
				}
			}
			rd.m_param = param9;
			break;
		}
		case 7:
		case 8:
		{
			ReportParamHeroDispose param10 = default(ReportParamHeroDispose);
			param10 = new ReportParamHeroDispose();
			result = ParseHeroDispose(param_json, ref param10);
			rd.m_param = param10;
			break;
		}
		case 3:
		case 11:
		{
			ReportParamDispatch param8 = new ReportParamDispatch(false);
			// Result 11 also carries content that is parsed for these types.
			if (rd.m_result == 11 || flag)
			{
				result = ParseDispatchParam(param_json, ref param8);
			}
			rd.m_param = param8;
			break;
		}
		case 12:
		{
			ReportParamVisit param12 = default(ReportParamVisit);
			param12 = new ReportParamVisit();
			if (flag)
			{
				result = ParseVisitParam(param_json, ref param12);
			}
			rd.m_param = param12;
			break;
		}
		case 13:
		case 14:
		{
			ReportParamTax param13 = default(ReportParamTax);
			param13 = new ReportParamTax();
			ParseTaxParam(param_json, ref param13);
			rd.m_param = param13;
			break;
		}
		}
		return result;
	}

	/// <summary>
	/// Picks the report picture. Hero-killed, hero-release, tax and toll reports get fixed pictures
	/// whatever the result. Otherwise the choice depends on the corrected result (0, 1 or 11) and
	/// then on the display type. Any other result uses the same picture as result 11 for reports
	/// that are neither reinforce nor hero-assign. Display types not listed under a result leave
	/// the name unset.
	/// </summary>
	private static void GetReportIllust(ref ReportDetail rd)
	{
		if (rd.m_display_type == REPORT_DISPLAY_TYPE.HERO_KILLED)
		{
			rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 9);
		}
		else if (rd.m_display_type == REPORT_DISPLAY_TYPE.HERO_RELEASE)
		{
			rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 8);
		}
		else if (rd.m_display_type == REPORT_DISPLAY_TYPE.COLLECT_TAX)
		{
			rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 24);
		}
		else if (rd.m_display_type == REPORT_DISPLAY_TYPE.TOLLAGE)
		{
			rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 24);
		}
		else if (rd.m_result == 0)
		{
			switch (rd.m_display_type)
			{
			case REPORT_DISPLAY_TYPE.ATTACK:
			{
				ReportParamAggression reportParamAggression2 = (ReportParamAggression)rd.m_param;
				// Attacks on targets of wild type 112 or 111 use their own picture. Otherwise a
				// captured hero on either side selects a separate picture.
				if (rd.m_target_wild_type == 112 || rd.m_target_wild_type == 111)
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 25);
				}
				else if (reportParamAggression2.m_source_hero_status || reportParamAggression2.m_target_hero_status)
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 26);
				}
				else
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 1);
				}
				break;
			}
			case REPORT_DISPLAY_TYPE.BATTLE:
			case REPORT_DISPLAY_TYPE.TRIBE:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 14);
				break;
			case REPORT_DISPLAY_TYPE.SCOUT_CITY:
			case REPORT_DISPLAY_TYPE.SCOUT_WILD:
			case REPORT_DISPLAY_TYPE.SCOUT_BATTLE_TRIBE:
			case REPORT_DISPLAY_TYPE.SCOUT_THRONE:
				if (rd.m_category == 1)
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 3);
				}
				else
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 4);
				}
				break;
			case REPORT_DISPLAY_TYPE.REINFORCE:
			case REPORT_DISPLAY_TYPE.HERO_ASSIGN:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 5);
				break;
			case REPORT_DISPLAY_TYPE.TRANSPORT:
			case REPORT_DISPLAY_TYPE.OCCUPY:
			case REPORT_DISPLAY_TYPE.HERO_COLLECT:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 6);
				break;
			case REPORT_DISPLAY_TYPE.HERO_FIGHT:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 1);
				break;
			case REPORT_DISPLAY_TYPE.RALLY_WAR:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 1);
				break;
			case REPORT_DISPLAY_TYPE.RALLY_REINFORCE:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 5);
				break;
			case REPORT_DISPLAY_TYPE.HERO_KILLED:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 9);
				break;
			case REPORT_DISPLAY_TYPE.HERO_RELEASE:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 8);
				break;
			}
		}
		else if (rd.m_result == 1)
		{
			switch (rd.m_display_type)
			{
			case REPORT_DISPLAY_TYPE.ATTACK:
			{
				ReportParamAggression reportParamAggression = (ReportParamAggression)rd.m_param;
				if (reportParamAggression.m_source_hero_status || reportParamAggression.m_target_hero_status)
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 26);
				}
				else
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 2);
				}
				break;
			}
			case REPORT_DISPLAY_TYPE.BATTLE:
			case REPORT_DISPLAY_TYPE.TRIBE:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 16);
				break;
			case REPORT_DISPLAY_TYPE.SCOUT_CITY:
			case REPORT_DISPLAY_TYPE.SCOUT_WILD:
			case REPORT_DISPLAY_TYPE.SCOUT_BATTLE_TRIBE:
			case REPORT_DISPLAY_TYPE.SCOUT_THRONE:
				if (rd.m_category == 1)
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 3);
				}
				else
				{
					rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 4);
				}
				break;
			case REPORT_DISPLAY_TYPE.RALLY_WAR:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 2);
				break;
			case REPORT_DISPLAY_TYPE.RALLY_REINFORCE:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 5);
				break;
			case REPORT_DISPLAY_TYPE.HERO_KILLED:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 9);
				break;
			case REPORT_DISPLAY_TYPE.HERO_RELEASE:
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 8);
				break;
			}
		}
		else if (rd.m_result == 11)
		{
			if (rd.m_display_type == REPORT_DISPLAY_TYPE.REINFORCE || rd.m_display_type == REPORT_DISPLAY_TYPE.HERO_ASSIGN)
			{
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 5);
			}
			else
			{
				rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 7);
			}
		}
		else
		{
			rd.m_illust_icon_name = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, 7);
		}
	}

	/// <summary>
	/// Sets the detail title and description from the display type, the corrected result and the
	/// side. content and content2 hold 'name&amp;x&amp;y' for source and target. In the player's
	/// own attack, scout or transport (category 1) the target is described; for the other side, the
	/// source. Results other than 0 and 1 use a failure text, with extra cases for 11 and 12 in
	/// reinforce and hero-assign reports. Hero-release titles depend on results 14, 15 and 16.
	/// Unknown display types get empty text.
	/// </summary>
	private static void GetReportTitleDesc(ref ReportDetail rd)
	{
		string content = rd.m_source_user_name + "&" + rd.m_source_coord.m_x + "&" + rd.m_source_coord.m_y;
		string content2 = rd.m_target_user_name + "&" + rd.m_target_coord.m_x + "&" + rd.m_target_coord.m_y;
		bool flag = rd.m_result == 0 || rd.m_result == 1;
		switch (rd.m_display_type)
		{
		case REPORT_DISPLAY_TYPE.ATTACK:
			if (flag)
			{
				if (rd.m_category == 1)
				{
					if (rd.m_result == 0)
					{
						rd.m_title = DocmData.GetLabel(38065);
						rd.m_desc = DocmData.GetEscLabel(38066, content2);
					}
					else
					{
						rd.m_title = DocmData.GetLabel(38069);
						rd.m_desc = DocmData.GetEscLabel(38070, content2);
					}
				}
				else if (rd.m_result == 0)
				{
					rd.m_title = DocmData.GetLabel(38077);
					rd.m_desc = DocmData.GetEscLabel(38078, content);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38079);
					rd.m_desc = DocmData.GetEscLabel(38080, content);
				}
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38071);
				rd.m_desc = DocmData.GetEscLabel(38072, content2);
			}
			break;
		case REPORT_DISPLAY_TYPE.RALLY_WAR:
			if (flag)
			{
				if (rd.m_category == 1)
				{
					rd.m_title = ((rd.m_result == 0) ? DocmData.GetLabel(38290) : DocmData.GetLabel(38291));
				}
				else
				{
					rd.m_title = ((rd.m_result != 0) ? DocmData.GetLabel(38293) : DocmData.GetLabel(38292));
				}
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38294);
			}
			break;
		case REPORT_DISPLAY_TYPE.BATTLE:
		case REPORT_DISPLAY_TYPE.TRIBE:
			if (flag)
			{
				rd.m_title = ((rd.m_result != 0) ? DocmData.GetEscLabel(38162, rd.m_target_wild_level + "&" + rd.m_target_user_name) : DocmData.GetEscLabel(38160, rd.m_target_wild_level + "&" + rd.m_target_user_name));
				rd.m_desc = ((rd.m_result != 0) ? DocmData.GetEscLabel(38155, rd.m_target_wild_level + "&" + content2) : DocmData.GetEscLabel(38156, rd.m_target_wild_level + "&" + content2));
			}
			else
			{
				rd.m_title = DocmData.GetEscLabel(38163, rd.m_target_wild_level + "&" + rd.m_target_user_name);
				rd.m_desc = DocmData.GetEscLabel(38158, rd.m_target_wild_level + "&" + content2);
			}
			break;
		case REPORT_DISPLAY_TYPE.HERO_FIGHT:
			if (flag)
			{
				ReportParamHeroAttack reportParamHeroAttack = (ReportParamHeroAttack)rd.m_param;
				// Monster hp 0 gives the kill title. Otherwise a crit title or a normal-hit title
				// is chosen.
				if (reportParamHeroAttack.m_monster.m_current_hp == 0)
				{
					rd.m_title = DocmData.GetEscLabel(38174, rd.m_target_wild_level + "&" + rd.m_target_user_name);
				}
				else if (reportParamHeroAttack.m_hero_attack_info.m_is_crit)
				{
					rd.m_title = DocmData.GetEscLabel(38185, rd.m_target_wild_level + "&" + rd.m_target_user_name);
				}
				else
				{
					rd.m_title = DocmData.GetEscLabel(38298, rd.m_target_wild_level + "&" + rd.m_target_user_name);
				}
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38071);
			}
			break;
		case REPORT_DISPLAY_TYPE.HERO_COLLECT:
			if (flag)
			{
				rd.m_title = DocmData.GetEscLabel(38161, rd.m_target_coord.m_x + "&" + rd.m_target_coord.m_y);
				rd.m_desc = DocmData.GetEscLabel(38157, rd.m_target_coord.m_x + "&" + rd.m_target_coord.m_y);
			}
			else
			{
				rd.m_title = DocmData.GetEscLabel(38185, rd.m_target_coord.m_x + "&" + rd.m_target_coord.m_y);
				rd.m_desc = DocmData.GetEscLabel(38159, rd.m_target_coord.m_x + "&" + rd.m_target_coord.m_y);
			}
			break;
		case REPORT_DISPLAY_TYPE.SCOUT_CITY:
		case REPORT_DISPLAY_TYPE.SCOUT_WILD:
		case REPORT_DISPLAY_TYPE.SCOUT_BATTLE_TRIBE:
		case REPORT_DISPLAY_TYPE.SCOUT_THRONE:
			if (flag)
			{
				if (rd.m_category == 1)
				{
					rd.m_title = DocmData.GetLabel(38081);
					rd.m_desc = DocmData.GetEscLabel(38082, content2);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38083);
					rd.m_desc = DocmData.GetEscLabel(38084, content);
				}
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38085);
				rd.m_desc = DocmData.GetEscLabel(38086, content2);
			}
			break;
		case REPORT_DISPLAY_TYPE.REINFORCE:
		case REPORT_DISPLAY_TYPE.RALLY_REINFORCE:
			if (flag)
			{
				if (rd.m_category == 1)
				{
					rd.m_title = DocmData.GetLabel(38090);
				}
				else if (rd.m_target_wild_type == 112)
				{
					rd.m_title = DocmData.GetLabel(38353);
				}
				else if (rd.m_target_wild_type == 111)
				{
					rd.m_title = DocmData.GetLabel(38354);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38092);
				}
			}
			else if (rd.m_result == 11)
			{
				rd.m_title = DocmData.GetLabel(38283);
			}
			else if (rd.m_result == 12)
			{
				rd.m_title = DocmData.GetLabel(38255);
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38268);
			}
			break;
		case REPORT_DISPLAY_TYPE.HERO_ASSIGN:
			if (flag)
			{
				if (rd.m_category == 1)
				{
					rd.m_title = DocmData.GetLabel(38090);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38092);
				}
			}
			else if (rd.m_result == 11)
			{
				rd.m_title = DocmData.GetLabel(38284);
			}
			else if (rd.m_result == 12)
			{
				rd.m_title = DocmData.GetLabel(38256);
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38268);
			}
			break;
		case REPORT_DISPLAY_TYPE.TRANSPORT:
			if (flag)
			{
				if (rd.m_category == 1)
				{
					rd.m_title = DocmData.GetLabel(38269);
					rd.m_desc = DocmData.GetEscLabel(38098, content2);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38099);
					rd.m_desc = DocmData.GetEscLabel(38100, content);
				}
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38270);
				rd.m_desc = DocmData.GetEscLabel(38102, content2);
			}
			break;
		case REPORT_DISPLAY_TYPE.OCCUPY:
			if (flag)
			{
				rd.m_title = DocmData.GetLabel(38104);
				rd.m_desc = DocmData.GetEscLabel(38105, content2);
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38106);
				rd.m_desc = DocmData.GetEscLabel(38107, content2);
			}
			break;
		case REPORT_DISPLAY_TYPE.HERO_KILLED:
		{
			ReportParamHeroDispose reportParamHeroDispose = (ReportParamHeroDispose)rd.m_param;
			if (reportParamHeroDispose.m_is_self)
			{
				rd.m_title = DocmData.GetLabel(38281);
			}
			else
			{
				rd.m_title = DocmData.GetLabel(38282);
			}
			break;
		}
		case REPORT_DISPLAY_TYPE.HERO_RELEASE:
		{
			ReportParamHeroDispose reportParamHeroDispose2 = (ReportParamHeroDispose)rd.m_param;
			ReportParamPlayerHero captor = reportParamHeroDispose2.m_captor;
			ReportParamPlayerHero rescue = reportParamHeroDispose2.m_rescue;
			if (rd.m_result == 14)
			{
				if (reportParamHeroDispose2.m_is_self)
				{
					rd.m_title = DocmData.GetLabel(38274);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38275);
				}
			}
			else if (rd.m_result == 16)
			{
				if (reportParamHeroDispose2.m_is_self)
				{
					rd.m_title = DocmData.GetLabel(38272);
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38273);
				}
			}
			else if (rd.m_result == 15)
			{
				if (reportParamHeroDispose2.m_is_self)
				{
					rd.m_title = DocmData.GetLabel(38276);
				}
				else if (rescue.m_uid == UserData.GetUserId())
				{
					// When the player is the rescuer, the title depends on whether the hero list
					// has an entry keyed by the player's uid.
					if (reportParamHeroDispose2.m_hero_hash.ContainsKey((int)rescue.m_uid))
					{
						rd.m_title = DocmData.GetLabel(38278);
					}
					else
					{
						rd.m_title = DocmData.GetLabel(38312);
					}
				}
				else
				{
					rd.m_title = DocmData.GetLabel(38277);
				}
			}
			break;
		}
		case REPORT_DISPLAY_TYPE.COLLECT_TAX:
			rd.m_title = DocmData.GetLabel(38347);
			rd.m_desc = DocmData.GetLabel(38349);
			break;
		case REPORT_DISPLAY_TYPE.TOLLAGE:
			rd.m_title = DocmData.GetLabel(38347);
			rd.m_desc = DocmData.GetLabel(38348);
			break;
		default:
			rd.m_title = string.Empty;
			rd.m_desc = string.Empty;
			break;
		}
	}

	/// <summary>
	/// Reads dispatch content: surviving troops and hero from the attacker, plus resources, rewards
	/// and surprise rewards. Any exception is logged and the method returns false.
	/// </summary>
	private static bool ParseDispatchParam(JSONObject disp_json, ref ReportParamDispatch rdp)
	{
		if (!JSONObject.IsValid(disp_json))
		{
			return false;
		}
		try
		{
			rdp.m_troop_list = DataUtil.ParseTroopList(disp_json["attacker"]["lefttroop"]);
			rdp.m_resource_list = DataUtil.ParseResourceList(disp_json["resource"]);
			rdp.m_reward_list = DataUtil.ParseRewardList(disp_json["reward"]);
			rdp.m_extra_reward_list = DataUtil.ParseRewardList(disp_json["surprise"]);
			rdp.m_hero = ParseReportHero(disp_json["attacker"]["hero"]);
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			return false;
		}
	}

	/// <summary>
	/// Reads scout content: scout level, hero, optional battle buffs, resources, buildings, troops,
	/// fortifications and optional defender reinforcements. Returns false on invalid JSON or on any
	/// exception.
	/// </summary>
	private static bool ParseScoutParam(JSONObject scout_json, ref ReportParamScout rsp)
	{
		if (!JSONObject.IsValid(scout_json))
		{
			return false;
		}
		try
		{
			rsp.m_scout_level = (int)scout_json["scoutlv"].l;
			JSONObject jSONObject = scout_json["info"];
			rsp.m_hero = ParseReportHero(jSONObject["hero"]);
			if (jSONObject.HasField("battle_buff"))
			{
				rsp.m_buff_list = ParseReportBuff(jSONObject["battle_buff"]);
			}
			rsp.m_resource_list = DataUtil.ParseScoutResourceList(jSONObject["resource"]);
			rsp.m_building_list = DataUtil.ParseBuildingBasicList(jSONObject["building"]);
			// Removes building entries with id 60 and then, checked at the same index, entries
			// with id 45.
			for (int i = 0; i < rsp.m_building_list.Count; i++)
			{
				BuildingBasic buildingBasic = rsp.m_building_list[i];
				if (buildingBasic.m_id == 60)
				{
					rsp.m_building_list.RemoveAt(i);
				}
				if (i < rsp.m_building_list.Count)
				{
					BuildingBasic buildingBasic2 = rsp.m_building_list[i];
					if (buildingBasic2.m_id == 45)
					{
						rsp.m_building_list.RemoveAt(i);
					}
				}
			}
			rsp.m_research_list = new List<ResearchBasic>();
			rsp.m_target_troop_list = DataUtil.ParseTroopList(jSONObject["troop"]);
			rsp.m_target_citywall_list = DataUtil.ParseCitywallList(jSONObject["fort"]);
			rsp.m_helper_list = new List<ReportWarHelper>();
			rsp.m_reinforce_troop_list = new List<TroopSize>();
			if (jSONObject.HasField("defender_reinforce"))
			{
				JSONObject jSONObject2 = jSONObject["defender_reinforce"];
				int num = 0;
				int count = jSONObject2.list.Count;
				while (num < count)
				{
					JSONObject jSONObject3 = jSONObject2[num];
					ReportWarHelper item = default(ReportWarHelper);
					item = new ReportWarHelper();
					item.m_user_id = (int)jSONObject3["player_uid"].l;
					item.m_name = jSONObject3["player_name"].str;
					item.m_coord = CityModel.IdToCoord((int)jSONObject3["player_spos"].l);
					item.m_troop = default(ReportWarTroopsResult);
					item.m_troop.m_raw = ParseReportTroopList(jSONObject3["rawtroop"]);
					item.m_troop.m_survive = ParseReportTroopList(jSONObject3["lefttroop"]);
					// Only raw and surviving troops are read for each reinforcing player. The died
					// and wounded lists are zero-count copies of the raw list, which keeps all
					// four lists the same length.
					item.m_troop.m_died = ProduceClearTroopList(item.m_troop.m_raw);
					item.m_troop.m_wounded = ProduceClearTroopList(item.m_troop.m_raw);
					rsp.m_helper_list.Add(item);
					num++;
				}
				// Adds up every helper's surviving troops per troop id, then keeps only troop types
				// with a positive total.
				List<TroopSize> list2 = ProduceEmptyTroopList();
				int j = 0;
				int count2 = rsp.m_helper_list.Count;
				while (j < count2)
				{
					ReportWarHelper reportWarHelper = rsp.m_helper_list[j];
					List<TroopSize> survive = reportWarHelper.m_troop.m_survive;
					JSONObject troopJson = GameData.GetTroopJson();
					if (JSONObject.IsValid(troopJson))
					{
						int num2 = Mathf.Min(survive.Count, troopJson.list.Count);
						for (int k = 0; k < num2; k++)
						{
							// survive is sorted by display order, so the troop id, not the index
							// k, selects the slot in list2, whose index equals the troop id.
							// Example: two helpers with 100 and 50 of troop 2 leave list2[2] at
							// 150.
							int troopId = survive[k].m_id;
							TroopSize value = list2[troopId];
							value.m_num += survive[k].m_num;
							list2[troopId] = value;
						}
					}
					j++;
				}
				// Only troop types with a positive total reach the reinforcement list, in troop-id
				// order.
				for (int l = 0; l < list2.Count; l++)
				{
					TroopSize troopSize = list2[l];
					if (troopSize.m_num > 0)
					{
						rsp.m_reinforce_troop_list.Add(list2[l]);
					}
				}
			}
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
		}
		return false;
	}

	/// <summary>
	/// Sums m_num over the list. An empty list gives 0.
	/// </summary>
	public static int GetTroopSum(List<TroopSize> troop_list)
	{
		int num = 0;
		int i = 0;
		int count = troop_list.Count;
		for (; i < count; i++)
		{
			num += troop_list[i].m_num;
		}
		return num;
	}

	/// <summary>
	/// Resets the visibility flags, then enables more sections as the city scout level rises from 1
	/// to 10. Levels outside that range leave everything hidden. Troop and wall detail values rise
	/// from 1 to 3, reinforcements appear at level 7, hero detail types at 9 and 10, and level 10
	/// drops the scout description.
	/// </summary>
	private static void UpdateCityScoutReportByScoutLevel(ref ReportParamScout rsp)
	{
		rsp.ResetFlag();
		// Below level 9, the research with id SCOUT_ID is removed from the list, at most once.
		if (rsp.m_scout_level < 9)
		{
			for (int i = 0; i < rsp.m_research_list.Count; i++)
			{
				if (rsp.m_research_list[i].m_id == SCOUT_ID)
				{
					Debug.LogError("index =" + i + "research is " + rsp.m_research_list[i].m_name + "count" + rsp.m_research_list.Count);
					rsp.m_research_list.RemoveAt(i);
					break;
				}
			}
		}
		switch (rsp.m_scout_level)
		{
		default:
			return;
		case 1:
			rsp.m_show_resource = true;
			rsp.m_show_scout_desc = true;
			return;
		case 2:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_scout_desc = true;
			return;
		case 3:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_citywall_type = 1;
			rsp.m_show_scout_desc = true;
			return;
		case 4:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 1;
			rsp.m_show_citywall_type = 1;
			rsp.m_show_scout_desc = true;
			return;
		case 5:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 2;
			rsp.m_show_citywall_type = 2;
			rsp.m_show_scout_desc = true;
			return;
		case 6:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 2;
			rsp.m_show_citywall_type = 2;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 7:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 2;
			rsp.m_show_citywall_type = 2;
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 8:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 3;
			rsp.m_show_citywall_type = 3;
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 9:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 3;
			rsp.m_show_citywall_type = 3;
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_hero_type = 1;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 10:
			rsp.m_show_building = true;
			rsp.m_show_resource = true;
			rsp.m_show_troop_type = 3;
			rsp.m_show_citywall_type = 3;
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_hero = true;
			rsp.m_show_hero_type = 2;
			return;
		}
	}

	/// <summary>
	/// Throne scouting follows the city pattern without buildings, resources or walls. Hero detail
	/// appears at level 6, reinforcements at level 7, and the description is dropped at level 10.
	/// </summary>
	private static void UpdateThroneScoutReportByScoutLevel(ref ReportParamScout rsp)
	{
		rsp.ResetFlag();
		switch (rsp.m_scout_level)
		{
		default:
			return;
		case 1:
		case 2:
		case 3:
			rsp.m_show_scout_desc = true;
			return;
		case 4:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 1;
			return;
		case 5:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 2;
			return;
		case 6:
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			rsp.m_show_troop_type = 2;
			return;
		case 7:
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_troop_type = 2;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 8:
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_troop_type = 3;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 9:
			rsp.m_show_troop_type = 3;
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_scout_desc = true;
			rsp.m_show_hero = true;
			return;
		case 10:
			rsp.m_show_troop_type = 3;
			rsp.m_show_reinforce_troop = 3;
			rsp.m_show_hero = true;
			return;
		}
	}

	/// <summary>
	/// Wild scouting shows the description through level 8, troop detail from level 4 and the hero
	/// from level 6, with no reinforcements. Troop detail is switched off when the target had no
	/// troops.
	/// </summary>
	private static void UpdateWildScoutReportByScoutLevel(ref ReportParamScout rsp, ReportDetail rd)
	{
		rsp.ResetFlag();
		switch (rsp.m_scout_level)
		{
		default:
			break;
		case 1:
		case 2:
		case 3:
			rsp.m_show_scout_desc = true;
			break;
		case 4:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 1;
			break;
		case 5:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 2;
			break;
		case 6:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 2;
			rsp.m_show_hero = true;
			break;
		case 7:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 2;
			rsp.m_show_hero = true;
			break;
		case 8:
			rsp.m_show_scout_desc = true;
			rsp.m_show_troop_type = 3;
			rsp.m_show_hero = true;
			break;
		case 9:
			rsp.m_show_troop_type = 3;
			rsp.m_show_hero = true;
			break;
		case 10:
			rsp.m_show_troop_type = 3;
			rsp.m_show_hero = true;
			break;
		}
		if (rsp.m_target_troop_list.Count == 0)
		{
			rsp.m_show_troop_type = 0;
		}
	}

	/// <summary>
	/// Merges adjacent entries that share a building id into one entry, joining their levels with
	/// commas in m_extra_str. Example: ids 5, 5, 7 with levels 3, 4, 2 give (5, "3,4") and (7,
	/// "2"). Only adjacent repeats are merged, so the input should already be grouped by id. The
	/// last group is added only when its id is positive, which also keeps the -1 starter out when
	/// the input is empty.
	/// </summary>
	private static List<BuildingBasic> UpdateScoutBuildingList(List<BuildingBasic> in_list)
	{
		List<BuildingBasic> list = new List<BuildingBasic>();
		BuildingBasic item = new BuildingBasic();
		item.m_id = -1;
		int i = 0;
		int count = in_list.Count;
		while (i < count)
		{
			if (item.m_id != in_list[i].m_id)
			{
				if (i != 0)
				{
					list.Add(item);
				}
				item = in_list[i];
				item.m_extra_str = item.m_level.ToString();
			}
			else
			{
				item.m_extra_str = item.m_extra_str + "," + in_list[i].m_level;
			}
			i++;
		}
		if (item.m_id > 0)
		{
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Reads attack content into four troop views: the attacker, the defender (troops plus
	/// fortifications), all attackers and all defenders. Per-player reinforcement lists for each
	/// side follow. Each view is totalled by StatReportWarTroopsResult once its lists are complete.
	/// Returns false on invalid JSON, on an invalid attacker_reinforce section or on any exception.
	/// </summary>
	private static bool ParseAggressionParam(JSONObject aggr_json, ref ReportParamAggression rap)
	{
		if (!JSONObject.IsValid(aggr_json))
		{
			return false;
		}
		try
		{
			rap.m_resource_list = DataUtil.ParseResourceList(aggr_json["resource"]);
			rap.m_reward_list = DataUtil.ParseRewardList(aggr_json["reward"]);
			rap.m_extra_reward_list = DataUtil.ParseRewardList(aggr_json["surprise"]);
			JSONObject jSONObject = aggr_json["attacker"];
			rap.m_source_troop_result = default(ReportWarTroopsResult);
			rap.m_source_troop_result.m_raw = ParseReportTroopList(jSONObject["rawtroop"]);
			rap.m_source_troop_result.m_survive = ParseReportTroopList(jSONObject["lefttroop"]);
			rap.m_source_troop_result.m_died = ParseReportTroopList(jSONObject["deadtroop"]);
			rap.m_source_troop_result.m_wounded = ParseReportTroopList(jSONObject["woundedtroop"]);
			rap.m_source_troop_result = StatReportWarTroopsResult(rap.m_source_troop_result);
			rap.m_source_hero = ParseReportHero(jSONObject["hero"]);
			rap.m_source_hero_status = jSONObject["hero_be_captured"].l == 1;
			rap.m_source_troop_num = jSONObject["kill_troop_num"].l;
			rap.m_source_fort_num = jSONObject["kill_fort_num"].l;
			jSONObject = aggr_json["defender"];
			// The fortification lists are parsed once and appended, after the troops, to both the
			// defender view and the all-defender view.
			ReportWarTroopsResult reportWarTroopsResult = default(ReportWarTroopsResult);
			reportWarTroopsResult.m_raw = ParseReportCitywallList(jSONObject["rawfort"]);
			reportWarTroopsResult.m_survive = ParseReportCitywallList(jSONObject["leftfort"]);
			reportWarTroopsResult.m_died = ParseReportCitywallList(jSONObject["deadfort"]);
			reportWarTroopsResult.m_wounded = ParseReportCitywallList(jSONObject["woundedfort"]);
			rap.m_target_troop_result = default(ReportWarTroopsResult);
			rap.m_target_troop_result.m_raw = ParseReportTroopList(jSONObject["rawtroop"]);
			rap.m_target_troop_result.m_survive = ParseReportTroopList(jSONObject["lefttroop"]);
			rap.m_target_troop_result.m_died = ParseReportTroopList(jSONObject["deadtroop"]);
			rap.m_target_troop_result.m_wounded = ParseReportTroopList(jSONObject["woundedtroop"]);
			rap.m_target_troop_result.m_raw.AddRange(reportWarTroopsResult.m_raw);
			rap.m_target_troop_result.m_survive.AddRange(reportWarTroopsResult.m_survive);
			rap.m_target_troop_result.m_died.AddRange(reportWarTroopsResult.m_died);
			rap.m_target_troop_result.m_wounded.AddRange(reportWarTroopsResult.m_wounded);
			rap.m_target_troop_result = StatReportWarTroopsResult(rap.m_target_troop_result);
			rap.m_target_hero = ParseReportHero(jSONObject["hero"]);
			rap.m_target_hero_status = jSONObject["hero_be_captured"].l == 1;
			rap.m_target_troop_num = jSONObject["kill_troop_num"].l;
			rap.m_target_fort_num = jSONObject["kill_fort_num"].l;
			jSONObject = aggr_json["all_attacker"];
			rap.m_attacker_troop_result = default(ReportWarTroopsResult);
			rap.m_attacker_troop_result.m_raw = ParseReportTroopList(jSONObject["rawtroop"]);
			rap.m_attacker_troop_result.m_survive = ParseReportTroopList(jSONObject["lefttroop"]);
			rap.m_attacker_troop_result.m_died = ParseReportTroopList(jSONObject["deadtroop"]);
			rap.m_attacker_troop_result.m_wounded = ParseReportTroopList(jSONObject["woundedtroop"]);
			rap.m_attacker_troop_result = StatReportWarTroopsResult(rap.m_attacker_troop_result);
			jSONObject = aggr_json["all_defender"];
			rap.m_defender_troop_result = default(ReportWarTroopsResult);
			rap.m_defender_troop_result.m_raw = ParseReportTroopList(jSONObject["rawtroop"]);
			rap.m_defender_troop_result.m_survive = ParseReportTroopList(jSONObject["lefttroop"]);
			rap.m_defender_troop_result.m_died = ParseReportTroopList(jSONObject["deadtroop"]);
			rap.m_defender_troop_result.m_wounded = ParseReportTroopList(jSONObject["woundedtroop"]);
			rap.m_defender_troop_result.m_raw.AddRange(reportWarTroopsResult.m_raw);
			rap.m_defender_troop_result.m_survive.AddRange(reportWarTroopsResult.m_survive);
			rap.m_defender_troop_result.m_died.AddRange(reportWarTroopsResult.m_died);
			rap.m_defender_troop_result.m_wounded.AddRange(reportWarTroopsResult.m_wounded);
			rap.m_defender_troop_result = StatReportWarTroopsResult(rap.m_defender_troop_result);
			rap.m_helper_list = new List<ReportWarHelper>();
			if (aggr_json.HasField("defender_reinforce"))
			{
				JSONObject jSONObject2 = aggr_json["defender_reinforce"];
				int num = 0;
				int count = jSONObject2.list.Count;
				while (num < count)
				{
					JSONObject jSONObject3 = jSONObject2[num];
					ReportWarHelper item = default(ReportWarHelper);
					item = new ReportWarHelper();
					item.m_user_id = (int)jSONObject3["player_uid"].l;
					item.m_name = jSONObject3["player_name"].str;
					item.m_coord = CityModel.IdToCoord((int)jSONObject3["player_spos"].l);
					item.m_troop = default(ReportWarTroopsResult);
					item.m_troop.m_raw = ParseReportTroopList(jSONObject3["rawtroop"]);
					item.m_troop.m_survive = ParseReportTroopList(jSONObject3["lefttroop"]);
					item.m_troop.m_died = ParseReportTroopList(jSONObject3["deadtroop"]);
					item.m_troop.m_wounded = ParseReportTroopList(jSONObject3["woundedtroop"]);
					item.m_troop = StatReportWarTroopsResult(item.m_troop);
					item.m_kill_troop_num = jSONObject3["kill_troop_num"].l;
					item.m_kill_fort_num = jSONObject3["kill_fort_num"].l;
					rap.m_helper_list.Add(item);
					num++;
				}
			}
			rap.m_attacker_helper_list = new List<ReportWarHelper>();
			if (aggr_json.HasField("attacker_reinforce"))
			{
				JSONObject jSONObject4 = aggr_json["attacker_reinforce"];
				if (!JSONObject.IsValid(jSONObject4))
				{
					return false;
				}
				int num2 = 0;
				int count2 = jSONObject4.list.Count;
				while (num2 < count2)
				{
					JSONObject jSONObject5 = jSONObject4[num2];
					ReportWarHelper item2 = default(ReportWarHelper);
					item2 = new ReportWarHelper();
					item2.m_user_id = (int)jSONObject5["player_uid"].l;
					item2.m_name = jSONObject5["player_name"].str;
					item2.m_coord = CityModel.IdToCoord((int)jSONObject5["player_spos"].l);
					item2.m_troop = default(ReportWarTroopsResult);
					item2.m_troop.m_raw = ParseReportTroopList(jSONObject5["rawtroop"]);
					item2.m_troop.m_survive = ParseReportTroopList(jSONObject5["lefttroop"]);
					item2.m_troop.m_died = ParseReportTroopList(jSONObject5["deadtroop"]);
					item2.m_troop.m_wounded = ParseReportTroopList(jSONObject5["woundedtroop"]);
					item2.m_troop = StatReportWarTroopsResult(item2.m_troop);
					item2.m_kill_troop_num = jSONObject5["kill_troop_num"].l;
					item2.m_kill_fort_num = jSONObject5["kill_fort_num"].l;
					rap.m_attacker_helper_list.Add(item2);
					num2++;
				}
			}
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			return false;
		}
	}

	/// <summary>
	/// Reads a reduced attack content with only the attacker's troops and all defenders' troops.
	/// Returns false on invalid JSON or on any exception.
	/// </summary>
	private static bool ParseTribleBattleParam(JSONObject aggr_json, ref ReportParamTribeBattle rap)
	{
		if (!JSONObject.IsValid(aggr_json))
		{
			return false;
		}
		try
		{
			rap.m_resource_list = DataUtil.ParseResourceList(aggr_json["resource"]);
			rap.m_reward_list = DataUtil.ParseRewardList(aggr_json["reward"]);
			JSONObject jSONObject = aggr_json["attacker"];
			rap.m_source_troop_result = default(ReportWarTroopsResult);
			rap.m_source_troop_result.m_raw = ParseReportTroopList(jSONObject["rawtroop"]);
			rap.m_source_troop_result.m_survive = ParseReportTroopList(jSONObject["lefttroop"]);
			rap.m_source_troop_result.m_died = ParseReportTroopList(jSONObject["deadtroop"]);
			rap.m_source_troop_result.m_wounded = ParseReportTroopList(jSONObject["woundedtroop"]);
			rap.m_source_troop_result = StatReportWarTroopsResult(rap.m_source_troop_result);
			jSONObject = aggr_json["defender"];
			jSONObject = aggr_json["all_defender"];
			rap.m_defender_troop_result = default(ReportWarTroopsResult);
			rap.m_defender_troop_result.m_raw = ParseReportTroopList(jSONObject["rawtroop"]);
			rap.m_defender_troop_result.m_survive = ParseReportTroopList(jSONObject["lefttroop"]);
			rap.m_defender_troop_result.m_died = ParseReportTroopList(jSONObject["deadtroop"]);
			rap.m_defender_troop_result.m_wounded = ParseReportTroopList(jSONObject["woundedtroop"]);
			rap.m_defender_troop_result = StatReportWarTroopsResult(rap.m_defender_troop_result);
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			return false;
		}
	}

	/// <summary>
	/// Reads hero-versus-monster content and works out the combo bonuses. The next bonus uses
	/// (combo + 1) mod (max + 1). Example: combo 2 with max 3 gives level 3, while combo 3 with max
	/// 3 wraps to 0, which leaves the next bonus at 0.
	/// </summary>
	private static bool ParseHeroAttackParam(JSONObject hero_attack_json, ref ReportParamHeroAttack rpha)
	{
		if (!JSONObject.IsValid(hero_attack_json))
		{
			return false;
		}
		try
		{
			rpha.m_reward_list = DataUtil.ParseRewardList(hero_attack_json["reward"]);
			rpha.m_extra_list = DataUtil.ParseRewardList(hero_attack_json["surprise"]);
			JSONObject jSONObject = hero_attack_json["attacker"];
			rpha.m_hero = ParseReportHero(jSONObject["hero"]);
			rpha.m_hero_attack_info = ParseHeroAttackInfo(jSONObject["info"]);
			rpha.m_monster = ParseReportMonster(hero_attack_json["defender"]);
			rpha.m_show_combo_effect = true;
			// A combo level of 0 leaves the current bonus at 0.
			rpha.m_cur_bonus = 0f;
			if (rpha.m_hero_attack_info.m_combo_level > 0)
			{
				rpha.m_cur_bonus = HeroSkillModel.GetHeroComboEffect(rpha.m_hero_attack_info.m_combo_level);
			}
			int num = (rpha.m_hero_attack_info.m_combo_level + 1) % (rpha.m_hero_attack_info.m_max_num + 1);
			rpha.m_next_bonus = 0f;
			if (num > 0)
			{
				rpha.m_next_bonus = HeroSkillModel.GetHeroComboEffect(num);
			}
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			return false;
		}
	}

	/// <summary>
	/// Reads the captor, an optional rescuer and an optional hero list. m_is_self is true when the
	/// captor is the current player. Hero list keys are numeric strings turned into ints with
	/// int.Parse, so a non-numeric key throws and the method returns false.
	/// </summary>
	private static bool ParseHeroDispose(JSONObject hero_dispose_json, ref ReportParamHeroDispose rhd)
	{
		if (!JSONObject.IsValid(hero_dispose_json))
		{
			return false;
		}
		try
		{
			ReportParamPlayerHero reportParamPlayerHero = ParsePlayerHero(hero_dispose_json["captor"]);
			rhd.m_captor = reportParamPlayerHero;
			if (reportParamPlayerHero.m_uid == UserData.GetUserId())
			{
				rhd.m_is_self = true;
			}
			if (hero_dispose_json.HasField("saver"))
			{
				ReportParamPlayerHero reportParamPlayerHero2 = ParsePlayerHero(hero_dispose_json["saver"]);
				rhd.m_rescue = reportParamPlayerHero2;
			}
			if (hero_dispose_json.HasField("hero_list"))
			{
				Dictionary<int, ReportParamCaptorHero> dictionary = new Dictionary<int, ReportParamCaptorHero>();
				hero_dispose_json = hero_dispose_json["hero_list"];
				JSONObject jSONObject = null;
				int i = 0;
				int count = hero_dispose_json.keys.Count;
				while (i < count)
				{
					string key = hero_dispose_json.keys[i];
					int key2 = int.Parse(key);
					jSONObject = hero_dispose_json[key];
					ReportParamCaptorHero value = default(ReportParamCaptorHero);
					value = new ReportParamCaptorHero();
					value.m_alnick = jSONObject["al_nick"].str;
					value.m_name = jSONObject["uname"].str;
					value.m_hero_lv = (int)jSONObject["hero_lv"].l;
					value.m_hero_name = jSONObject["hero_name"].str;
					dictionary.Add(key2, value);
					i++;
				}
				rhd.m_hero_hash = dictionary;
			}
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			return false;
		}
	}

	/// <summary>
	/// Invalid JSON gives a default record rather than a failure.
	/// </summary>
	private static ReportParamPlayerHero ParsePlayerHero(JSONObject player_json)
	{
		ReportParamPlayerHero result = default(ReportParamPlayerHero);
		result = new ReportParamPlayerHero();
		if (!JSONObject.IsValid(player_json))
		{
			return result;
		}
		result.m_uid = player_json["uid"].l;
		result.m_alnick = player_json["al_nick"].str;
		result.m_name = player_json["uname"].str;
		return result;
	}

	/// <summary>
	/// Reads optional king info and exactly five tax resource amounts. There is no try block here,
	/// so a missing entry throws up to ParseReportDetail, which catches it and rejects the report.
	/// </summary>
	private static void ParseTaxParam(JSONObject tax_json, ref ReportParamTax rpt)
	{
		if (tax_json.HasField("king_info"))
		{
			rpt.m_king_uid = tax_json["king_info"]["uid"].l;
			rpt.m_king_avatar = tax_json["king_info"]["avatar"].n1;
			rpt.m_king_vip_level = tax_json["king_info"]["vip_level"].n1;
			rpt.m_king_name = tax_json["king_info"]["uname"].str;
			rpt.m_king_alnick = tax_json["king_info"]["alnick"].str;
			rpt.m_king_pos = tax_json["king_info"]["city_pos"].n1;
		}
		List<long> list = new List<long>();
		for (int i = 0; i < 5; i++)
		{
			list.Add(tax_json["tax_resource"][i].l);
		}
		rpt.m_resource_list = list;
	}

	/// <summary>
	/// Reads the visit result (1 means success), the rewards and avatars for both sides. Returns
	/// false on invalid JSON or on any exception.
	/// </summary>
	private static bool ParseVisitParam(JSONObject visit_json, ref ReportParamVisit rpv)
	{
		if (!JSONObject.IsValid(visit_json))
		{
			return false;
		}
		try
		{
			rpv.m_visit_result = (int)visit_json["visit_result"].l == 1;
			rpv.m_source_reward_num = (int)visit_json["source_reward_num"].l;
			rpv.m_target_reward_num = (int)visit_json["target_reward_num"].l;
			rpv.m_source_avatar = (int)visit_json["source_avatar"].l;
			rpv.m_target_avatar = (int)visit_json["target_avatar"].l;
			return true;
		}
		catch (Exception ex)
		{
			if (ex != null && !string.IsNullOrEmpty(ex.Message))
			{
				Debuger.LogError(ex.Message);
			}
			else
			{
				Debuger.LogError("Exception null");
			}
			return false;
		}
	}

	/// <summary>
	/// Builds troop entries from a count array whose index is the troop id, limited to the shorter
	/// of the array and the troop table. Each entry takes its force and display order from the
	/// table. The list is then sorted by display order, so positions no longer match ids. Invalid
	/// or non-array input gives an empty list.
	/// </summary>
	private static List<TroopSize> ParseReportTroopList(JSONObject json_list)
	{
		List<TroopSize> list = new List<TroopSize>();
		JSONObject troopJson = GameData.GetTroopJson();
		if (JSONObject.IsValid(troopJson) && JSONObject.IsValid(json_list) && json_list.type == JSONObject.Type.ARRAY)
		{
			int num = Mathf.Min(json_list.list.Count, troopJson.list.Count);
			for (int i = 0; i < num; i++)
			{
				TroopSize item = default(TroopSize);
				item = new TroopSize();
				item.m_id = i;
				item.m_num = (int)json_list[i].l;
				item.m_force = (int)troopJson[i]["a"]["a9"].l;
				item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, item.m_id);
				item.m_name = DocmData.GetTroopName(item.m_id);
				item.m_display_order = (int)troopJson[i]["a"]["a16"].l;
				item.m_troop_type = 0;
				list.Add(item);
			}
		}
		list.Sort((TroopSize x, TroopSize y) => x.m_display_order.CompareTo(y.m_display_order));
		return list;
	}

	/// <summary>
	/// Works the same way as ParseReportTroopList for fortifications, using the city wall table and
	/// m_troop_type 1.
	/// </summary>
	private static List<TroopSize> ParseReportCitywallList(JSONObject json_list)
	{
		List<TroopSize> list = new List<TroopSize>();
		JSONObject cityWallJson = GameData.GetCityWallJson();
		if (JSONObject.IsValid(cityWallJson) && JSONObject.IsValid(json_list) && json_list.type == JSONObject.Type.ARRAY)
		{
			int num = Mathf.Min(json_list.list.Count, cityWallJson.list.Count);
			for (int i = 0; i < num; i++)
			{
				TroopSize item = default(TroopSize);
				item = new TroopSize();
				item.m_id = i;
				item.m_num = (int)json_list[i].l;
				item.m_force = (int)cityWallJson[i]["a"]["a9"].l;
				item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.CITY_WALL, item.m_id);
				item.m_name = DocmData.GetCityWallName(item.m_id);
				item.m_display_order = (int)cityWallJson[i]["a"]["a16"].l;
				item.m_troop_type = 1;
				list.Add(item);
			}
		}
		list.Sort((TroopSize x, TroopSize y) => x.m_display_order.CompareTo(y.m_display_order));
		return list;
	}

	/// <summary>
	/// Returns copies of the entries with m_num set to 0, keeping ids, names and order.
	/// </summary>
	private static List<TroopSize> ProduceClearTroopList(List<TroopSize> ts_list)
	{
		List<TroopSize> list = new List<TroopSize>();
		int i = 0;
		int count = ts_list.Count;
		for (; i < count; i++)
		{
			TroopSize item = ts_list[i];
			item.m_num = 0;
			list.Add(item);
		}
		return list;
	}

	/// <summary>
	/// Creates one zero-count entry per troop table row in id order, so the list index equals the
	/// troop id.
	/// </summary>
	private static List<TroopSize> ProduceEmptyTroopList()
	{
		List<TroopSize> list = new List<TroopSize>();
		JSONObject troopJson = GameData.GetTroopJson();
		if (JSONObject.IsValid(troopJson))
		{
			int count = troopJson.list.Count;
			for (int i = 0; i < count; i++)
			{
				TroopSize item = default(TroopSize);
				item = new TroopSize();
				item.m_id = i;
				item.m_num = 0;
				item.m_force = (int)troopJson[i]["a"]["a9"].l;
				item.m_icon_name = DataUtil.GetIconName(ICON_TYPE.TROOP, item.m_id);
				item.m_name = DocmData.GetTroopName(item.m_id);
				item.m_display_order = (int)troopJson[i]["a"]["a16"].l;
				list.Add(item);
			}
		}
		return list;
	}

	/// <summary>
	/// Fills the four totals and m_force_diff (the force of died plus wounded troops). It then
	/// drops every index whose raw count is 0 from all four lists, so the lists must be the same
	/// length and aligned. Walking from the end keeps each removal from shifting indexes not yet
	/// visited. Example: raw counts 0, 5, 0 leave only the middle entry in every list.
	/// </summary>
	private static ReportWarTroopsResult StatReportWarTroopsResult(ReportWarTroopsResult rwtr)
	{
		rwtr.m_raw_num = DataUtil.GetTotalTroopNum(rwtr.m_raw);
		rwtr.m_survive_num = DataUtil.GetTotalTroopNum(rwtr.m_survive);
		rwtr.m_died_num = DataUtil.GetTotalTroopNum(rwtr.m_died);
		rwtr.m_wounded_num = DataUtil.GetTotalTroopNum(rwtr.m_wounded);
		rwtr.m_force_diff = DataUtil.GetTotalTroopForce(rwtr.m_died);
		rwtr.m_force_diff += DataUtil.GetTotalTroopForce(rwtr.m_wounded);
		int count = rwtr.m_raw.Count;
		for (int num = count - 1; num >= 0; num--)
		{
			if (rwtr.m_raw[num].m_num == 0)
			{
				rwtr.m_raw.RemoveAt(num);
				rwtr.m_survive.RemoveAt(num);
				rwtr.m_died.RemoveAt(num);
				rwtr.m_wounded.RemoveAt(num);
			}
		}
		return rwtr;
	}

	/// <summary>
	/// Reads a knight array of id, level and gained experience. A level of 0 or invalid JSON gives
	/// m_has_knight false.
	/// </summary>
	private static ReportKnight ParseReportKnight(JSONObject knight_json)
	{
		ReportKnight result = default(ReportKnight);
		result.m_has_knight = false;
		if (JSONObject.IsValid(knight_json))
		{
			result.m_level = (int)knight_json[1].l;
			if (result.m_level > 0)
			{
				result.m_id = (int)knight_json[0].l;
				result.m_name = DocmData.GetKnightName(result.m_id);
				result.m_icon_name = DataUtil.GetIconName(ICON_TYPE.KNIGHT, result.m_id);
				result.m_add_exp = (int)knight_json[2].l;
				result.m_has_knight = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Reads a hero array of name, level, id and optional gained experience. A level of 0 or
	/// invalid JSON means there is no hero. m_max_level is set when the level equals
	/// GameData.GetMaxLevel().
	/// </summary>
	private static ReportHero ParseReportHero(JSONObject hero_json)
	{
		ReportHero result = default(ReportHero);
		result.m_has_hero = false;
		result.m_max_level = false;
		if (JSONObject.IsValid(hero_json))
		{
			result.m_level = (int)hero_json[1].l;
			if (result.m_level > 0)
			{
				result.m_has_hero = true;
				result.m_name = hero_json[0].str;
				result.m_id = (int)hero_json[2].l;
				result.m_icon_name = DataUtil.GetIconName(ICON_TYPE.HERO_SMALL, result.m_id);
				if (hero_json.list.Count > 3)
				{
					result.m_add_exp = (int)hero_json[3].l;
				}
				else
				{
					result.m_add_exp = 0;
				}
				if (result.m_level == GameData.GetMaxLevel())
				{
					result.m_max_level = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Sums the crit counts over all attack_info entries, while combo level, combo percent and max
	/// count come from the last entry. The percent is divided by 100 as an integer, so 250 becomes
	/// 2. Normal attacks are attack_num minus the total crits.
	/// </summary>
	private static HeroAttackInfo ParseHeroAttackInfo(JSONObject hero_info_json)
	{
		HeroAttackInfo result = default(HeroAttackInfo);
		if (JSONObject.IsValid(hero_info_json))
		{
			int i = 0;
			int count = hero_info_json["attack_info"].list.Count;
			for (; i < count; i++)
			{
				result.m_crit_attack_num += (int)hero_info_json["attack_info"][i][0].l;
				result.m_combo_level = (int)hero_info_json["attack_info"][i][1].l;
				result.m_combo_attack_percent = (int)hero_info_json["attack_info"][i][2].l / 100;
				result.m_max_num = (int)hero_info_json["attack_info"][i][3].l;
			}
			result.m_normal_attack_num = (int)hero_info_json["attack_num"].l - result.m_crit_attack_num;
			if (result.m_crit_attack_num > 0)
			{
				result.m_is_crit = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Reads monster id, level, total hp, defense, current hp and lost hp. m_loss_hp_percent holds
	/// current hp over total hp: 300 of 1200 gives 0.25. The icon is set whenever the defender JSON
	/// is valid, using wild id 0 when the monster array is missing.
	/// </summary>
	private static ReportMonster ParseReportMonster(JSONObject defense_json)
	{
		ReportMonster result = default(ReportMonster);
		if (JSONObject.IsValid(defense_json))
		{
			JSONObject jSONObject = defense_json["monster"];
			if (JSONObject.IsValid(jSONObject))
			{
				result.m_wild_id = (int)jSONObject[0].l;
				result.m_level = (int)jSONObject[1].l;
				result.m_total_hp = (int)jSONObject[2].l;
				result.m_defense = (int)jSONObject[3].l;
				result.m_current_hp = (int)jSONObject[4].l;
				result.m_loss_hp = (int)jSONObject[5].l;
				result.m_loss_hp_percent = 1f * (float)result.m_current_hp / (float)result.m_total_hp;
			}
			result.m_icon_name = DataUtil.GetIconName(ICON_TYPE.MAP_TILE, result.m_wild_id);
		}
		return result;
	}

	/// <summary>
	/// Each buff pair is an id and a bonus in hundredths, so 1500 becomes 15.
	/// </summary>
	private static List<ReportBuff> ParseReportBuff(JSONObject buffs_json)
	{
		List<ReportBuff> list = new List<ReportBuff>();
		if (JSONObject.IsValid(buffs_json))
		{
			int i = 0;
			int count = buffs_json.list.Count;
			for (; i < count; i++)
			{
				ReportBuff reportBuff = default(ReportBuff);
				reportBuff = new ReportBuff();
				reportBuff.m_id = (int)buffs_json[i][0].l;
				reportBuff.m_bouns = (float)buffs_json[i][1].l / 100f;
				reportBuff.m_type = BuffInfoModel.GetBuffRewardTypeById(reportBuff.m_id);
				reportBuff.m_name = BuffInfoModel.GetBuffName(reportBuff.m_id);
				reportBuff.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUFF_INFO, reportBuff.m_id);
				list.Add(reportBuff);
			}
		}
		return list;
	}

	/// <summary>
	/// Maps a report type to a display type. For types 0 and 1, the tile type at index 5 of the
	/// target array refines the choice. Invalid JSON gives tile type -1, which lands in the attack
	/// and city-scout fallbacks. Unknown report types give INVILAD.
	/// </summary>
	public static REPORT_DISPLAY_TYPE GetReportDisplayType(JSONObject wild_json, int report_type)
	{
		REPORT_DISPLAY_TYPE result = REPORT_DISPLAY_TYPE.INVILAD;
		int tile_type = -1;
		if (JSONObject.IsValid(wild_json))
		{
			tile_type = (int)wild_json[5].l;
		}
		switch (report_type)
		{
		case 0:
			if (tile_type == 6)
			{
				result = REPORT_DISPLAY_TYPE.BATTLE;
			}
			else if (tile_type == 5)
			{
				result = REPORT_DISPLAY_TYPE.TRIBE;
			}
			else
			{
				result = REPORT_DISPLAY_TYPE.ATTACK;
			}
			break;
		case 1:
			if (tile_type == 2 || tile_type == 4)
			{
				result = REPORT_DISPLAY_TYPE.SCOUT_WILD;
			}
			else if (tile_type == 6)
			{
				result = REPORT_DISPLAY_TYPE.SCOUT_BATTLE_TRIBE;
			}
			else if (tile_type == 5)
			{
				result = REPORT_DISPLAY_TYPE.SCOUT_BATTLE_TRIBE;
			}
			else if (tile_type == 8 || tile_type == 7)
			{
				result = REPORT_DISPLAY_TYPE.SCOUT_THRONE;
			}
			else
			{
				result = REPORT_DISPLAY_TYPE.SCOUT_CITY;
			}
			break;
		case 3:
			result = REPORT_DISPLAY_TYPE.REINFORCE;
			break;
		case 2:
			result = REPORT_DISPLAY_TYPE.TRANSPORT;
			break;
		case 4:
			result = REPORT_DISPLAY_TYPE.OCCUPY;
			break;
		case 9:
			result = REPORT_DISPLAY_TYPE.HERO_FIGHT;
			break;
		case 10:
			result = REPORT_DISPLAY_TYPE.HERO_COLLECT;
			break;
		case 5:
			result = REPORT_DISPLAY_TYPE.RALLY_WAR;
			break;
		case 6:
			result = REPORT_DISPLAY_TYPE.RALLY_REINFORCE;
			break;
		case 7:
			result = REPORT_DISPLAY_TYPE.HERO_RELEASE;
			break;
		case 8:
			result = REPORT_DISPLAY_TYPE.HERO_KILLED;
			break;
		case 11:
			result = REPORT_DISPLAY_TYPE.HERO_ASSIGN;
			break;
		case 12:
			result = REPORT_DISPLAY_TYPE.VISIT;
			break;
		case 13:
			result = REPORT_DISPLAY_TYPE.COLLECT_TAX;
			break;
		case 14:
			result = REPORT_DISPLAY_TYPE.TOLLAGE;
			break;
		default:
			result = REPORT_DISPLAY_TYPE.INVILAD;
			break;
		}
		return result;
	}

	public static DetailReportList GetOccupyReportList()
	{
		return m_occupy_report_list;
	}

	public static DetailReportList GetVisitReportList()
	{
		return m_visit_report_list;
	}

	/// <summary>
	/// Builds a report_get request for one page of the main list.
	/// </summary>
	public static MdNetParam RequestMainReportList(int page = 1)
	{
		MdNetParam mdNetParam = new MdNetParam(Const.s_server_url, "report_get", 21);
		mdNetParam.m_cur_page = page;
		return mdNetParam;
	}

	/// <summary>
	/// Builds a report_detail_get request for one page of a group's second-level list, sending the
	/// group type as key0.
	/// </summary>
	public static MdNetParam RequestSecondReportList(int type, int page = 1)
	{
		MdNetParam mdNetParam = new MdNetParam(Const.s_server_url, "report_detail_get", 21);
		mdNetParam.AddParam("key0", type);
		mdNetParam.m_cur_page = page;
		return mdNetParam;
	}

	/// <summary>
	/// Encodes the list as 'op:id' pairs joined by commas: op 1 with ids 7 and 9 gives "1:7,1:9".
	/// The trailing comma is removed, so the list must not be empty.
	/// </summary>
	public static MdNetParam RequestMarkAsReadReportList(List<MailParam> mail_list)
	{
		MdNetParam mdNetParam = new MdNetParam(Const.s_server_url, "report_read", 21);
		string text = string.Empty;
		foreach (MailParam mail_param in mail_list)
		{
			string text2 = text;
			text = text2 + mail_param.m_op_type + ":" + mail_param.m_mail_id + ",";
		}
		text = text.Remove(text.Length - 1);
		mdNetParam.AddParam("key0", text);
		return mdNetParam;
	}

	/// <summary>
	/// Uses the same encoding as the read request and sends it as report_del.
	/// </summary>
	public static MdNetParam RequestDeleteReportList(List<MailParam> mail_list)
	{
		MdNetParam mdNetParam = new MdNetParam(Const.s_server_url, "report_del", 21);
		string text = string.Empty;
		foreach (MailParam mail_param in mail_list)
		{
			string text2 = text;
			text = text2 + mail_param.m_op_type + ":" + mail_param.m_mail_id + ",";
		}
		text = text.Remove(text.Length - 1);
		mdNetParam.AddParam("key0", text);
		return mdNetParam;
	}

	public static MdNetParam RequestGetReportDetail(long report_id)
	{
		MdNetParam mdNetParam = new MdNetParam(Const.s_server_url, "op_report_get", 21);
		mdNetParam.AddParam("key0", report_id);
		return mdNetParam;
	}

	/// <summary>
	/// Returns true for any result other than 0, 1, 11, 14, 15 and 16.
	/// </summary>
	public static bool IsInvalidReport(int report_result)
	{
		if (report_result != 0 && report_result != 14 && report_result != 16 && report_result != 15 && report_result != 1 && report_result != 11)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// For a type 8 report shared by uid, sets m_is_self against uid instead of the current player
	/// and stores the updated content back in rd.m_param.
	/// </summary>
	public static void SetShareHeroReport(bool alliance_report, int uid, ref ReportDetail rd)
	{
		if (alliance_report && uid != -1 && rd.m_type == 8)
		{
			ReportParamHeroDispose reportParamHeroDispose = (ReportParamHeroDispose)rd.m_param;
			if (reportParamHeroDispose.m_captor.m_uid == uid)
			{
				reportParamHeroDispose.m_is_self = true;
			}
			else
			{
				reportParamHeroDispose.m_is_self = false;
			}
            rd.m_param = reportParamHeroDispose;
		}
	}
}
