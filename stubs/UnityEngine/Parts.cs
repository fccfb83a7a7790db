// Stand-in for Unity's renderers, TextMesh, Sprite, Material, Animator, Animation, AudioSource, AudioListener, Camera and Collider2D: they keep what the game sets; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>
    /// Art is a named blank.
    /// </summary>
    public class Sprite : Object { }

    public class Material : Object { }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> values = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { values[name] = value; }
        public void SetTrigger(string name) { values[name] = true; }
        public bool GetBool(string name) { bool value; return values.TryGetValue(name, out value) && value; }

        internal override void Copied() { values = new Dictionary<string, bool>(values); }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            isPlaying = true;
            Console.WriteLine("[animation] " + name);
            return true;
        }
    }

    /// <summary>
    /// Play prints the object's name, or that it is muted.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine((AudioListener.volume > 0 ? "[sound] " : "[sound muted] ") + name);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
    }

    public class Collider2D : Behaviour { }
}
