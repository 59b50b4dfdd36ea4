/*
 * Declares an empty class with no members, adding no behavior.
 */
using UnityEngine;

namespace GameAnalyticsSDK.Net.AdAttributionIntegrations
{
    public class GAAdMobIntegration
    {
    }
}
