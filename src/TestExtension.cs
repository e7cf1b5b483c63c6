/*
 * Extension methods for any object: three use reflection on its runtime type, searching public and
 * non-public, instance and static members, to read one field or list field and method names. A
 * fourth serializes the object to compact JSON with Newtonsoft.Json.
 */
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using JsonDotNet.Extras.CustomConverters;

// 对反射方式字段读取的扩展
public static class TestExtension
{
    // 根据字段的名字获取值
    public static object GetFieldValue(this object instance,string fieldName)
    {
        FieldInfo fi = instance.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        // Returns null both when no field of that name exists and when the field holds null, so a
        // caller cannot tell the two apart.
        return fi == null ? null : fi.GetValue(instance);
    }

    // 获取全部字段信息，并转换成字符串链表
    public static List<string> GetFieldsName(this object instance)
    {
        List<string> field_list = new List<string>();
        FieldInfo[] field_array = instance.GetType().GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        for (int i = 0; i < field_array.Length;i++ )
        {
            field_list.Add(field_array[i].Name);
        }
        return field_list;
    }

    // 获取全部方法的信息，并转换成字符串链表
    public static List<string> GetMethodsName(this object instance)
    {
        List<string> field_list = new List<string>();
        // DeclaredOnly limits this list to methods declared on the runtime type itself, which the
        // field listing does not request. Property accessors appear here as get_ and set_ methods.
        MethodInfo[] field_array = instance.GetType().GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        for (int i = 0; i < field_array.Length; i++)
        {
            field_list.Add(field_array[i].Name);
        }
        return field_list;
    }

    // 将任意对象保存成一个json格式的字符串
    public static string ToJsonString(this object instance)
    {
        List<JsonConverter> json_setting_list = new List<JsonConverter>();
        json_setting_list.Add(new JsonTransformConverter());

        JsonSerializerSettings json_setting = new JsonSerializerSettings();
        json_setting.Converters = json_setting_list;
        // Ignore skips any member that would point back to an object already being written, so a
        // cyclic object graph serializes instead of throwing.
        json_setting.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;

        string json_str = JsonConvert.SerializeObject(instance, Newtonsoft.Json.Formatting.None, json_setting);
        return json_str;
    }
}
