using UnityEngine;

/// <summary>
/// The garage banner: AdBannerMenu with its own single instance.
/// </summary>
public class AdBannerGarage : AdBannerMenu
{
    public static new AdBannerGarage instance;

    void Awake()
    {
        // Only one instance is kept. A later copy destroys its own GameObject.
        if (AdBannerGarage.instance == null)
        {
            AdBannerGarage.instance = this;
        }
        else if (AdBannerGarage.instance != this)
        {
            Destroy(gameObject);
        }
    }
}
