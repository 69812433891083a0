// Stand-in for Unity's UnityEngine.Object (engine not available here): the base of every engine
// object. A destroyed object compares equal to null and converts to false, as in Unity ("fake
// null"); `?.` and `??` see the plain reference, as they do in Unity. Instantiate clones through
// Cloner (Clone.cs); Destroy takes effect at the end of the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        internal static bool Alive(Object o) => !(o is null) && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return !Alive(b);
            if (b is null) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // ---- cloning ----

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        /// The clone keeps the original's local position under the parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        // ---- destruction ----

        /// Destroys the GameObject at the end of the current frame (OnDisable first).
        public static void Destroy(Object obj)
        {
            if (Alive(obj)) Engine.QueueDestroy(obj);
        }

        /// No scene is ever unloaded here, so this only checks what Unity checks (the game passes GameObjects).
        public static void DontDestroyOnLoad(Object target)
        {
            if (!(((GameObject)target).transform.parent is null))
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        }

        // ---- finding (scene objects only: never prefabs/assets) ----

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            foreach (T found in Engine.SceneObjects<T>(includeInactive)) return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
            => new List<T>(Engine.SceneObjects<T>(includeInactive)).ToArray();
    }
}
