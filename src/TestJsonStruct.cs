/*
 * Plain data classes for the JSON record tools: the catalog and content entries that
 * TestJsonRecordUtil reads and writes, a child-node listing for browsing a JSON tree, and filter
 * results. Only JsonDir and JsonFitler carry logic, each turning its lists into a multi-line text
 * view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


// 记录目录的结构
public class TestJsonRecordCatalogItem
{
    // 记录目录
    public string m_cur_dir = string.Empty;

    // 记录状态
    public bool m_is_recording = false;
}

// 记录内容的结构
public class TestJsonRecordContentItem
{
    // 记录所在目录
    public string m_record_dir = string.Empty;

    // 记录时间
    public long m_record_time = 0;

    // 记录内容
    public JSONObject m_json_con;
}

// 访问子节点记录结构体
public class JsonDirItem
{
    public string m_field_name = string.Empty;
    public JSONObject.Type m_type = JSONObject.Type.NULL;
    public bool m_is_leaf_node = false;
    public JSONObject m_json_child_data;
}

// 访问子节点结构体
public class JsonDir
{
    public int m_dir_field_num;
    public JSONObject.Type m_dir_type;
    public List<JsonDirItem> m_dir_data;
    public string m_cur_dir;

    public JsonDir()
    {

    }

    public string ToPrintString(string field)
    {
        string output = "Keys in node \"" + field + "\":\r\n";
        // m_dir_data must be set before this runs; each child prints as its field name followed by
        // its JSON type in parentheses.
        for (int i = 0; i < m_dir_data.Count; i++)
        {
            output += "\r\n";
            output += m_dir_data[i].m_field_name;
            output += "(" + m_dir_data[i].m_type.ToString() + ")";
        }
        return output;
    }
}

// 信息筛选记录的结构
public class JsonFitlerItem
{
    public string m_json_name = string.Empty;
    public JSONObject m_json_data;
}

// 节点筛选记录的结构
public class NodeFitlerItem
{
    public bool m_is_leaf_node = false;
    public bool m_is_fitler_value = false;

    public string m_cur_dir = string.Empty;

    public string m_field_name = string.Empty;
    public object m_field_value = null;
    public JSONObject.Type m_type = JSONObject.Type.NULL;
    public JSONObject m_json_child_data;


}

// 筛选查询用的数据结构
public class JsonFitler
{
    // 筛选手段
    public bool m_is_fitler_json;

    // TESTDATA筛选栏数目
    public int m_fitler_num;

    // 筛选栏key
    public List<string> m_fitler_key;

    // 节点筛选结果
    public List<NodeFitlerItem> m_node_fitler_data;

    // 整体筛选结果
    public List<JsonFitlerItem> m_json_fitler_data;

    public JsonFitler()
    {

    }

    public string ToPrintString()
    {
        string filter_key = string.Empty;
        // Keys are joined with '&' by prefixing each one and then dropping the first character:
        // ["a", "b"] becomes "&a&b" and then "a&b". With no keys the string stays empty.
        for (int i = 0; i < m_fitler_key.Count; i++)
        {
            filter_key = filter_key + "&" + m_fitler_key[i];
        }

        if (!string.IsNullOrEmpty(filter_key))
        {
            filter_key = filter_key.Substring(1);
        }

        // m_is_fitler_json picks which result list is printed, so only that list needs to be set.
        if (m_is_fitler_json)
        {
            string jsons_str = "Find json contains \"" + filter_key + "\":\r\n";
            for (int i = 0; i < m_json_fitler_data.Count; i++)
            {
                jsons_str += "\r\n";
                // Each line is numbered with a three-digit index, as in the record lists.
                jsons_str += "[" + i.ToString("D3") + "]";
                jsons_str += m_json_fitler_data[i].m_json_name;
            }
            return jsons_str;
        }
        else
        {
            string nodes_str = "Find node contains \"" + filter_key + "\":\r\n";
            for (int i = 0; i < m_node_fitler_data.Count; i++)
            {
                nodes_str += "\r\n";
                nodes_str += "[" + i.ToString("D3") + "]";
                // A value match prints the stored value, which must be non-null; otherwise the
                // field name and JSON type are shown. Either way, the node's dir follows on its
                // own line.
                if (m_node_fitler_data[i].m_is_fitler_value)
                {
                    nodes_str += m_node_fitler_data[i].m_field_value.ToString();
                }
                else
                {
                    nodes_str += m_node_fitler_data[i].m_field_name;
                    nodes_str += "(" + m_node_fitler_data[i].m_type.ToString() + ")";
                }
                nodes_str += "\r\n";
                nodes_str += "(dir : " + m_node_fitler_data[i].m_cur_dir + ")";
                nodes_str += "\r\n";
            }
            return nodes_str;
        }


    }
}
