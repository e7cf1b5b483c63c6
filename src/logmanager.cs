/*
 * Keeps a rolling in-memory log, and writes CB records to files that a background coroutine
 * uploads. The lazily created singleton starts Sender, which after login picks the earliest-named
 * finished file under the persistent log folder, posts it, and deletes it on success. AddCBLog
 * writes records to a .txt_tmp file only after login, with a nonzero basic factor 87, and in
 * release builds. Every record, CB or debug, also enters the in-memory cache. Temporary files
 * become .txt files after SAVE_COUNT records, or when Sender finds nothing finished to send.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Text;
using System.Text.RegularExpressions;

public class LogManager : MonoBehaviour
{
    public static LogManager instance
    {
        get { return Instance; }
    }

    private static LogManager m_instance = null;

    public static GameObject m_manager = null;

    private static bool m_is_quiting = false;

    // The collector is the game server setting (Const.s_server_url), not a fixed address.
    private static String CB_URL { get { return Const.s_server_url + "?command=cb_log&"; } }
    public static readonly Regex LOG_REGEX = new Regex(@"<(\d)><(\d+)>(.*)\n");

    private static readonly String LOGFILE_PATH = Application.persistentDataPath + "/log";
    private static readonly String LOGFILE_PREFIX = "log_";
    private static readonly String LOGFILE_SUFFIX = ".txt";
    private static readonly String LOGFILE_SUFFIX_TMP = ".txt_tmp";
    private static readonly String LOGFILE_PATTERN = "*.txt";
    private static readonly String LOGFILE_PATTERN_TMP = "*.txt_tmp";
    private static readonly string LOGFILE_TIME_REGEX = LOGFILE_PREFIX + @"(\w*)" + LOGFILE_SUFFIX;
    private static String m_cur_logfile_name = null;

    private static readonly int SAVE_COUNT = 100;
    private static readonly int MAX_RECORD_SIZE = 10240;
    /// <summary>
    /// Counts the records written to the current temporary file; AddCBLog increments it before
    /// SaveLog, which writes nothing while it is zero.
    /// </summary>
    private int m_log_count = 0;

    private static readonly float SAVE_CHECK_INTERVAL = 1.0f;
    /// <summary>
    /// Used after an upload timeout, when the log folder is missing, or when no file is waiting and
    /// GuideModel.IsClaim(1) holds; every other wait uses UPLOAD_INTERVAL.
    /// </summary>
    private static readonly float UPLOAD_IDLE_INTERVAL = 120f;
    private static readonly float UPLOAD_INTERVAL = 5f;
    private static readonly float CB_TIMEOUT = 60f;

    /// <summary>
    /// Holds at most the newest MAX_RECORD_SIZE characters of formatted records, as returned by
    /// GetAllLog.
    /// </summary>
    private StringBuilder m_record_cache = new StringBuilder();
    private StringBuilder m_upload_result = new StringBuilder();

    public static LogManager Instance
    {
        get
        {
            // After OnApplicationQuit no new instance is created. An existing GameObject named
            // LogManager is reused, but a new LogManager component is always added to it and its
            // Sender coroutine started.
            if (m_instance == null && !m_is_quiting)
            {
                m_manager = GameObject.Find("LogManager");
                if (m_manager == null)
                    m_manager = new GameObject("LogManager");

                if (m_manager != null)
                {
                    m_instance = m_manager.AddComponent(typeof(LogManager)) as LogManager;

                    m_instance.StartCoroutine(m_instance.Sender());
                }
            }

            return m_instance;
        }
    }

    public string GenCBLogString(LOG_TYPE log_type, String window)
    {
        // Produces one tab-separated line of game time and window, followed by six comma-separated
        // identifiers and a CRLF ending.
        return (TimerManager.GameTime() + "\t" +
                window + "\t" +
                UserData.GetUserId() + "," +
                UserData.GetServerId() + "," +
                UserData.GetCityId() + "," +
                UserData.GetAllianceId() + "," +
                Util.GetAdvertiseId() + "," +
                Util.GetPlatform() + "\r\n");
    }

    public String GenLogString(LOG_TYPE log_type, String content)
    {
        // With a type whose int value is 1, game time 500 and content "hi", the result is
        // "<1><500>hi\n".
        return ("<" + (int)log_type + ">" + "<" + TimerManager.GameTime() + ">" + content + "\n");
    }

    public void AddCBLog(LOG_TYPE log_type, String content)
    {
        String content_all = GenCBLogString(log_type, content);

        // Only the file write is gated here; the line below always adds the record to the cache,
        // wrapped again by GenLogString.
        if (DataManager.LoginOver && GameData.GetBasicFactor(87) != 0 && Const.IS_RELEASE)
        {
            ++m_log_count;
            SaveLog(content_all);
        }

        AddDebugLog(log_type, content_all);
    }

    public void AddDebugLog(LOG_TYPE log_type, String content)
    {
        String data = GenLogString(log_type, content);

        m_record_cache.Append(data);
        if (m_record_cache.Length > MAX_RECORD_SIZE)
        {
            // Trims from the front: a cache of 10300 characters loses its first 60, which may cut
            // a record in the middle.
            m_record_cache.Remove(0, m_record_cache.Length - MAX_RECORD_SIZE);
        }
    }

    public String GetTmpLogFileName(long time = -1)
    {
        if (time == -1)
        {
            time = DateTime.Now.Ticks;
        }

        // Names embed DateTime ticks, so files created later get larger numbers.
        return LOGFILE_PATH + "/" + LOGFILE_PREFIX + time.ToString() + LOGFILE_SUFFIX_TMP;
    }

    public void FinishTmpLogFile(String filename)
    {
        if (File.Exists(filename))
        {
            // The new name ends in LOGFILE_SUFFIX, the extension Sender searches for with
            // LOGFILE_PATTERN.
            File.Move(filename, filename.Replace(LOGFILE_SUFFIX_TMP, LOGFILE_SUFFIX));
        }
    }

    public void SaveLog(String log)
    {
        if (!Directory.Exists(LOGFILE_PATH))
        {
            Directory.CreateDirectory(LOGFILE_PATH);
        }

        long now = DateTime.Now.Ticks;

        if (now > 0 && m_log_count > 0)
        {
            // On the 101st record, the current file is finished and the count resets to 1. Because
            // the renamed file no longer exists under its temporary name, the check below then
            // starts a new file for this record.
            if (m_log_count > SAVE_COUNT)
            {
                FinishTmpLogFile(m_cur_logfile_name);
                m_log_count = 1;
            }


            // Also covers the first write after startup, and a file that Sender has renamed in the
            // meantime.
            if (m_cur_logfile_name == null || !File.Exists(m_cur_logfile_name))
            {
                m_cur_logfile_name = GetTmpLogFileName(now);
            }

            CFileUtil.AppendFile(m_cur_logfile_name, log);
        }
    }

    public IEnumerator Sender()
    {
        while (true)
        {
            if (DataManager.LoginOver)
            {
                // A zero factor ends the coroutine for good; Instance does not restart it while
                // the instance exists.
                if (GameData.GetBasicFactor(87) == 0)
                    yield break;

                if (Directory.Exists(LOGFILE_PATH))
                {
                    var files = Directory.GetFiles(LOGFILE_PATH, LOGFILE_PATTERN);
                    if (files.Length > 0)
                    {
                        var send_fn = files[0];

                        // Picks the smallest path by string comparison; for tick-stamped names of
                        // equal length, that is the oldest file.
                        for (int i = 1; i < files.Length; ++i)
                        {
                            if (send_fn.CompareTo(files[i]) > 0)
                                send_fn = files[i];
                        }

                        m_upload_result.Remove(0, m_upload_result.Length);
                        m_upload_result.Append(CFileUtil.LoadFile(send_fn));

                        float start_t = Time.realtimeSinceStartup;

                        // rt is the current Unix time in whole seconds.
                        String upload_url = CB_URL + "app_id=" + Const.APP_ID +
                                            "&ver=" + Const.CLIENT_VERSION.ToString() +
                                            "&rt=" + (long)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds +
                                            "&did=" + Util.GetDeviceId();

                        WWWForm form = new WWWForm();
                        form.AddField("data", m_upload_result.ToString());
                        WWW www = new WWW(upload_url, form);

                        bool is_timeout = false;
                        // Checks once per frame until the request finishes or CB_TIMEOUT seconds
                        // of real time pass.
                        while (!www.isDone && !is_timeout)
                        {
                            if (Time.realtimeSinceStartup - start_t > CB_TIMEOUT)
                                is_timeout = true;

                            yield return null;
                        }

                        // A failed or timed-out file stays on disk, so the next pass picks the
                        // same file again.
                        if (!is_timeout && www.error == null)
                        {
                            Debug.Log("upload log file: " + send_fn);
                            File.Delete(send_fn);
                        }
                        else
                        {
                            Debug.LogError("!!upload log file FAILED: " + send_fn + " ERROR: " + www.error);
                        }

                        if (is_timeout)
                        {
                            yield return new WaitForSeconds(UPLOAD_IDLE_INTERVAL);
                        }
                        else
                        {
                            yield return new WaitForSeconds(UPLOAD_INTERVAL);
                        }
                    }
                    else
                    {
                        // Nothing is finished, so every temporary file is renamed, including the
                        // one SaveLog is appending to. SaveLog then starts a new file.
                        var tmp_files = Directory.GetFiles(LOGFILE_PATH, LOGFILE_PATTERN_TMP);

                        if (tmp_files.Length > 0)
                        {
                            for (int i = 0; i < tmp_files.Length; ++i)
                            {
                                FinishTmpLogFile(tmp_files[i]);
                            }

                            yield return new WaitForSeconds(UPLOAD_INTERVAL);
                        }
                        else if (GuideModel.IsClaim(1))
                        {
                            yield return new WaitForSeconds(UPLOAD_IDLE_INTERVAL);
                        }
                        else
                        {
                            yield return new WaitForSeconds(UPLOAD_INTERVAL);
                        }
                    }
                }
                else
                {
                    yield return new WaitForSeconds(UPLOAD_IDLE_INTERVAL);
                }
            }
            else
            {
                // Before login, Sender only polls at UPLOAD_INTERVAL.
                yield return new WaitForSeconds(UPLOAD_INTERVAL);
            }
        }
    }

    public string GetAllLog()
    {
        return m_record_cache.ToString();
    }

    public static void CBLog(String content)
    {
        // Static entry points go through Instance, which creates the logger on first use.
        Instance.AddCBLog(LOG_TYPE.CB, content);
    }

    public static void DebugLog(String content)
    {
        Instance.AddDebugLog(LOG_TYPE.DEBUG, content);
    }

    void OnApplicationPause()
    {
    }

    void OnApplicationQuit()
    {
        // Stops Instance from creating a new logger while the application shuts down.
        m_is_quiting = true;
    }
}
