// Stand-in for Unity's engine (not Unity's code): the built-in components and assets that the game's
// scripts use. Nothing is drawn or played: each keeps what is set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    // An orthographic camera, half-height orthographicSize, with the screen's aspect inside its rect.
    public class Camera : Behaviour
    {
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.Cameras())
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3((p.x - rect.x * Screen.width) / (rect.width * Screen.width), (p.y - rect.y * Screen.height) / (rect.height * Screen.height), p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p)
        {
            return new Vector3(p.x * rect.width * Screen.width + rect.x * Screen.width, p.y * rect.height * Screen.height + rect.y * Screen.height, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
        public SpriteMaskInteraction maskInteraction;
    }

    // A blank picture with a name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        /// <summary>
        /// Play and CrossFade only store the state name here, while Unity's Animator plays that
        /// state, and CrossFade blends into it over the transition time that this stub ignores.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
        public void CrossFade(string stateName, float transition) { state = stateName; }
    }

    public class Animation : Behaviour
    {
        public string state = "";
        public bool Play(string animationName) { state = animationName; return true; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public AudioClip(string name, float length = 0f) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float spatialBlend;
        public bool mute, loop, ignoreListenerVolume, playOnAwake = true;

        /// <summary>
        /// Both calls do nothing here, while Unity's AudioSource plays the clip.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
    }

    public class AudioLowPassFilter : Behaviour { }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // The point is seen through the main camera and hit as the pointer would hit it there.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Direction and distance are ignored here. Unity casts a ray, but this returns the
            // collider of the object that Engine.ObjectAt finds at the origin's screen point, seen
            // through the main camera.
            RaycastHit2D hit = new RaycastHit2D();
            GameObject go = Engine.ObjectAt(Camera.main.WorldToScreenPoint(origin));
            if (go) hit.collider = go.GetComponent<Collider2D>();
            return hit;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }
}
