namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Initialize takes the app ID. AdManager passes the Android or the iOS one depending on the
    /// platform.
    /// </summary>
    public interface IMobileAdsClient
    {
        // Initializes the Google mobile ads client SDK for the given application ID.
        void Initialize(string appId);

        // Sets the application's volume level relative to other apps.
        void SetApplicationVolume(float volume);

        // Sets whether the app's volume should be muted.
        void SetApplicationMuted(bool muted);

        // Sets whether to pause low impact operations such as CPU timers when backgrounded.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
