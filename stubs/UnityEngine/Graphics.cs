// Stand-in for Unity's 2D look: UnityEngine.Texture2D, Sprite, Material, SpriteRenderer,
// ParticleSystem, Animator and UnityEngine.Rendering.SortingGroup (engine not available here).
// Nothing is drawn or animated: what the game or the host's `show` reads back is kept, the rest
// (shader parameters, animation states) is accepted and dropped.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect textureRect { get; private set; }

        private Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, textureRect = rect, name = texture?.name ?? "" };
    }

    public class Material : Object
    {
        public void SetFloat(string property, float value) { }
        public void SetVector(string property, Vector4 value) { }
    }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
        /// Drawn size in world units (used by tiled/sliced sprites).
        public Vector2 size = Vector2.one;
        public Material material { get; } = new Material();
    }

    /// Playing from Play on, for duration seconds (scaled time) unless it loops. Stand-in
    /// simplification: duration and loop sit on the component (Unity keeps them in its main module).
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public bool loop = true;
        private bool playing;
        private float startTime;

        public bool isPlaying => playing && (loop || Time.time - startTime < duration);

        public void Play(bool withChildren)
        {
            playing = true;
            startTime = Time.time;
            if (withChildren) Play(transform);
        }

        private static void Play(Transform t)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                ParticleSystem ps = child.GetComponent<ParticleSystem>();
                if (ps != null) ps.Play(false);
                Play(child);
            }
        }
    }

    public class Animator : Behaviour
    {
        public void Rebind() { }
        public void Play(string stateName) { }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
