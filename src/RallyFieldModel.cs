/*
 * Fills a RallyFieldBrief from buff totals and a basic factor. The buff 48 troop count is scaled
 * by 1 plus buff 110 divided by 10000, so 2500 on 400 troops gives 500, truncated to an int.
 */
using UnityEngine;

public class RallyFieldModel 
{
	public RallyFieldModel () {}

	public static RallyFieldBrief GetRallyFieldBrief()
	{
		RallyFieldBrief brief = new RallyFieldBrief();

		brief.m_march_count = BuffModel.GetTotalBuff(44, true);
		brief.m_troops_num = BuffModel.GetTotalBuff(48, true);

		float percent =  BuffModel.GetTotalBuff(110, true) / 10000f;
		brief.m_troops_num = (int)((1f + percent) * brief.m_troops_num);

		brief.m_rally_war_num = BuffModel.GetTotalBuff(130, true);
		brief.m_max_march_size = GameData.GetBasicFactor(81);

		return brief;
	}
}
