// Stand-in for Heyzap's rewarded video ads: no network. A fetched ad is available at once; Show
// plays it for 2 s of real (unscaled) time, telling the listener "show", then "hide" once watched.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        static AdDisplayListener listener;
        static bool available;
        static float left;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;
        public static void Fetch() => available = true;
        public static bool IsAvailable() => available;

        public static void Show()
        {
            if (!available) return;
            available = false;
            left = 2;
            Console.WriteLine("Rewarded ad: showing");
            listener?.Invoke("show", "");
            Engine.frame += Play;
        }

        static void Play()
        {
            if ((left -= Time.unscaledDeltaTime) > 0) return;
            Engine.frame -= Play;
            Console.WriteLine("Rewarded ad: watched");
            listener?.Invoke("hide", "");
        }
    }
}
