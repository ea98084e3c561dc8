using UnityEngine;

/// <summary>
/// The in-game banner: AdBannerMenu with its own single instance.
/// </summary>
public class AdBannerInGame : AdBannerMenu
{
    public static new AdBannerInGame instance;

    void Awake()
    {
        // Only one instance is kept. A later copy destroys its own GameObject.
        if (AdBannerInGame.instance == null)
        {
            AdBannerInGame.instance = this;
        }
        else if (AdBannerInGame.instance != this)
        {
            Destroy(gameObject);
        }
    }
}
