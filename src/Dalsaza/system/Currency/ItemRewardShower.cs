/*
 * Pooled flying icon spawned by RewardShower for animated currency gains. Show sets its position,
 * icon, amount and both targets; LateUpdate eases it toward the first target, then toward the
 * second, and hides it once it is within 5 units. The amount is credited through CurrencyManager
 * in OnDisable, using the overload without a start position so it is added directly.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using RTLTMPro;
using UnityEngine.UI;

namespace Dalsaza.system.Currency
{

    /// <summary>
    /// Pooled reward icon that flies first away from its target, then onto it, and credits the
    /// currency when it is hidden: on arrival, or earlier if it is hidden or disabled on the way.
    /// </summary>
    public class ItemRewardShower : MonoBehaviour, ObjectPoolInterface
    {
        public float speed = 5;

        public RTLTextMeshPro count_txt;
        public Image icon_img;

        CurrencyManager.CurrencyNeeded reward;
        public Vector2 target1;
        public Vector2 target2;
        public string category;
        public string item;
        public bool firstTarget;


        private void LateUpdate()
        {
            Move();
        }

        public void Show(CurrencyManager.CurrencyNeeded _currency, string _category, string _item, Vector2 _startPos, Vector2 _target)
        {
            transform.position = _startPos;
            reward = _currency;
            icon_img.sprite = reward.GetSprite;
            count_txt.text = reward.count.ToString();
            target2 = _target;
            category = _category;
            item = _item;
            gameObject.SetActive(true);

            // The first target lies a quarter of the distance back past the start, away from the
            // destination: start (100,100) and destination (500,100) give (0,100).
            target1 = _startPos + (target2 - _startPos) * -0.25f;
            firstTarget = true;

        }

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // Items hidden by the pool before any Show hold no reward, so nothing is credited.
            if (reward == null)
                return;
            CurrencyManager.Instance.AddCurrency(reward, category, item);
            // Cleared so that a later disable of the same object does not credit the amount again.
            reward = null;
        }

        void Move()
        {
            if (firstTarget)
            {
                // Covers a fraction, speed times frame time, of the remaining way each frame, on
                // unscaled time so it still moves when the time scale is 0.
                transform.position = Vector3.Slerp(transform.position, target1, speed * Time.unscaledDeltaTime);
                if (Vector2.Distance(transform.position, target1) < 5)
                {
                    firstTarget = false;
                }
            }
            else
            {
                transform.position = Vector3.Slerp(transform.position, target2, speed * Time.unscaledDeltaTime);

                if (Vector2.Distance(transform.position, target2) < 5)
                {
                    Hide();
                }
            }

        }
    }
}
