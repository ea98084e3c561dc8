/*
 * Creates three banner holders at start-up and picks which one is visible for the current scene.
 * Awake stores the inspector banner ID in a static field and creates the objects "bannerMenu",
 * "bannerGarage" and "bannerInGame", each with its banner component. These objects survive scene
 * loads and are later found by exactly these names. Shortly after Start, the banner matching the
 * active scene is shown and the other two are hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class AdBannerStarter : MonoBehaviour
{
    public string bannerID;
    public static string bannerIDstatic;
    void Awake()
    {
        // Must run before the AddComponent calls below, because the banner components read this
        // field in their own Start.
        AdBannerStarter.bannerIDstatic = bannerID;
        var BannerMenu = new GameObject("bannerMenu");
        BannerMenu.AddComponent<AdBannerMenu>();
        DontDestroyOnLoad(BannerMenu);

        var BannerGarage = new GameObject("bannerGarage");
        BannerGarage.AddComponent<AdBannerGarage>();
        DontDestroyOnLoad(BannerGarage);

        var BannerInGame = new GameObject("bannerInGame");
        BannerInGame.AddComponent<AdBannerInGame>();
        DontDestroyOnLoad(BannerInGame);


    }
    void Start()
    {
        StartCoroutine(LateStart());
    }

    IEnumerator LateStart()
    {
        // The short wait lets the banner components run Start, which creates bannerView, before it
        // is used below.
        yield return new WaitForSeconds(0.1f);


        if (SceneManager.GetActiveScene().name == "MainMenu" || SceneManager.GetActiveScene().name == "LevelSelect")
        {
            GameObject.Find("bannerMenu").GetComponent<AdBannerMenu>().bannerView.Show();
            GameObject.Find("bannerGarage").GetComponent<AdBannerGarage>().bannerView.Hide();
            GameObject.Find("bannerInGame").GetComponent<AdBannerInGame>().bannerView.Hide();
        }

        // Only the Garage scene shows the garage banner.
        if (SceneManager.GetActiveScene().name == "Garage")
        {
            GameObject.Find("bannerMenu").GetComponent<AdBannerMenu>().bannerView.Hide();
            GameObject.Find("bannerGarage").GetComponent<AdBannerGarage>().bannerView.Show();
            GameObject.Find("bannerInGame").GetComponent<AdBannerInGame>().bannerView.Hide();
        }

        // Catches every scene that is not MainMenu, LevelSelect or Garage, so a scene such as
        // "Level1" shows the in-game banner.
        if (SceneManager.GetActiveScene().name != "MainMenu")
        {
            if (SceneManager.GetActiveScene().name != "LevelSelect")
            {
                if (SceneManager.GetActiveScene().name != "Garage")
                {
                    GameObject.Find("bannerMenu").GetComponent<AdBannerMenu>().bannerView.Hide();
                    GameObject.Find("bannerGarage").GetComponent<AdBannerGarage>().bannerView.Hide();
                    GameObject.Find("bannerInGame").GetComponent<AdBannerInGame>().bannerView.Show();
                }
            }
        }

    }
}
