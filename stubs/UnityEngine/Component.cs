// Stand-in for Unity's UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject
// (engine not available here). The messages (Awake, OnEnable, Start, Update, ...) are called by
// Engine through reflection; MonoBehaviour keeps the lifecycle flags and starts coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name { get => go.name; set => go.name = value; }

        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;

        /// For a MonoBehaviour a change runs OnEnable/OnDisable (when its object is active).
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb) Engine.Refresh(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;   // Awake called; Start called; OnEnable called last (not OnDisable)

        /// Runs the routine now up to its first yield, then once a frame after Update (see Coroutine).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        /// A new instance (its Awake and OnEnable run, as in Unity).
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Cloner.New(typeof(T));
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}
