/*
 * Pooled row that draws one achievement: icon, texts, progress against the current level's target,
 * the reward and a claim button. Show binds the row to an AchivmentData and fills every widget.
 * AchivmentData.Use and the claim path call UpdateData, which re-runs Show with the same binding.
 * The button goes through the Achievement singleton, which credits the reward and refreshes this
 * row.
 */
using UnityEngine;
using Dalsaza.Tool.ObjectPool;
using UnityEngine.UI;
using RTLTMPro;
using Dalsaza.Helper.Singleton;
using Dalsaza.system.Currency;

namespace Dalsaza.system.Achievement
{
    public class AchievementItemUi : MonoBehaviour, ObjectPoolInterface
    {
        public int index;
        public AchivmentData data;

        public Image icon_img;

        public RTLTextMeshPro title_txt;
        public RTLTextMeshPro description_txt;

        public RTLTextMeshPro value_txt;
        public RTLTextMeshPro reward_txt;

        public Image progesBar_img;

        public Image rewardType_img;

        public GameObject completed;

        public Button giveReward_btn;

        public bool GetState()
        {
            return gameObject.activeSelf;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show(int _index, AchivmentData _data)
        {
            gameObject.SetActive(true);
            data = _data;
            index = _index;
            rewardType_img.sprite = data.nowLevel.reward.GetSprite;
            icon_img.sprite = data.icon;

            title_txt.text = data.title;
            description_txt.text = data.description;
            description_txt.text = data.description;

            // Shows the level target before the progress, e.g. "10/3" for target 10 and progress
            // 3.
            value_txt.text = data.nowLevel.value + "/" + data.now;

            // Float ratio of progress to target: progress 3 and target 10 give 0.3. Unity clamps
            // fillAmount to 0..1, so progress past the target shows a full bar.
            progesBar_img.fillAmount = ((int)data.now * 1f) / ((int)data.nowLevel.value);


            reward_txt.text = data.nowLevel.reward.count.ToString();

            completed.SetActive(data.finish);
            // Clearing first keeps repeated Show calls from stacking listeners, so one click
            // claims once.
            giveReward_btn.onClick.RemoveAllListeners();
            giveReward_btn.onClick.AddListener(GiveReward);

            if (data.readyReward)
            {
                giveReward_btn.interactable = true;
            }
            else
            {
                giveReward_btn.interactable = false;
            }
        }

        public void GiveReward()
        {
            Singleton<Achievement>.Instance.GiveReward(this);
        }

        internal void UpdateData()
        {
            Show(index, data);
        }
    }
}
