// Stand-in for the Chartboost ads SDK (rewarded videos served by an ad network): no video is ever
// available, and a request to show one is only recorded.
using System.Collections.Generic;

namespace ChartboostSDK
{
    /// <summary>A named place in the game where an ad may be shown.</summary>
    public sealed class CBLocation
    {
        public static readonly CBLocation GameOver = new CBLocation();

        private CBLocation() { }
    }

    public static class Chartboost
    {
        /// <summary>The location of every showRewardedVideo call, in order (for tests).</summary>
        public static readonly List<CBLocation> RewardedVideosShown = new List<CBLocation>();

        /// <summary>No ad network answers here, so no video is ever cached.</summary>
        public static bool hasRewardedVideo(CBLocation location)
        {
            return false;
        }

        public static void showRewardedVideo(CBLocation location)
        {
            RewardedVideosShown.Add(location);
        }
    }
}
