/*
 * Keeps one text log, TestLog.txt, in a TestLog folder under Util.GetPersistentDataPath(). The
 * constructor creates both folders and an empty log if they are missing. Write and Clear replace
 * the contents, Read returns them, and Append reads the whole file and saves it back with the new
 * text after a CRLF.
 */
using UnityEngine;
using System.IO;

public class TestLogUtil
{
    public TestLogUtil()
    {
        init();
    }

    public void Write(string content)
    {
        WriteTestLog(GetSampleName(), content);
    }

    public void Append(string content)
    {
        AppendTestLog(GetSampleName(), content);
    }

    public void Clear()
    {
        WriteTestEmptyLog();
    }

    public string Read()
    {
        return ReadTestLog(GetSampleName());
    }

    private void init()
    {
        CheckTestLogPath();
    }

    private string GetFolderName()
    {
        return "TestLog/";
    }

    private string GetSampleName()
    {
        return "TestLog.txt";
    }

    private string GetDataPath()
    {
        return Util.GetPersistentDataPath() + GetFolderName();
    }

    private string TestSamplePath()
    {
        return GetDataPath() + GetSampleName();
    }

    /// <summary>
    /// Creates the persistent data folder before the TestLog subfolder inside it, then creates an
    /// empty log only if none exists, so existing content survives construction.
    /// </summary>
    private void CheckTestLogPath()
    {
        string data_path = Util.GetPersistentDataPath();
        DirectoryInfo data_dir = new DirectoryInfo(data_path);
        if (!data_dir.Exists)
        {
            data_dir.Create();
        }
        data_path = data_dir.FullName;

        data_dir = new DirectoryInfo(GetDataPath());
        if (!data_dir.Exists)
        {
            data_dir.Create();
        }
        data_path = data_dir.FullName;

        FileInfo cache_file = new FileInfo(TestSamplePath());
        if (!cache_file.Exists)
        {
            WriteTestEmptyLog();
        }
    }

    private void WriteTestEmptyLog()
    {
        string log_content = string.Empty;
        WriteTestLog(GetSampleName(), log_content);
    }

    private void WriteTestLog(string file_name, string file_content)
    {
        CFileUtil.SaveFile(GetDataPath() + file_name, file_content);
    }

    private string ReadTestLog(string file_name)
    {
        return CFileUtil.LoadFile(GetDataPath() + file_name);
    }

    /// <summary>
    /// The CRLF is added even when the log is empty, so the first append after Clear begins with a
    /// blank line.
    /// </summary>
    private void AppendTestLog(string file_name, string file_content)
    {
        string old_content = ReadTestLog(file_name);
        old_content = old_content + "\r\n" + file_content;
        CFileUtil.SaveFile(GetDataPath() + file_name, old_content);
    }
}
