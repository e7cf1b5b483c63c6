/*
 * Builds this server's scene-effect themes from the op_svr_conf table. Each theme entry is an
 * array holding a scene prefab, a camera prefab and a duration. A missing table or invalid JSON
 * yields an empty list. In builds that are neither release nor encrypted, each duration is divided
 * by 5, e.g. 60 becomes 12.
 */
using System.Collections.Generic;

public class SceneEffectModel
{
	public static List<SceneEffectParam> GetSceneEffectParamList()
	{
		List<SceneEffectParam> scene_effect_list = new List<SceneEffectParam>();
		
		DataTable dt = DataManager.GetTable("op_svr_conf");
		
		if (dt != null && dt.m_data != null)
		{
			JSONObject json = dt.m_data;
			if (JSONObject.IsValid(json))
			{
				// Entries are keyed by the player's server id as a string, and their theme array
				// is read from there.
				JSONObject json1 = json[UserData.GetServerId().ToString()]["theme"];
				for (int i = 0; i < json1.list.Count; ++i)
				{
					scene_effect_list.Add(ParseSceneEffectParam(json1[i]));
				}
			}
		}
		
		return scene_effect_list;
	}
	
	private static SceneEffectParam ParseSceneEffectParam(JSONObject json)
	{
		SceneEffectParam scene_effect_param = new SceneEffectParam();
		// An invalid entry yields a param with default fields.
		if (JSONObject.IsValid(json))
		{
			scene_effect_param.scene_effect_prefab = json[0].str;
			scene_effect_param.camera_effect_prefab = json[1].str;
			scene_effect_param.duration = (int)json[2].l;
			if (!Const.IS_RELEASE && !Const.WITH_ENCRYPT)
			{
				scene_effect_param.duration /= 5.0f;
			}
		}
		
		return scene_effect_param;
	}
	
	public SceneEffectModel ()
	{
	}
}
