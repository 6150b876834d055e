// Stand-in for the ad services: Unity Ads (UnityEngine.Advertisements) and the interstitial script
// of the Google Mobile Ads sample (GoogleMobileAdsDemoScript). An ad is always loaded; showing one
// only says so.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => Console.WriteLine("[ads] video ad shown");
    }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public void ShowInterstitial() => Console.WriteLine("[ads] interstitial shown");
}
