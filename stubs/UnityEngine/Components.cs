// Stand-in for the Unity engine, not Unity's code: the components and assets that src/ and
// example/ call. Nothing is drawn; what would be heard or seen prints one line to stdout.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera on a fixed 1920x1080 screen.
    /// </summary>
    public class Camera : Component
    {
        const float ScreenWidth = 1920, ScreenHeight = 1080;

        public float orthographicSize = 5;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get { return FindObjectOfType<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 centre = transform.position;
            float unit = orthographicSize / (ScreenHeight / 2);
            return new Vector3(centre.x + (point.x - ScreenWidth / 2) * unit, centre.y + (point.y - ScreenHeight / 2) * unit, centre.z + point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 centre = transform.position;
            float unit = orthographicSize / (ScreenHeight / 2);
            return new Vector3(ScreenWidth / 2 + (point.x - centre.x) / unit, ScreenHeight / 2 + (point.y - centre.y) / unit, point.z - centre.z);
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The first live, active collider whose area holds the point.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Object.FindObjectsOfType<Collider2D>().FirstOrDefault(collider => collider.OverlapPoint(point));
        }
    }

    public abstract class Collider2D : Component
    {
        public abstract bool OverlapPoint(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// The box is centred on the transform's position and scaled by its localScale.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 centre = transform.position, scale = transform.localScale;
            return Math.Abs(point.x - centre.x) < size.x * scale.x / 2 && Math.Abs(point.y - centre.y) < size.y * scale.y / 2;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Color[] colors;
        public Vector2[] uv;
        public int[] triangles;
    }

    /// <summary>
    /// Placeholder art: a sprite is only its name here.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("AudioSource.Play: " + (clip ? clip.name : "no clip"));
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Console.WriteLine("AudioSource.PlayOneShot: " + (oneShot ? oneShot.name : "no clip"));
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("ParticleSystem.Play: " + (transform.parent ? transform.parent.name + "/" : "") + name);
        }
    }

    public class AsyncOperation
    {
    }
}
