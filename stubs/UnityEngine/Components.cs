// Stand-in for the Unity engine: assets, audio, canvas, camera, colliders, immediate-mode GUI and the
// attributes the scripts carry. Components hold their state so the player can print it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName, int order) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset(string text) { m_Text = text; }
        public string text { get { return m_Text; } }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
        /// <summary>
        /// A fixed 100 by 100 rect at the origin for every sprite; in Unity it is the sprite's own
        /// area in its texture.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, 100, 100); } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class AnimationCurve { }

    public class AudioClip : Object
    {
        internal readonly float length;

        // A WAV file: the length comes from its byte rate (offset 28) and data size (offset 40).
        internal AudioClip(string name, byte[] wav)
        {
            this.name = name;
            if (wav.Length >= 44)
            {
                int byteRate = BitConverter.ToInt32(wav, 28), size = BitConverter.ToInt32(wav, 40);
                length = byteRate > 0 ? (float)size / byteRate : 0;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [NonSerialized] float endsAt = -1;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1;

        public bool isPlaying { get { return endsAt >= 0 && (loop || Time.time < endsAt); } }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            endsAt = Time.time + m_Clip.length;
            Engine.PlayedClips.Add(m_Clip.name);
        }

        public void Stop() { endsAt = -1; }
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }

    public class Camera : Behaviour { }
    public class Collider : Component { }
    public class Collider2D : Behaviour { }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Both are empty here, so nothing ever emits; Unity starts and stops the particle system.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public static class RectTransformUtility
    {
        // UI world space is screen space here, so the local point is the offset from the rect's position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.position, s = rect.lossyScale;
            // Here cam is ignored and the result is always true; Unity projects through the camera
            // and can return false.
            localPoint = new Vector2(s.x == 0 ? 0 : (screenPoint.x - p.x) / s.x, s.y == 0 ? 0 : (screenPoint.y - p.y) / s.y);
            return true;
        }
    }

    public enum TextAnchor { UpperLeft = 0 }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
    }

    /// <summary>Immediate-mode GUI: labels drawn in this frame's OnGUI, kept for printing.</summary>
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();

        /// <summary>
        /// Only the text is kept; position and style are ignored and nothing is drawn, unlike
        /// Unity, which renders the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }
}
