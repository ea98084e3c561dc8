/*
 * Drives the Garage scene after seeding money and ownership in PlayerPrefs. The 3D arrows and the
 * buy and skin buttons are clicked at their positions, while UI buttons are pressed. Each test
 * then checks texts, prices, material names, saved keys and how often each sound line was printed.
 * A ship change takes about two seconds, during which arrow clicks are ignored. A buy that costs
 * more than the saved money opens the no-money screen and saves nothing.
 */
using UnityEngine;
using Xunit;

/// <summary>The Garage: 3D arrows and buy buttons are clicked, UI buttons pressed.</summary>
public class GarageTests : GameTest
{
    /// <summary>
    /// The renderer's material name shows an arrow's on or off look, buttonOn or buttonOff.
    /// </summary>
    static string Mat(string name) { return Find(name).GetComponent<Renderer>().material.name; }

    static int Money() { return PlayerPrefs.GetInt("money"); }

    /// <summary>
    /// Money is saved before the scene loads so that its scripts read it on start, and the 0.1 s
    /// wait lets those start calls run.
    /// </summary>
    static void Garage(int money)
    {
        PlayerPrefs.SetInt("money", money);
        Load("Garage");
        Wait(0.1f);
    }

    [Fact]
    public void BrowseShips()
    {
        Garage(0);
        Assert.Equal("Falcon", Text("shipNameText"));
        // On the first ship the left arrow is off, so clicking it only plays the disabled sound.
        Assert.Equal("buttonOff", Mat("leftButton"));
        Click("leftButton");
        Assert.Equal(1, Count("sound: disabled"));

        Click("rightButton");
        Assert.Equal(1, Count("sound: change"));
        Wait(1f);
        Click("rightButton"); // still changing: ignored
        Assert.Equal("Hornet", Text("shipNameText"));
        // The old model is destroyed and the new one is spawned as a child of spawnPosition.
        Assert.True(Engine.Find("FalconModel(Clone)") == null);
        Assert.Same(Find("spawnPosition").transform, Find("HornetModel(Clone)").transform.parent);
        Assert.Equal("buttonOn", Mat("leftButton"));
        Assert.Equal("buttonOn", Mat("rightButton"));

        Wait(1f);
        // This change starts 2 s after the first, so the first one has finished and this click
        // counts.
        Click("rightButton");
        Wait(0.6f);
        Assert.Equal("Hornet", Text("shipNameText")); // swapped 0.7 s in
        // 2 s after the click the change is over: Phantom is the last ship, so its right arrow
        // turns off, and clicking it only adds a second disabled sound.
        Wait(1.4f);
        Assert.Equal(2, Count("sound: change"));
        Assert.Equal("Phantom", Text("shipNameText"));
        Assert.Equal("buttonOff", Mat("rightButton"));
        Click("rightButton");
        Wait(2f);
        Assert.Equal(2, Count("sound: disabled"));
        Assert.Equal("Phantom", Text("shipNameText"));
    }

