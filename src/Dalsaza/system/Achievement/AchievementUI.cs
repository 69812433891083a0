/*
 * Panel that lists every achievement with pooled rows. On enable it initializes once, then gives
 * each achievement a fresh row and records that row as the data's shower, so later progress
 * redraws it live.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using Dalsaza.Helper.Singleton;

namespace Dalsaza.system.Achievement
{
    public class AchievementUI : MonoBehaviour
    {
        public Achievement achievement;
        bool init = false;

        [Header("->UI")]
        public GameObject panel;
        public ObjectPool<AchievementItemUi> poolUi;
        public int countAchievement;

        private void Start()
        {
            // OnEnable calls Start itself and Unity calls it again afterwards; the flag makes the
            // second call return early.
            if (init) return;
            poolUi.Init();
            poolUi.HideAll();
            achievement = Singleton<Achievement>.Instance;
            countAchievement = achievement.countAchivment;
            init = true;
        }

        private void OnEnable()
        {
            Start();
            Show();

        }

        public void Show()
        {
            print("Show Achievement");
            panel.SetActive(true);
            // Hiding every row first lets each Show rebuild the list from scratch instead of
            // adding rows.
            poolUi.HideAll();
            for (int i = 0; i < countAchievement; i++)
            {
                achievement.achivments[i].shower = poolUi.EmptyObject;
                achievement.achivments[i].shower.Show(i, achievement.achivments[i]);
            }
        }
    }
}
