/*
 * Declares a client contract for the mobile ads layer: initializing with an app id, setting app
 * audio volume and mute, and setting pause on background for iOS.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
