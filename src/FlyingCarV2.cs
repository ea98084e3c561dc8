/*
 * Drives the player's hover car. Awake spawns the chosen vehicle model and skin under this object,
 * and Start loads that vehicle's stats for its saved level. Update reads keys, runs engine sound,
 * UI text and cooldowns, and FixedUpdate applies forward, sideways and capped-speed forces plus
 * the ground checks. Keyboard keys and the on-screen buttons call the same public handlers, and
 * jump and flips only act while their buttons are interactable, which Update and FixedUpdate set.
 * A trigger hit or a fall below y -150 calls Die, which halts physics and starts a delayed game
 * over that scores the run into PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// This script uses old Unity input system - Input.GetKeyDown(), Input.GetKeyUp()
/// Keyboard keys call the same methods that the on-screen buttons use.
/// </summary>

public class FlyingCarV2 : MonoBehaviour
{
    /// <summary>
    /// Prefab chosen in Awake from the skins array: vehicle 1 in the Tutorial scene, otherwise the
    /// saved "selectedShip" index.
    /// </summary>
    private GameObject currentVehicleModel;
    /// <summary>
    /// Spawned copy of the model, parented to this object. It is rotated separately for the turn
    /// tilt and destroyed one second after death.
    /// </summary>
    private GameObject instantiatedVehicle;

    public GameObject LightProjector;

    public Camera mainCamera;
    public GameObject destroyEffect;
    public GameObject fireEffect;
    public GameObject impactEffect;
    public GameObject speedEffect;


    private Rigidbody playerRigid;

    public Transform startPoint;
    public Transform endPoint;


    /// <summary>
    /// Speed cap in km/h, compared against velocity magnitude times 3.6, e.g. 180 means about 50
    /// units per second.
    /// </summary>
    private float maxSpeed;
    private float acceleration;
    private float jumpForce;
    private float turnForce;
    private float flipforce;
    private float fliprecharge;
    /// <summary>
    /// Nitro speed cap in km/h. It creeps up while nitro is capping the speed and is reloaded from
    /// level data once the normal cap applies again.
    /// </summary>
    private float maxNitro;
    private float nitroAcceleration;
    /// <summary>
    /// Extra forward force added to acceleration. It is nitroAcceleration while nitro is held and 0
    /// otherwise, and FixedUpdate and the camera read any non-zero value as nitro on.
    /// </summary>
    private float currentNitro;
    private GameObject nitroEffect;

    /// <summary>
    /// Sideways force applied every physics step: +turnForce, -turnForce or 0.
    /// </summary>
    private float turnSpeed;
    /// <summary>
    /// Target tilt for the model only, e.g. 45 degrees of roll and 10 of yaw while turning.
    /// </summary>
    private Quaternion turnDirModel;
    private int selectedShip;

    
    public Button jumpButton;
    public Button flipLButton;
    public Button flipRButton;
    public Text distanceText;
    public Text speedText;
    /// <summary>
    /// Static copies of the speed and distance labels, assigned only in the Tutorial scene.
    /// </summary>
    public static Text staticSpeedText;
    public GameObject newRecordText;
    public Text KMnewRecordText;
    public GameObject newRecordMultText;
    public GameObject xNewRecordMultText;
    public Text KMprevRecordText;
    public Text shipNameText;
    /// <summary>
    /// Straight-line distance from startPoint in kilometres, rewritten every frame and read
    /// statically from outside.
    /// </summary>
    public static float passedDistance;
    /// <summary>
    /// Reset to 0 in Start and added into the money earned at game over.
    /// </summary>
    public static int bonusMoney;
    public static Text staticDistanceText = null;

    public GameObject controlsUI;
    public GameObject gameOverUI;
    public Text UIdistanceText;
    public Text distanceMoneyEarnedText;
    public Text bonusMoneyEarnedText;
    public Text averageSpeedText;
    public Text speedMultText;

    /// <summary>
    /// Seconds until the flip buttons re-enable. Update counts it down, and a flip sets it to
    /// fliprecharge.
    /// </summary>
    private float flipCountdown;
    /// <summary>
    /// Seconds that the jump button stays disabled after a jump, even over ground.
    /// </summary>
    private float jumpCountdown;

    private GameObject impact;
    private GameObject blow;
    private GameObject smoke;
    /// <summary>
    /// Set once by Die and never cleared. It stops physics, flips and the engine sound, and
    /// prevents a second death.
    /// </summary>
    private bool destroyed;
    private AudioSource engineSound;
    /// <summary>
    /// Tracks whether the engine loop was started, so Play is not called again every frame.
    /// </summary>
    private bool engineIsActive;

    private GameObject thrusterLTopLeftF;
    private GameObject thrusterLTopLeftB;
    private GameObject thrusterLTopRightF;
    private GameObject thrusterLTopRightB;

    private GameObject thrusterLBottomLeftF;
    private GameObject thrusterLBottomLeftB;
    private GameObject thrusterLBottomRightF;
    private GameObject thrusterLBottomRightB;

    public GameObject thrusterLEffect;

    public GameObject skinsArray;
    private SkinsArray vehiclesArray;

    /// <summary>
    /// Hover collider that FixedUpdate moves and scales toward the On or Off anchor, depending on
    /// the height above ground.
    /// </summary>
    public Transform colliderTransform;
    public Transform colliderTransformOn;
    public Transform colliderTransformOff;

    private AudioManager audioManager;
    private SceneAndMusicFader sceneAndMusicFader;


    /// <summary>
    /// Rotation target for the root. Only StopTurn and Jump write it, both to identity.
    /// </summary>
    private Quaternion turnDir = Quaternion.Euler(0, 0, 0);

    void Awake()
    
    {
        // Awake must fill vehiclesArray before Start reads stats from it.
        vehiclesArray = skinsArray.GetComponent<SkinsArray>();

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            staticDistanceText = distanceText;
            staticSpeedText = speedText;
        }

        //check for a model to instantiate and instantiate it
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            currentVehicleModel = vehiclesArray.vehicles[1].vehicleModel;
        }
        else
        {
            // The saved index must be inside the vehicles list, or indexing throws.
            currentVehicleModel = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].vehicleModel;
        }

        // Spawned at this object's pose and then parented, so it starts with no local offset.
        instantiatedVehicle = Instantiate(currentVehicleModel, transform.position, transform.rotation);
        instantiatedVehicle.transform.SetParent(transform);

        // Reparented onto the model, so the projector follows the model's tilt.
        LightProjector.transform.SetParent(instantiatedVehicle.transform);

        speedEffect.SetActive(false);


        //Setting skin of choosen vehicle
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[5].skinMaterial; //Giving sample skin for tutorial vehicle, undefined skin
        }
        else
        {
            // Ships 0, 1 and 2 read skin keys "veh1", "veh2" and "veh3". Any other index keeps the
            // prefab's own material.
            if (PlayerPrefs.GetInt("selectedShip") == 0)
            {
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[PlayerPrefs.GetInt("veh1_selectedSkin")].skinMaterial;
            }

            if (PlayerPrefs.GetInt("selectedShip") == 1)
            {
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[PlayerPrefs.GetInt("veh2_selectedSkin")].skinMaterial;
            }

            if (PlayerPrefs.GetInt("selectedShip") == 2)
            {
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[PlayerPrefs.GetInt("veh3_selectedSkin")].skinMaterial;
            }
        }

        // Looks up a child named nitroEffect on the spawned model. If it is missing, the lookup
        // gives null and Awake throws here.
        nitroEffect = instantiatedVehicle.transform.FindChild("nitroEffect").gameObject;

        playerRigid = GetComponent<Rigidbody>();
        engineSound = GetComponent<AudioSource>();

        // Jump thrusters
        thrusterLTopLeftF = GameObject.Find("thrusterLTopLeftF");
        // GameObject.Find searches the whole scene and only finds active objects. It runs after
        // the model is spawned, so thrusters on the new model can be found.
        thrusterLTopLeftB = GameObject.Find("thrusterLTopLeftB");
        thrusterLTopRightF = GameObject.Find("thrusterLTopRightF");
        thrusterLTopRightB = GameObject.Find("thrusterLTopRightB");

        thrusterLBottomLeftF = GameObject.Find("thrusterLBottomLeftF");
        thrusterLBottomLeftB = GameObject.Find("thrusterLBottomLeftB");
        thrusterLBottomRightF = GameObject.Find("thrusterLBottomRightF");
        thrusterLBottomRightB = GameObject.Find("thrusterLBottomRightB");
    }

    void Start ()
    {
        bonusMoney = 0;
        audioManager = AudioManager.instance;
        // A missing AudioManager is only logged, and the car then plays no sounds.
        if (audioManager == null)
        {
            Debug.Log("No AudioManager found in the scene");
        }

        sceneAndMusicFader = SceneAndMusicFader.instance;
        if (sceneAndMusicFader == null)
        {
            Debug.Log("No SceneAndMusicFader found in the scene");
        }

        // Level keys are the ship index plus "lvl", e.g. ship 2 reads "2lvl".
        selectedShip = PlayerPrefs.GetInt("selectedShip");

        //setting variables from arrays
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            maxSpeed = vehiclesArray.vehicles[1].shipLevels[0].Speed;
            maxNitro = vehiclesArray.vehicles[1].shipLevels[0].Nitro;
            acceleration = vehiclesArray.vehicles[1].shipLevels[0].Acceleration;
            nitroAcceleration = vehiclesArray.vehicles[1].shipLevels[0].NitroAcceleration;
            jumpForce = vehiclesArray.vehicles[1].shipLevels[0].JumpForce;
            turnForce = vehiclesArray.vehicles[1].shipLevels[0].TurnForce;
            flipforce = vehiclesArray.vehicles[1].shipLevels[0].FlipForce;
            fliprecharge = vehiclesArray.vehicles[1].shipLevels[0].FlipRecharge;
        }
        else
        {
            maxSpeed = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].Speed;
            maxNitro = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].Nitro;
            acceleration = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].Acceleration;
            nitroAcceleration = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].NitroAcceleration;
            jumpForce = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].JumpForce;
            turnForce = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].TurnForce;
            flipforce = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].FlipForce;
            fliprecharge = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].FlipRecharge;
        }
    }
    
    void Update ()
    {
        
        Debug.Log(passedDistance);

        //Placing speedEffect depending on camera distance
        speedEffect.transform.position = new Vector3(speedEffect.transform.position.x, speedEffect.transform.position.y, mainCamera.transform.position.z + 1000);

        //Play engine sound
        if (engineIsActive == false && destroyed == false)
        {
            engineSound.Play();
            // Half the saved sfx volume, e.g. the default 1 gives 0.5.
            engineSound.volume = PlayerPrefs.GetFloat("sfxVolume", 1f) / 2;
            engineIsActive = true;
        }

        //Stop engine sound
        if (destroyed == true)
        {
            // Runs every frame after death. Because destroyed never clears, the start branch above
            // never replays the engine.
            engineSound.Stop();
            engineIsActive = false;
        }

        //Engine pitch follows the car speed
        engineSound.pitch = playerRigid.velocity.magnitude / 40;

        
        //Keydowns give command to script for corresponding functions
        if (Input.GetKeyDown("a"))
        {
            TurnLeft();
        }
        if (Input.GetKeyDown("d"))
        {
            TurnRight();
        }
        if (Input.GetKeyDown("w"))
        {
            Nitro();
        }
        //Keyups give command to script for corresponding functions
        if (Input.GetKeyUp("a") || Input.GetKeyUp("d"))
        {
            StopTurn();
        }
        if (Input.GetKeyUp("w"))
        {
            StopNitro();
        }
        //Jump and flips only work while their buttons are interactable.
        //F.ex. if we can jump we press keyboard "space" and call Jump() function here.
        if (Input.GetKeyDown("space"))
        {
            Jump();
        }
        if (Input.GetKeyDown("right"))
        {
            FlipRight();
        }
        if (Input.GetKeyDown("left"))
        {
            FlipLeft();
        }
        //Keeping blow effects beside the car
        if (blow!=null)
        {
            // Keeps the explosion effect at the car's position each frame.
            blow.transform.position = transform.position;
        }
        //Fall under the map effects - explosion
        if (transform.position.y < -150 && destroyed == false)
        {
            Die();
        }
        

        //Calculating distance in kilometers
        passedDistance = Vector3.Distance(startPoint.position, transform.position) / 1000;

        //UI Update for in-game texts
        distanceText.text = "KM: " + passedDistance.ToString("F3");
        // Velocity magnitude times 3.6 gives km/h, e.g. 25 units per second shows "90 km/h".
        speedText.text = (playerRigid.velocity.magnitude * 3.6).ToString("F0") + " km/h";

        //Functions for countdowns
        if (flipCountdown > 0)
        {
            flipCountdown -= Time.deltaTime;
        }
        else
        {
            // Buttons re-enable once the countdown is at or below zero. Flip handlers disable them
            // again.
            flipLButton.interactable = true;
            flipRButton.interactable = true;
        }
        if (jumpCountdown > 0)
        {
            jumpCountdown -= Time.deltaTime;
        }
    }

    //Physics of a car - FixedUpdate
    void FixedUpdate ()
    {
        //Don't go anywhere if it's dead
        if (destroyed)
        {
            return;
        }

        //Normal drifting to the sides, it is just assigning velocity on x axis to zero on fixupdate.
        if (playerRigid.velocity.x != 0)
        {
            // Lerp with t = deltaTime takes off that fraction of sideways speed each step, e.g. 2%
            // at a 0.02 s step. Vertical and forward speed are kept.
            playerRigid.velocity = Vector3.Lerp(playerRigid.velocity, new Vector3(0, playerRigid.velocity.y, playerRigid.velocity.z), Time.deltaTime);
        }

        //Damping angular velocity while the car is not at the turn direction
        if (transform.rotation != turnDir)
        {
            playerRigid.angularVelocity = Vector3.Lerp(playerRigid.angularVelocity, new Vector3(0, 0, 0), Time.deltaTime * 4);
        }

        //Turning
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(transform.rotation.x, 0, 0) * turnDir, Time.deltaTime * 3);

        //Turning
        instantiatedVehicle.transform.rotation = Quaternion.Lerp(instantiatedVehicle.transform.rotation, Quaternion.Euler(instantiatedVehicle.transform.rotation.x, 0, 0) * turnDirModel, Time.deltaTime * 3);

        //Adding physical force and limiting max speed without nitro
        if (playerRigid.velocity.magnitude * 3.6 > maxSpeed && currentNitro <= 0 && destroyed == false) 
        {
            playerRigid.velocity = Vector3.Lerp(playerRigid.velocity, playerRigid.velocity.normalized * maxSpeed / 3.6f,  Time.deltaTime * 0.5f);
            // Restores the nitro cap from level data, undoing any growth from the nitro branch
            // below.
            maxNitro = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].shipLevels[PlayerPrefs.GetInt(selectedShip + "lvl")].Nitro;
            playerRigid.AddForce(turnSpeed, 0, 0);
        }
        else
        {
            // Force along world z plus steering along x, whatever the car's heading.
            playerRigid.AddForce(turnSpeed, 0, acceleration + currentNitro);
        }
        // With nitro held, overspeed is clamped hard to maxNitro. The cap then grows by 0.1 per
        // step, e.g. about 5 km/h per second at 50 steps per second.
        if (playerRigid.velocity.magnitude * 3.6 > maxNitro && currentNitro > 0 && destroyed == false)
        {
            playerRigid.velocity = playerRigid.velocity.normalized * maxNitro / 3.6f;
            maxNitro += 0.1f;
            playerRigid.AddForce(turnSpeed, 0, 0);
        }

        //Camera FOV logic
        if (currentNitro != 0)
        {
            if (mainCamera.fieldOfView != 110)
            {
                mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, 110f, Time.deltaTime * (playerRigid.velocity.magnitude * 3.6f / maxNitro) * 3);
                FlyCarCamera.distance = Vector3.Lerp(FlyCarCamera.distance, new Vector3(0f, 2f, -0.01f), Time.deltaTime * (playerRigid.velocity.magnitude * 3.6f / maxNitro) * 3);
                // Static offset and damping on FlyCarCamera. Nitro moves it to (0, 2, -0.01) with
                // damping 1, and otherwise to (0, 2, -3) with 0.7.
                FlyCarCamera.distanceDamp = 1f;
            }
        }
        else
        {
            if (mainCamera.fieldOfView != 60)
            {
                mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, 60f, Time.deltaTime * (playerRigid.velocity.magnitude * 3.6f / maxNitro));
                FlyCarCamera.distance = Vector3.Lerp(FlyCarCamera.distance, new Vector3(0f, 2f, -3f), Time.deltaTime * (playerRigid.velocity.magnitude * 3.6f / maxNitro) * 3);
                FlyCarCamera.distanceDamp = 0.7f;
            }
        }
        
        //Down facing ray
        Ray downRay = new Ray(transform.position, -transform.up);
        RaycastHit hit;

        //Setting the main hover collider position and scale depending to its air distance.
        Transform colliderTarget = null;
        Vector3 targetScale;
        // Ground within 3.5 units picks the On anchor at full scale. Otherwise the Off anchor is
        // used at half scale in x and y.
        if (Physics.Raycast(downRay, out hit, 3.5f))
        {
            colliderTarget = colliderTransformOn;
            targetScale = new Vector3(1, 1, 1);
        }
        else
        {
            colliderTarget = colliderTransformOff;
            targetScale = new Vector3(0.5f, 0.5f, 1);
        }
        // A t of deltaTime times 60 is 1.2 at a 0.02 s step. Lerp clamps it to 1, so the collider
        // snaps to its target in one step.
        colliderTransform.position = Vector3.Lerp(colliderTransform.position, colliderTarget.position, Time.deltaTime * 60);
        colliderTransform.localScale = Vector3.Lerp(colliderTransform.localScale, targetScale, Time.deltaTime * 60);
        
        
        //Jumping conditional rays
        Ray hoverRayA = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1), Vector3.down);
        Ray hoverRayB = new Ray(new Vector3(transform.position.x, transform.position.y, transform.position.z + 4), Vector3.down);
        Ray hoverRayC = new Ray(new Vector3(transform.position.x - 1 , transform.position.y, transform.position.z + 1), Vector3.down);
        Ray hoverRayD = new Ray(new Vector3(transform.position.x + 1, transform.position.y, transform.position.z + 1), Vector3.down);
        RaycastHit rayhitV = new RaycastHit();
        RaycastHit rayhitV2 = new RaycastHit();
        RaycastHit rayhitH = new RaycastHit();
        RaycastHit rayhitH2 = new RaycastHit();
        
        // Any one hit allows a jump. The || stops at the first hit, so later hit structs stay
        // empty, and none of them are read.
        if (Physics.Raycast(hoverRayA, out rayhitV, 4) || Physics.Raycast(hoverRayB, out rayhitV2, 5) || Physics.Raycast(hoverRayC, out rayhitH, 5) || Physics.Raycast(hoverRayD, out rayhitH2, 5))
        {
            if (jumpCountdown <= 0)
            {
                jumpButton.interactable = true;
            }
            else
            {
                jumpButton.interactable = false;
            }
        }
        else
        {
            jumpButton.interactable = false;
        }
        



    }

    //Turning
    public void TurnRight()
    {

        turnSpeed = turnForce;
        turnDirModel = Quaternion.Euler(0, 10, -45);
    }

    public void TurnLeft()
    {
        turnSpeed = -turnForce;
        turnDirModel = Quaternion.Euler(0, -10, 45);
    }

    public void StopTurn()
    {
        turnSpeed = 0;
        turnDir = Quaternion.Euler(0, 0, 0);
        turnDirModel = Quaternion.Euler(0, 0, 0);
    }

    //Stop using nitro, reset the current nitro value, disable effects and altering sounds
    public void StopNitro()
    {
        currentNitro = 0;
        nitroEffect.SetActive(false);
        speedEffect.SetActive(false);
        if (audioManager != null) audioManager.StopSound("nitro");
        if (audioManager != null) audioManager.PlaySound("nitroStop");
    }

    //Jumping logic, effects, sound, cooldown display
    public void Jump()
    {
        // Keyboard space comes through here too, so the button's state decides whether a jump is
        // allowed.
        if (!jumpButton.IsInteractable())
        {
            return;
        }
        // An impulse along world up, whatever the car's tilt.
        playerRigid.AddForce(0, jumpForce, 0, ForceMode.Impulse);  //Adding force on y axis beaing corresponding to jumpForce variable
        jumpButton.interactable = false;
        if (audioManager != null) audioManager.PlaySound("thruster");
        turnDir = Quaternion.Euler(0, 0, 0);

        // Jump thrusters
        thrusterLBottomLeftF.GetComponent<ParticleSystem>().Play();
        thrusterLBottomLeftB.GetComponent<ParticleSystem>().Play();
        thrusterLBottomRightF.GetComponent<ParticleSystem>().Play();
        thrusterLBottomRightB.GetComponent<ParticleSystem>().Play();
        // Keeps the jump button off for half a second, even though FixedUpdate sees ground.
        jumpCountdown = 0.5f;

    }
    //Flipping logic, effects, sound, cooldown display, force adding, animation display immersion wise
    public void FlipLeft()
    { 
        if (!flipLButton.IsInteractable() || destroyed)
        {
            return;
        }
        // If the countdown is still running, only the animation and thrusters play, with no
        // impulse and no cooldown reset.
        if (flipCountdown <= 0)
        {
            if (audioManager != null) audioManager.PlaySound("thruster");
            // An impulse toward negative world x, after which fliprecharge seconds pass before the
            // buttons return.
            playerRigid.AddForce(-flipforce, 0, 0, ForceMode.Impulse);//Adding force on x axis beaing corresponding to flipforce variable, which is negative Left here
            flipCountdown = fliprecharge;
        }

        // The model needs an Animation component with a clip of this name.
        instantiatedVehicle.GetComponent<Animation>().Play("carFlipLeft");

        thrusterLTopLeftF.GetComponent<ParticleSystem>().Play();
        thrusterLTopLeftB.GetComponent<ParticleSystem>().Play();
        thrusterLBottomRightF.GetComponent<ParticleSystem>().Play();
        thrusterLBottomRightB.GetComponent<ParticleSystem>().Play();
        // Disabling both buttons blocks either flip until Update re-enables them.
        flipLButton.interactable = false;
        flipRButton.interactable = false;

    }

    //Flipping logic, effects, sound, cooldown display, force adding, animation display immersion wise
    public void FlipRight()
    {
        if (!flipRButton.IsInteractable() || destroyed)
        {
            return;
        }
        // Same rule as FlipLeft. Without a running countdown, the impulse pushes toward positive
        // world x.
        if (flipCountdown <= 0)
        {
            if (audioManager != null) audioManager.PlaySound("thruster");
            playerRigid.AddForce(flipforce, 0, 0, ForceMode.Impulse);//Adding force on x axis beaing corresponding to flipforce variable, which is positive Right here
            flipCountdown = fliprecharge;
        }

        instantiatedVehicle.GetComponent<Animation>().Play("carFlipRight");

        thrusterLTopRightF.GetComponent<ParticleSystem>().Play();
        thrusterLTopRightB.GetComponent<ParticleSystem>().Play();
        thrusterLBottomLeftF.GetComponent<ParticleSystem>().Play();
        thrusterLBottomLeftB.GetComponent<ParticleSystem>().Play();
        flipLButton.interactable = false;
        flipRButton.interactable = false;

    }

    //Using nitro, sound logic, assigning nitro acceleration to current nitro, effects
    public void Nitro()
    {
        if (audioManager != null) audioManager.PlaySound("nitroStart");
        if (audioManager != null) audioManager.PlaySound("nitro");
        // Nitro does not drain. It stays at nitroAcceleration until StopNitro sets it to 0.
        currentNitro = nitroAcceleration;
        nitroEffect.SetActive(true);
        speedEffect.SetActive(true);
    }


    //Car Impact effects
    private void OnCollisionEnter(Collision collision)
    {
        // Uses only the first contact. The effect's up axis points along the surface normal.
        ContactPoint contact = collision.contacts[0];
        Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 position = contact.point;
        impact = Instantiate(impactEffect, position, rotation);
        // Parented to the model, so it moves with the car and is removed with the model.
        impact.transform.SetParent(instantiatedVehicle.transform);
        Destroy(impact, 2.0f);
    }

    //Do not die if standing on bonus
    private void OnTriggerEnter(Collider collision)
    {
        // Any trigger not tagged "Bonus" kills the car, but only while it is still alive.
        if (destroyed == false && collision.gameObject.tag != "Bonus")
            Die();             
    }

    //Killing the car
    private void Die()
    {
        // Play audio
        if (audioManager != null) audioManager.PlaySound("explosion");

        //Spawn particles
        blow = Instantiate(destroyEffect, transform.position, Quaternion.identity);
        // Parented to the car. Update also pins it to the car's position.
        blow.transform.parent = transform;
        Destroy(blow, 3.0f);
        smoke = Instantiate(fireEffect, transform.position, Quaternion.identity);
        smoke.transform.parent = transform;

        // Die
        destroyed = true;

        // Hide controls
        controlsUI.SetActive(false);

        // Setting destroyed before this stops physics and flips at once, while the game over waits
        // a second.
        StartCoroutine(DelayedGameOver());
    }

    IEnumerator DelayedGameOver()
    {
        // Sets the static flag on WaySpawner before the one-second wait.
        WaySpawner.dead = true;
        yield return new WaitForSeconds(1);
        // Remove smoke
        Destroy(smoke);
        // Play audio
        if (audioManager != null) audioManager.PlaySound("explosion2");

        blow = Instantiate(destroyEffect, transform.position, Quaternion.identity);
        blow.transform.parent = transform;
        // Destroy car model
        Destroy(instantiatedVehicle);
        Destroy(blow, 3.0f);
        // Turning off the hover collider removes the car's ground contact for the rest of the
        // scene.
        colliderTransform.gameObject.SetActive(false);

        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            // The Tutorial scene has no scoring and fades back into itself.
            sceneAndMusicFader.FadeTo("Tutorial");
        }
        else
        {
            gameOverUI.SetActive(true);
            // Kilometres over seconds since the level loaded, times 3600, gives km/h, e.g. 1.5 km
            // in 60 s is 90 km/h.
            float averageSpeed = passedDistance / Time.timeSinceLevelLoad * 3600;

            int recordMult = 1;

            shipNameText.text = vehiclesArray.vehicles[PlayerPrefs.GetInt("selectedShip")].vehicleName;
            // The stored record is shown before it can be overwritten below. An unset key reads as
            // 0.
            KMprevRecordText.text = PlayerPrefs.GetFloat("level" + SceneManager.GetActiveScene().name + "ship" + PlayerPrefs.GetInt("selectedShip") + "record").ToString("F3") + "KM";

            // Uses <=, so equalling the record, or any run when no record is saved yet, counts as
            // new and doubles the distance money.
            if (PlayerPrefs.GetFloat("level" + SceneManager.GetActiveScene().name + "ship" + PlayerPrefs.GetInt("selectedShip") + "record") <= passedDistance)
            {
                PlayerPrefs.SetFloat("level" + SceneManager.GetActiveScene().name + "ship" + PlayerPrefs.GetInt("selectedShip") + "record", passedDistance);
                recordMult = 2;
                KMnewRecordText.gameObject.SetActive(true);
                newRecordText.SetActive(true);
                newRecordMultText.SetActive(true);
                xNewRecordMultText.SetActive(true);
                KMnewRecordText.text = passedDistance.ToString("F3") + "KM";
            }

            int moneyEarned = (int)((passedDistance * 100 * recordMult) * (averageSpeed / maxSpeed) + bonusMoney);
            // The saved amount is distance × 100 × multiplier × speed multiplier plus bonus,
            // truncated, the amount shown, e.g. 1.234 km as a record at x0.5 gives 123 + bonus.
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + moneyEarned);

            UIdistanceText.text = passedDistance.ToString("F3") + " KM";
            averageSpeedText.text = averageSpeed.ToString("F0") + " KM/H";
            // Speed multiplier as shown, e.g. 90 km/h average over a 180 km/h cap is "x0.5".
            speedMultText.text = "x" + (averageSpeed / maxSpeed).ToString("F1");
            distanceMoneyEarnedText.text = "$" + moneyEarned;
            bonusMoneyEarnedText.text = "$" + bonusMoney.ToString();
        }

        
    }
}
