/*
 * Text display of one currency's balance that counts up or down to each new value. OnEnable
 * registers UpdateValue with the manager and shows the current balance, and OnDisable unregisters
 * it. LateUpdate moves the shown number by a fixed step each frame until it reaches the target.
 */
using UnityEngine;
using RTLTMPro;

namespace Dalsaza.system.Currency
{
    public class CurrencyShowerController : MonoBehaviour
    {

        bool set = false;

        float nowCount;
        float targetCount;

        float speed;

        /// <summary>
        /// Intended length of a count animation, in seconds.
        /// </summary>
        public float time = 2;

        public CurrencyManager.CurrencyName currency;
        public RTLTextMeshPro shower_Txt;

        private void OnEnable()
        {
            CurrencyManager.Instance.AddEvent(currency.type, UpdateValue, transform);
            Init(CurrencyManager.Instance.GetCurrency(currency).GetValue());
        }

        private void OnDisable()
        {
            CurrencyManager.Instance.RemoveEvent(currency.type, UpdateValue, transform);
        }

        public void Init(uint _value)
        {
            nowCount = targetCount = (int)_value;
            shower_Txt.text = nowCount.ToString();
        }

        void UpdateValue(uint _value)
        {
            // Values under 5 are shown at once without animating.
            if (_value < 5)
            {
                Init(_value);
                return;
            }
            set = true;
            targetCount = (int)_value;

            // Step per frame taken from the current frame time: going from 100 to 300 with time 2
            // at 0.016 s per frame gives 1.6 per frame, about 125 frames; a changing frame rate
            // makes the real duration differ.
            speed = Time.unscaledDeltaTime * ((targetCount - nowCount) / time);
        }

        private void LateUpdate()
        {
            if (set)
            {
                // Snaps to the target once less than one step remains, so the count does not pass
                // it.
                if (Mathf.Abs(targetCount - nowCount) < Mathf.Abs(speed))
                {
                    set = false;
                    nowCount = targetCount;
                }
                else
                {
                    nowCount += speed;
                }
                shower_Txt.text = ((int)nowCount).ToString();
            }
        }
    }
}
