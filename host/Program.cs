using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// dotnet run --project host [SCENE] [COMMAND_FILE] [--screen WxH] [--set Type.m_field=value ...]
/// Starts the game in SCENE (default boot) and reads commands, one a line, from standard input or
/// from COMMAND_FILE.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        string scene = "boot";
        string commandFile = null;
        List<string> overrides = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--set")
            {
                overrides.Add(args[++i]);
            }
            else if (args[i] == "--screen")
            {
                string[] size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else if (File.Exists(args[i]))
            {
                commandFile = args[i];
            }
            else
            {
                scene = args[i];
            }
        }

        Player player = new Player(Console.Out, overrides);
        if (!Engine.HasScene(scene))
        {
            Console.Error.WriteLine("no scene named " + scene);
            return 1;
        }
        player.Start(scene);

        TextReader input = commandFile == null ? Console.In : new StreamReader(commandFile);
        string line;
        while (!player.Quit && (line = input.ReadLine()) != null)
        {
            player.Do(line);
        }
        return 0;
    }
}
