/*
 * Plays the gameplay music track across scene loads, keeping one copy as a static singleton, and
 * removes it once the active scene's build index no longer matches levelIndex. Volume follows the
 * saved musicVolume setting every frame, and FadeTo fades the track to silence over about one
 * second and then stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameplayMusicController : MonoBehaviour
{

    public static GameplayMusicController instance;

    AudioSource track;
    AnimationCurve curve;
    public int levelIndex;
    /// <summary>
    /// Shared by all copies, so only the first copy to start plays the track and survives scene
    /// loads.
    /// </summary>
    static bool AudioBegin = false;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A second copy is removed, so the one already playing keeps the music without a
            // restart.
            Destroy(gameObject);
        }
    }

    void Start()
    {
        track = GetComponent<AudioSource>();
        if (AudioBegin == false)
        {
            track.Play();
            DontDestroyOnLoad(gameObject);
            AudioBegin = true;
        }
    }

    void Update()
    {
        // Leaving the level's build index destroys the player and clears AudioBegin, so the next
        // copy to start plays again.
        if (SceneManager.GetActiveScene().buildIndex != levelIndex)
        {
            Destroy(gameObject);
            AudioBegin = false;
        }

        // Defaults to 0.5 when no musicVolume is saved.
        track.volume = PlayerPrefs.GetFloat("musicVolume", 0.5f);
    }

    public void FadeTo()
    {
        // The coroutine runs on this object, so destroying the object stops the fade part-way.
        StartCoroutine(FadeToGame());
    }

    IEnumerator FadeToGame()
    {
        float timeLeft = 1f;

        // timeLeft runs from 1 to 0 over about a second, and the curve maps it linearly onto
        // musicVolume. Coroutines resume after Update, so this overrides the per-frame volume set
        // there.
        while (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            var keys = new Keyframe[2];
            keys[0] = new Keyframe(0, 0);
            keys[1] = new Keyframe(1, PlayerPrefs.GetFloat("musicVolume", 0.5f));
            curve = new AnimationCurve(keys);
            track.volume = curve.Evaluate(timeLeft);
            yield return 0;
        }
        // Stops playback once the volume reaches zero. The object itself stays until Update
        // destroys it.
        track.Stop();
    }
}
