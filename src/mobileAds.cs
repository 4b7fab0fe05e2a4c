using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Makes and shows the banner at start. It is static so levelButtonController can hide it when a
/// level loads.
/// </summary>
public class mobileAds : MonoBehaviour {

    public static BannerView bannerView;
    public string adUnitId;

    // Use this for initialization
    void Start () {
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.Show();
    }
}
