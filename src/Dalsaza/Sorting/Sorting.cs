using UnityEngine;

namespace Dalsaza.Sorting
{
    /// <summary>
    /// Lines up the active children in a row along x, centred on 0, space apart.
    /// </summary>
    public class Sorting : MonoBehaviour
    {
        public float space = 1;

        public void Sort()
        {
            int count = 0;
            for (int i = 0, l = transform.childCount; i < l; i++)
                if (transform.GetChild(i).gameObject.activeSelf)
                    count++;

            // Example: three children with space 1 go to x = -1, 0 and 1.
            float x = -(count - 1) * space / 2f;
            for (int i = 0, l = transform.childCount; i < l; i++)
            {
                Transform child = transform.GetChild(i);
                if (!child.gameObject.activeSelf)
                    continue;
                child.localPosition = new Vector3(x, child.localPosition.y, child.localPosition.z);
                x += space;
            }
        }
    }
}
