// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent; engine not available here).
// A UnityEvent keeps its listeners in a plain list field, so cloning an object (Instantiate) copies
// them, the way listeners wired in the inspector travel with a prefab.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        public List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        /// Calls the listeners in the order they were added; a listener added or removed during the
        /// call takes effect from the next Invoke. A null listener is skipped.
        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call?.Invoke();
        }
    }
}
