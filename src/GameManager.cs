/*
 * Shows the gameplay controls only while neither the game-over panel nor the pause menu is active,
 * checking every frame, and offers a plain reload of the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    public GameObject gameOverUI;
    public GameObject pauseMenuUI;
    public GameObject controlsUI;


    public void Restart ()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }


    private void Update()
    {
        // Runs every frame, so any other code that turns controlsUI on or off is overridden here.
        if (gameOverUI.activeSelf || pauseMenuUI.activeSelf)
        {
            controlsUI.SetActive(false);
        }
        else
        {
            controlsUI.SetActive(true);
        }
    }
}
