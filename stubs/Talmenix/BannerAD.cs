// Stand-in for the maker's banner-ad service (the ad SDK is not available here): no ad is fetched
// or drawn; the banner only records whether it is shown and where, and logs each change.
using UnityEngine;

namespace Talmenix.Product
{
    /// <summary>
    /// Where on the screen the banner sits.
    /// </summary>
    public enum ADPosition
    {
        TOP_CENTER,
    }

    /// <summary>
    /// The banner ad. Show and Hide set the recorded state that a host or test can read.
    /// </summary>
    public static class BannerAD
    {
        /// <summary>
        /// True between Show and the next Hide.
        /// </summary>
        public static bool IsShown { get; private set; }

        /// <summary>
        /// The position given to the last Show.
        /// </summary>
        public static ADPosition Position { get; private set; }

        public static void Show(ADPosition position)
        {
            IsShown = true;
            Position = position;
            Debug.Log("[BannerAD] Show " + position);
        }

        public static void Hide()
        {
            IsShown = false;
            Debug.Log("[BannerAD] Hide");
        }
    }
}
