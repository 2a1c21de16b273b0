// Starts the game in its host: `dotnet run --project host -- [scene] [prefs file]`, then one command a line.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Host host = new Host(args.Length > 1 ? args[1] : "prefs.json");
        host.Start(args.Length > 0 ? args[0] : "level");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Run(line)) return 0;
        }
        host.Quit();
        return 0;
    }
}
