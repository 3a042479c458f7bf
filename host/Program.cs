// The start: `dotnet run --project host [-- --data DIR]`. Starts the game at SplashScene, then
// reads commands from standard input, one per line, until `quit` or the end of input.
// The save (persistentDataPath) is DIR, or $SELBEVEL_DATA, or ~/.selbevel-doo.
using System;
using System.IO;

namespace Host
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("SELBEVEL_DATA");
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--data") data = args[i + 1];
            if (string.IsNullOrEmpty(data))
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                data = Path.Combine(string.IsNullOrEmpty(home) ? Directory.GetCurrentDirectory() : home, ".selbevel-doo");
            }

            Session session = new Session { Echo = true };
            session.Start(Path.GetFullPath(data));
            string line;
            while (!session.Quitted && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
                session.Run(line);
            }
            if (!session.Quitted) session.Run("quit");
            return 0;
        }
    }
}
