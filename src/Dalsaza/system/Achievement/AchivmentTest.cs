/*
 * Component that adds count progress to the achievement chosen by type through the Achievement
 * singleton and logs each call.
 */
using Dalsaza.Helper.Singleton;
using UnityEngine;

namespace Dalsaza.system.Achievement
{
    public class AchivmentTest : MonoBehaviour
    {

        public SpecialData.Achivment type;
        public int count = 1;
        public void Use()
        {
            print("Use Achviement " + type.ToString() + " => " + count);
            Singleton<Achievement>.Instance.Use(type, count);
        }
    }
}
