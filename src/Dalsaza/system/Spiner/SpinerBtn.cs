/*
 * Opens the spinner from a button and shows its state on a label; Start calls spiner.Init, and the
 * label is refreshed on each fixed step.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Dalsaza.system.Spiner
{
    public class SpinerBtn : MonoBehaviour
    {

        public Button spiner_btn;
        public RTLTextMeshPro timer_txt;
        public Spiner spiner;
        public void Start()
        {
            spiner_btn.onClick.RemoveAllListeners();
            spiner_btn.onClick.AddListener(ShowSpiner);

            spiner.Init();
        }
        private void FixedUpdate()
        {
            UpdateTimer();
        }
        public void ShowSpiner()
        {
            spiner.Show();
        }
        /// <summary>
        /// While the panel is hidden, it advances the spinner's timer itself and shows a fixed
        /// label for each state; while the panel is shown, it changes nothing.
        /// </summary>
        private void UpdateTimer()
        {
            if (spiner.show)
                return;
            spiner.timer.LateUpdate();
            switch (spiner.state)
            {
                case Spiner.State.Free:
                    timer_txt.text = "آماده";
                    break;
                case Spiner.State.SeeAds:
                    timer_txt.text = "ویدیو";
                    break;
                case Spiner.State.Wait:
                    timer_txt.text = "تکمیله";
                    break;

            }
        }
    }
}
