/*
 * Caches the PlayerPrefs config object in s_config on first use and serves typed reads from it.
 * Fields that are absent or invalid fall back to a default for their type. Every write changes the
 * cached object and stores the whole JSON string again, so the cache and the stored string match
 * after each call.
 */
using UnityEngine;

/// <summary>
/// Local settings, one JSON object kept in PlayerPrefs under "config"; a field is named after its
/// ConfigType in lower case. Unset switches are on.
/// </summary>
public class ConfigUtil
{
    private const string PREFS_KEY = "config";

    private static JSONObject s_config;

    public static void ModifyField(ConfigType type, JSONObject value)
    {
        ModifyField(FieldName(type), value);
    }

    public static void ModifyField(string name, JSONObject value)
    {
        JSONObject config = GetConfig();
        config.SetField(name, value);
        PlayerPrefs.SetString(PREFS_KEY, config.ToString());
    }

    /// <summary>
    /// Writes the default of every field that is not set yet.
    /// </summary>
    public static void ModifyDefaultField()
    {
        JSONObject config = GetConfig();
        foreach (ConfigType type in System.Enum.GetValues(typeof(ConfigType)))
        {
            if (!config.HasField(FieldName(type)))
            {
                config.SetField(FieldName(type), GetDefault(type));
            }
        }
        PlayerPrefs.SetString(PREFS_KEY, config.ToString());
    }

    public static int GetIntField(ConfigType type)
    {
        JSONObject field = GetField(type);
        // A bool field reads as 1 or 0, so switches can also be read through GetIntField.
        return field.type == JSONObject.Type.BOOL ? (field.b ? 1 : 0) : (int)field.l;
    }

    public static bool GetBoolField(ConfigType type)
    {
        JSONObject field = GetField(type);
        // A number field reads as true when it is not zero.
        return field.type == JSONObject.Type.BOOL ? field.b : field.l != 0;
    }

    private static JSONObject GetField(ConfigType type)
    {
        JSONObject field = GetConfig()[FieldName(type)];
        // The default is returned but not stored; only ModifyDefaultField writes defaults.
        return JSONObject.IsValid(field) ? field : GetDefault(type);
    }

    private static JSONObject GetConfig()
    {
        if (s_config == null)
        {
            s_config = new JSONObject(PlayerPrefs.GetString(PREFS_KEY, "{}"));
            // Stored text that does not parse to an object is replaced by an empty object in
            // memory.
            if (s_config.type != JSONObject.Type.OBJECT)
            {
                s_config = new JSONObject(JSONObject.Type.OBJECT);
            }
        }
        return s_config;
    }

    private static JSONObject GetDefault(ConfigType type)
    {
        switch (type)
        {
            case ConfigType.LANGUAGE:
            case ConfigType.URL_TYPE:
            case ConfigType.VERSION:
            case ConfigType.ACCOUNT:
            case ConfigType.QUICK_LOGIN_KEY:
                // Five types default to the number 0, two to false, and every other type to true.
                return new JSONObject(0);
            case ConfigType.IS_ACCOUNT_REPLACE:
            case ConfigType.USE_QUICK_LOGIN:
                return new JSONObject(false);
            default:
                return new JSONObject(true);
        }
    }

    private static string FieldName(ConfigType type)
    {
        // For example, USE_QUICK_LOGIN becomes "use_quick_login".
        return type.ToString().ToLower();
    }
}
