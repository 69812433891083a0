/*
 * Asset that lists the game's currencies and keeps each balance. Every Currency loads its balance
 * and a running total of all amounts ever added from ObscuredPrefs, keyed by its name and
 * defaulting to firstCount. Each spend or gain changes the balance, notifies registered display
 * callbacks, saves at once and, for a non-zero amount with a category, sends a GameAnalytics
 * resource event. Displays register a callback and a transform, and the latest transform is the
 * target for flying reward icons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using GameAnalyticsSDK;

namespace Dalsaza.system.Currency
{
    [CreateAssetMenu(menuName = "Dalsaza/Currency/Data", fileName = "CurrencyData")]
    public class CurrencyData : ScriptableObject
    {
        public Currency[] currencies;

        [System.Serializable]
        public class Currency
        {
            public string name;
            public Sprite icon;
            [SerializeField] ObscuredUInt firstCount;
            [SerializeField] public ObscuredUInt nowCount;

            /// <summary>
            /// Lifetime total: AddCurrency raises it and UseCurrency leaves it unchanged.
            /// </summary>
            [SerializeField] public ObscuredUInt sum;

            [SerializeField] UnityEvent noCurrency;


            Action<uint> changeValueEvents;

            List<Transform> showers = new List<Transform>();
            public string msg;

            /// <summary>
            /// Set whenever a registration leaves exactly one display; LastShower falls back to it
            /// once every display has unregistered.
            /// </summary>
            Transform last;

            public void ShowBuy()
            {
                MessageController.instance.Show(msg, noCurrency.Invoke);
            }

            /// <summary>
            /// Returns true when the balance covers the count; otherwise it opens the purchase
            /// message and returns false. With a balance of 30, a count of 30 passes and 31 fails.
            /// </summary>
            public bool ChekCount(uint _count, bool _callNoCureency = true)
            {
                if ((uint)nowCount >= _count)
                {
                    return true;
                }
                else
                {
                    ShowBuy();
                }
                return false;
            }

            public ObscuredUInt GetValue()
            {
                return nowCount;
            }

            public void Init()
            {
                nowCount = ObscuredPrefs.GetUInt("currencyCount_" + name, firstCount);


                sum = ObscuredPrefs.GetUInt("currencyCountSum_" + name, firstCount);
            }

            public void Save()
            {
                ObscuredPrefs.SetUInt("currencyCount_" + name, nowCount);
                ObscuredPrefs.SetUInt("currencyCountSum_" + name, sum);
                Debug.Log("currencyCount_" + name + " = " + nowCount);
            }

            /// <summary>
            /// No balance check is made here; callers check first, as CurrencyNeeded.Use and the
            /// converter do.
            /// </summary>
            public void UseCurrency(uint _count, string _category, string _item)
            {
                nowCount -= _count;
                SetAllCount();

                // The currency name is sent as both the resource currency and the item id; zero
                // amounts and an empty category send no event.
                if (_count > 0 && _category != string.Empty)
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, name, (float)_count, _category, name);
            }

            public void AddCurrency(uint _count, string _category, string _item)
            {
                nowCount += _count;
                sum += _count;

                SetAllCount();

                if (_count > 0 && _category != string.Empty)
                {
                    GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, name, (float)_count, _category, name);
                }

            }

            public uint CountCurrency()
            {
                return nowCount;
            }

            /// <summary>
            /// Each change is written to prefs immediately, so no separate save step is needed
            /// after a spend or gain.
            /// </summary>
            private void SetAllCount()
            {
                if (changeValueEvents != null)
                    changeValueEvents.Invoke(nowCount);

                Save();
            }

            public void AddShower(Action<uint> _event, Transform _shower)
            {
                showers.Add(_shower);
                changeValueEvents += _event;
                if (showers.Count == 1)
                {
                    last = _shower;
                }
            }

            public void RemoveShower(Action<uint> _event, Transform _shower)
            {
                showers.Remove(_shower);
                changeValueEvents -= _event;
            }

            /// <summary>
            /// Most recently registered display still present, or the fallback last when none is
            /// left: register A then B gives B, and removing both gives A.
            /// </summary>
            public Transform LastShower
            {
                get
                {
                    if (showers.Count == 0)
                    {
                        return last;
                    }
                    return showers[showers.Count - 1];
                }
            }
        }
    }


}
