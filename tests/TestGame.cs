using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, against a server stand-in on a free loopback port whose state is
/// the sample state plus the tables a test writes.
/// </summary>
public class TestGame : IDisposable
{
    public readonly Player Player = new Player();
    public readonly GameServer Server;
    public readonly string StateDir;

    static TestGame()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(AppContext.BaseDirectory, "client"));
    }

    public TestGame(Dictionary<string, string> tables = null, bool start = true)
    {
        StateDir = Path.Combine(Path.GetTempPath(), "game_test_state_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(StateDir, "cmd"));
        string sample = Path.Combine(AppContext.BaseDirectory, "data");
        foreach (string file in Directory.GetFiles(sample, "*.json"))
        {
            File.Copy(file, Path.Combine(StateDir, Path.GetFileName(file)));
        }
        foreach (KeyValuePair<string, string> table in tables ?? new Dictionary<string, string>())
        {
            Write(table.Key, table.Value);
        }
        Server = new GameServer(StateDir);
        Server.Clock = Player.Clock;
        string url = "http://127.0.0.1:" + Server.Start(0) + "/";
        Const.s_server_url = Const.s_static_url = Const.s_chat_url = Const.m_rank_url = url;
        Player.Output = new StringWriter();
        // Each test starts as a fresh install: nothing an earlier test saved carries over.
        PlayerPrefs.DeleteAll();
        if (start)
        {
            Player.Start();
        }
    }

    /// <summary>
    /// Writes a table (name.json) or a command's reply (cmd/name.json) into the server's state.
    /// </summary>
    public void Write(string name, string json)
    {
        File.WriteAllText(Path.Combine(StateDir, name + ".json"), json);
    }

    public void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Player.Run(line);
        }
    }

    public List<string> Requests()
    {
        lock (Server.Requests)
        {
            return Server.Requests.ToList();
        }
    }

    public void Dispose()
    {
        Player.Stop();
        Server.Stop();
        Directory.Delete(StateDir, true);
    }
}
