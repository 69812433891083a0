using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dalsaza.Tool.ObjectPool
{
    /// <summary>
    /// Copies of a prefab under a parent; a copy whose GetState is false is free to reuse, and a new
    /// copy is made when none is free.
    /// </summary>
    [Serializable]
    public class ObjectPool<T> where T : Component, ObjectPoolInterface
    {
        public T prefab;
        public Transform parent;
        public int count;
        private List<T> objects = new List<T>();

        public void Init()
        {
            for (int i = 0; i < count; i++)
                Make().Hide();
        }

        public void HideAll()
        {
            for (int i = 0, l = objects.Count; i < l; i++)
                objects[i].Hide();
        }

        public T EmptyObject
        {
            get
            {
                for (int i = 0, l = objects.Count; i < l; i++)
                    if (!objects[i].GetState())
                        return objects[i];
                return Make();
            }
        }

        private T Make()
        {
            T item = UnityEngine.Object.Instantiate(prefab, parent);
            objects.Add(item);
            return item;
        }
    }
}
