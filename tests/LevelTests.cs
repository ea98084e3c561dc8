/*
 * Drives Level1 and the Tutorial frame by frame through key presses and UI presses. It reads the
 * vehicle's position and velocity, the camera, the music source, on-screen texts, saved
 * PlayerPrefs and the printed sound, scene and ad lines. Most runs end by holding nitro into the
 * obstacle until the game-over panel shows. The money, record and bonus checks then compare the
 * panel's texts with what was saved.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The levels: driving, controls, the way, the crash and game over, its buttons, the music and fades.
/// </summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// The saved best distance in km for Level1 driven with ship 0.
    /// </summary>
    const string Record = "levelLevel1ship0record";

    static Vector3 Car { get { return Find("Vehicle").transform.position; } }

    static Vector3 Velocity { get { return Find("Vehicle").GetComponent<Rigidbody>().velocity; } }

    static Camera Cam { get { return Find("Main Camera").GetComponent<Camera>(); } }

    static AudioSource Music { get { return GameplayMusicController.instance.GetComponent<AudioSource>(); } }

    /// <summary>
    /// Reads a text such as "180 km/h" as 180.
    /// </summary>
    static int Speed() { return int.Parse(Text("speedText").Replace(" km/h", "")); }

    /// <summary>
    /// Drops the first character, so "$25" reads as 25.
    /// </summary>
    static int Shown(string name) { return int.Parse(Text(name).Substring(1)); }

    /// <summary>
    /// Holds the key for the given time, then runs one more frame so the game sees the release.
    /// </summary>
    static void Hold(string key, float seconds)
    {
        Input.PressKey(key);
        Wait(seconds);
        Input.ReleaseKey(key);
        Engine.Frame();
    }

    /// <summary>
    /// Gives up after 1500 frames, so a game that stalls fails the assert instead of hanging the
    /// run.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 1500 && !done(); i++) Engine.Frame();
        Assert.True(done());
    }

    // Full nitro into the obstacle (about z 310) until the game-over panel shows.
    static void NitroCrash()
    {
        // Holding w keeps nitro on, which drives the vehicle into the obstacle and ends the run.
        Input.PressKey("w");
        Until(() => Active("gameOverUI"));
        Input.ReleaseKey("w");
        Engine.Frame();
    }

    /// <summary>
    /// Saves ship 2 as selected, with skin 7 under veh3_selectedSkin and upgrade level 1 under
    /// 2lvl.
    /// </summary>
    static void SaveShip2()
    {
        PlayerPrefs.SetInt("selectedShip", 2);
        PlayerPrefs.SetInt("veh3_selectedSkin", 7);
        PlayerPrefs.SetInt("2lvl", 1);
    }

    [Fact]
    public void SavedShipDrives()
    {
        SaveShip2();
        Load("Level1");
        Wait(5);
        GameObject model = Find("PhantomModel(Clone)");
        Assert.Equal("Vehicle", model.transform.parent.name);
        Assert.Equal("skin7", model.GetComponent<Renderer>().sharedMaterial.name);
        Assert.InRange(Speed(), 190, 205); // ship 2 level 1 tops at 195 km/h (its level 0 at 180)
        Assert.Matches(@"^KM: 0\.[12]\d\d$", Text("distanceText"));
        // 5 s at up to about 195 km/h covers up to roughly 270 m, matching the 0.1 to 0.299 km
        // shown.
        Assert.InRange(Car.z, 100, 300);
        Assert.Equal(1, Count("sound: engine"));
        // The camera follows 1 to 15 units behind the vehicle.
        Assert.InRange(Cam.transform.position.z, Car.z - 15, Car.z - 1);
    }

    [Fact]
    public void Controls()
    {
        Load("Level1");
        Wait(0.5f);
        Key("space");
        Wait(0.2f);
        // The jump lifts the vehicle above 1.5 and greys out the jump button.
        Assert.True(Car.y > 1.5f, "jumped");
        Assert.False(Interactable("jumpButton"));
        Wait(1);
        float vx = Velocity.x;
        // The left flip pushes velocity.x down by more than 2. With the jump, two thruster sounds
        // have played.
        Key("left");
        Assert.True(Velocity.x < vx - 2, "flipped left");
        Assert.False(Interactable("flipLButton"));
        Assert.Equal(2, Count("sound: thruster"));

        Hold("d", 0.5f);
        float x = Car.x;
        Hold("a", 0.5f);
        Wait(0.5f);
        Assert.True(Car.x < x - 0.3f, "turned left");
        Hold("a", 0.2f);
        x = Car.x;
        Hold("d", 0.5f);
        Wait(0.5f);
        Assert.True(Car.x > x + 0.3f, "turned right");

        Input.PressKey("w");
        Wait(1);
        Assert.Equal(1, Count("sound: nitroStart"));
        Assert.Equal(1, Count("sound: nitro"));
        // Nitro widens the view beyond 90 degrees and pulls the follow distance to above -1; 1 s
        // after release the view is below 80 and the distance below -2.
        Assert.True(Cam.fieldOfView > 90 && FlyCarCamera.distance.z > -1);
        Input.ReleaseKey("w");
        Wait(1);
        Assert.Equal(1, Count("sound: nitroStop"));
        Assert.True(Cam.fieldOfView < 80 && FlyCarCamera.distance.z < -2);
    }

    [Fact]
    public void Jump_OnlyOverGroundAfterCooldown_FallKills()
    {
        Load("Level1");
        Wait(0.5f);
        Key("space");
        Wait(0.3f);
        // This second jump comes 0.3 s after the first, inside the 0.5 s cooldown, so no thruster
        // sound plays.
        Key("space");
        Assert.Equal(1, Count("sound: thruster"));
        Wait(0.2f);
        Assert.True(Interactable("jumpButton"), "0.5 s cooldown over, ground below");
        // 1.5 s of steering left takes the vehicle off the way. Once it falls below y -5 the jump
        // is refused, since there is no ground below.
        Hold("a", 1.5f);
        Until(() => Car.y < -5);
        Assert.False(Interactable("jumpButton"));
        Key("space");
        Assert.Equal(1, Count("sound: thruster"));
        Until(() => Printed().Contains("sound: explosion"));
        // The fall kills the vehicle somewhere between y -150 and -155, and no bonus has been
        // picked up.
        Assert.InRange(Car.y, -155f, -150f);
        Until(() => Active("gameOverUI"));
        Assert.Equal("$0", Text("bonusMoneyEarnedText"));
    }

    [Fact]
    public void Flips_ShareOneRecharge()
    {
        Load("Level1");
        Wait(0.5f);
        Assert.True(Press("flipLButton"));
        // The left flip also disables the right one, since both use one recharge.
        Assert.False(Press("flipRButton"));
        Key("right");
        Assert.Equal(1, Count("sound: thruster"));
        Assert.Equal("carFlipLeft", Find("FalconModel(Clone)").GetComponent<Animation>().playing);
        // The shared recharge ends between 1.7 and 2.1 s after the flip.
        Wait(1.7f);
        Assert.False(Interactable("flipRButton"));
        Wait(0.4f);
        Assert.True(Interactable("flipLButton") && Interactable("flipRButton"));
        float vx = Velocity.x;
        Key("right");
        Assert.True(Velocity.x > vx + 2);
        Assert.Equal(2, Count("sound: thruster"));
    }

    [Fact]
    public void WaySpawnsAheadDebrisGoes()
    {
        Load("Level1");
        Wait(4);
        // The farthest segment's z plus 100 is taken as the way's far end, which must lie 300 to
        // 400 past the vehicle.
        float ahead = Engine.SceneObjects.Where(g => g.name.StartsWith("way")).Max(g => g.transform.position.z) + 100;
        Assert.True(ahead > Car.z + 300 && ahead <= Car.z + 400, "way spawned 300 ahead");
        Assert.Equal(1, Count("sound: bonus"));
        // The bonus trigger adds 25 to the static bonus money.
        Assert.Equal(25, FlyingCarV2.bonusMoney);
        GameObject junk = Engine.SceneObjects.First(g => g.GetComponent<GarbageObject>() != null);
        Quaternion turn = junk.transform.rotation;
        // Debris turns on every frame.
        Engine.Frame();
        Assert.NotEqual(turn, junk.transform.rotation);

        Until(() => Printed().Contains("sound: explosion"));
        // The segment count is taken at the crash; the last assert shows that no segment is added
        // or removed after it.
        int segments = Engine.SceneObjects.Count(g => g.name.StartsWith("way"));
        Until(() => Vector3.Distance(Car, junk.transform.position) > 550);
        Assert.True(junk != null, "kept under twice the spawn distance");
        Until(() => Vector3.Distance(Car, junk.transform.position) > 610 || junk == null);
        Assert.True(junk == null, "gone at twice the spawn distance");
        Assert.Equal(segments, Engine.SceneObjects.Count(g => g.name.StartsWith("way")));
    }

    [Fact]
    public void CrashGameOver()
    {
        PlayerPrefs.SetInt("money", 100);
        Load("Level1");
        Until(() => Printed().Contains("sound: explosion"));
        Assert.InRange(Car.z, 300, 320); // the bonus trigger (z 100) did not kill, the obstacle did
        Assert.Equal(1, Count("sound: bonus"));
        // The panel shows between 0.9 and 1.1 s after the explosion and hides the controls.
        Wait(0.9f);
        Assert.False(Active("gameOverUI"));
        Wait(0.2f);
        Assert.True(Active("gameOverUI"));
        Assert.False(Active("controlsUI"));
        Assert.Equal(1, Count("sound: explosion2"));
        Assert.Equal("Falcon", Text("shipNameText"));
        Assert.Equal("0.000KM", Text("KMprevRecordText"));
        Assert.True(Active("newRecordText") && Active("newRecordMultText"));
        string km = PlayerPrefs.GetFloat(Record).ToString("F3");
        Assert.Matches(@"^0\.3\d\d$", km);
        Assert.Equal(km + "KM", Text("KMnewRecordText"));
        Assert.Equal(km + " KM", Text("UIdistanceText"));
        Assert.Matches(@"^1\d\d KM/H$", Text("averageSpeedText"));
        Assert.Matches(@"^x[01]\.\d$", Text("speedMultText"));
        Assert.Equal("$25", Text("bonusMoneyEarnedText"));
        Assert.True(Shown("distanceMoneyEarnedText") > 25);
        // The saved money grows by exactly the distance figure shown on the panel.
        Assert.Equal(100 + Shown("distanceMoneyEarnedText"), PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void NoAudioManager_BonusAndCrashStillCount()
    {
        Load("Level1");
        // Cleared after the load, so every sound call meets a null AudioManager while the bonus
        // and crash must still be counted.
        AudioManager.instance = null; // a level without one
        Until(() => Active("gameOverUI"));
        Assert.Equal("$25", Text("bonusMoneyEarnedText"));
    }

    [Fact]
    public void Record_NotBeatenPaysSingle_BeatenPaysDouble()
    {
        // A 10 km record is not beaten: the new-record texts stay hidden and the saved record is
        // kept.
        PlayerPrefs.SetFloat(Record, 10f);
        Load("Level1");
        NitroCrash();
        Assert.False(Active("newRecordText") || Active("newRecordMultText"));
        Assert.Equal("10.000KM", Text("KMprevRecordText"));
        Assert.Equal(10f, PlayerPrefs.GetFloat(Record));
        // single is this run's pay without the 25 bonus.
        int single = PlayerPrefs.GetInt("money") - 25;

        // A 0.1 km record is beaten by this run, so its pay without the bonus must be double the
        // first, within 1 for rounding.
        PlayerPrefs.SetFloat(Record, 0.1f);
        PlayerPrefs.SetInt("money", 0);
        Load("Level1");
        NitroCrash();
        Assert.True(Active("newRecordText") && Active("newRecordMultText"));
        Assert.Equal("0.100KM", Text("KMprevRecordText"));
        Assert.Equal(PlayerPrefs.GetFloat(Record).ToString("F3") + " KM", Text("UIdistanceText"));
        Assert.InRange(PlayerPrefs.GetInt("money") - 25, 2 * single - 1, 2 * single + 1);
    }

    [Fact]
    public void Tutorial_FixedShipReloads()
    {
        SaveShip2();
        // The Tutorial ignores the saved ship and drives the Hornet with skin5.
        Load("Tutorial");
        Wait(4);
        Assert.Equal("skin5", Find("HornetModel(Clone)").GetComponent<Renderer>().sharedMaterial.name);
        Assert.InRange(Speed(), 160, 172); // ship 1 level 0 tops at 165 km/h
        Input.PressKey("w");
        Until(() => Printed().Contains("sound: explosion2"));
        Input.ReleaseKey("w");
        // The Tutorial shows no game-over panel; it reloads itself between 0.5 and 1.1 s after
        // explosion2 and saves no money or record.
        Wait(0.5f);
        Assert.False(Active("gameOverUI"));
        Assert.Equal(1, Count("scene: Tutorial"));
        Wait(0.6f);
        Assert.Equal(2, Count("scene: Tutorial"));
        Assert.False(PlayerPrefs.HasKey("money") || PlayerPrefs.HasKey("levelTutorialship2record"));
    }

    [Fact]
    public void GameOverButtons_PauseAndMusicKept()
    {
        // A saved music volume of 0.8 must be kept on the music source across the restart.
        PlayerPrefs.SetFloat("musicVolume", 0.8f);
        Load("Level1");
        Press("pauseButton");
        Assert.True(Active("pauseMenuUI"));
        Assert.False(Active("controlsUI"));
        Press("resumeButton");
        Assert.True(Active("controlsUI"));
        Press("pauseButton");
        // Restarting from the pause menu reloads at once, which is the second Level1 load.
        Press("pauseRestartButton");
        Assert.Equal(2, Count("scene: Level1"));
        Assert.False(Active("pauseMenuUI"));

        GameplayMusicController music = GameplayMusicController.instance;
        NitroCrash();
        // Restart after game over shows an interstitial ad, then reloads after a fade of about a
        // second.
        Press("restartButton");
        Assert.Equal(1, Count("ad: interstitial"));
        Wait(0.5f);
        Assert.Equal(2, Count("scene: Level1"));
        Assert.Equal(0.8f, Music.volume);
        Wait(0.6f);
        Assert.Equal(3, Count("scene: Level1"));
        // The same music controller survives the reload and keeps playing, so gameplayMusic was
        // printed only once.
        Assert.Same(music, GameplayMusicController.instance);
        Assert.True(Music.isPlaying);
        Assert.Equal(1, Count("sound: gameplayMusic"));

        NitroCrash();
        Press("garageButton");
        Assert.Equal(2, Count("ad: interstitial"));
        Wait(1.1f);
        Assert.Equal("Garage", Scene());
        // Leaving for the Garage removes the music controller.
        Assert.True(GameplayMusicController.instance == null);
    }

    [Fact]
    public void FadeOutOfLevel()
    {
        Load("Level1");
        Wait(0.5f);
        // With no saved setting the music plays at 0.5.
        Assert.Equal(0.5f, Music.volume);
        NitroCrash();
        Press("exitButton");
        Wait(0.5f);
        Assert.Equal("Level1", Scene());
        // Halfway through the one-second fade, the image alpha is between 0.3 and 0.7.
        Assert.InRange(Find("FadeImage").GetComponent<Image>().color.a, 0.3f, 0.7f);
        Assert.InRange(Music.volume, 0.1f, 0.4f); // from the default 0.5 down over a second
        Wait(0.6f);
        Assert.Equal("LevelSelect", Scene());
        Assert.True(GameplayMusicController.instance == null);
    }

    [Fact]
    public void NoBonusCarriedOver_MoneyAsShown()
    {
        Load("Level1");
        NitroCrash();
        Assert.Equal("$25", Text("bonusMoneyEarnedText"));
        int first = Shown("distanceMoneyEarnedText");
        Press("restartButton");
        Wait(1.1f);
        Key("right"); // a sideways flip steers past the bonus
        NitroCrash();
        Assert.Equal(1, Count("sound: bonus"));
        // The first run's bonus is not carried into the second run: this run pays no bonus, and
        // the money equals the two distance figures added.
        Assert.Equal("$0", Text("bonusMoneyEarnedText"));
        Assert.Equal(first + Shown("distanceMoneyEarnedText"), PlayerPrefs.GetInt("money"));
    }

    [Fact]
    public void PressCountsInsideCircle()
    {
        Load("Level1");
        Wait(0.5f);
        // The offset (30, 30) lies about 42.4 from the centre, past the radius of 40; (25, -25)
        // lies about 35.4 away, so that press counts.
        Assert.False(Press("jumpButton", 30, 30)); // inside the square, outside the radius-40 circle
        Assert.True(Interactable("jumpButton"));
        Assert.Equal(0, Count("sound: thruster"));
        Assert.True(Press("jumpButton", 25, -25));
        Assert.Equal(1, Count("sound: thruster"));
        Assert.False(Interactable("jumpButton"));
    }
}
