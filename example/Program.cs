using System;
using UnityEngine;

/// <summary>
/// The host: builds the scene for the store given (Google by default, or Amazon), runs the start
/// frames, then applies host events from standard input, a line at a time:
/// "&lt;object name&gt; &lt;message&gt; [argument]" sends the message to that object and runs one simulated
/// second; "frames N" runs N frames. End of input, or Application.Quit, ends the run.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Scene.Build(args.Length > 0 ? args[0] : GameConstants.PLATFORM_GOOGLE);
        EngineHost.Seconds(1f);

        string line;
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                continue;
            }
            if (parts[0] == "frames")
            {
                EngineHost.Frames(int.Parse(parts[1]));
                continue;
            }
            GameObject target = GameObject.Find(parts[0]);
            if (target == null)
            {
                Console.Error.WriteLine("No active object named " + parts[0]);
                continue;
            }
            object argument = null;
            if (parts.Length > 2)
            {
                argument = int.TryParse(parts[2], out int number) ? number : parts[2];
            }
            target.SendMessage(parts[1], argument);
            EngineHost.Seconds(1f);
        }

        EngineHost.End();
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }
}
