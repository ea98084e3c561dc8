/*
 * Plays and stops sounds by name: Awake makes the newest AudioManager the static instance, Start
 * gives every Sound an AudioSource on a new child object, and PlaySound and StopSound look up a
 * Sound by name.
 */
using UnityEngine;

/// <summary>
/// Plays named sounds. One per scene; each Sound gets its own AudioSource on a child object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public Sound[] sounds;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            GameObject go = new GameObject("Sound_" + i + "_" + sounds[i].name);
            // A Sound with its own parent gets its source object there instead of under the
            // manager.
            go.transform.SetParent(sounds[i].parent != null ? sounds[i].parent : transform);
            sounds[i].SetSource(go.AddComponent<AudioSource>());
        }
    }

    public void PlaySound(string _name)
    {
        Sound sound = Find(_name);
        if (sound != null)
        {
            sound.Play();
        }
    }

    public void StopSound(string _name)
    {
        Sound sound = Find(_name);
        if (sound != null)
        {
            sound.Stop();
        }
    }

    private Sound Find(string _name)
    {
        // The first Sound with the name wins; an unknown name is logged and yields null, so the
        // play or stop call does nothing.
        foreach (Sound sound in sounds)
        {
            if (sound.name == _name)
            {
                return sound;
            }
        }

        Debug.Log("AudioManager: sound not found: " + _name);
        return null;
    }
}
