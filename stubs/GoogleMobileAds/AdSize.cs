// Stand-in for Google Mobile Ads (AdMob): AdSize, the two banner sizes the game asks for.

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
        public static readonly AdSize MediumRectangle = new AdSize();
    }
}
