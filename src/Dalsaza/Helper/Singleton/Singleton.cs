using UnityEngine;

namespace Dalsaza.Helper.Singleton
{
    /// <summary>
    /// One instance per type: set at Awake, or looked up in the scene (inactive included) when asked
    /// for before that.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<T>(true);
                return instance;
            }
        }

        protected void Awake()
        {
            instance = (T)this;
        }
    }
}
