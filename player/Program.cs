using System;
using System.Globalization;

/// <summary>
/// Starts the game at the start scene and reads commands, one a line, from standard input until
/// quit or its end: wait S, key left|right|up|down|space, touch NAME, press MESSAGE, pause,
/// resume, show, quit. Optional: --seed N seeds the random numbers.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int seedAt = Array.IndexOf(args, "--seed");
        Player player = new Player(seedAt >= 0 && seedAt + 1 < args.Length ? int.Parse(args[seedAt + 1]) : (int?)null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!player.Exec(line)) return;
        }
        player.Exec("quit");
    }
}
