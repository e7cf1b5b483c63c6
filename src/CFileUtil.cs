/*
 * Reads, writes, appends and deletes text files, resolving relative paths under
 * Application.persistentDataPath; writing and appending create missing folders first.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Text file helpers. A relative path is taken under Application.persistentDataPath.
/// </summary>
public class CFileUtil
{
    public static string LoadFile(string path)
    {
        path = FullPath(path);
        if (!File.Exists(path))
        {
            // A missing file reads as an empty string, the same as an empty file.
            return string.Empty;
        }
        return File.ReadAllText(path);
    }

    public static void SaveFile(string path, string content)
    {
        path = FullPath(path);
        MakeDir(path);
        // Null content writes an empty file instead of failing.
        File.WriteAllText(path, content ?? string.Empty);
    }

    public static void AppendFile(string path, string content)
    {
        path = FullPath(path);
        MakeDir(path);
        File.AppendAllText(path, content ?? string.Empty);
    }

    public static void DeleteFile(string path)
    {
        path = FullPath(path);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static string FullPath(string path)
    {
        // Absolute paths stay as they are; "logs/a.txt" becomes persistentDataPath/logs/a.txt.
        return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
    }

    private static void MakeDir(string path)
    {
        string dir = Path.GetDirectoryName(path);
        // A bare file name has an empty directory part, which is skipped.
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }
}
