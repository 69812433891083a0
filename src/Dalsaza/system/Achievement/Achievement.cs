/*
 * Holds the achievement assets and routes progress and reward claims to them. Progress calls pick
 * an asset by casting a SpecialData.Achivment value to an array index, so that enum's order must
 * match the inspector order of achivments. Awake loads every asset from saved prefs, and Save
 * writes them back both when EventManager raises Save and when the component is disabled.
 */
using UnityEngine;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Event;
using Dalsaza.system.Currency;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Dalsaza.system.Achievement
{
    public class Achievement : Singleton<Achievement>, IEventManager
    {
        [Foldout("Achvment Data", true)]
        public AchivmentData[] achivments;

        /// <summary>
        /// Save and Load loop over this count, which Load sets from achivments.Length.
        /// </summary>
        public int countAchivment;

        private void Awake()
        {
            base.Awake();
            Init();
        }

        public void Init()
        {
            Load();
        }

        /// <summary>
        /// Claims only when the row's data has a pending reward, then redraws that row so its
        /// button and texts show the new level.
        /// </summary>
        public virtual void GiveReward(AchievementItemUi _shower)
        {
            if (_shower.data.readyReward)
            {
                _shower.data.GiveReward();
                _shower.UpdateData();
            }
        }

        public void Use(SpecialData.Achivment _type)
        {

            achivments[(int)_type].Use();
        }

        public void Use(SpecialData.Achivment _type, ObscuredInt _value)
        {
            achivments[(int)_type].Use(_value);
        }

        public void Save()
        {
            for (int i = 0; i < countAchivment; i++)
            {
                achivments[i].Save();
            }
        }

        public void Load()
        {
            countAchivment = achivments.Length;

            for (int i = 0; i < countAchivment; i++)
            {
                achivments[i].Load();
            }
        }

        public void OnEnable()
        {
            // The subscription is removed in OnDisable after a final Save, so disabling the
            // manager still keeps its progress.
            EventManager.instance.Save += Save;
        }

        public void OnDisable()
        {
            Save();
            EventManager.instance.Save -= Save;
        }
    }
}
