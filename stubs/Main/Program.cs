// Stand-in for the game client Main.exe, which is not part of this project: the launcher starts it,
// and it only reports that it started and in which folder.
using System;

internal static class Program
{
    private static void Main()
    {
        Console.WriteLine("Main.exe started in " + Environment.CurrentDirectory);
    }
}
