// Stand-in for Unity's built-in components and assets (camera, 2D sprites and collider, animator,
// audio, UI, event system, device): no renderer or sound, only the state the scripts read and
// write. What a person would see or hear is printed as one line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The first enabled camera in the scene.</summary>
        public static Camera main
        {
            get
            {
                // Unlike Unity, where Camera.main returns the first enabled camera tagged
                // MainCamera, this stub ignores tags and takes the first enabled camera on an
                // active object.
                foreach (GameObject g in Engine.objects)
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c && c.enabled && g.activeInHierarchy) return c;
                }
                return null;
            }
        }

        /// <summary>Orthographic: the screen's centre is the camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * halfHeight, c.z + p.z);
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            Console.WriteLine("Camera " + name + " draws with shader " + shader.name);
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size;

        public bool OverlapPoint(Vector2 point)
        {
            Vector3 c = transform.position;
            return Math.Abs(point.x - c.x) <= size.x / 2 && Math.Abs(point.y - c.y) <= size.y / 2;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage;
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>There is no renderer: the screen reads as blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>The blank picture as an empty JPEG (start and end markers only).</summary>
        public byte[] EncodeToJPG() { return new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }; }
    }

    public struct AnimatorStateInfo { public float normalizedTime; }

    /// <summary>Every state lasts one second; a trigger or (re)activation starts a new one.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal double stateStart;

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        /// <summary>
        /// In this stub SetTrigger ignores its name and only restarts the state clock, and
        /// normalizedTime is seconds since that restart, whereas in Unity it is progress measured
        /// in lengths of the current state.
        /// </summary>
        public void SetTrigger(string name) { stateStart = Time.now; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = (float)(Time.now - stateStart) };
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;

        public void Play()
        {
            playing = true;
            Console.WriteLine(name + " plays " + (clip ? clip.name : "nothing") + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (playing) Console.WriteLine(name + " stops");
            playing = false;
        }

        public void PlayOneShot(AudioClip clip) { Console.WriteLine("Sound " + (clip ? clip.name : "nothing")); }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public class GUITexture : Behaviour { }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("Vibrate"); }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index)
        {
            level = index;
            Console.WriteLine("Quality level " + index);
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        /// <summary>
        /// In this stub the change is instant and timeToReach is ignored; in Unity the snapshot
        /// blends in over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { Console.WriteLine("Audio snapshot " + name); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic { public string text = string.Empty; }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour { public bool interactable = true; }
    public class CanvasScaler : Behaviour { public float scaleFactor = 1; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { public bool dragging; }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
