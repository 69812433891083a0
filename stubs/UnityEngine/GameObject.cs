// Stand-in for Unity's UnityEngine.GameObject (engine not available here): a name, an active flag,
// a Transform and a list of components. Changing the active state runs Awake/OnEnable/OnDisable on
// the behaviours below it (Engine.Refresh). A GameObject under Engine.MarkPrefab is an asset: never
// active in the hierarchy, never found.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool prefab;
        private readonly Transform t;

        public string tag = "Untagged";

        public GameObject(string name)
        {
            objName = name;
            t = new Transform { go = this };
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform => t;

        public bool activeSelf => selfActive;

        public bool activeInHierarchy => selfActive && !prefab && !destroyed && (t.parentT is null || t.parentT.go.activeInHierarchy);

        /// Obsolete in Unity.
        public bool active => activeInHierarchy;

        /// Part of a prefab (an asset): marked, or under a marked object.
        internal bool IsAsset => prefab || (!(t.parentT is null) && t.parentT.go.IsAsset);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.Refresh(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Cloner.New(typeof(T));
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                Engine.Refresh(mb);
            }
            return c;
        }

        /// T may be an interface; null when none.
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T found) list.Add(found);
            return list.ToArray();
        }
    }
}
