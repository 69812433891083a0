/*
 * Prebuilds a fixed number of inactive copies of each configured prefab and returns an inactive
 * copy on request. Init must run first: it sets the static Instance that each Item uses as parent,
 * and caches the array length. A copy stays available until something activates it.
 */
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour
{
    public static ObjectPoolManager Instance;
    public Item[] items;

    private int length;
    public void Init()
    {
        // This is set before the loop because each Item.Init parents its copies to
        // Instance.transform.
        Instance = this;
        length = items.Length;
        for (int i = 0; i < length; i++)
        {
            items[i].Init();
        }
    }

    public GameObject FindEmpty(GameObject _item)
    {
        for (int i = 0; i < length; i++)
        {
            // Matching is by name only, so the argument need not be the prefab asset itself.
            if (items[i].prefab.name == _item.name)
            {
                return items[i].FindEmpty;
            }
        }
        Debug.LogError("Not Found Category");
        return null;
    }

    [System.Serializable]
    public class Item
    {
        public GameObject prefab;
        /// <summary>
        /// The pool size is fixed at Init: with 50, a 51st request while all 50 are active logs an
        /// error and gets null.
        /// </summary>
        public int count = 50;
        GameObject[] objects;

        public void Init()
        {
            objects = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                objects[i] = Instantiate(prefab, Instance.transform);
                objects[i].SetActive(false);
            }
        }

        public GameObject FindEmpty
        {
            get
            {
                for (int i = 0; i < count; i++)
                {
                    if (objects[i].activeSelf == false)
                    {
                        return objects[i];
                    }
                }
                Debug.LogError("Not Found Object " + prefab.name);
                return null;
            }
        }

    }
}
