// Stand-in for the Appodeal ad SDK (AppodealAds.Unity.Api.Appodeal): an ad service can't be had
// here, so each call prints what it does, and the types given to initialize load at once.
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        /// <summary>The ad types loaded, and the networks left out, since the last Reset.</summary>
        public static int LoadedTypes { get; private set; }
        public static readonly List<string> DisabledNetworks = new List<string>();

        public static void Reset()
        {
            LoadedTypes = 0;
            DisabledNetworks.Clear();
        }

        public static void initialize(string appKey, int adTypes)
        {
            LoadedTypes = adTypes;
            Engine.Print("Appodeal: initialize " + appKey + " with ad types " + adTypes);
        }

        public static void confirm(int adTypes) => Engine.Print("Appodeal: confirm " + adTypes);

        public static void disableNetwork(string network)
        {
            DisabledNetworks.Add(network);
            Engine.Print("Appodeal: disable network " + network);
        }

        public static bool isLoaded(int adTypes) => (LoadedTypes & adTypes) != 0;

        public static bool show(int adTypes)
        {
            Engine.Print("Appodeal: show ad types " + adTypes);
            return isLoaded(adTypes);
        }
    }
}
