// Stands in for GameAnalyticsSDK.GameAnalytics: Initialize sets a flag; the ATT request answers one callback chosen by AttAnswer.
using System;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public enum AttStatus { NotDetermined, Restricted, Denied, Authorized }

        public static AttStatus AttAnswer = AttStatus.Authorized;
        public static bool Initialized { get; private set; }

        public static void Initialize()
        {
            Initialized = true;
        }

        // The listener is an IGameAnalyticsATTListener (declared in the game's assembly); its callback is found by name.
        public static void RequestTrackingAuthorization(object listener)
        {
            Type att = listener.GetType().GetInterface("GameAnalyticsSDK.IGameAnalyticsATTListener");
            att.GetMethod("GameAnalyticsATTListener" + AttAnswer).Invoke(listener, null);
        }
    }
}
