/*
 * Keeps a single bottom-right banner ad for the menu scenes. The banner is built in Start from the
 * ID that AdBannerStarter copies into its static field during Awake. The banner is then loaded at
 * once, and it is requested again whenever it fails to load or is closed. AdBannerStarter later
 * finds this object by name and shows or hides bannerView, so bannerView stays null until Start
 * has run.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using UnityEngine.UI;
public class AdBannerMenu : MonoBehaviour
{

    public BannerView bannerView;

    public static AdBannerMenu instance;
    /// <summary>
    /// Set once the five handlers are attached, so they are added to the view only a single time.
    /// </summary>
    private bool bannerEventHandlersSet = false;

    void Awake()
    {
        // The first instance becomes the shared one, and any later copy's GameObject is destroyed.
        if (AdBannerMenu.instance == null)
        {
            AdBannerMenu.instance = this;
        }
        else if (AdBannerMenu.instance != this)
        {
            Destroy(gameObject);
        }

    }

    // Use this for initialization
    void Start()
    {


        this.bannerView = new BannerView(AdBannerStarter.bannerIDstatic, AdSize.Banner, AdPosition.BottomRight);

        if (!bannerEventHandlersSet)
        {
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosed;
            bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

            bannerEventHandlersSet = true;
        }
        // Load a banner ad
        RequestBanner();
    }
    public void RequestBanner()
    {


        // Create an empty ad request
        AdRequest request = new AdRequest.Builder().Build();


        // Load the banner with the request
        this.bannerView.LoadAd(request);






    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {

    }

    /// <summary>
    /// Requests a new ad as soon as a load fails.
    /// </summary>
    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestBanner();
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    /// <summary>
    /// Loads a new ad after the opened ad is closed.
    /// </summary>
    public void HandleAdClosed(object sender, EventArgs args)
    {
        RequestBanner();
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion

}
