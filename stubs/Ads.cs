// Replacement for the ad SDK (AMEvents, AMConfigsParser): a plain stand-in that shows no real ads.
using System;

namespace AMEvents
{
    public static class Ad
    {
        // Kept for this run only: ads go away through a paid purchase, never through a saved setting.
        static bool adsDisabled;

        // Raised when the player taps the banner's cross; no banner is drawn here, so nothing taps it.
#pragma warning disable 0067
        public static event Action CrossClicked;
#pragma warning restore 0067

        public static void EnableCross(bool enable)
        {
            Console.WriteLine("[ad] cross " + (enable ? "enabled" : "disabled"));
        }

        public static class Interstitial
        {
            public static event Action Closed;

            // Shows at once and is closed at once, as a viewer closing it would.
            public static void Show()
            {
                if (Banner.IsAdDisabled())
                    return;
                Console.WriteLine("[ad] interstitial shown");
                if (Closed != null)
                    Closed();
            }
        }

        public static class Banner
        {
            public static void DisableAd()
            {
                adsDisabled = true;
                Console.WriteLine("[ad] ads disabled");
            }

            public static bool IsAdDisabled()
            {
                return adsDisabled;
            }
        }
    }
}

namespace AMConfigsParser
{
    public static class AMBuildParamsInside
    {
        public static bool hasBanner = true;
    }
}
