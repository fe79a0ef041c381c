// The start: does Unity's part (scenes, player loop) and reads commands, one a line, from standard
// input or from the file given as argument. Settings: --data DIR (or GAME_DATA; default ./data) is the
// folder of the save file and PlayerPrefs, --server DIR (or GAME_SERVER_DATA) the server-data folder,
// --scene NAME the scene loaded at the start instead of scene 0 (the ads example's scenes).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
        string file = null, scene = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length)
                data = args[++i];
            else if (args[i] == "--server" && i + 1 < args.Length)
                server = args[++i];
            else if (args[i] == "--scene" && i + 1 < args.Length)
                scene = args[++i];
            else if (args[i] != "--")
                file = args[i];
        }
        if (string.IsNullOrEmpty(data))
            data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        if (string.IsNullOrEmpty(server))
            server = null;

        TextReader input = file == null ? Console.In : new StreamReader(file);
        bool echo = file != null || Console.IsInputRedirected;

        GameHost host = GameHost.Start(data, server, scene);
        Console.Write(host.StartOutput);
        string line;
        while (!host.Finished && (line = input.ReadLine()) != null)
        {
            if (echo && line.Trim().Length > 0)
                Console.WriteLine("> " + line.Trim());
            Console.Write(host.Run(line));
        }
        return 0;
    }
}
