using UnityEngine;

[System.Serializable]
public class Sound
{

    public string name;

    public AudioClip clip;
    public Transform parent;
    [Range(0f, 1f)]
    public float is3D;
    [Range(0f, 1f)]
    public float volume = 1;
    [Range(.5f, 1.5f)]
    public float pitch = 1;
    [Range(0f, .5f)]
    public float randomVolume = .1f;
    [Range(0f, .5f)]
    public float randomPitch = .1f;

    public bool loop;

    private AudioSource source;

    /// <summary>
    /// Must be called before Play or Stop, which use source without a null check.
    /// </summary>
    public void SetSource(AudioSource _source)
    {
        source = _source;

        source.clip = clip;
    }

    public void Play()
    {

        // The sound's volume, varied like the pitch below by up to half of randomVolume either way,
        // times the saved "sfxVolume" setting, or 1 when nothing is saved.
        source.volume = volume * (1 + UnityEngine.Random.Range(-randomVolume / 2f, randomVolume / 2f)) * PlayerPrefs.GetFloat("sfxVolume", 1);
        // Pitch varies by up to half of randomPitch either way. With pitch 1 and randomPitch 0.1,
        // the result is 0.95 to 1.05.
        source.pitch = pitch * (1 + UnityEngine.Random.Range(-randomPitch / 2f, randomPitch / 2f));
        // 0 plays fully 2D and 1 fully 3D.
        source.spatialBlend = is3D;
        source.minDistance = 3f;
        source.dopplerLevel = 0f;
        source.loop = loop;
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }

}
