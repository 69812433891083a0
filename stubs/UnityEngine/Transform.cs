// Stand-in for Unity's UnityEngine.Transform (engine not available here): a place in the hierarchy
// with local position and scale composed through the parents (world = parent world + parent scale *
// local). No rotation is applied: euler angles are kept (world angles = sum of the local ones),
// read back in [0, 360) as Unity does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos;
        private Vector3 localScl = Vector3.one;
        private Vector3 localEuler;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        /// <summary>
        /// Reading gives back the stored values, only wrapped; Unity goes through a rotation, so it
        /// can return a different but equal triple.
        /// </summary>
        public Vector3 localEulerAngles { get => Wrap(localEuler); set => localEuler = value; }

        public Vector3 position
        {
            get => parentT is null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT is null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 lossyScale => parentT is null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 eulerAngles
        {
            get => Wrap(WorldEuler);
            set => localEuler = parentT is null ? value : value - parentT.WorldEuler;
        }

        private Vector3 WorldEuler => parentT is null ? localEuler : parentT.WorldEuler + localEuler;

        private static Vector3 Wrap(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));

        private static float Wrap(float a)
        {
            a %= 360f;
            return a < 0 ? a + 360f : a;
        }

        private static float Div(float a, float b) => b == 0 ? 0 : a / b;

        private Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);

        private Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }

        // ---- hierarchy ----

        /// Setting it keeps the world position, scale and angles (SetParent(value, true)).
        public Transform parent { get => parentT; set => SetParent(value, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            if (IsBelow(p, this))
            {
                Debug.LogError("Cannot parent " + name + " under its own child " + p.name);
                return;
            }
            Vector3 worldPos = position, worldScale = lossyScale, worldEuler = WorldEuler;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPos;
                Vector3 s = p is null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
                eulerAngles = worldEuler;
            }
            Engine.Refresh(go);
        }

        private static bool IsBelow(Transform t, Transform p)
        {
            for (; !(t is null); t = t.parentT)
                if (ReferenceEquals(t, p)) return true;
            return false;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }
}
