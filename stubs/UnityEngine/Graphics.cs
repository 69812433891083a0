// Stand-in for Unity's 2D look: UnityEngine.Texture, Texture2D, Sprite, Material, Renderer,
// SpriteRenderer, ParticleSystem, Animator and UnityEngine.Rendering.SortingGroup (engine not
// available here). State only: nothing is drawn or animated, values are remembered so the game and
// the host's `show` can read them back. Animator.lastState / lastTrigger and Describe() are host-only.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// Where the sprite lies in its texture, in pixels.
        public Rect rect { get; private set; }
        public Rect textureRect { get; private set; }
        /// Pivot in pixels from the rect's corner.
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        private Sprite() { }

        /// pivot is given as a fraction of the rect (0.5, 0.5 = centre), as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                textureRect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = texture?.name ?? "",
            };
        }
    }

    /// Shader parameters by name.
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public Material() { name = "Material"; }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) => floats.TryGetValue(property, out var v) ? v : 0f;
        public void SetVector(string property, Vector4 value) { vectors[property] = value; }
        public Vector4 GetVector(string property) => vectors.TryGetValue(property, out var v) ? v : Vector4.zero;
        public bool HasProperty(string property) => floats.ContainsKey(property) || vectors.ContainsKey(property);
    }

    public class Renderer : Component
    {
        // Each renderer's own material lives outside its fields, so a clone (Instantiate) starts
        // without one and makes its own copy of the shared material on first use, as in Unity.
        private static readonly ConditionalWeakTable<Renderer, Material> instances = new ConditionalWeakTable<Renderer, Material>();

        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        /// The material asset, shared by every renderer using it.
        public Material sharedMaterial;

        /// This renderer's own material: a copy of sharedMaterial made on first use.
        public Material material
        {
            get
            {
                if (!instances.TryGetValue(this, out var m))
                {
                    m = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    instances.AddOrUpdate(this, m);
                }
                return m;
            }
            set { instances.AddOrUpdate(this, value); }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        /// Drawn size in world units (used by tiled/sliced sprites).
        public Vector2 size = Vector2.one;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    /// Particle effect; playing from Play until Stop, or until duration seconds (scaled time) have
    /// passed when it does not loop. Stand-in simplification: duration and loop sit on the component
    /// (Unity keeps them in its main module).
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        private bool playing;
        private float startTime;

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);
        public bool isStopped => !isPlaying;

        public void Play(bool withChildren = true)
        {
            playing = true;
            startTime = Time.time;
            if (withChildren) foreach (var child in Children()) child.Play(false);
        }

        public void Stop(bool withChildren = true)
        {
            playing = false;
            if (withChildren) foreach (var child in Children()) child.Stop(false);
        }

        public void Clear(bool withChildren = true) { }

        private List<ParticleSystem> Children()
        {
            var found = new List<ParticleSystem>();
            void Walk(Transform t)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    var child = t.GetChild(i);
                    var ps = child.GetComponent<ParticleSystem>();
                    if (ps != null) found.Add(ps);
                    Walk(child);
                }
            }
            Walk(transform);
            return found;
        }
    }

    /// Animation state machine stand-in: remembers the last state played, the triggers set and the
    /// bool parameters. Nothing moves.
    public class Animator : Behaviour
    {
        /// Host-only: the last state passed to Play (null after Rebind or before any Play).
        public string lastState;
        /// Host-only: the last trigger set (null after Rebind).
        public string lastTrigger;
        /// Triggers set and not yet reset (no transitions here consume them).
        public List<string> triggers = new List<string>();
        /// Names of the bool parameters currently true.
        public List<string> trueBools = new List<string>();

        public float speed = 1f;

        /// Back to the default state: parameters cleared, no state played.
        public void Rebind()
        {
            lastState = null;
            lastTrigger = null;
            triggers.Clear();
            trueBools.Clear();
        }

        public void Play(string stateName) { lastState = stateName; }
        public void Play(string stateName, int layer) { lastState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { lastState = stateName; }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (!triggers.Contains(name)) triggers.Add(name);
        }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value) trueBools.Add(name);
        }
        public bool GetBool(string name) => trueBools.Contains(name);

        /// Host-only: one line for `show`, e.g. "state Walk, trigger Click, bools [Show]".
        public string Describe() =>
            $"state {lastState ?? "-"}, trigger {lastTrigger ?? "-"}, bools [{string.Join(", ", trueBools)}]";
    }
}

namespace UnityEngine.Rendering
{
    /// Draws a group of renderers together at one sorting order.
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
}
