using System;
using UnityEngine;

namespace GameAnalyticsSDK.Net.AdAttributionIntegrations
{
    /// <summary>
    /// Derives from MonoBehaviour, but the only member is a static stub that never calls the
    /// callback.
    /// </summary>
    public class GAHyperBidIntegration : MonoBehaviour
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="callback">Action<String> (mediationResponseAsJson) to be called when a new impression has been received</param>
        public static void ListenForImpressions(Action<string> callback) {}
	}
}
