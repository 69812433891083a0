/*
 * Pool of flying reward icons that CurrencyManager uses for animated gains. On enable it offers
 * itself to the manager, which keeps the first shower offered; on disable it clears the manager's
 * shower.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;

namespace Dalsaza.system.Currency
{
    public class RewardShower : MonoBehaviour
    {
        public ObjectPool<ItemRewardShower> pool;

        public bool ui = true;

        public void Awake()
        {
            pool.Init();
            // Hiding runs each item's OnDisable, but no item holds a reward yet, so nothing is
            // credited.
            pool.HideAll();
        }

        private void OnEnable()
        {
            if (CurrencyManager.Instance != null)
            {
                CurrencyManager.Instance.Setshower(this);
            }
        }

        private void OnDisable()
        {
            if (CurrencyManager.Instance != null)
            {
                CurrencyManager.Instance.RemoveShower();
            }

        }

        internal void Show(CurrencyManager.CurrencyNeeded _value, string _category, string _item, Vector3 _startPos, Vector3 _position)
        {
            if (ui)
            {
                pool.EmptyObject.Show(_value, _category, _item, _startPos, _position);
            }
            else
            {
                // With ui off the start is a world position, converted to screen space through the
                // main camera; the target is passed unchanged.
                pool.EmptyObject.Show(_value, _category, _item, Camera.main.WorldToScreenPoint(_startPos), _position);
            }

        }
    }
}
