// Stand-in for the maker's ad kit: GBNHZshow's interstitials print and keep each tag shown;
// GBNHZinit holds the kit's YouTube setting.
using System;
using System.Collections.Generic;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();
    public readonly List<string> shown = new List<string>();

    public void Show(string tag)
    {
        shown.Add(tag);
        Console.WriteLine("Ad: " + tag);
    }
}

public static class GBNHZinit
{
    public static bool youtubeEnabled;
    public static bool IsYoutubeEnabled() => youtubeEnabled;
}
