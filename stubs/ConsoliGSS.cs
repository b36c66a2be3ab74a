// Stand-in for the ad and analytics SDK: prints one line for what it would log or show; after
// removeAds no ad or banner shows.
using System;

public static class ConsoliGSSUtills
{
    static bool adsRemoved;

    public static void logScreen(string screen) { Console.WriteLine("[ads] log: " + screen); }
    public static void showBanner() { if (!adsRemoved) Console.WriteLine("[ads] banner shown"); }
    public static void hideBanner() { Console.WriteLine("[ads] banner hidden"); }
    public static void showAd(int placement) { if (!adsRemoved) Console.WriteLine("[ads] ad " + placement + " shown"); }
    public static void removeAds() { adsRemoved = true; }
}

namespace ConsoliGSS
{
}
