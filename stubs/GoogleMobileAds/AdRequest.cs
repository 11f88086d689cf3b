// Stand-in for Google Mobile Ads (AdMob): AdRequest and its Builder. The request carries nothing;
// the stand-in's ads only look at MobileAds.NoFill.

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
