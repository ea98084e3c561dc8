/*
 * Handles the game-over buttons: each one shows an interstitial from the IntAd component on a
 * scene object named "IntAd", then fades through SceneAndMusicFader to the same level, the Garage
 * scene or the level-select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{

    private SceneAndMusicFader sceneAndMusicFader;

    void Start()
    {
        sceneAndMusicFader = SceneAndMusicFader.instance;
        if (sceneAndMusicFader == null)
        {
            Debug.Log("No SceneAndMusicFader found in the scene");
        }
    }

    public void Restart()
    {
        // Needs an object named "IntAd" with an IntAd component, or the lookup throws before the
        // fade starts.
        GameObject.Find("IntAd").GetComponent<IntAd>().ShowInterstitial();
        sceneAndMusicFader.FadeTo(SceneManager.GetActiveScene().name);
    }


    public void Garage()
    {
        GameObject.Find("IntAd").GetComponent<IntAd>().ShowInterstitial();
        sceneAndMusicFader.FadeTo("Garage");
    
    }


    public void ExitLevel()
    {
        GameObject.Find("IntAd").GetComponent<IntAd>().ShowInterstitial();
        sceneAndMusicFader.FadeTo("LevelSelect");
    }
}
