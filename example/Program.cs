/*
 * Command-line demo that takes a cast name, a text and a WAV path, then starts the host and prints
 * its state, version and cast list. It then loads, prints and applies the cast's settings and
 * components, speaks the text, writes it to the file and closes the host. Fewer than three
 * arguments end it with code 1.
 */
using System;
using CeVIO.Talk.RemoteService;
using static System.Console;
using static CeVIOJava.CeVIOController;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            WriteLine("usage: example <cast> <text> <file.wav>");
            return 1;
        }

        WriteLine("StartHost: " + StartHost(false));
        WriteLine("IsHostStarted: " + IsHostStarted());
        WriteLine("HostVersion: " + HostVersion());
        WriteLine("AvailableCasts: " + AvailableCasts(out var casts));
        foreach (var cast in casts)
            WriteLine("  " + cast.name);

        TalkDataStructure data;
        try
        {
            // A cast name the controller rejects arrives as ArgumentException and ends the run
            // with exit code 1.
            GetTalker(args[0], out data);
        }
        catch (ArgumentException e)
        {
            WriteLine(e.Message);
            return 1;
        }
        WriteLine($"GetTalker: {data.cast} {data.speed} {data.volume} {data.alpha} {data.toneScale}");
        WriteLine("GetComponents: " + GetComponents(data, out var components));
        foreach (var component in components)
            WriteLine($"  {component.id} {component.name} {component.value}");

        SetTalker(data);
        Speak(data, args[1], true);
        WriteLine("OutputWaveToFile: " + OutputWaveToFile(data, args[1], args[2]));
        CloseHost(HostCloseMode.Default);
        WriteLine("IsHostStarted: " + IsHostStarted());
        return 0;
    }
}
