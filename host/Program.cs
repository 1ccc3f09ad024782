using System;

// The start: does the engine's part (builds the scene, runs the loop) and nothing more.
public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("The scene is not built yet.");
    }
}
