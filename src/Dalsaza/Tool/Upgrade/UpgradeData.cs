using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Dalsaza.Tool.Upgrade
{
    /// <summary>
    /// Upgrade levels of an item; index is the current one. Each level holds its values, e.g. a
    /// count of slots and a cooking time.
    /// </summary>
    [CreateAssetMenu(fileName = "Upgrade_", menuName = "Data/Upgrade", order = 1)]
    public class UpgradeData : ScriptableObject
    {
        public Level[] levels;
        public int index;

        public Level nowLevel => levels[index];

        /// <summary>
        /// Marks the item unlocked, saved under the asset name.
        /// </summary>
        public void OnLock()
        {
            PlayerPrefs.SetInt("Unlock_" + name, 1);
        }

        public void SetName(string _name)
        {
            name = _name;
        }

        [Serializable]
        public class Level
        {
            public Value[] values;
        }

        [Serializable]
        public class Value
        {
            public ObscuredFloat value;
        }
    }
}
