using System;

/// <summary>
/// Starts the game as the engine would, then reads one command a line until quit or end of input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            if (!Host.Command(line))
            {
                break;
            }
        }
    }
}
