/*
 * Decides whether a game function is available, using a server switch table, a local config
 * switch, and requirement lists from the game_func_open table. IsRequireMeeted chains these
 * checks: the server switch must be open, and then the function's requirements are evaluated
 * through DataUtil.
 */
using System.Collections.Generic;
using UnityEngine;

public class FuncOpenModel
{
    /// <summary>
    /// A stored value of 1 means the function is switched off. Any other value, a missing key or a
    /// missing table counts as open.
    /// </summary>
    public static bool HasFuncOpen(int func_open_type)
    {
        JSONObject obj = OpData.GetFuncOpen(); 
        if (obj != null && JSONObject.IsValid(obj))
        {
            JSONObject json_obj = obj;
            if (json_obj.HasField(func_open_type.ToString()))
            {
                return (json_obj[func_open_type.ToString()].l == 1) ? false : true;
            }
        }
        return true; 
    }

    /// <summary>
    /// Only the main UI icon switch is known locally; any other type is logged and treated as
    /// closed.
    /// </summary>
    public static bool HasLocalFuncOpen(int func_open_type)
    {
        switch (func_open_type)
        {
            case (int)FuncOpenType.FUNC_OPEN_MAIN_UI_ICON:
                return ConfigUtil.GetBoolField(ConfigType.MAIN_SCENE_BUBBLE); 
        }
        Debug.Log("can't find local switch type:" + func_open_type);
        return false; 
    }

    /// <summary>
    /// Needs the server switch open and an entry in game_func_open; with no entry, the function
    /// counts as not met.
    /// </summary>
    public static bool IsRequireMeeted(int func_open_type)
    {
        if (!HasFuncOpen(func_open_type))
        {
            return false; 
        }
        DataTable data_table = DataManager.GetTable("game_func_open");
        if (data_table != null && data_table.m_data != null)
        {
            JSONObject json_data = data_table.m_data;
            if (json_data.HasField(func_open_type.ToString()))
            {
                CheckRequirement check_result = ParseRequireList(json_data[func_open_type.ToString()]);
                return (check_result.m_check_result == (int)CheckRequireResult.CHECK_MEETED) ? true : false;
            }
        }
        return false;
    }

    /// <summary>
    /// Every requirement in r0 must hold. Each unmet one sets the bit of its type in the lack mask,
    /// e.g. unmet types 2 and 5 give 36. If r0 fails, any single met requirement in r1 clears the
    /// mask. The final result comes from DataUtil.GetRequireCheckResult on that mask, and only r0
    /// entries go into the returned list.
    /// </summary>
    private static CheckRequirement ParseRequireList(JSONObject data)
    {
        ulong lack_calssify = 0;
        List< Requirement> require_list = new List< Requirement>();
        CheckRequirement check_result = new CheckRequirement();
        bool has_meeted_require = true;
        Requirement require = new Requirement();
        if (JSONObject.IsValid(data))
        {
            JSONObject need_json = data["r0"];
            if (JSONObject.IsValid(need_json))
            {
                JSONObject json_data = need_json;
                for (int i = 0; i < json_data.list.Count; ++i)
                {
                    require = DataUtil.ParseRequire(json_data.list[i]);
                    if (!require.m_meeted)
                    {
                        has_meeted_require = false;
                        lack_calssify |= 1ul << require.m_type;
                    }

                    require_list.Add(require);
                }
            }
            if (!has_meeted_require)
            {
                need_json = data["r1"];
                if (JSONObject.IsValid(need_json))
                {
                    JSONObject json_data = need_json;
                    for (int i = 0; i < json_data.list.Count; ++i)
                    {
                        require = DataUtil.ParseRequire(json_data.list[i]);
                        if (require.m_meeted && !has_meeted_require)
                        {
                            has_meeted_require = true;
                            lack_calssify = 0;
                        }
                    }
                }
            }
        }
        check_result.m_require_list = require_list;
        check_result.m_lack_classify = lack_calssify;
        check_result.m_check_result = (int)CheckRequireResult.CHECK_SUCCESS;
        check_result.m_check_result = DataUtil.GetRequireCheckResult(check_result.m_lack_classify);
        return check_result;
    }
}
