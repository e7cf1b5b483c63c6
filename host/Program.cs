using System;
using System.IO;

/// <summary>
/// host [--state DIR] [--port N] [commands-file]: with --state, starts the game server stand-in on
/// this machine first and points the game at it; then reads commands from the file or standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string state = null;
        string file = null;
        int port = 0;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--state")
            {
                state = args[++i];
            }
            else if (args[i] == "--port")
            {
                port = int.Parse(args[++i]);
            }
            else
            {
                file = args[i];
            }
        }

        Player player = new Player();
        GameServer server = null;
        if (state != null)
        {
            server = new GameServer(state);
            server.Clock = player.Clock;
            port = server.Start(port);
            Console.WriteLine("server: http://127.0.0.1:" + port + "/ state " + server.StateDir);
        }
        if (port != 0)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        }

        player.Start();
        TextReader reader = file != null ? new StreamReader(file) : Console.In;
        string line;
        while ((line = reader.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!player.Run(line))
            {
                break;
            }
        }
        player.Stop();
        if (server != null)
        {
            server.Stop();
        }
        return 0;
    }
}
