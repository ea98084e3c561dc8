/*
 * Checks which of the three banner ads each scene shows, that a failed banner load is retried and
 * a closed banner loads again, and that AudioManager plays and stops sounds by name. Each sound's
 * volume is scaled by the saved sfx setting, and volume and pitch are varied by up to 5% on each
 * play.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Ads and named sounds.</summary>
public class AdsSoundTests : GameTest
{
    /// <summary>
    /// Loads the scene and waits 0.2 s so its banner scripts can show or hide, then checks the
    /// menu, garage and in-game banners in that order.
    /// </summary>
    static void Shown(string scene, bool menu, bool garage, bool inGame)
    {
        Load(scene);
        Wait(0.2f);
        Assert.Equal(menu, AdBannerMenu.instance.bannerView.IsShown);
        Assert.Equal(garage, AdBannerGarage.instance.bannerView.IsShown);
        Assert.Equal(inGame, AdBannerInGame.instance.bannerView.IsShown);
    }

    [Fact]
    public void BannerPerScene()
    {
        Shown("MainMenu", true, false, false);
        Shown("Garage", false, true, false);
        Shown("Level1", false, false, true);
        Shown("LevelSelect", true, false, false);
        Shown("Tutorial", false, false, true);
    }

    [Fact]
    public void FailedLoadRetries_ClosedAdReloads()
    {
        // The flag makes the next banner load fail, so all three reading IsLoaded after 0.2 s
        // shows that the failed load was tried again.
        BannerView.failNextLoad = true;
        Load("MainMenu");
        Wait(0.2f);
        Assert.True(AdBannerMenu.instance.bannerView.IsLoaded);
        Assert.True(AdBannerGarage.instance.bannerView.IsLoaded);
        Assert.True(AdBannerInGame.instance.bannerView.IsLoaded);
        // Closing a banner must leave it loaded again at once, with no wait in between.
        AdBannerGarage.instance.bannerView.Close();
        Assert.True(AdBannerGarage.instance.bannerView.IsLoaded);
    }

    [Fact]
    public void PlayStopSounds()
    {
        Load("MainMenu");
        Wait(0.1f);
        AudioSource click = Find("Sound_0_click").GetComponent<AudioSource>();
        AudioManager.instance.PlaySound("click");
        Assert.Contains("sound: click", Printed());
        Assert.True(click.isPlaying);
        Assert.InRange(click.volume, 0.95f, 1.05f); // no saved setting: 1, varied by up to 5%
        AudioManager.instance.StopSound("click");
        Assert.False(click.isPlaying);

        PlayerPrefs.SetFloat("sfxVolume", 0.3f);
        AudioManager.instance.sounds[0].volume = 0.5f;
        float[] volumes = new float[200];
        // 200 plays sample the random spread: 0.5 of 0.3 is 0.15, and 5% either way gives 0.1425
        // to 0.1575. The bounds on the minimum and maximum need plays near both ends.
        float[] pitches = Enumerable.Range(0, 200).Select(i => { AudioManager.instance.PlaySound("click"); volumes[i] = click.volume; return click.pitch; }).ToArray();
        Assert.InRange(volumes.Min(), 0.1424f, 0.144f); // 0.5 of 0.3, varied by up to 5% either way
        Assert.InRange(volumes.Max(), 0.156f, 0.1576f);
        Assert.InRange(pitches.Min(), 0.9499f, 0.96f);
        Assert.InRange(pitches.Max(), 1.04f, 1.0501f);

        // An unknown name must print nothing and must not stop the click that is still playing.
        string before = Printed();
        AudioManager.instance.PlaySound("nope");
        AudioManager.instance.StopSound("nope");
        Assert.Equal(before, Printed());
        Assert.True(click.isPlaying);
    }
}
