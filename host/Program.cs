// dotnet run --project host -- [--data DIR] [--language English|ChineseSimplified|ChineseTraditional|Korean]
// Loads the scene Start, then runs the commands read from standard input, one a line.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        var language = SystemLanguage.English;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = Path.GetFullPath(args[i + 1]);
            else if (args[i] == "--language") language = Enum.Parse<SystemLanguage>(args[i + 1]);
            else
            {
                Console.Error.WriteLine("usage: host [--data DIR] [--language English|ChineseSimplified|ChineseTraditional|Korean]");
                return 2;
            }
        }
        var host = new GameHost(data, language, Console.Out);
        string line;
        while (!host.Ended && (line = Console.ReadLine()) != null) host.Run(line);
        return 0;
    }
}
