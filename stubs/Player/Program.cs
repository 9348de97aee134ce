// The player's entry point: options, then commands from stdin or a script file, one per line.
using System;
using System.IO;

namespace Player
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = "player-data", configUrl = Session.DefaultConfigUrl, verifyUrl = Session.DefaultVerifyUrl, countryUrl = Session.DefaultCountryUrl, script = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--data": data = args[i + 1]; break;
                    case "--config-url": configUrl = args[i + 1]; break;
                    case "--verify-url": verifyUrl = args[i + 1]; break;
                    case "--country-url": countryUrl = args[i + 1]; break;
                    case "--script": script = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("usage: Player [--data DIR] [--config-url URL] [--verify-url URL] [--country-url URL] [--script FILE]");
                        return 2;
                }
            }
            UnityEngine.Debug.output = TextWriter.Null;
            if (Environment.GetEnvironmentVariable("PLAYER_LOG") != null) UnityEngine.Debug.output = Console.Error;
            var session = new Session(Path.GetFullPath(data), configUrl, verifyUrl, countryUrl);
            Console.Write(session.StartupLog + session.Run("screen"));
            TextReader input = script != null ? new StringReader(File.ReadAllText(script)) : Console.In;
            string line;
            while (!session.Ended && (line = input.ReadLine()) != null)
            {
                if (script != null && line.Trim().Length > 0) Console.WriteLine("> " + line);
                Console.Write(session.Run(line));
            }
            return 0;
        }
    }
}
