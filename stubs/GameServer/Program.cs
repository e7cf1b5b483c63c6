// Stand-in for the game's server: command line `GameServer --port 8900 --state stubs/GameServer/data`.
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 8900;
        string state_dir = "data";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--state")
            {
                state_dir = args[i + 1];
            }
            else
            {
                Console.Error.WriteLine("usage: GameServer [--port N] [--state DIR]");
                return 1;
            }
        }
        GameServer server = new GameServer(state_dir);
        port = server.Start(port);
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ state " + server.StateDir);
        ManualResetEvent quit = new ManualResetEvent(false);
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => quit.Set();
        quit.WaitOne();
        server.Stop();
        return 0;
    }
}
