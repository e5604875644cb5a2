// Stand-in for the Tune install-tracking SDK (TuneSDK.Tune): prints and counts sessions.
using UnityEngine;

namespace TuneSDK
{
    public static class Tune
    {
        public static int Sessions { get; set; }

        public static void Init(string advertiserId, string conversionKey) => Engine.Print("Tune: init " + advertiserId);

        public static void MeasureSession()
        {
            Sessions++;
            Engine.Print("Tune: session " + Sessions);
        }
    }
}
