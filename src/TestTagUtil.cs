/*
 * Keeps a list of saved command entries, each a model, a command string and a directory, and
 * stores them in TestTag.json under the persistent data path. The constructor makes sure the file
 * exists and then loads it into memory. Every call that adds or removes entries rewrites the whole
 * file from the list. The file holds a JSON array of objects with "md", "cmd" and "dir" fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//classs
public class TestTagItem{
	/// <summary>
	/// Saved as its integer value under "md" and cast back to CMD_MODEL when loading.
	/// </summary>
	public CMD_MODEL m_cur_model ;
	public string m_cur_cmd;
	public string m_cur_dir;
};


public class TestTagUtil {

	List<TestTagItem> m_tag_table  = new List<TestTagItem>();

	public TestTagUtil() {
		init ();
		// The order matters: init writes an empty array when the file is missing, so ReadTag
		// always finds a file to parse.
		ReadTag ();
	}

	//UI
	public void SetTag(TestTagItem tag){
		m_tag_table.Add (tag);
		WriteTag ();
	}

	/// <summary>
	/// An out-of-range index returns null instead of throwing.
	/// </summary>
	public TestTagItem ReadTag (int idx) {
		if (idx < 0 || idx >= m_tag_table.Count) {
			return null;
		}
		return m_tag_table [idx];
	}

	/// <summary>
	/// Returns the live list, so changes made through it reach the file only on the next SetTag or
	/// DelTag call.
	/// </summary>
	public List<TestTagItem> ReadAllTag () {
		return m_tag_table;
	}

	/// <summary>
	/// An out-of-range index is ignored and the file is not rewritten.
	/// </summary>
	public void DelTag (int idx){
		if (idx < 0 || idx >= m_tag_table.Count) {
			return ;
		}
		m_tag_table.RemoveAt (idx);
		WriteTag ();
	}

	public void DelAllTag () {
		m_tag_table.Clear ();
		WriteTag ();
	}

	public int Count {
		get {
			return m_tag_table.Count;
		}
	}

	// data
	void init() {
		m_tag_table = new List<TestTagItem>();
		CheckPath();
	}

	void CheckPath() {
		string path = Util.GetPersistentDataPath ();
		System.IO.DirectoryInfo di = new System.IO.DirectoryInfo (path);
		if (di.Exists == false) {
			di.Create ();
		}
		path = di.FullName;

		string filename = path + "TestTag.json";
		System.IO.FileInfo fi = new System.IO.FileInfo (filename);
		if (fi.Exists == false) {
			// The list is still empty here, so a fresh file holds an empty array.
			WriteTag ();
		}
	}

	string TagTablePath() {
		return Util.GetPersistentDataPath () + "TestTag.json";
	}

	void WriteTag() {
		string path = TagTablePath ();

		// make Tag table
		JSONObject full_root = new JSONObject (JSONObject.Type.ARRAY);
		JSONObject json_root = new JSONObject (JSONObject.Type.OBJECT);
		TestTagItem tag_item = new TestTagItem ();
		for (int i = 0;i < m_tag_table.Count;i++) {
			json_root = new JSONObject (JSONObject.Type.OBJECT);
			tag_item = m_tag_table [i];
			json_root.AddField ("md", (int)tag_item.m_cur_model);
			json_root.AddField ("cmd", tag_item.m_cur_cmd);
			json_root.AddField ("dir", tag_item.m_cur_dir);
			full_root.Add (json_root);
		}

		// write text
		CFileUtil.SaveFile (path,full_root.ToString());
	}

	void ReadTag() {
		// cleat
		m_tag_table.Clear ();

		// read string
		string strTag = CFileUtil.LoadFile (TagTablePath ());
		// root
		JSONObject full_root = new JSONObject (strTag);
		JSONObject json_root = new JSONObject(JSONObject.Type.OBJECT);
		TestTagItem tag_item = new TestTagItem ();
		for (int i = 0; i < full_root.list.Count;i++) {
			json_root = full_root [i];
			tag_item = new TestTagItem ();
			// Numbers come back as a long through .l and are narrowed to int before the enum cast.
			// For example, a stored 2 becomes (CMD_MODEL)2.
			tag_item.m_cur_model = (CMD_MODEL)(int)json_root["md"].l;
			tag_item.m_cur_cmd = json_root ["cmd"].str;
			tag_item.m_cur_dir = json_root ["dir"].str;
			m_tag_table.Add (tag_item);
		}
	}

}
