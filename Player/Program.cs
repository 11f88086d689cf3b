// The host example: does the engine's part and starts the game, then plays it from commands read
// one a line from standard input (see GameHost.Execute). Argument: the save folder.
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        string saveFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "save");
        GameHost host = new GameHost(Console.Out);
        host.Boot(saveFolder);
        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
            {
                continue;
            }
            Console.Out.WriteLine("> " + line.Trim());
            host.Execute(line);
        }
        return 0;
    }
}
