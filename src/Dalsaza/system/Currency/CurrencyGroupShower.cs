/*
 * Lists currency amounts with icons using pooled items. The array overload hides all items and
 * shows one per entry with a non-zero count, while the single overload shows its entry even at
 * zero. Each item writes the count text and takes its icon from the CurrencyManager's data.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using UnityEngine.UI;
using RTLTMPro;

namespace Dalsaza.system.Currency
{
    public class CurrencyGroupShower : MonoBehaviour
    {
        public ObjectPool<CurrencyGroupShower_Item> pool;

        public void Init()
        {
            pool.Init();
        }
        public void Show(CurrencyManager.CurrencyNeeded[] _currencies)
        {
            pool.HideAll();
            for (int i = 0, length = _currencies.Length; i < length; i++)
            {
                // Zero amounts are skipped, so a cost of 0 of one currency and 5 of another shows
                // only the 5.
                if ((uint)_currencies[i].count != 0)
                    pool.EmptyObject.Show(_currencies[i]);
            }
        }
        public void Show(CurrencyManager.CurrencyNeeded _currencies)
        {
            pool.HideAll();
            pool.EmptyObject.Show(_currencies);
        }
    }

    public class CurrencyGroupShower_Item : MonoBehaviour, ObjectPoolInterface
    {
        public Image icon_img;
        public RTLTextMeshPro count_Txt;

        public void Show(CurrencyManager.CurrencyNeeded _value)
        {
            gameObject.SetActive(true);
            count_Txt.text = _value.count.ToString();

            icon_img.sprite = _value.GetSprite;
        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

    }

}
