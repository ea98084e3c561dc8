// The start's scenes: each builds what its Unity scene would hold, from the game's classes, with blank placeholder assets.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The banner ID goes to AdBannerStarter in every scene, the interstitial ID to IntAd in the
    /// levels.
    /// </summary>
    public const string BannerID = "test-banner-id", InterstitialID = "test-interstitial-id";
    /// <summary>
    /// Each name becomes a Sound whose clip has the same name; only "nitro" loops.
    /// </summary>
    static readonly string[] SoundNames = { "click", "disabled", "buy", "change", "bonus", "thruster", "nitro", "nitroStart", "nitroStop", "explosion", "explosion2" };
    /// <summary>
    /// Each ship model gets one child per name, each with a particle system; all but nitroEffect
    /// start active.
    /// </summary>
    static readonly string[] ModelParts = { "nitroEffect", "thrusterBackLeft", "thrusterBackRight", "thrusterLTopLeftF", "thrusterLTopLeftB", "thrusterLTopRightF",
        "thrusterLTopRightB", "thrusterLBottomLeftF", "thrusterLBottomLeftB", "thrusterLBottomRightF", "thrusterLBottomRightB" };

    // Build indexes follow this order: 0 MainMenu, 1 LevelSelect, 2 Garage, 3 Tutorial, 4 Level1.
    public static void Register()
    {
        // MainMenu and LevelSelect hold only the shared objects; with no holder, the AudioManager
        // gets its own object.
        Engine.RegisterScene("MainMenu", () => Common(new Vector3(0, 0, -10), null));
        Engine.RegisterScene("LevelSelect", () => Common(new Vector3(0, 0, -10), null));
        Engine.RegisterScene("Garage", Garage);
        // The build index passed here becomes the gameplay music controller's levelIndex.
        Engine.RegisterScene("Tutorial", () => Level(3));
        Engine.RegisterScene("Level1", () => Level(4));
    }

    /// <summary>
    /// The parent is set before the local position, so the position is relative to the parent; with
    /// a null parent it is a world position at the root.
    /// </summary>
    static GameObject Obj(string name, Transform parent, Vector3 localPosition)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    // A UI object at a pixel position (a screen point is a world x, y).
    static GameObject Ui(string name, Transform parent, float x, float y)
    {
        // The world position is set after parenting, so x and y stay absolute pixels whatever the
        // parent: selectButtonText repeats selectButton's 400, 100 to sit on it.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, Transform parent, float x, float y, string text = "")
    {
        // A label without text gets an empty string, not null.
        var t = Ui(name, parent, x, y).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        var b = Ui(name, parent, x, y).AddComponent<Button>();
        // Engine.PressUI invokes this onClick when the button is pressed and interactable.
        b.onClick.AddListener(onClick);
        return b;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        // A box is solid unless trigger is asked for; the bonus and the obstacle are the triggers.
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A placeholder material carries only its name, which Show prints for 3D buttons and models.
    /// </summary>
    static Material Mat(string name) { return new Material { name = name }; }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }

    static GameObject Effect(string name)
    {
        // The effect is a prefab, outside the scene's objects, that the game's code can
        // instantiate; the particle system is all it holds.
        var prefab = Engine.Prefab(name);
        prefab.AddComponent<ParticleSystem>();
        return prefab;
    }

    // Every scene: the main camera, one AudioManager (on audioHolder when given), the fader with its image, the banner starter.
    static SceneAndMusicFader Common(Vector3 cameraPosition, GameObject audioHolder)
    {
        // The camera gets the tag Unity's Camera.main looks for; Level finds this object again by
        // its name.
        var cam = Obj("Main Camera", null, cameraPosition);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // The Garage passes its own object as the holder, so AudioManager and Garage share it; the
        // other scenes get a separate AudioManager object.
        var audio = (audioHolder ?? new GameObject("AudioManager")).AddComponent<AudioManager>();
        audio.sounds = Array.ConvertAll(SoundNames, n => new Sound { name = n, clip = Clip(n), loop = n == "nitro" });
        // The fader's image sits at pixel 0, 0 under the fader; Common returns the fader so the
        // Garage can be handed it.
        var fader = new GameObject("SceneAndMusicFader").AddComponent<SceneAndMusicFader>();
        fader.fadeImage = Ui("FadeImage", fader.transform, 0, 0).AddComponent<Image>();
        new GameObject("AdBannerStarter").AddComponent<AdBannerStarter>().bannerID = BannerID;
        return fader;
    }

    // Three ships of three levels each (level 0's Price buys the ship) and nine skins, three a ship (0, 3 and 6 free).
    static GameObject Ships()
    {
        // Ship i at level l uses n = i + l, so each step up a level matches the next ship's stats
        // one level lower: Hornet level 1 (n 2) has Speed 180, Acceleration 19, Nitro 260,
        // NitroAcceleration 40, JumpForce 8, TurnForce 24, FlipForce 4 and FlipRecharge 1.5.
        var go = new GameObject("SkinsArray");
        var array = go.AddComponent<SkinsArray>();
        string[] names = { "Falcon", "Hornet", "Phantom" };
        // Rows are ships and columns levels: Falcon costs nothing, Hornet costs 1000 to buy and
        // then 800 and 1600 for its two upgrades.
        int[,] prices = { { 0, 500, 1000 }, { 1000, 800, 1600 }, { 2500, 1200, 2400 } };
        array.vehicles = new Vehicles[3];
        for (int i = 0; i < 3; i++)
        {
            var levels = new ShipLevels[3];
            for (int l = 0; l < 3; l++)
            {
                int n = i + l;
                levels[l] = new ShipLevels { Speed = 150 + 15 * n, Acceleration = 15 + 2 * n, Nitro = 220 + 20 * n, NitroAcceleration = 30 + 5 * n,
                    JumpForce = 7 + 0.5f * n, TurnForce = 20 + 2 * n, FlipForce = 3 + 0.5f * n, FlipRecharge = 2 - 0.25f * n, Price = prices[i, l] };
            }
            // Each ship gets its own model prefab and a mesh material named after it, such as
            // HornetModel and HornetMesh.
            array.vehicles[i] = new Vehicles { vehicleName = names[i], vehicleModel = Model(names[i] + "Model"), shipLevels = levels, meshSkin = Mat(names[i] + "Mesh") };
        }
        array.skins = new Skins[9];
        // Prices cycle with the skin's place within its ship: skins 1, 4 and 7 cost 300, skins 2,
        // 5 and 8 cost 600.
        for (int s = 0; s < 9; s++) array.skins[s] = new Skins { skinMaterial = Mat("skin" + s), uiMaterial = Mat("skinPic" + s), skinPrice = 300 * (s % 3) };
        return go;
    }

    /// <summary>
    /// The MeshRenderer and Animation pair on the model root is what Show's model line looks for.
    /// </summary>
    static GameObject Model(string name)
    {
        var model = Engine.Prefab(name);
        model.AddComponent<MeshRenderer>();
        model.AddComponent<Animation>();
        foreach (string part in ModelParts)
        {
            var child = Obj(part, model.transform, Vector3.zero);
            child.AddComponent<ParticleSystem>();
            // Only nitroEffect is inactive; the thruster children start active.
            child.SetActive(part != "nitroEffect");
        }
        return model;
    }

    // A 3D button: a box collider on the object, renderers on the named children (or on itself when none are named).
    static GameObject Button3D(string name, float x, float y, params string[] children)
    {
        // Each 3D button is a root object at x, y with a unit box, which with a renderer in its
        // children is what Show lists as a 3D button.
        var go = Obj(name, null, new Vector3(x, y, 0));
        Box(go, Vector3.one);
        // leftButton and rightButton name no children, so their renderer sits on the button
        // itself.
        if (children.Length == 0) go.AddComponent<MeshRenderer>();
        foreach (string c in children) Obj(c, go.transform, Vector3.zero).AddComponent<MeshRenderer>();
        return go;
    }

    static TextMesh Mesh(string name, Transform parent, Vector3 localPosition)
    {
        // TextMesh carries the Garage's 3D texts: money and the two prices.
        return Obj(name, parent, localPosition).AddComponent<TextMesh>();
    }

    static void Garage()
    {
        var go = new GameObject("Garage");
        // The Garage object is the audio holder, so its AudioManager sits beside the Garage
        // script.
        var fader = Common(new Vector3(0, 0, -10), go);
        var g = go.AddComponent<Garage>();
        g.fader = fader;
        // The ships and skins get their own SkinsArray object in the scene.
        g.skinsArray = Ships();
        g.garageModels = new GameObject("garageModels");
        g.garageModels.AddComponent<Animator>();
        g.spawnPosition = Obj("spawnPosition", null, new Vector3(0, 0, 2));
        g.skinButton1 = Button3D("skinButton1", -2, 2, "frame", "pic");
        g.skinButton2 = Button3D("skinButton2", 0, 2, "frame", "pic");
        g.skinButton3 = Button3D("skinButton3", 2, 2, "frame", "pic");
        g.leftButton = Button3D("leftButton", -4, 0);
        g.rightButton = Button3D("rightButton", 4, 0);
        g.buyButton = Button3D("buyButton", 0, -2, "border");
        g.buySkinButton = Button3D("buySkinButton", 0, -4, "buySkinBox");
        g.moneyText = Mesh("moneyText", null, new Vector3(0, 4, 0));
        // The price texts are children of their buttons, 0.6 toward the camera, which stands at z
        // -10.
        g.vehiclePriceText = Mesh("vehiclePriceText", g.buyButton.transform, new Vector3(0, 0, -0.6f));
        g.skinPriceText = Mesh("skinPriceText", g.buySkinButton.transform, new Vector3(0, 0, -0.6f));
        g.buyEffect = Effect("buyEffect");
        g.buttonOn = Mat("buttonOn");
        g.buttonOff = Mat("buttonOff");
        g.priceTextColor = Color.white;
        g.priceTextOffColor = Color.red;

        // The canvas is a root RectTransform at 0, 0; the UI under it uses absolute pixel
        // positions.
        var canvas = Ui("Canvas", null, 0, 0).transform;
        g.shipNameText = Label("shipNameText", canvas, 600, 700);
        // The Garage keeps the select, skin and upgrade buttons as objects, with their labels
        // under them.
        g.selectButton = Btn("selectButton", canvas, 400, 100, g.SelectShip).gameObject;
        Label("selectButtonText", g.selectButton.transform, 400, 100);
        g.selectSkinButton = Btn("selectSkinButton", canvas, 600, 100, g.SelectSkin).gameObject;
        Label("selectSkinButtonText", g.selectSkinButton.transform, 600, 100);
        g.upgradeButton = Btn("upgradeButton", canvas, 800, 100, g.UpgradeVehicle).gameObject;
        g.upgradeText = Label("upgradeText", g.upgradeButton.transform, 800, 110);
        g.upgradePriceText = Label("upgradePriceText", g.upgradeButton.transform, 800, 90);
        // The stats, menu and play buttons are not stored on the Garage; only their listeners tie
        // them to it.
        Btn("statsButton", canvas, 1000, 100, g.ShowStats);
        Btn("menuButton", canvas, 50, 750, g.Menu);
        Btn("playButton", canvas, 1150, 750, g.Play);
        g.statsScreen = Ui("statsScreen", canvas, 600, 400);
        g.statsText = Label("statsText", g.statsScreen.transform, 600, 400);
        g.levelText = Label("levelText", g.statsScreen.transform, 600, 300);
        // The stats screen is filled before it is hidden, so its labels exist for the Garage to
        // write into.
        g.statsScreen.SetActive(false);
        g.noMoneyScreen = Ui("noMoneyScreen", canvas, 600, 450);
        Label("noMoneyText", g.noMoneyScreen.transform, 600, 450, "not enough money");
        Btn("noMoneyCloseButton", g.noMoneyScreen.transform, 600, 350, g.CloseNoMoneyScreen);
        // The no-money screen and its close button start hidden as well.
        g.noMoneyScreen.SetActive(false);
        // A scene with UI buttons needs an EventSystem; its Awake makes it EventSystem.current.
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    // A way segment prefab, 100 long from its root along +z: a ground slab and what stands on it.
    static GameObject Segment(string name)
    {
        // The ground slab is centred at z 50 and y -0.5 with size 10, 1, 100, so it spans z 0 to
        // 100 and x -5 to 5, with its top at y 0.
        var seg = Engine.Prefab(name);
        Box(Obj("ground", seg.transform, new Vector3(0, -0.5f, 50)), new Vector3(10, 1, 100));
        return seg;
    }

    // Tutorial (index 3) and Level1 (index 4) differ only by name and index.
    static void Level(int buildIndex)
    {
        // The vehicle starts at y 1, which with the hover collider below puts it resting on the
        // ground's top at y 0.
        var vehicle = Obj("Vehicle", null, new Vector3(0, 1, 0));
        var fader = Common(new Vector3(0, 3, -4.5f), null);
        // The camera is found by the name Common gave it.
        var cam = GameObject.Find("Main Camera");
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<AudioSource>().clip = Clip("engine");
        var car = vehicle.AddComponent<FlyingCarV2>();
        // The hover collider holds the car's origin, so the car's own rays pass over it; resting, its bottom is 1 below the origin.
        var hover = Obj("colliderTransform", vehicle.transform, new Vector3(0, -0.5f, 0));
        hover.tag = "Player";
        // The box centre is 0.25 above the hover object at -0.5, so relative to the vehicle it
        // spans y -1 to 0.5: the vehicle at y 1 has its bottom at y 0.
        Box(hover, new Vector3(2.5f, 1.5f, 4.5f)).center = new Vector3(0, 0.25f, 0);
        car.colliderTransform = hover.transform;
        // The on position matches the hover collider's -0.5, and the off position is the vehicle's
        // origin.
        car.colliderTransformOn = Obj("colliderTransformOn", vehicle.transform, new Vector3(0, -0.5f, 0)).transform;
        car.colliderTransformOff = Obj("colliderTransformOff", vehicle.transform, Vector3.zero).transform;
        car.startPoint = Obj("startPoint", null, new Vector3(0, 1, 0)).transform;
        // The run's line goes from z 0 to z 10000, both at y 1.
        car.endPoint = Obj("endPoint", null, new Vector3(0, 1, 10000)).transform;
        car.LightProjector = Obj("LightProjector", null, new Vector3(0, 3, 0));
        // The speed effect waits 1000 ahead of the start.
        car.speedEffect = Obj("speedEffect", null, new Vector3(0, 1, 1000));
        car.destroyEffect = Effect("destroyEffect");
        car.fireEffect = Effect("fireEffect");
        car.impactEffect = Effect("impactEffect");
        car.thrusterLEffect = Effect("thrusterLEffect");
        // The car gets its own SkinsArray from a second call to Ships, separate from the Garage's.
        car.skinsArray = Ships();
        car.mainCamera = cam.GetComponent<Camera>();
        // The camera script is what Show checks for before it prints the camera line.
        cam.AddComponent<FlyCarCamera>().target = vehicle;

        var canvas = Ui("Canvas", null, 0, 0).transform;
        car.distanceText = Label("distanceText", canvas, 100, 750);
        car.speedText = Label("speedText", canvas, 1100, 750);
        var controls = Ui("controlsUI", canvas, 0, 0);
        car.controlsUI = controls;
        // The round controls sit in the bottom corners: left flip at x 100, right flip at x 300,
        // jump at x 1100, all at y 100.
        car.jumpButton = RoundButton("jumpButton", controls.transform, 1100, 100, car.Jump);
        car.flipLButton = RoundButton("flipLButton", controls.transform, 100, 100, car.FlipLeft);
        car.flipRButton = RoundButton("flipRButton", controls.transform, 300, 100, car.FlipRight);

        var over = Ui("gameOverUI", canvas, 600, 400);
        car.gameOverUI = over;
        var gameOver = over.AddComponent<GameOver>();
        Transform o = over.transform;
        car.newRecordText = Label("newRecordText", o, 600, 700, "new record!").gameObject;
        car.KMnewRecordText = Label("KMnewRecordText", o, 600, 650);
        car.newRecordMultText = Label("newRecordMultText", o, 800, 500, "x2").gameObject;
        car.xNewRecordMultText = Label("xNewRecordMultText", o, 700, 500, "record").gameObject;
        // The record texts are built with their text and then hidden, while the other result
        // labels stay active inside gameOverUI.
        foreach (GameObject g in new[] { car.newRecordText, car.KMnewRecordText.gameObject, car.newRecordMultText, car.xNewRecordMultText }) g.SetActive(false);
        car.KMprevRecordText = Label("KMprevRecordText", o, 600, 600);
        car.shipNameText = Label("shipNameText", o, 600, 750);
        car.UIdistanceText = Label("UIdistanceText", o, 400, 550);
        car.averageSpeedText = Label("averageSpeedText", o, 400, 500);
        car.speedMultText = Label("speedMultText", o, 400, 450);
        car.bonusMoneyEarnedText = Label("bonusMoneyEarnedText", o, 400, 400);
        car.distanceMoneyEarnedText = Label("distanceMoneyEarnedText", o, 400, 350);
        Btn("restartButton", o, 400, 200, gameOver.Restart);
        Btn("garageButton", o, 600, 200, gameOver.Garage);
        Btn("exitButton", o, 800, 200, gameOver.ExitLevel);
        // The game over screen is hidden at the start, after its labels and buttons are built.
        over.SetActive(false);

        var pause = Ui("pauseMenuUI", canvas, 600, 400);
        // The pause button is part of controlsUI, and both it and the resume button only switch
        // the pause menu's active state.
        Btn("pauseButton", controls.transform, 1150, 750, () => pause.SetActive(true));
        Btn("resumeButton", pause.transform, 600, 450, () => pause.SetActive(false));
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.gameOverUI = over;
        manager.pauseMenuUI = pause;
        manager.controlsUI = controls;
        // The pause menu's restart calls GameManager.Restart, while the game over restart calls
        // GameOver.Restart.
        Btn("pauseRestartButton", pause.transform, 600, 350, manager.Restart);
        pause.SetActive(false);

        var music = new GameObject("GameplayMusic");
        var track = music.AddComponent<AudioSource>();
        track.clip = Clip("gameplayMusic");
        track.loop = true;
        // levelIndex gets 3 in the Tutorial and 4 in Level1.
        music.AddComponent<GameplayMusicController>().levelIndex = buildIndex;
        new GameObject("IntAd").AddComponent<IntAd>().interstitialID = InterstitialID;
        new GameObject("AdsScript").AddComponent<AdsScript>();

        // The way: a starting slab from z -50 to 50 (top at y 0, x -5..5), then segments from z 50: a bonus, debris, an obstacle.
        Box(Obj("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(10, 1, 100));
        // The bonus segment has a 1x1x1 trigger tagged Bonus in its middle, at local z 50 and y 1.
        var bonusWay = Segment("wayBonus");
        var bonus = Obj("bonusItem", bonusWay.transform, new Vector3(0, 1, 50));
        bonus.tag = "Bonus";
        Box(bonus, Vector3.one, true);
        bonus.AddComponent<BonusItem>().bonusItemEffect = Effect("bonusItemEffect");
        var debrisWay = Segment("wayDebris");
        // Four debris objects alternate between x -8 and 8, beyond the slab's x -5 to 5, at y 2
        // and z 20, 40, 60 and 80.
        for (int i = 0; i < 4; i++) Obj("garbage" + i, debrisWay.transform, new Vector3(i % 2 == 0 ? -8 : 8, 2, 20 + 20 * i)).AddComponent<GarbageObject>();
        var obstacleWay = Segment("wayObstacle");
        // The obstacle is a trigger tagged Obstacle that spans the whole 10 width and 2 height at
        // local z 60.
        var obstacle = Obj("obstacle", obstacleWay.transform, new Vector3(0, 1, 60));
        obstacle.tag = "Obstacle";
        Box(obstacle, new Vector3(10, 2, 1), true);
        // The spawner starts at z 50, where the starting slab ends; with the vehicle at z 0 and
        // 300 ahead, its first update places bonus at 50, debris at 150 and obstacle at 250, and
        // stops because 350 is past 300.
        var spawner = Obj("WaySpawner", null, new Vector3(0, 0, 50)).AddComponent<WaySpawner>();
        spawner.waySegments = new[] { bonusWay, debrisWay, obstacleWay };
        spawner.segmentLength = 100;
        spawner.instantiatedDistance = 300;
    }

    // An on-screen control: a round 2D collider whose filter limits presses to the circle.
    static Button RoundButton(string name, Transform parent, float x, float y, UnityAction onClick)
    {
        // The circle has a radius of 40 pixels, so a press at offset 30 0 lies inside it and one
        // at 50 0 outside.
        var b = Btn(name, parent, x, y, onClick);
        b.gameObject.AddComponent<CircleCollider2D>().radius = 40;
        b.gameObject.AddComponent<Collider2DRaycastFilter>();
        return b;
    }
}