    [Fact]
    public void BuyShip()
    {
        // The Hornet costs 1000, so 2500 leaves 1500. The bought ship is selected at once.
        Garage(2500);
        Click("rightButton");
        Wait(2f);
        Assert.Equal("$1000", Text("vehiclePriceText"));
        Assert.False(Active("selectButton"));
        Click("buyButton");
        Click("buyButton"); // still on show during the purchase: not bought twice
        Assert.Equal(1, Count("sound: buy"));
        Assert.Equal(1500, Money());
        Assert.Equal(1, PlayerPrefs.GetInt("ownShip1"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedShip"));
        // After the 0.8 s the purchase display is done: the buy button hides, the select button
        // reads selected and can't be pressed, and the ship's skin buttons appear.
        Wait(0.8f);
        Assert.False(Active("buyButton"));
        Assert.Equal("selected", Text("selectButtonText"));
        Assert.False(Interactable("selectButton"));
        Assert.True(Active("skinButton1"));
    }

    [Fact]
    public void Skins()
    {
        // skinButton2 previews skin1 on the current model and frames itself with buttonOn. The
        // skin costs 300, so 1000 leaves 700.
        Garage(1000);
        Click("skinButton2");
        Assert.Equal("skin1", Find("FalconModel(Clone)").GetComponent<MeshRenderer>().material.name);
        Assert.Equal("$300", Text("skinPriceText"));
        Assert.True(Active("buySkinButton"));
        Assert.False(Active("selectSkinButton"));
        Assert.Equal("buttonOn", Find("skinButton2").transform.FindChild("frame").GetComponent<Renderer>().material.name);

        Click("buySkinButton");
        // The second click must not charge again: money drops by 300 only once.
        Click("buySkinButton");
        Assert.Equal(700, Money());
        Assert.Equal(1, PlayerPrefs.GetInt("ownSkin1"));
        // The Falcon's choice of skin is saved under veh1_selectedSkin.
        Assert.Equal(1, PlayerPrefs.GetInt("veh1_selectedSkin"));
        Wait(0.9f);
        Assert.Equal("selected skin", Text("selectSkinButtonText"));

        // skin0 is already owned, so the buy button hides, and pressing select saves 0 without
        // taking any money.
        Click("skinButton1");
        Assert.Equal("skin0", Find("FalconModel(Clone)").GetComponent<MeshRenderer>().material.name);
        Assert.False(Active("buySkinButton"));
        Assert.Equal("select skin", Text("selectSkinButtonText"));
        Assert.True(Press("selectSkinButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("veh1_selectedSkin"));
        Assert.Equal("selected skin", Text("selectSkinButtonText"));
        Assert.False(Interactable("selectSkinButton"));
        Assert.Equal(700, Money());
    }

    [Fact]
    public void SelectShip()
    {
        PlayerPrefs.SetInt("ownShip1", 1);
        Garage(0);
        Assert.Equal("selected", Text("selectButtonText"));
        // Press returns whether the button's action ran; an already selected ship's button does
        // not run.
        Assert.False(Press("selectButton"));
        Click("rightButton");
        Wait(2f);
        Assert.Equal("select", Text("selectButtonText"));
        Assert.True(Press("selectButton"));
        Assert.Equal(1, PlayerPrefs.GetInt("selectedShip"));
        Assert.Equal("selected", Text("selectButtonText"));
        Assert.False(Interactable("selectButton"));
    }

    [Fact]
    public void Upgrade()
    {
        // From level 0 the steps cost 500 and then 1000: 1600 minus 500 is 1100, minus 1000 is
        // 100. At level 2 of 3 the button hides.
        Garage(1600);
        Assert.Equal("upgrade 2/3", Text("upgradeText"));
        Assert.Equal("$500", Text("upgradePriceText"));
        Press("upgradeButton");
        Assert.Equal(1100, Money());
        Assert.Equal(1, PlayerPrefs.GetInt("0lvl"));
        Assert.Equal("upgrade 3/3", Text("upgradeText"));
        Assert.Equal("$1000", Text("upgradePriceText"));
        Press("upgradeButton");
        Assert.Equal(100, Money());
        Assert.Equal(2, PlayerPrefs.GetInt("0lvl"));
        Assert.False(Active("upgradeButton"));
        Assert.Equal(2, Count("sound: buy"));
    }

    [Fact]
    public void Stats()
    {
        PlayerPrefs.SetInt("0lvl", 1);
        Garage(0);
        Assert.False(Active("statsScreen"));
        // The stats button toggles the screen on and off.
        Press("statsButton");
        Assert.True(Active("statsScreen"));
        Assert.Equal(string.Join("\n", new[] { 165, 17, 240, 35, 7.5f, 22, 3.5f, 1.75f }), Text("statsText")); // level 2 of Falcon
        Assert.Equal("level 2/3", Text("levelText"));
        Press("statsButton");
        Assert.False(Active("statsScreen"));
    }

    [Fact]
    public void MenuPlayMoney()
    {
        Garage(0);
        // Each m press adds 1000, so two presses from 0 give 2000.
        Key("m");
        Key("m");
        Assert.Equal(2000, Money());
        Press("menuButton");
        // The scene changes only after a fade of about a second: at 0.5 s it is still the Garage,
        // and at 1.1 s it is the menu.
        Wait(0.5f);
        Assert.Equal("Garage", Scene());
        Wait(0.6f);
        Assert.Equal("MainMenu", Scene());

        Garage(0);
        // Escape leaves for the main menu after the same fade as the menu button.
        Key("escape");
        Wait(1.1f);
        Assert.Equal("MainMenu", Scene());

        Garage(0);
        Press("playButton");
        Wait(1.1f);
        Assert.Equal("LevelSelect", Scene());
    }

    [Fact]
    public void NoMoney_ShipSkinUpgrade()
    {
        // 200 is less than every price met here (upgrade 500, skin 300, ship 1000). Each try
        // therefore opens the no-money screen and plays the disabled sound, and nothing is saved.
        Garage(200);
        Press("upgradeButton");
        Assert.True(Active("noMoneyScreen"));
        Assert.True(Press("noMoneyCloseButton"));
        Assert.False(Active("noMoneyScreen"));

        Click("skinButton2");
        Click("buySkinButton");
        Assert.True(Active("noMoneyScreen"));
        Press("noMoneyCloseButton");

        Click("rightButton");
        Wait(2f);
        Click("buyButton");
        Assert.True(Active("noMoneyScreen"));
        Wait(1f);
        Assert.Equal(3, Count("sound: disabled"));
        Assert.Equal(200, Money());
        Assert.Equal(0, PlayerPrefs.GetInt("0lvl"));
        Assert.Equal(0, PlayerPrefs.GetInt("ownSkin1"));
        Assert.Equal(0, PlayerPrefs.GetInt("ownShip1"));
        Assert.Equal("Hornet", Text("shipNameText"));
    }
}
