// Stand-in for Unity's built-in components and assets: Camera, renderers and materials, textures
// (a Texture2D made from PNG or JPEG bytes gets the image's width and height; nothing is drawn),
// Animator (keeps the parameters set), audio, colliders, Rigidbody, and a plain CharacterController
// whose Move moves the transform and stops at a flat ground at y = 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        /// <summary>
        /// Falls back to the first enabled camera when none is tagged MainCamera, where Unity gives
        /// null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    first ??= c;
                }
                return first;
            }
        }
        /// <summary>
        /// Ignores the screen point, unlike Unity: the ray always leaves the camera along its
        /// forward axis.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.forward);
        /// <summary>
        /// Gives the camera's position for any point, where Unity maps the point into the world.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position;
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Material() { name = "Material"; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
        /// <summary>
        /// Keeps only one material: setting the array stores its first entry, where Unity keeps all
        /// of them.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => material = value.Length > 0 ? value[0] : null; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public enum TextureWrapMode { Repeat, Clamp }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; name = $"Texture2D {width}x{height}"; }

        /// <summary>Reads the size from PNG or JPEG bytes; false (and 8x8) when they are neither.</summary>
        public bool LoadImage(byte[] data)
        {
            if (TryReadSize(data, out int w, out int h)) { width = w; height = h; return true; }
            width = 8; height = 8;
            return false;
        }

        internal static bool TryReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null) return false;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length > 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length)
                {
                    if (d[i] != 0xFF) { i++; continue; }
                    byte marker = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string n, bool v) => bools[n] = v;
        public bool GetBool(string n) => bools.TryGetValue(n, out var v) && v;
        public void SetTrigger(string n) => triggers.Add(n);
    }

    public class Canvas : Behaviour { }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled) return CollisionFlags.None;
            var p = transform.position + motion;
            isGrounded = p.y <= 0f;
            if (isGrounded) p.y = 0f;
            velocity = motion / Time.deltaTime;
            transform.position = p;
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>
        /// Mass is ignored, and Force, Acceleration and Impulse all add force times the fixed step,
        /// where Unity divides Force and Impulse by mass and applies Impulse at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.VelocityChange ? force : force * Time.fixedDeltaTime;
    }
}
