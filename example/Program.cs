using System;
using NorbeRel;

// Starts the skinning library, does the engine's part for a form's controls, and stops it.
static class Program
{
    [STAThread]
    static void Main()
    {
        Console.WriteLine("Init: " + SkinCrafter.Init());
        Console.WriteLine("Terminate: " + SkinCrafter.Terminate());
    }
}
