using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Interstitial ad. Sits on an object named "IntAd": AdsScript requests it, GameOver shows it.
/// </summary>
public class IntAd : MonoBehaviour
{
    public string interstitialID;

    private InterstitialAd interstitial;

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd(interstitialID);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
