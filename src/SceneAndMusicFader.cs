using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades a full-screen image in when a scene starts, and out before loading the next one.
/// </summary>
public class SceneAndMusicFader : MonoBehaviour
{
    public static SceneAndMusicFader instance;

    public Image fadeImage;
    public float fadeTime = 1f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(FadeIn());
    }

    public void FadeTo(string scene)
    {
        StartCoroutine(FadeOut(scene));
    }

    IEnumerator FadeIn()
    {
        float t = fadeTime;
        while (t > 0)
        {
            t -= Time.deltaTime;
            SetAlpha(t / fadeTime);
            yield return 0;
        }
    }

    IEnumerator FadeOut(string scene)
    {
        // A Restart of the same level keeps the gameplay music playing.
        if (scene != SceneManager.GetActiveScene().name && GameplayMusicController.instance != null)
        {
            GameplayMusicController.instance.FadeTo();
        }

        float t = 0f;
        while (t < fadeTime)
        {
            t += Time.deltaTime;
            SetAlpha(t / fadeTime);
            yield return 0;
        }

        SceneManager.LoadScene(scene);
    }

    private void SetAlpha(float a)
    {
        Color c = fadeImage.color;
        c.a = Mathf.Clamp01(a);
        fadeImage.color = c;
    }
}
