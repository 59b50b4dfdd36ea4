using System;
using UnityEngine;
namespace GameAnalyticsSDK.Net.AdAttributionIntegrations
{
    /// <summary>
    /// Stub whose listener method has an empty body, so the callback is never stored or invoked.
    /// </summary>
    public class GATopOnIntegration
    {
        /// <summary>
        /// Does nothing.
        /// </summary>
        /// <param name="callback">Action<String> (mediationResponseAsJson) to be called when a new impression has been received</param>
        public static void ListenForImpressions(Action<String> callback) {}
    }
}
