// Stand-in for the game's server: answers every HTTP request on 127.0.0.1 with the tables of a state folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
    private static readonly JsonDocumentOptions s_json_options = new JsonDocumentOptions
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
    };

    private HttpListener m_listener;
    private Thread m_thread;

    public string StateDir { get; private set; }

    // Stamps each reply's ret_time (unix seconds): the wall clock, or the game's clock a host hands it.
    public Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

    // One line per request as printed ("<command> key0=.. key1=.. other=.."); lock it while reading.
    public readonly List<string> Requests = new List<string>();

    public GameServer(string state_dir)
    {
        StateDir = Path.GetFullPath(state_dir);
    }

    // Port 0 picks a free loopback port. Returns the port listened on.
    public int Start(int port)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        m_listener = new HttpListener();
        m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        m_listener.Start();
        m_thread = new Thread(Run) { IsBackground = true, Name = "GameServer" };
        m_thread.Start();
        return port;
    }

    public void Stop()
    {
        if (m_listener == null)
        {
            return;
        }
        m_listener.Close();
        m_listener = null;
        m_thread.Join(2000);
    }

    // Waits until a request with this command has arrived (also one that came before the call).
    public bool WaitForCommand(string command, int timeout_ms)
    {
        DateTime end = DateTime.UtcNow.AddMilliseconds(timeout_ms);
        lock (Requests)
        {
            while (true)
            {
                foreach (string line in Requests)
                {
                    if (line == command || line.StartsWith(command + " ", StringComparison.Ordinal))
                    {
                        return true;
                    }
                }
                TimeSpan left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    return false;
                }
                Monitor.Wait(Requests, left);
            }
        }
    }

    private void Run()
    {
        HttpListener listener = m_listener;
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            Handle(ctx);
        }
    }

    private void Handle(HttpListenerContext ctx)
    {
        int status = 200;
        byte[] body;
        try
        {
            List<KeyValuePair<string, string>> fields = ParseForm(ctx.Request.Url.Query.TrimStart('?'));
            if (ctx.Request.HasEntityBody)
            {
                using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                {
                    fields.AddRange(ParseForm(reader.ReadToEnd()));
                }
            }
            string command = Field(fields, "command") ?? string.Empty;
            string line = FormatLine(command, fields);
            Console.WriteLine(line);
            lock (Requests)
            {
                Requests.Add(line);
                Monitor.PulseAll(Requests);
            }
            body = Encoding.UTF8.GetBytes(BuildReply(command, Field(fields, "key0"), Field(fields, "seq")).ToJsonString());
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("GameServer: " + e.Message);
            status = 500;
            body = Encoding.UTF8.GetBytes(e.Message);
        }
        try
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
        catch (Exception)
        {
        }
    }

    private JsonObject BuildReply(string command, string key0, string seq)
    {
        JsonObject reply = null;
        string cmd_file = Path.Combine(StateDir, "cmd", command + ".json");
        bool valid = command.Length > 0 && command != ".." && command.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        // A reply for the request's first key (cmd/<command>.<key0>.json, a mail type, ...) comes
        // before the command's own.
        string key_file = Path.Combine(StateDir, "cmd", command + "." + key0 + ".json");
        if (valid && key0 != null && key0.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && File.Exists(key_file))
        {
            cmd_file = key_file;
        }
        if (valid && File.Exists(cmd_file))
        {
            JsonNode node = ReadJson(cmd_file);
            reply = node as JsonObject;
            if (reply == null || (!reply.ContainsKey("res_header") && !reply.ContainsKey("res_data")))
            {
                reply = new JsonObject { ["res_data"] = node };
            }
        }
        else
        {
            JsonObject tables = new JsonObject();
            if (Directory.Exists(StateDir))
            {
                string[] files = Directory.GetFiles(StateDir, "*.json");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    tables[Path.GetFileNameWithoutExtension(file)] = ReadJson(file);
                }
            }
            reply = new JsonObject { ["res_data"] = tables };
        }

        JsonObject header = reply["res_header"] as JsonObject;
        reply.Remove("res_header");
        if (header == null)
        {
            header = new JsonObject { ["ret_code"] = 0, ["err_msg"] = string.Empty };
        }
        if (!header.ContainsKey("ret_time"))
        {
            header["ret_time"] = Clock();
        }
        if (!header.ContainsKey("seq"))
        {
            long seq_num;
            header["seq"] = long.TryParse(seq, out seq_num) ? seq_num : 0;
        }
        JsonObject ordered = new JsonObject { ["res_header"] = header };
        foreach (string key in new List<string>(((IDictionary<string, JsonNode>)reply).Keys))
        {
            JsonNode value = reply[key];
            reply.Remove(key);
            ordered[key] = value;
        }
        return ordered;
    }

    private static JsonNode ReadJson(string path)
    {
        try
        {
            return JsonNode.Parse(File.ReadAllText(path, Encoding.UTF8), null, s_json_options);
        }
        catch (JsonException e)
        {
            throw new InvalidDataException(path + ": " + e.Message);
        }
    }

    private static List<KeyValuePair<string, string>> ParseForm(string text)
    {
        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        foreach (string part in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = part.IndexOf('=');
            string key = eq < 0 ? part : part.Substring(0, eq);
            string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
            fields.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(key), WebUtility.UrlDecode(value)));
        }
        return fields;
    }

    private static string Field(List<KeyValuePair<string, string>> fields, string key)
    {
        foreach (KeyValuePair<string, string> field in fields)
        {
            if (field.Key == key)
            {
                return field.Value;
            }
        }
        return null;
    }

    // "<command> key0=.. key1=.." in key order, then the other fields in request order.
    private static string FormatLine(string command, List<KeyValuePair<string, string>> fields)
    {
        List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
        List<KeyValuePair<string, string>> others = new List<KeyValuePair<string, string>>();
        foreach (KeyValuePair<string, string> field in fields)
        {
            int index;
            if (field.Key.StartsWith("key", StringComparison.Ordinal) && int.TryParse(field.Key.Substring(3), out index))
            {
                keys.Add(field);
            }
            else if (field.Key != "command")
            {
                others.Add(field);
            }
        }
        keys.Sort((a, b) => int.Parse(a.Key.Substring(3)).CompareTo(int.Parse(b.Key.Substring(3))));
        StringBuilder sb = new StringBuilder(command);
        foreach (KeyValuePair<string, string> field in keys)
        {
            sb.Append(' ').Append(field.Key).Append('=').Append(field.Value);
        }
        foreach (KeyValuePair<string, string> field in others)
        {
            sb.Append(' ').Append(field.Key).Append('=').Append(field.Value);
        }
        return sb.ToString();
    }
}
