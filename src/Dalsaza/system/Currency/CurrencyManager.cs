/*
 * Scene component that owns CurrencyData and offers balance checks, spends, gains, counts and
 * display registration. Currencies are found by name with a linear search, by array index, or by
 * casting a SpecialData.NameCurrency value, so that enum's order must match the order of
 * data.currencies. Awake loads every balance and picks up a RewardShower; gains given with a start
 * position go through it as flying icons, and each icon credits its amount when hidden. The nested
 * CurrencyNeeded and CurrencyName read the static instance field directly, so the manager must
 * have awakened or been reached through Instance before they are used.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Events;
namespace Dalsaza.system.Currency
{
    public class CurrencyManager : MonoBehaviour
    {

        #region Init
        /// <summary>
        /// Static flag set on the first Instance access; after that the stored instance is returned
        /// without searching again.
        /// </summary>
        static bool init = false;
        static CurrencyManager instance;
        public static CurrencyManager Instance
        {
            get
            {
                // Finds the manager in the scene, inactive objects included, and runs Awake by
                // hand so the data is loaded even before Unity awakens it. A scene without a
                // CurrencyManager throws here. Awake can then run twice; the second run only
                // reloads the saved balances, and Setshower keeps a shower already set.
                if (!init)
                {
                    instance = FindObjectOfType<CurrencyManager>(true);
                    instance.Awake();
                    init = true;
                }

                return instance;
            }
        }
        #endregion
        public CurrencyData data;

        /// <summary>
        /// Number of currencies, set in Awake; before that every bounds check fails and name
        /// lookups find nothing.
        /// </summary>
        int length = 0;
        bool setShower = false;
        RewardShower shower;
        Transform cashtr;

        public void Awake()
        {
            instance = this;
            length = data.currencies.Length;
            for (int i = 0; i < length; i++)
            {
                data.currencies[i].Init();
            }
            if (!setShower)
                Setshower(FindObjectOfType<RewardShower>(true));
        }

        private void OnApplicationPause(bool focus)
        {
        }

        /// <summary>
        /// Keeps the first non-null shower; later calls are ignored until RemoveShower clears it.
        /// </summary>
        public void Setshower(RewardShower _shower)
        {
            if (!setShower && _shower != null)
            {
                shower = _shower;
                setShower = true;
            }
        }

        public void RemoveShower()
        {
            shower = null;
            setShower = false;
        }

        #region Chek Count
        /// <summary>
        /// Uses the first currency with a matching name; an unknown name returns false without
        /// opening a purchase message.
        /// </summary>
        public bool ChekCount(string _name, uint _count)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                    return data.currencies[i].ChekCount(_count);
            }
            return false;
        }
        public bool ChekCount(int _index, uint _count)
        {
            // Only the upper bound against length is checked.
            return _index < length && data.currencies[_index].ChekCount(_count);
        }
        public bool ChekCount(int _index, uint _count, bool _showNoCurrency)
        {
            return _index < length && data.currencies[_index].ChekCount(_count, _showNoCurrency);
        }

        public bool ChekCount(CurrencyNeeded _needed, bool _callNoCurrency = true)
        {
            return (int)_needed.type < length && data.currencies[(int)_needed.type].ChekCount((uint)_needed.count, _callNoCurrency);
        }
        /// <summary>
        /// Checks every entry from last to first without purchase messages and stops at the first
        /// shortage; an empty array passes, and nothing is spent.
        /// </summary>
        public bool ChekCount(CurrencyNeeded[] _needed)
        {
            for (int i = _needed.Length - 1; i >= 0; i--)
            {
                if (!ChekCount(_needed[i], false))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Use
        /// <summary>
        /// An unknown name spends nothing and logs nothing.
        /// </summary>
        public void UseCurrency(string _name, uint _count, string _category, string _item)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    data.currencies[i].UseCurrency(_count, _category, _item);
                    break;
                }
            }
        }

        /// <summary>
        /// An out-of-range type is ignored; like the other overloads it spends without checking the
        /// balance, so callers check first.
        /// </summary>
        public void UseCurrency(CurrencyNeeded _neded, string _category, string _item)
        {
            if ((int)_neded.type < length)
            {
                data.currencies[(int)_neded.type].UseCurrency((uint)_neded.count, _category, _item);
            }

        }

        public void UseCurrency(int _index, uint _count, string _category, string _item)
        {
            data.currencies[_index].UseCurrency(_count, _category, _item);
        }

        public void UseCurrency(CurrencyName _name, uint _value, string _category, string _item)
        {
            data.currencies[(int)_name.type].UseCurrency(_value, _category, _item);
        }

        #endregion

        #region Add
        /// <summary>
        /// Returns after the first name match; only an unknown name reaches the error log.
        /// </summary>
        public void AddCurrency(string _name, uint _count, string _category, string _item)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    data.currencies[i].AddCurrency(_count, _category, _item);
                    return;
                }
            }

            Debug.LogError("not Found");
        }

        public void AddCurrency(CurrencyNeeded[] _neded, string _category, string _item)
        {
            // This loop's length is the array's own, shadowing the field, and each entry indexes
            // data.currencies directly by its type.
            for (int i = 0, length = _neded.Length; i < length; i++)
            {
                data.currencies[(int)_neded[i].type].AddCurrency((uint)_neded[i].count, _category, _item);
            }
        }
        public void AddCurrency(int _name, uint _count, string _category, string _item)
        {
            data.currencies[_name].AddCurrency(_count, _category, _item);
        }

        public void AddCurrency(CurrencyName _name, uint _value, string _category, string _item)
        {
            data.currencies[(int)_name.type].AddCurrency(_value, _category, _item);
        }

        public void AddCurrency(CurrencyNeeded _name, string _category, string _item)
        {
            data.currencies[(int)_name.type].AddCurrency((uint)_name.count, _category, _item);
        }

        public void AddCurrency(CurrencyNeeded[] _value, Vector3 _startPos, string _category, string _item)
        {
            for (int i = 0, length = _value.Length; i < length; i++)
            {
                AddCurrency(_value[i], _startPos, _category, _item);
            }
        }
        /// <summary>
        /// Without a registered RewardShower, or when the currency has no display transform to fly
        /// to, the amount is credited at once and an error is logged.
        /// </summary>
        public void AddCurrency(CurrencyNeeded _value, Vector3 _startPos, string _category, string _item)
        {
            if (!setShower)
            {
                data.currencies[(int)_value.type].AddCurrency((uint)_value.count, _category, _item);
                Debug.LogError("Not set Shower");

                return;
            }
            cashtr = _value.GetLastShower;
            if (cashtr == null)
            {
                data.currencies[(int)_value.type].AddCurrency((uint)_value.count, _category, _item);
                Debug.LogError("Not Found Shower");
                return;
            }

            // Nothing is credited yet. ItemRewardShower credits the amount when the icon is hidden.
            shower.Show(_value, _category, _item, _startPos, cashtr.position);
        }
        #endregion

        #region Count
        /// <summary>
        /// Returns 0 for an unknown name, the same as an empty balance.
        /// </summary>
        public uint CountCurrency(string _name)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i].CountCurrency();
                }
            }
            return 0;
        }

        public uint CountCurrency(CurrencyNeeded _neded)
        {
            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type].CountCurrency();
            }
            return 0;
        }
        public uint CountCurrency(CurrencyName _neded)
        {
            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type].CountCurrency();
            }
            return 0;
        }
        public uint CountCurrency(int _index)
        {
            return data.currencies[_index].CountCurrency();
        }
        #endregion

        #region GetCurency
        /// <summary>
        /// Returns null when no currency has the name, as the type overloads do when out of range,
        /// so callers that use the result directly need a valid currency.
        /// </summary>
        public CurrencyData.Currency GetCurrency(string _name)
        {
            for (int i = 0; i < length; i++)
            {
                if (data.currencies[i].name == _name)
                {
                    return data.currencies[i];
                }
            }
            return null;
        }

        public CurrencyData.Currency GetCurrency(CurrencyNeeded _neded)
        {

            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type];
            }
            return null;
        }
        public CurrencyData.Currency GetCurrency(CurrencyName _neded)
        {

            if ((int)_neded.type < length)
            {
                return data.currencies[(int)_neded.type];
            }
            return null;
        }
        /// <summary>
        /// Opens the currency's purchase message directly, without any balance check.
        /// </summary>
        public void ShowNoCurrencyEvent(SpecialData.NameCurrency _neded)
        {
            if ((int)_neded < length)
            {
                data.currencies[(int)_neded].ShowBuy();
            }
        }
        #endregion

        public CurrencyData.Currency GetCurrency(int _index)
        {
            return data.currencies[_index];
        }

        /// <summary>
        /// The transform joins the currency's display list and becomes the fly-to target for
        /// animated gains; pass the same callback and transform to RemoveEvent to unregister them.
        /// </summary>
        public void AddEvent(SpecialData.NameCurrency _index, Action<uint> _event, Transform _tr)
        {
            data.currencies[(int)_index].AddShower(_event, _tr);
        }

        public void RemoveEvent(SpecialData.NameCurrency _index, Action<uint> _event, Transform _tr)
        {
            data.currencies[(int)_index].RemoveShower(_event, _tr);
        }

        [System.Serializable]
        public class CurrencyNeeded
        {
            public SpecialData.NameCurrency type;
            public ObscuredUInt count;

            /// <summary>
            /// Reads the balance through the static instance field, which must already be set; a
            /// shortage opens the purchase message.
            /// </summary>
            public bool Chek(bool _callNoEvent = true)
            {
                return instance.data.currencies[(int)type].ChekCount((uint)count, _callNoEvent);
            }

            public bool Available
            {
                get
                {
                    return instance.data.currencies[(int)type].ChekCount((uint)count, true);
                }
            }
            /// <summary>
            /// Spends the count only when Available passes and reports whether it did; on a
            /// shortage the purchase message opens and nothing is spent.
            /// </summary>
            public bool Use(string _category, string _item)
            {
                {
                    if (Available)
                    {
                        instance.data.currencies[(int)type].UseCurrency((uint)count, _category, _item);
                        return true;
                    }
                }
                return false;
            }

            public ObscuredUInt nowValue
            {
                get
                {
                    return instance.data.currencies[(int)type].nowCount;
                }
            }

            public Sprite GetSprite
            {
                get
                {
                    // Returns null instead of throwing when the manager is not set yet, e.g. in
                    // edit mode before any Awake.
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].icon;
                }
            }

            public Transform GetLastShower
            {
                get
                {
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].LastShower;
                }
            }

        }

        [System.Serializable]
        public class CurrencyName
        {
            public SpecialData.NameCurrency type;



            public ObscuredUInt nowValue
            {
                get
                {
                    return instance.data.currencies[(int)type].nowCount;
                }
            }

            public Sprite GetSprite
            {
                get
                {
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].icon;
                }
            }

            public Transform GetLastShower
            {
                get
                {
                    if (instance == null)
                    {
                        return null;
                    }
                    return instance.data.currencies[(int)type].LastShower;
                }
            }

        }

    }
}
