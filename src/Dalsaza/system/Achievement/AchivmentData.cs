/*
 * Inspector asset for one achievement with a list of levels, each a progress target and a currency
 * reward. Progress (now), current level and the finish and readyReward flags are stored as JSON in
 * ObscuredPrefs under a key built from the asset name, so renaming the asset starts from empty
 * progress. Use adds progress and raises readyReward once the current target is met; GiveReward
 * pays the level reward and moves on.
 */
using UnityEngine;
using Newtonsoft.Json;
using CodeStage.AntiCheat.Storage;
using CodeStage.AntiCheat.ObscuredTypes;
using Dalsaza.system.Currency;

namespace Dalsaza.system.Achievement
{
    [CreateAssetMenu(menuName = "Dalsaza/Achivment/Data", order = 1, fileName = "Achivment_")]
    public class AchivmentData : ScriptableObject
    {
        [Header("-> Detail")]
        public string title;

        [TextArea(2, 3)]
        public string description;
        public Sprite icon;

        /// <summary>
        /// Progress is not reset between levels, so each level's value works as a cumulative
        /// target.
        /// </summary>
        public ObscuredInt now = 0;
        public ObscuredInt level = 0;


        public ObscuredBool finish = false;
        public ObscuredBool readyReward = false;

        /// <summary>
        /// Row that currently shows this data; AchievementUI.Show sets it and each Use refreshes
        /// it.
        /// </summary>
        public AchievementItemUi shower;

        [Header("-> Levels")]
        public Level[] levels;


        public Level nowLevel { get { return levels[level]; } }

        public void Load()
        {

            // The fallback is a serialized empty Data, so a first run starts at progress 0, level
            // 0, unfinished and with no reward pending.
            Data data = JsonConvert.DeserializeObject<Data>(ObscuredPrefs.GetString("Achivment_" + name, JsonConvert.SerializeObject(new Data())));

            now = data.now;
            level = data.level;
            finish = data.finish;
            readyReward = data.readyReward;
        }

        public void Save()
        {
            Data data = new Data();
            data.now = now;
            data.level = level;
            data.finish = finish;
            data.readyReward = readyReward;
            ObscuredPrefs.SetString("Achivment_" + name, JsonConvert.SerializeObject(data));
        }

        /// <summary>
        /// Progress is not saved here; Achievement.Save stores it later.
        /// </summary>
        public bool Use()
        {
            now++;
            // Recomputed on every call: with target 10, progress going from 9 to 10 sets it, and
            // once finish is set it stays false.
            readyReward = !finish && now >= nowLevel.value;
            if (shower != null)
            {
                shower.UpdateData();
            }

            return readyReward;
        }

        public bool Use(ObscuredInt _value)
        {
            now += _value;
            readyReward = !finish && now >= nowLevel.value;
            if (shower != null)
            {
                shower.UpdateData();
            }

            return readyReward;
        }

        public void GiveReward()
        {
            if (readyReward)
            {
                readyReward = false;
                CurrencyManager.Instance.AddCurrency(nowLevel.reward,"Achivment", name);
                // The last level sets finish and keeps level at its final value.
                if (level + 1 >= levels.Length)
                {
                    finish = true;
                }
                else
                {
                    level++;
                }
                Save();
            }
        }

        [System.Serializable]
        public class Level
        {
            public ObscuredInt value;
            public CurrencyManager.CurrencyNeeded reward;
        }

        /// <summary>
        /// Plain-typed copy used only for JSON; Save and Load convert the obscured fields to and
        /// from these values.
        /// </summary>
        [System.Serializable]
        public class Data
        {
            public int now;
            public int level;
            public bool finish;
            public bool readyReward;
        }
    }
}
