namespace GameAnalyticsSDK
{
	/// <summary>
	/// IGameAnalyticsATTListener interface. Defines callback functions for App Tracking Transparency consent dialog.
	/// </summary>
    public interface IGameAnalyticsATTListener
    {
        /// <summary>
        /// Each callback matches one App Tracking Transparency authorization status reported after
        /// the consent prompt.
        /// </summary>
        void GameAnalyticsATTListenerNotDetermined();
        void GameAnalyticsATTListenerRestricted();
        void GameAnalyticsATTListenerDenied();
        void GameAnalyticsATTListenerAuthorized();
    }
}
