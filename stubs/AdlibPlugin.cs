// Plain stand-in for the ad service's plugin: shows no ad, only prints that one was asked for.
public static class AdlibPlugin
{
    public static void LoadInterstitialAd()
    {
        System.Console.WriteLine("[ad] interstitial ad asked for (stand-in: none shown)");
        requests++;
    }

    /// <summary>How many ads were asked for, for a run to show the call.</summary>
    public static int requests;
}
