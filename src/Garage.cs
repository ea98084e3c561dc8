/*
 * Runs the garage screen, where the player browses vehicles, buys ships and skins, chooses which
 * to use and upgrades ship levels, keeping all progress in PlayerPrefs. Start seeds default
 * ownership and loads the saved ship, then the private Instantiate rebuilds the spinning model and
 * every panel for activeShip; it runs again after each ship change or ship purchase. Update
 * raycasts mouse clicks against 3D buttons and starts the ChangeLeft, ChangeRight, BuyShip and
 * BuySkin coroutines, while the public methods serve UI button presses. Skin indices come in
 * groups of three per ship: ship 0 uses 0–2, ship 1 uses 3–5 and ship 2 uses 6–8.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class Garage : MonoBehaviour
{
    public GameObject garageModels;

    public SceneAndMusicFader fader;

    public GameObject spawnPosition;
    /// <summary>
    /// Prefab of the ship on show; it is set from vehicles[activeShip].vehicleModel before each
    /// call to the private Instantiate.
    /// </summary>
    private GameObject currentVehicleModel;
    /// <summary>
    /// Live copy of currentVehicleModel, parented to spawnPosition; it is destroyed and replaced
    /// whenever the shown ship changes.
    /// </summary>
    private GameObject instantiatedVehicle;

    public TextMesh vehiclePriceText;
    public TextMesh skinPriceText;
    public TextMesh moneyText;

    public Text shipNameText;
    public Text upgradePriceText;
    public Text upgradeText;
    public Text statsText;
    public Text levelText;

    public Color priceTextColor;
    public Color priceTextOffColor;

    public GameObject skinButton1;
    public GameObject skinButton2;
    public GameObject skinButton3;

    public GameObject buyButton;
    public GameObject buySkinButton;
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject selectButton;
    public GameObject selectSkinButton;
    public GameObject upgradeButton;

    public GameObject statsScreen;

    public GameObject noMoneyScreen;

    /// <summary>
    /// True for the two seconds of a ChangeLeft or ChangeRight run; Update ignores arrow clicks
    /// while it is set, so activeShip moves only one step per animation.
    /// </summary>
    private bool changing;
    public GameObject buyEffect;

    /// <summary>
    /// Index into vehiclesArray.vehicles of the ship on show, which can differ from the saved
    /// selectedShip.
    /// </summary>
    private int activeShip;
    /// <summary>
    /// Index into vehiclesArray.skins of the skin being previewed; it counts across all ships, not
    /// within one ship.
    /// </summary>
    private int activeSkin;

    public GameObject skinsArray;
    private SkinsArray vehiclesArray;

    public Material buttonOn;
    public Material buttonOff;

    /// <summary>
    /// Skin indices behind the three skin slots, set by UpdateSkinButtons; for ship 1 they are 3, 4
    /// and 5.
    /// </summary>
    private int sk1, sk2, sk3;

    private void Start()
    {
        garageModels.GetComponent<Animator>().Play("garageIdle");

        // Each ship's default skin is the first of its group of three (0, 3 and 6); only missing
        // keys are written, so a saved choice is kept.
        if (!PlayerPrefs.HasKey("veh1_selectedSkin"))
        {
            PlayerPrefs.SetInt("veh1_selectedSkin", 0);
        }
        if (!PlayerPrefs.HasKey("veh2_selectedSkin"))
        {
            PlayerPrefs.SetInt("veh2_selectedSkin", 3);
        }
        if (!PlayerPrefs.HasKey("veh3_selectedSkin"))
        {
            PlayerPrefs.SetInt("veh3_selectedSkin", 6);
        }

        // Ship 0 and the three default skins are marked owned on every start, so ship 0 is usable
        // and each ship has one owned skin.
        PlayerPrefs.SetInt("ownShip0", 1);
        PlayerPrefs.SetInt("ownSkin0", 1);
        PlayerPrefs.SetInt("ownSkin3", 1);
        PlayerPrefs.SetInt("ownSkin6", 1);

        // GetInt gives 0 for a missing key, so a first run opens on ship 0.
        activeShip = PlayerPrefs.GetInt("selectedShip");
        vehiclesArray = skinsArray.GetComponent<SkinsArray>();

        currentVehicleModel = vehiclesArray.vehicles[activeShip].vehicleModel;
        // Calls the parameterless private Instantiate below, which spawns the model and fills the
        // panels.
        Instantiate();
    }

    private void Update()
    {
        // The shown vehicle is parented to spawnPosition, so turning it at 30 degrees per second
        // spins the model.
        spawnPosition.transform.Rotate(Vector3.up * Time.deltaTime * 30f);

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Menu();
        }

        // Each M press adds 1000 to the saved money; moneyText is not refreshed here, only in
        // UpdateTexts.
        if (Input.GetKeyDown(KeyCode.M))
        {
            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + 1000);
        }

        // Clicks are raycast into the scene to hit the 3D buttons; each test also requires the
        // pointer not to be over a UI element, so a press on a canvas button does not also fire a
        // 3D button behind it.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider == skinButton1.GetComponentInChildren<Collider>() && !EventSystem.current.IsPointerOverGameObject())
                {
                    // Previewing a skin highlights its frame, puts its material on the model and
                    // shows its price, then offers select or buy according to ownership. Nothing
                    // is saved until SelectSkin or BuySkin runs. Slots 2 and 3 below repeat these
                    // steps.
                    activeSkin = sk1;
                    skinButton1.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOn;
                    skinButton2.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;
                    skinButton3.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;

                    instantiatedVehicle.GetComponent<MeshRenderer>().material = vehiclesArray.skins[sk1].skinMaterial;

                    skinPriceText.text = "$" + vehiclesArray.skins[sk1].skinPrice;

                    if (PlayerPrefs.GetInt("ownSkin" + sk1) == 1)
                    {
                        SkinSelectUI();
                    }
                    else
                    {
                        // The argument names the slot, so SkinBuyUI reads sk1's price for the
                        // affordability colour.
                        SkinBuyUI(1);
                    }

                    GetComponent<AudioManager>().PlaySound("click");
                }

                if (hit.collider == skinButton2.GetComponentInChildren<Collider>() && !EventSystem.current.IsPointerOverGameObject())
                {
                    activeSkin = sk2;
                    skinButton2.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOn;
                    skinButton1.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;
                    skinButton3.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;

                    instantiatedVehicle.GetComponent<MeshRenderer>().material = vehiclesArray.skins[sk2].skinMaterial;

                    skinPriceText.text = "$" + vehiclesArray.skins[sk2].skinPrice;

                    if (PlayerPrefs.GetInt("ownSkin" + sk2) == 1)
                    {
                        SkinSelectUI();
                    }
                    else
                    {
                        SkinBuyUI(2);
                    }

                    GetComponent<AudioManager>().PlaySound("click");
                }

                if (hit.collider == skinButton3.GetComponentInChildren<Collider>() && !EventSystem.current.IsPointerOverGameObject())
                {
                    activeSkin = sk3;
                    skinButton3.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOn;
                    skinButton1.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;
                    skinButton2.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;

                    instantiatedVehicle.GetComponent<MeshRenderer>().material = vehiclesArray.skins[sk3].skinMaterial;

                    skinPriceText.text = "$" + vehiclesArray.skins[sk3].skinPrice;

                    if (PlayerPrefs.GetInt("ownSkin" + sk3) == 1)
                    {
                        SkinSelectUI();
                    }
                    else
                    {
                        SkinBuyUI(3);
                    }

                    GetComponent<AudioManager>().PlaySound("click");
                }


                if (hit.collider == leftButton.GetComponent<Collider>() && !changing && !EventSystem.current.IsPointerOverGameObject())
                {
                    // The bound check keeps activeShip inside vehicles; on the first ship the
                    // click only plays the disabled sound.
                    if (activeShip > 0)
                    {
                        StartCoroutine(ChangeLeft());
                    }
                    else
                    {
                        GetComponent<AudioManager>().PlaySound("disabled");
                    }
                }

                if (hit.collider == rightButton.GetComponent<Collider>() && !changing && !EventSystem.current.IsPointerOverGameObject())
                {
                    // On the last index, e.g. 2 with three vehicles, the right arrow is refused.
                    if (activeShip < vehiclesArray.vehicles.Length - 1)
                    {
                        StartCoroutine(ChangeRight());
                    }
                    else
                    {
                        GetComponent<AudioManager>().PlaySound("disabled");
                    }
                }

                // The buy button stays on show through BuyShip's wait, so a ship owned by then is not
                // bought again.
                if (hit.collider == buyButton.GetComponentInChildren<Collider>() && !EventSystem.current.IsPointerOverGameObject() && PlayerPrefs.GetInt("ownShip" + activeShip) == 0)
                {
                    // A ship's purchase price is its level-0 price.
                    if (PlayerPrefs.GetInt("money") >= vehiclesArray.vehicles[activeShip].shipLevels[0].Price)
                    {
                        StartCoroutine(BuyShip());
                    }
                    else
                    {
                        GetComponent<AudioManager>().PlaySound("disabled");

                        // CloseNoMoneyScreen hides this panel again.
                        noMoneyScreen.SetActive(true);
                    }
                }

                // Likewise through BuySkin's wait for a skin.
                if (hit.collider == buySkinButton.GetComponentInChildren<Collider>() && !EventSystem.current.IsPointerOverGameObject() && PlayerPrefs.GetInt("ownSkin" + activeSkin) == 0)
                {
                    if (PlayerPrefs.GetInt("money") >= vehiclesArray.skins[activeSkin].skinPrice)
                    {
                        StartCoroutine(BuySkin());
                    }
                    else
                    {
                        GetComponent<AudioManager>().PlaySound("disabled");

                        // CloseNoMoneyScreen hides this panel again.
                        noMoneyScreen.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the garage view for activeShip: spawns the model, restores its saved skin, fills
    /// the skin slots, texts and arrows, then shows buy or select controls. Callers other than
    /// Start destroy the old instantiatedVehicle first. The three-argument Instantiate call inside
    /// resolves to Unity's Object.Instantiate, not to this method.
    /// </summary>
    private void Instantiate()
    {
        instantiatedVehicle = Instantiate(currentVehicleModel, spawnPosition.transform.position, spawnPosition.transform.rotation);
        instantiatedVehicle.transform.SetParent(spawnPosition.transform);

        instantiatedVehicle.transform.FindChild("thrusterBackLeft").gameObject.SetActive(false);
        instantiatedVehicle.transform.FindChild("thrusterBackRight").gameObject.SetActive(false);

        // An owned ship loads its saved skin into activeSkin; ship 0 is marked owned in Start, so
        // it has no unowned branch.
        if (activeShip == 0)
        {
            activeSkin = PlayerPrefs.GetInt("veh1_selectedSkin");

            instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[PlayerPrefs.GetInt("veh1_selectedSkin")].skinMaterial;
            // UpdateSkinButtons must come after activeSkin is set, because it lights the slot
            // whose index equals activeSkin.
            UpdateSkinButtons(0, 1, 2);
        }

        if (activeShip == 1)
        {
            if (PlayerPrefs.GetInt("ownShip" + activeShip) == 1)
            {
                activeSkin = PlayerPrefs.GetInt("veh2_selectedSkin");
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[PlayerPrefs.GetInt("veh2_selectedSkin")].skinMaterial;
            }
            else
            {
                // An unowned ship wears its meshSkin, and activeSkin keeps the value from the ship
                // shown before; UpdateSkinButtons hides the skin slots in this case.
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.vehicles[1].meshSkin;
            }

            UpdateSkinButtons(3, 4, 5);
        }

        if (activeShip == 2)
        {
            if (PlayerPrefs.GetInt("ownShip" + activeShip) == 1)
            {
                activeSkin = PlayerPrefs.GetInt("veh3_selectedSkin");
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.skins[PlayerPrefs.GetInt("veh3_selectedSkin")].skinMaterial;
            }
            else
            {
                instantiatedVehicle.GetComponent<Renderer>().sharedMaterial = vehiclesArray.vehicles[2].meshSkin;
            }

            UpdateSkinButtons(6, 7, 8);
        }

        // Slot pictures read sk1–sk3, so they depend on UpdateSkinButtons having run in a branch
        // above; they are set even while the slots are hidden.
        skinButton1.transform.FindChild("pic").gameObject.GetComponent<Renderer>().material = vehiclesArray.skins[sk1].uiMaterial;
        skinButton2.transform.FindChild("pic").gameObject.GetComponent<Renderer>().material = vehiclesArray.skins[sk2].uiMaterial;
        skinButton3.transform.FindChild("pic").gameObject.GetComponent<Renderer>().material = vehiclesArray.skins[sk3].uiMaterial;

        UpdateTexts();

        CheckArrowButtons();

        if (PlayerPrefs.GetInt("ownShip" + activeShip) == 1)
        {
            UISelect();
        }
        else
        {
            UIbuy();
        }

        // UpdatePriceColors runs after UIbuy and, below level 2, rewrites vehiclePriceText's
        // colour, so its choice wins; SkinSelectUI then puts the skin controls back into select
        // mode.
        UpdatePriceColors();
        SkinSelectUI();
    }

    /// <summary>
    /// Stores the three slot indices and shows the slots only for an owned ship; the frame whose
    /// index equals activeSkin gets buttonOn, e.g. activeSkin 4 on ship 1 lights slot 2.
    /// </summary>
    private void UpdateSkinButtons(int skin1, int skin2, int skin3)
    {
        sk1 = skin1;
        sk2 = skin2;
        sk3 = skin3;

        if (PlayerPrefs.GetInt("ownShip" + activeShip) != 1)
        {
            skinButton1.SetActive(false);
            skinButton2.SetActive(false);
            skinButton3.SetActive(false);
        }
        else
        {
            skinButton1.SetActive(true);
            skinButton2.SetActive(true);
            skinButton3.SetActive(true);

            if (activeSkin == sk1)
            {
                skinButton1.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOn;
            }
            else
            {
                skinButton1.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;
            }

            if (activeSkin == sk2)
            {
                skinButton2.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOn;
            }
            else
            {
                skinButton2.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;
            }

            if (activeSkin == sk3)
            {
                skinButton3.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOn;
            }
            else
            {
                skinButton3.transform.FindChild("frame").gameObject.GetComponent<Renderer>().material = buttonOff;
            }
        }
    }

    /// <summary>
    /// Shows the buy-skin control for slot i (1, 2 or 3) and colours it by whether money covers
    /// that skin's price, also setting activeSkin from the slot. Any other i only changes button
    /// visibility. The buy control appears only for an owned ship; hidden slots cannot be clicked,
    /// so a slot click always comes from an owned ship.
    /// </summary>
    private void SkinBuyUI(int i)
    {
        selectSkinButton.SetActive(false);
        if (PlayerPrefs.GetInt("ownShip" + activeShip) == 1)
        {
            buySkinButton.SetActive(true);
        }
        else
        {
            buySkinButton.SetActive(false);
        }


        if (i == 1)
        {
            activeSkin = sk1;
            if (PlayerPrefs.GetInt("money") >= vehiclesArray.skins[sk1].skinPrice)
            {
                buySkinButton.transform.FindChild("buySkinBox").gameObject.GetComponent<Renderer>().material = buttonOn;

                skinPriceText.color = priceTextColor;
            }
            else
            {
                buySkinButton.transform.FindChild("buySkinBox").gameObject.GetComponent<Renderer>().material = buttonOff;

                skinPriceText.color = priceTextOffColor;
            }
        }
        if (i == 2)
        {
            activeSkin = sk2;
            if (PlayerPrefs.GetInt("money") >= vehiclesArray.skins[sk2].skinPrice)
            {
                buySkinButton.transform.FindChild("buySkinBox").gameObject.GetComponent<Renderer>().material = buttonOn;

                skinPriceText.color = priceTextColor;
            }
            else
            {
                buySkinButton.transform.FindChild("buySkinBox").gameObject.GetComponent<Renderer>().material = buttonOff;

                skinPriceText.color = priceTextOffColor;
            }
        }
        if (i == 3)
        {
            activeSkin = sk3;
            if (PlayerPrefs.GetInt("money") >= vehiclesArray.skins[sk3].skinPrice)
            {
                buySkinButton.transform.FindChild("buySkinBox").gameObject.GetComponent<Renderer>().material = buttonOn;

                skinPriceText.color = priceTextColor;
            }
            else
            {
                buySkinButton.transform.FindChild("buySkinBox").gameObject.GetComponent<Renderer>().material = buttonOff;

                skinPriceText.color = priceTextOffColor;
            }
        }
    }

    /// <summary>
    /// Hides the buy control and shows select-skin for an owned ship; the button is disabled and
    /// labelled "selected skin" when activeSkin equals that ship's saved skin.
    /// </summary>
    private void SkinSelectUI()
    {
        buySkinButton.SetActive(false);

        if (PlayerPrefs.GetInt("ownShip" + activeShip) == 1)
        {
            selectSkinButton.SetActive(true);
        }
        else
        {
            selectSkinButton.SetActive(false);
        }

        if (activeShip == 0)
        {
            if (PlayerPrefs.GetInt("veh1_selectedSkin") == activeSkin)
            {
                selectSkinButton.GetComponent<Button>().interactable = false;

                selectSkinButton.GetComponentInChildren<Text>().text = "selected skin";
            }
            else
            {
                selectSkinButton.GetComponent<Button>().interactable = true;

                selectSkinButton.GetComponentInChildren<Text>().text = "select skin";
            }
        }

        if (activeShip == 1)
        {
            if (PlayerPrefs.GetInt("veh2_selectedSkin") == activeSkin)
            {
                selectSkinButton.GetComponent<Button>().interactable = false;

                selectSkinButton.GetComponentInChildren<Text>().text = "selected skin";
            }
            else
            {
                selectSkinButton.GetComponent<Button>().interactable = true;

                selectSkinButton.GetComponentInChildren<Text>().text = "select skin";
            }
        }

        if (activeShip == 2)
        {
            if (PlayerPrefs.GetInt("veh3_selectedSkin") == activeSkin)
            {
                selectSkinButton.GetComponent<Button>().interactable = false;

                selectSkinButton.GetComponentInChildren<Text>().text = "selected skin";
            }
            else
            {
                selectSkinButton.GetComponent<Button>().interactable = true;

                selectSkinButton.GetComponentInChildren<Text>().text = "select skin";
            }
        }
    }

    /// <summary>
    /// Main controls for an owned ship. The level key is activeShip followed by "lvl" (e.g.
    /// "1lvl"), valued 0 to 2; at 2 the upgrade button is hidden. Below that the label names the
    /// next level, e.g. stored 0 gives "upgrade 2/3", priced from shipLevels[level + 1].
    /// </summary>
    private void UISelect()
    {
        buyButton.SetActive(false);
        selectButton.SetActive(true);

        if (PlayerPrefs.GetInt(activeShip + "lvl") != 2)
        {
            upgradeButton.SetActive(true);
            upgradeText.text = "upgrade " + (PlayerPrefs.GetInt(activeShip + "lvl") + 2) + "/3";
            upgradePriceText.text = "$" + vehiclesArray.vehicles[activeShip].shipLevels[PlayerPrefs.GetInt(activeShip + "lvl") + 1].Price;
        }
        else
        {
            upgradeButton.SetActive(false);
        }

        // The select button is disabled while this ship is already the saved selection.
        if (activeShip == PlayerPrefs.GetInt("selectedShip"))
        {
            selectButton.GetComponent<Button>().interactable = false;

            selectButton.GetComponentInChildren<Text>().text = "selected";
        }
        else
        {
            selectButton.GetComponent<Button>().interactable = true;

            selectButton.GetComponentInChildren<Text>().text = "select";
        }
    }

    /// <summary>
    /// Main controls for an unowned ship, priced at its level-0 entry.
    /// </summary>
    private void UIbuy()
    {
        buyButton.SetActive(true);
        selectButton.SetActive(false);
        upgradeButton.SetActive(false);


        vehiclePriceText.text = "$" + vehiclesArray.vehicles[activeShip].shipLevels[0].Price.ToString();

        // Ship 0 always takes priceTextColor here, whatever the money.
        if (PlayerPrefs.GetInt("money") >= vehiclesArray.vehicles[activeShip].shipLevels[0].Price && activeShip != 0)
        {
            vehiclePriceText.color = priceTextOffColor;
        }
        else
        {
            vehiclePriceText.color = priceTextColor;
        }
    }

    /// <summary>
    /// The skin price key is built from activeShip + 1, e.g. ship 1 reads "veh2_selectedSkin", so
    /// this shows the saved skin's price, not the previewed one.
    /// </summary>
    private void UpdateTexts()
    {
        moneyText.text = "$ " + PlayerPrefs.GetInt("money").ToString();

        shipNameText.text = vehiclesArray.vehicles[activeShip].vehicleName;

        skinPriceText.text = "$" + vehiclesArray.skins[PlayerPrefs.GetInt("veh" + (activeShip + 1) + "_selectedSkin")].skinPrice;
    }

    /// <summary>
    /// Colours prices by affordability and does nothing at level 2, the top level shown as 3/3, so
    /// shipLevels[level + 1] is read only below it. For an unowned ship the stored level is 0, so
    /// the buy check uses the purchase price in shipLevels[0].
    /// </summary>
    private void UpdatePriceColors()
    {
        if (PlayerPrefs.GetInt(activeShip + "lvl") != 2)
        {
            if (PlayerPrefs.GetInt("money") >= vehiclesArray.vehicles[activeShip].shipLevels[PlayerPrefs.GetInt(activeShip + "lvl")].Price)
            {
                vehiclePriceText.color = priceTextColor;

                buyButton.transform.FindChild("border").gameObject.GetComponent<Renderer>().material = buttonOn;

                upgradePriceText.color = priceTextColor;
            }
            else
            {
                vehiclePriceText.color = priceTextOffColor;

                buyButton.transform.FindChild("border").gameObject.GetComponent<Renderer>().material = buttonOff;
            }

            // The upgrade colour compares money with the next level's price, e.g. at level 1 with
            // shipLevels[2].
            if (PlayerPrefs.GetInt("money") >= vehiclesArray.vehicles[activeShip].shipLevels[PlayerPrefs.GetInt(activeShip + "lvl") + 1].Price)
            {
                upgradePriceText.color = priceTextColor;
            }
            else
            {
                upgradePriceText.color = priceTextOffColor;
            }
        }
    }

    /// <summary>
    /// Money is taken and ownership and selection are saved at once; after 0.7 s the model is
    /// rebuilt through Instantiate, which then finds the ship owned and shows select controls. The
    /// effect object is removed after 3 s.
    /// </summary>
    private IEnumerator BuyShip()
    {
        GetComponent<AudioManager>().PlaySound("buy");

        garageModels.GetComponent<Animator>().SetTrigger("idle");
        garageModels.GetComponent<Animator>().SetTrigger("buyship");

        GameObject effect = Instantiate(buyEffect, spawnPosition.transform);

        Destroy(effect, 3f);

        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - vehiclesArray.vehicles[activeShip].shipLevels[0].Price);
        PlayerPrefs.SetInt("ownShip" + activeShip, 1);
        PlayerPrefs.SetInt("selectedShip", activeShip);

        yield return new WaitForSeconds(0.7f);

        Destroy(instantiatedVehicle);

        currentVehicleModel = vehiclesArray.vehicles[activeShip].vehicleModel;

        Instantiate();
    }

    /// <summary>
    /// Charges for activeSkin, marks it owned and saves it as the current ship's skin, then after
    /// 0.8 s refreshes the skin controls, money text and colours. The model already wears this skin
    /// from the preview click, so it is not changed here.
    /// </summary>
    private IEnumerator BuySkin()
    {
        GetComponent<AudioManager>().PlaySound("click");

        garageModels.GetComponent<Animator>().SetTrigger("idle");
        garageModels.GetComponent<Animator>().SetTrigger("buyskin");

        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - vehiclesArray.skins[activeSkin].skinPrice);
        PlayerPrefs.SetInt("ownSkin" + activeSkin, 1);

        if (activeShip == 0)
        {
            PlayerPrefs.SetInt("veh1_selectedSkin", activeSkin);
        }

        if (activeShip == 1)
        {
            PlayerPrefs.SetInt("veh2_selectedSkin", activeSkin);
        }

        if (activeShip == 2)
        {
            PlayerPrefs.SetInt("veh3_selectedSkin", activeSkin);
        }

        yield return new WaitForSeconds(0.8f);

        SkinSelectUI();
        UpdateTexts();
        UpdatePriceColors();
    }

    /// <summary>
    /// Plays the left animation and swaps the model after 0.7 s by destroying it, stepping
    /// activeShip down and rebuilding; it then keeps changing set for 1.3 s more, blocking the
    /// arrows for 2 s in all. Update starts it only when activeShip is above 0.
    /// </summary>
    private IEnumerator ChangeLeft()
    {
        GetComponent<AudioManager>().PlaySound("change");

        changing = true;

        garageModels.GetComponent<Animator>().SetTrigger("idle");
        garageModels.GetComponent<Animator>().SetTrigger("left");

        yield return new WaitForSeconds(0.7f);

        Destroy(instantiatedVehicle);

        activeShip--;
        currentVehicleModel = vehiclesArray.vehicles[activeShip].vehicleModel;

        Instantiate();

        yield return new WaitForSeconds(1.3f);

        changing = false;
    }

    /// <summary>
    /// Mirrors ChangeLeft but steps activeShip up; Update starts it only below the last index.
    /// </summary>
    private IEnumerator ChangeRight()
    {
        GetComponent<AudioManager>().PlaySound("change");

        changing = true;

        garageModels.GetComponent<Animator>().SetTrigger("idle");
        garageModels.GetComponent<Animator>().SetTrigger("right");

        yield return new WaitForSeconds(0.7f);

        Destroy(instantiatedVehicle);

        activeShip++;
        currentVehicleModel = vehiclesArray.vehicles[activeShip].vehicleModel;

        Instantiate();

        yield return new WaitForSeconds(1.3f);

        changing = false;
    }

    /// <summary>
    /// Greys the arrow that cannot move: left at index 0, right at the last index. With a single
    /// vehicle only the first branch runs, so the right arrow stays lit.
    /// </summary>
    private void CheckArrowButtons()
    {

        if (activeShip <= 0)
        {
            leftButton.GetComponent<Renderer>().material = buttonOff;
            rightButton.GetComponent<Renderer>().material = buttonOn;
        }
        else if (activeShip == vehiclesArray.vehicles.Length - 1)
        {
            leftButton.GetComponent<Renderer>().material = buttonOn;
            rightButton.GetComponent<Renderer>().material = buttonOff;
        }
        else
        {
            rightButton.GetComponent<Renderer>().material = buttonOn;
            leftButton.GetComponent<Renderer>().material = buttonOn;
        }
    }

    /// <summary>
    /// Saves activeSkin under the veh1, veh2 or veh3 key for ships 0, 1 and 2 (any other index
    /// saves nothing), then refreshes the select-skin label.
    /// </summary>
    public void SelectSkin()
    {
        GetComponent<AudioManager>().PlaySound("click");

        if (activeShip == 0)
        {
            PlayerPrefs.SetInt("veh1_selectedSkin", activeSkin);
        }

        if (activeShip == 1)
        {
            PlayerPrefs.SetInt("veh2_selectedSkin", activeSkin);
        }

        if (activeShip == 2)
        {
            PlayerPrefs.SetInt("veh3_selectedSkin", activeSkin);
        }

        SkinSelectUI();
    }

    /// <summary>
    /// Saves the shown ship as the one to play and reruns UISelect so its button reads "selected".
    /// </summary>
    public void SelectShip()
    {
        GetComponent<AudioManager>().PlaySound("click");

        PlayerPrefs.SetInt("selectedShip", activeShip);

        UISelect();
    }

    /// <summary>
    /// Toggles the stats panel and fills it with the current level's values, one per line in a
    /// fixed order; the text is filled on both opening and closing. The level label adds 1, so
    /// stored 0 shows "level 1/3".
    /// </summary>
    public void ShowStats()
    {
        GetComponent<AudioManager>().PlaySound("click");

        statsScreen.SetActive(!statsScreen.activeSelf);

        ShipLevels level = vehiclesArray.vehicles[activeShip].shipLevels[PlayerPrefs.GetInt(activeShip + "lvl")];

        statsText.text = level.Speed + "\n" + level.Acceleration + "\n" + level.Nitro + "\n" + level.NitroAcceleration + "\n" + level.JumpForce +
            "\n" + level.TurnForce + "\n" + level.FlipForce + "\n" + level.FlipRecharge;

        levelText.text = "level " + (PlayerPrefs.GetInt(activeShip + "lvl") + 1) + "/3";
    }

    /// <summary>
    /// Buys the next level. Precondition: the stored level is below 2, which UISelect keeps by
    /// hiding the upgrade button at 2. The price is read with the old level before the level is
    /// raised; swapping those steps would charge for the level after next.
    /// </summary>
    public void UpgradeVehicle()
    {
        if (PlayerPrefs.GetInt("money") < vehiclesArray.vehicles[activeShip].shipLevels[PlayerPrefs.GetInt(activeShip + "lvl") + 1].Price)
        {
            GetComponent<AudioManager>().PlaySound("disabled");

            noMoneyScreen.SetActive(true);
        }
        else
        {
            GetComponent<AudioManager>().PlaySound("buy");

            GameObject effect = Instantiate(buyEffect, spawnPosition.transform);

            Destroy(effect, 3f);

            PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") - vehiclesArray.vehicles[activeShip].shipLevels[PlayerPrefs.GetInt(activeShip + "lvl") + 1].Price);

            PlayerPrefs.SetInt(activeShip + "lvl", PlayerPrefs.GetInt(activeShip + "lvl") + 1);
            // Refreshes colours, texts and controls for the new level.
            UpdatePriceColors();
            UpdateTexts();

            UISelect();
        }
    }

    /// <summary>
    /// Also reached through Escape in Update.
    /// </summary>
    public void Menu()
    {
        GetComponent<AudioManager>().PlaySound("click");
        fader.FadeTo("MainMenu");
    }

    public void Play()
    {
        GetComponent<AudioManager>().PlaySound("click");
        fader.FadeTo("LevelSelect");
    }

    public void CloseNoMoneyScreen()
    {
        GetComponent<AudioManager>().PlaySound("click");
        noMoneyScreen.SetActive(false);
    }
}
