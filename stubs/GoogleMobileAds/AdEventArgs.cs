// Stand-in for Google Mobile Ads (AdMob): the event argument types that AdManager's handlers and the
// game's GoogleMobileAds.Common interfaces (IAdLoaderClient) name.

using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
