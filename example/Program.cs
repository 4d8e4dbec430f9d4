using System;
using System.IO;
using System.Text;

// dotnet run --project example [-- commands.txt]: plays the game from commands, one a line (from the
// named file or standard input), and prints the screen, the log and the speaker.
static class Program
{
    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Game.Output = Console.WriteLine;
        Game.Start(Game.DefaultPrefsPath);
        string line;
        while (!Game.HasQuit && (line = input.ReadLine()) != null)
        {
            try
            {
                Game.Command(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Game.Print("bad command: " + line.Trim() + " (" + e.Message + ")");
            }
        }
        Game.Quit();
        return 0;
    }
}
