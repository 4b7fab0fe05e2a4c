// Stand-ins for the Play Games sign-in service and the mobile ad service: neither is part of this project. Sign-in
// and leaderboards go through the Social stand-in; a banner only keeps whether it shows.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool activated;
        public static void Activate() => activated = true;
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new();
    }

    public class BannerView
    {
        public bool isShowing;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
        public void Show() => isShowing = true;
        public void Hide() => isShowing = false;
    }
}
