// Stand-in for the maker's analytics kit: prints and keeps each event.
using System;
using System.Collections.Generic;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();
    public readonly List<string> events = new List<string>();

    public void pSetEventStr(string name) => Log(name);
    public void pSetEventKeyVal(string name, string value) => Log(name + ": " + value);

    void Log(string e)
    {
        events.Add(e);
        Console.WriteLine("Event: " + e);
    }
}
