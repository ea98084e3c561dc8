// Stand-in for the Unity engine (see README.md): audio, animation, renderers and UI parts that keep what they are told.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend, minDistance = 1, dopplerLevel = 1;
        public bool loop;
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play()
        {
            playing = true;
            // Unlike Unity's AudioSource, Play here also writes the clip's name to standard
            // output.
            Console.WriteLine("sound: " + (clip != null ? clip.name : "none"));
        }
        public void Stop() { playing = false; }
    }

    public class Animator : Behaviour
    {
        public string state;
        public List<string> triggers = new List<string>();
        public void Play(string stateName) { state = stateName; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Animation : Behaviour
    {
        public string playing;
        /// <summary>
        /// Play always returns true here; Unity returns false when no clip of that name exists.
        /// </summary>
        public bool Play(string name) { playing = name; return true; }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        Material stored;
        /// <summary>
        /// material and sharedMaterial share one field here; in Unity, reading material gives the
        /// renderer its own copy.
        /// </summary>
        public Material material { get { return stored; } set { stored = value; } }
        public Material sharedMaterial { get { return stored; } set { stored = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool IsInteractable() { return interactable; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        void Awake() { current = this; }
        public bool IsPointerOverGameObject() { return false; }
    }
}
