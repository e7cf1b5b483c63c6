using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

/// <summary>
/// Shared helpers: parameter tokens in object names, transform lookups, number and time formats,
/// and the paths and ids of this device.
/// </summary>
public static class Util
{
    public static int MAX_NAME_LENGTH = 16;
    private static string DEVICE_ID_KEY = "device_id";
    private static DateTime s_unix_start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #region param
    /// <summary>
    /// A parameter token is "[value]" put in front of an object name, e.g. AddParam(3) + "place" is
    /// "[3]place". '%', '[' and ']' inside the value are escaped, so any string can be carried.
    /// </summary>
    public static string AddParam(object value)
    {
        string str = value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        str = str.Replace("%", "%25").Replace("[", "%5B").Replace("]", "%5D");
        return "[" + str + "]";
    }

    /// <summary>
    /// The tokens of a name, unescaped and in order: the leading ones ("[3]item"), then those that
    /// follow the name ("resource_item[3]"); empty when there are none.
    /// </summary>
    public static List<string> GetParamList(string name)
    {
        List<string> ret = new List<string>();
        string rest = SplitParam(name, ret);
        SplitParam(rest.Substring(Math.Max(rest.IndexOf('['), 0)), ret);
        return ret;
    }

    /// <summary>
    /// The name with every leading token replaced by "_d_": "[3][7]soul_mat_item" gives
    /// "_d__d_soul_mat_item", so a click on it calls action__d__d_soul_mat_item.
    /// </summary>
    public static string GetActionName(string obj_name)
    {
        List<string> param_list = new List<string>();
        string rest = SplitParam(obj_name, param_list);
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < param_list.Count; i++)
        {
            sb.Append("_d_");
        }
        return sb.Append(rest).ToString();
    }

    /// <summary>
    /// The name without its leading tokens.
    /// </summary>
    public static string RemoveParam(string name)
    {
        return SplitParam(name, null);
    }

    private static string SplitParam(string name, List<string> param_list)
    {
        if (name == null)
        {
            return string.Empty;
        }
        int pos = 0;
        while (pos < name.Length && name[pos] == '[')
        {
            int end = name.IndexOf(']', pos + 1);
            if (end < 0)
            {
                break;
            }
            if (param_list != null)
            {
                string str = name.Substring(pos + 1, end - pos - 1);
                param_list.Add(str.Replace("%5D", "]").Replace("%5B", "[").Replace("%25", "%"));
            }
            pos = end + 1;
        }
        return name.Substring(pos);
    }
    #endregion

    #region transform
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }

    public static void SetActive(Transform trans, bool state)
    {
        if (trans != null)
        {
            trans.gameObject.SetActive(state);
        }
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeSelf;
    }

    public static Transform GetTrans(GameObject root, string name)
    {
        return root == null ? null : GetTrans(root.transform, name);
    }

    /// <summary>
    /// Finds a descendant by exact name, inactive ones included; the shallowest one wins. When none
    /// exists, root.Find(name) is asked last.
    /// </summary>
    public static Transform GetTrans(Transform root, string name)
    {
        if (root == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform cur = queue.Dequeue();
            for (int i = 0; i < cur.childCount; i++)
            {
                Transform child = cur.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return root.Find(name);
    }

    /// <summary>
    /// Like GetTrans, but only an object that is active in the hierarchy counts.
    /// </summary>
    public static Transform GetActiveTrans(Transform root, string name)
    {
        List<Transform> list = new List<Transform>();
        GetContainTrans(root, name, ref list);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].name == name && list[i].gameObject.activeInHierarchy)
            {
                return list[i];
            }
        }
        Transform ret = root == null ? null : root.Find(name);
        return ret != null && ret.gameObject.activeInHierarchy ? ret : null;
    }

    public static List<Transform> GetAllTransContains(Transform root, string part)
    {
        List<Transform> ret = new List<Transform>();
        GetContainTrans(root, part, ref ret);
        return ret;
    }

    /// <summary>
    /// Adds every descendant whose name contains part, inactive ones included, shallowest first.
    /// </summary>
    public static void GetContainTrans(Transform root, string part, ref List<Transform> ret)
    {
        if (root == null)
        {
            return;
        }
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(root);
        while (queue.Count > 0)
        {
            Transform cur = queue.Dequeue();
            for (int i = 0; i < cur.childCount; i++)
            {
                Transform child = cur.GetChild(i);
                if (child.name.Contains(part))
                {
                    ret.Add(child);
                }
                queue.Enqueue(child);
            }
        }
    }

    /// <summary>
    /// The component on the object itself, else the first one below it.
    /// </summary>
    public static T GetOneWidget<T>(this Transform trans) where T : Component
    {
        if (trans == null)
        {
            return null;
        }
        T ret = trans.GetComponent<T>();
        if (ret == null)
        {
            ret = trans.GetComponentInChildren<T>(true);
        }
        return ret;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        if (go == null)
        {
            return;
        }
        go.layer = layer;
        Transform trans = go.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            SetLayer(trans.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Gives every renderer below root the render queue queue, or base_queue when queue is negative,
    /// so models and particles draw in front of the NGUI widgets.
    /// </summary>
    public static void AdjustRenderQueue(Transform root, int base_queue, int queue)
    {
        if (root == null)
        {
            return;
        }
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].material != null)
            {
                renderers[i].material.renderQueue = queue >= 0 ? queue : base_queue;
            }
        }
    }

    /// <summary>
    /// Puts the effect's renderers on the layer of its root, so the camera that draws the window
    /// draws the effect too.
    /// </summary>
    public static void AdaptParticles(Transform root)
    {
        if (root == null)
        {
            return;
        }
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].gameObject.layer = root.gameObject.layer;
        }
    }

    /// <summary>
    /// Moves an open window up by offset_y (e.g. above the keyboard); 0 puts it back.
    /// </summary>
    public static void ChangeWindowPos(string plugin_name, int offset_y, bool is_tween)
    {
        Transform trans = WindowManager.GetPluginTrans(plugin_name, false);
        if (trans == null)
        {
            return;
        }
        Vector3 pos = new Vector3(trans.localPosition.x, offset_y, trans.localPosition.z);
        if (is_tween)
        {
            TweenPosition.Begin(trans.gameObject, 0.2f, pos);
        }
        else
        {
            trans.localPosition = pos;
        }
    }
    #endregion

    #region format
    /// <summary>
    /// 1234567 gives "1,234,567".
    /// </summary>
    public static string LongValueToCommaString(long value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "1,234,567" gives 1234567; text that is no number gives 0.
    /// </summary>
    public static long CommaStringToLongValue(string str)
    {
        long ret = 0;
        if (str != null)
        {
            long.TryParse(str.Replace(",", string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ret);
        }
        return ret;
    }

    /// <summary>
    /// Short form with K, M or B and at most decimals digits, cut not rounded: 999 gives "999",
    /// 12345 gives "12.3K", 12000 gives "12K", 1500000 gives "1.5M".
    /// </summary>
    public static string LongValueToString(long value, int decimals = 1)
    {
        string[] units = { "K", "M", "B" };
        double num = value;
        int unit = -1;
        while (Math.Abs(num) >= 1000 && unit < units.Length - 1)
        {
            num /= 1000;
            unit++;
        }
        if (unit < 0)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
        double factor = Math.Pow(10, Math.Max(decimals, 0));
        num = Math.Truncate(num * factor) / factor;
        string format = decimals > 0 ? "0." + new string('#', decimals) : "0";
        return num.ToString(format, CultureInfo.InvariantCulture) + units[unit];
    }

    /// <summary>
    /// 3725 gives "01:02:05"; hours are not wrapped at a day.
    /// </summary>
    public static string SecToHMS(int sec)
    {
        sec = Math.Max(sec, 0);
        return string.Format("{0:00}:{1:00}:{2:00}", sec / 3600, sec / 60 % 60, sec % 60);
    }

    /// <summary>
    /// 90061 gives "1d 01:01:01"; under a day it is SecToHMS.
    /// </summary>
    public static string SecToDHMS(long sec)
    {
        sec = Math.Max(sec, 0);
        long day = sec / 86400;
        string hms = SecToHMS((int)(sec % 86400));
        return day > 0 ? day + "d " + hms : hms;
    }

    /// <summary>
    /// The two largest non-zero units: 90061 gives "1d 1h", 3725 gives "1h 2m", 45 gives "45s".
    /// </summary>
    public static string SecToString(long sec)
    {
        sec = Math.Max(sec, 0);
        long[] values = { sec / 86400, sec / 3600 % 24, sec / 60 % 60, sec % 60 };
        string[] units = { "d", "h", "m", "s" };
        int first = 0;
        while (first < values.Length - 1 && values[first] == 0)
        {
            first++;
        }
        string ret = values[first] + units[first];
        if (first < values.Length - 1 && values[first + 1] > 0)
        {
            ret += " " + values[first + 1] + units[first + 1];
        }
        return ret;
    }

    /// <summary>
    /// Whole days, a started day counting as one: 86400 gives "1", 86401 gives "2".
    /// </summary>
    public static string SecToDay(int sec)
    {
        return ((Math.Max(sec, 0) + 86399) / 86400).ToString();
    }

    /// <summary>
    /// Hours and minutes: 5400 gives "01:30".
    /// </summary>
    public static string SecToHourTime(int sec)
    {
        sec = Math.Max(sec, 0);
        return string.Format("{0:00}:{1:00}", sec / 3600, sec / 60 % 60);
    }

    /// <summary>
    /// A unix time as "yyyy-MM-dd HH:mm:ss" (UTC).
    /// </summary>
    public static string SecToYMDHMS(long unix_time)
    {
        return UnixTimeToDateTime(unix_time).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    public static DateTime UnixTimeToDateTime(long unix_time)
    {
        return s_unix_start.AddSeconds(unix_time);
    }

    /// <summary>
    /// A unix time (the game time) as "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public static string GetYearMonthDayTime(long time)
    {
        return SecToYMDHMS(time);
    }

    /// <summary>
    /// How long ago, from elapsed seconds: "just now", "5m ago", "3h ago", "2d ago".
    /// </summary>
    public static string TimeToFormatString(int elapsed)
    {
        if (elapsed < 60)
        {
            return "just now";
        }
        if (elapsed < 3600)
        {
            return elapsed / 60 + "m ago";
        }
        if (elapsed < 86400)
        {
            return elapsed / 3600 + "h ago";
        }
        return elapsed / 86400 + "d ago";
    }

    public static string TimeToFormat(int elapsed)
    {
        return TimeToFormatString(elapsed);
    }

    public static Coord IntToCoord(int city_id)
    {
        return CityModel.IdToCoord(city_id);
    }

    /// <summary>
    /// Letters, digits, '_' and spaces are allowed; the length counts characters.
    /// </summary>
    public static EnumErrType CheckInputName(string name, int min_len)
    {
        if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
        {
            return EnumErrType.name_empty_err;
        }
        if (name.Length < min_len)
        {
            return EnumErrType.name_short_err;
        }
        if (name.Length > MAX_NAME_LENGTH)
        {
            return EnumErrType.name_length_err;
        }
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];
            if (!char.IsLetterOrDigit(c) && c != '_' && c != ' ')
            {
                return EnumErrType.name_sp_char_err;
            }
        }
        return EnumErrType.none;
    }

    /// <summary>
    /// True when str1 contains str2, ignoring case; an empty str2 keeps every name.
    /// </summary>
    public static bool CompareStringCaseInsensitive(string str1, string str2)
    {
        return str1 != null && str1.IndexOf(str2, StringComparison.OrdinalIgnoreCase) >= 0;
    }
    #endregion

    #region device
    /// <summary>
    /// Made once and kept in PlayerPrefs, so it stays the same across runs.
    /// </summary>
    public static string GetDeviceId()
    {
        string id = PlayerPrefs.GetString(DEVICE_ID_KEY, string.Empty);
        if (id == string.Empty)
        {
            id = Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(DEVICE_ID_KEY, id);
            PlayerPrefs.Save();
        }
        return id;
    }

    /// <summary>
    /// This machine has no advertising id; the device id stands for it.
    /// </summary>
    public static string GetAdvertiseId()
    {
        return GetDeviceId();
    }

    public static string GetPlatform()
    {
        return System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    public static string GetPersistentDataPath()
    {
        return Application.persistentDataPath + "/";
    }

    public static string GetAssetPath()
    {
        return Application.persistentDataPath + "/asset";
    }

    /// <summary>
    /// Folder of the local protocol JSON files (e.g. svr_bounty.json).
    /// </summary>
    public static string GetProtocolPath()
    {
        return Application.dataPath + "/protocol/";
    }

    /// <summary>
    /// The bundle file's bytes, or null when it is not there.
    /// </summary>
    public static byte[] LoadAssetBundle(string path, string name)
    {
        string file = Path.Combine(path, name);
        return File.Exists(file) ? File.ReadAllBytes(file) : null;
    }
    #endregion
}
