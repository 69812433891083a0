/*
 * Drives a prize wheel with a weighted random pick among unclaimed slots, a timed spin animation
 * and a persisted Free, SeeAds, Wait cycle. CallSpin spins at once when Free, or plays a rewarded
 * video whose callback is Spin. Spin picks the slot and target angle, LateUpdate animates the
 * rotation on unscaled time, and GiveReward adds the currency and advances the state. The state is
 * stored in PlayerPrefs per object name, and the timer's callback Ready returns the wheel to Free
 * and resets every slot.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalsaza.Helper.Singleton;
using Dalsaza.Client.Sound;
using System;
using Dalsaza.Tool.Timer;
using Dalsaza.system.Currency;
using System.Collections.Generic;
using RTLTMPro;
using UnityEngine.Events;
namespace Dalsaza.system.Spiner
{
    public class Spiner : MonoBehaviour
    {

        public GameObject root;
        [HideInInspector]
        public bool show;

        public State state;
        [Header("-> UI")]
        public ItemSpiner[] showers;
        public Button spin_btn;
        public Button hide_btn;
        public RTLTextMeshPro spinBtn_txt;
        public RTLTextMeshPro timer_Reset_txt;
        public Animator aniArrow;
        public Animator aniLigth;
        public GameObject freeObj;
        public GameObject videoObj;
        [Header("-> Timer")]
        public Timer timer;

        [Header("-> Data")]
        public Transform roter;
        public AnimationCurve curveSpeed;
        public float time = 4;
        public bool rolling;
        private float targetDegree;
        private float nowDegree;
        private float start;
        private float cashTime;
        private int length;
        private float arrowDegree;
        private int index;
        public AdsUnit video;
        [Header("-> Sfx")]
        public SpecialData.Sound.SFx rolling_sfx;
        public SpecialData.Sound.SFx give_Reward;
        public ItemSpiner reward;

        private void Awake()
        {
            // Hiding first starts the wheel closed with timeScale at 1.
            Hide();
            length = showers.Length;
            for (int i = 0; i < length; i++)
            {
                // Stores the slot's negated rotation wrapped into [0, 360): a slot at z = 90 gets
                // 270 and one at 0 gets 0. Spin aims the wheel at this angle.
                showers[i].DefaultPos = (-((showers[i].transform.localEulerAngles.z + 360) % 360) + 360) % 360;

            }
            Init();
        }
        private void Start()
        {
            UpdateItem();
            video.Init("", Spin);
        }
        public void UpdateItem()
        {
            length = showers.Length;
            for (int i = 0; i < length; i++)
            {
                showers[i].Show();
            }

        }
        public void Init()
        {
            // Restores the last state saved under SpinState plus the object name, defaulting to
            // Free.
            state = (State)PlayerPrefs.GetInt("SpinState" + name, 0);
            spin_btn.onClick.RemoveAllListeners();
            spin_btn.onClick.AddListener(CallSpin);
            hide_btn.onClick.RemoveAllListeners();
            hide_btn.onClick.AddListener(Hide);
            SetInformation();
            timer.Init(Ready);
            // A Free state also runs Ready, which calls ResetData on every slot.
            if (state == State.Free)
            {
                Ready(0);
            }
        }
        private void LateUpdate()
        {
            Roolling();
            if(state == State.Free)
            {
                timer_Reset_txt.text = "آماده";
            }else
            timer_Reset_txt.text = timer.TimeRemindStr;

        }
        public void Show()
        {
            root.SetActive(true);
            aniLigth.SetBool("Show", false);
            show = true;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Show");
            Time.timeScale = 0;
        }
        public void Hide()
        {
            show = false;
            root.SetActive(false);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Hide");
            Time.timeScale = 1;
        }
        /// <summary>
        /// Does nothing while a spin is running. Free spins at once and saves the timer. SeeAds
        /// only shows the video, whose callback registered in Start is Spin. Wait does nothing.
        /// </summary>
        public void CallSpin()
        {
            if (rolling)
                return;
            switch (state)
            {
                case State.Free:
                    Spin();
                    timer.Save();

                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Spin:Free");
                    break;
                case State.SeeAds:
                    video.ShowVideo();
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Spiner:Spin:Video");

                    break;

            }


        }
        [ContextMenu("test Roll")]
        public void Spin()
        {

            spin_btn.interactable = false;
            print("Spin");
            rolling = true;
            // Sums the Chance of the unclaimed slots; at least one must exist, since
            // unclaimed[index] is read afterwards.
            int chance = 0;
            List<ItemSpiner> unclaimed = new List<ItemSpiner>();
            for (int i = 0; i < length; i++)
            {
                if (!showers[i].claim)
                {
                    unclaimed.Add(showers[i]);
                    chance += showers[i].package.Chance;

                }

            }
            // Weighted pick: each weight is subtracted until the roll goes negative. With weights
            // 10, 20 and 30 the roll is 0 to 59: rolls 0 to 9 pick the first slot, 10 to 29 the
            // second and 30 to 59 the third. A roll of 25 leaves 15, then -5, and stops on index
            // 1.
            chance = UnityEngine.Random.Range(0, chance);
            index = 0;
            for (int i = 0; i < unclaimed.Count; i++)
            {
                if (chance < 0)
                    break;
                index = i;
                chance -= unclaimed[i].package.Chance;
            }
            roter.eulerAngles = new Vector3(0, 0, nowDegree);
            // The slot is claimed immediately, before the animation ends.
            unclaimed[index].Claim();
            reward = unclaimed[index];
            // Lands near the slot's angle: when the 0 to 9 roll gives 6 to 9, 1 to 20 degrees are
            // subtracted; otherwise 0 to 19 degrees are added.
            targetDegree = unclaimed[index].DefaultPos + (UnityEngine.Random.Range(0, 10) > 5 ? UnityEngine.Random.Range(-20, 0) : UnityEngine.Random.Range(0, 20));
            print("----------->" + unclaimed[index].DefaultPos + "----------->" + targetDegree + "___ " + unclaimed[index].name);
            // Adds 7, 8 or 9 full turns; a slot at 270 with +5 and 8 turns targets 3155. The
            // current angle is wrapped below 360 to become the start, so the lerp runs forward
            // from there.
            targetDegree += 360 * UnityEngine.Random.Range(7, 10);
            nowDegree = start = nowDegree % 360;
            soundDegree = nowDegree;
            cashTime = 0;
            // Lower than any wrapped start, so the arrow trigger fires as soon as the wheel passes
            // 23 degrees.
            arrowDegree = -22;
            aniLigth.SetBool("Show", true);

        }
        private void SetInformation()
        {
            switch (state)
            {
                case State.Free:
                    spin_btn.interactable = true;
                    spinBtn_txt.text = "رایگان";
                    freeObj.SetActive(true);
                    videoObj.SetActive(false);
                    spin_btn.gameObject.SetActive(true);
                    break;
                case State.SeeAds:
                    spin_btn.interactable = true;
                    spinBtn_txt.text = "ویدیو";
                    freeObj.SetActive(false);
                    videoObj.SetActive(true);
                    spin_btn.gameObject.SetActive(true);
                    break;

                case State.Wait:

                    spin_btn.interactable = true;
                    spinBtn_txt.text = "تکمیل";
                    spin_btn.gameObject.SetActive(false);
                    freeObj.SetActive(true);
                    videoObj.SetActive(false);
                    break;


            }
        }
        /// <summary>
        /// Free moves to SeeAds. SeeAds stays until no slot is unclaimed, then becomes Wait. Wait
        /// is left unchanged until the timer calls Ready. The result is saved and the UI is
        /// updated.
        /// </summary>
        private void Nextstate()
        {
            int count;

            switch (state)
            {
                case State.Free:
                    state = State.SeeAds;
                    break;
                case State.SeeAds:
                    count = 0;
                    for (int i = 0; i < length; i++)
                    {
                        if (!showers[i].claim)
                            count++;
                    }
                    if (count == 0)
                        state = State.Wait;
                    else
                        state = State.SeeAds;
                    break;

            }
            PlayerPrefs.SetInt("SpinState" + name, (int)state);
            SetInformation();
        }
        public void Ready(int _value)
        {
            state = State.Free;
            PlayerPrefs.SetInt("SpinState" + name, (int)state);
            SetInformation();
            for (int i = 0; i < length; i++)
            {
                showers[i].ResetData();
            }
            UpdateItem();
        }
        private void Roolling()
        {

            if (rolling)
            {
                cashTime += Time.unscaledDeltaTime;
                // Uses unscaled time because Show sets timeScale to 0. The curve maps elapsed
                // fraction to progress, so with time 4 and 2 seconds elapsed, the angle sits at
                // the curve's value for 0.5 between start and target.
                nowDegree = Mathf.Lerp(start, targetDegree, curveSpeed.Evaluate(cashTime / time));
                // A tick sound plays whenever the wheel has turned more than 45 degrees since the
                // last tick.
                if (nowDegree - soundDegree > 45)
                {
                    soundDegree = nowDegree;
                    SoundController.Instance.Play(rolling_sfx);
                }
                roter.eulerAngles = new Vector3(0, 0, nowDegree);
                if (nowDegree - arrowDegree > 45)
                {
                    arrowDegree = nowDegree;
                    aniArrow.ResetTrigger("Show");
                    aniArrow.SetTrigger("Show");
                }
                // The reward is granted on the first frame at or past time, whatever the curve's
                // final value is.
                if (cashTime >= time)
                {
                    rolling = false;
                    GiveReward();
                }

            }
        }
        private void GiveReward()
        {

            aniLigth.SetBool("Show", false);
            CurrencyManager.Instance.AddCurrency(reward.package.reward, reward.icon_img.transform.position, "Reward", "Spine");
            Nextstate();
            UpdateItem();
            SoundController.Instance.Play(give_Reward);

        }
        private float soundDegree;
        public enum State
        {
            Free,
            SeeAds,
            Wait
        }
        [Serializable]
        public class package
        {
            public string name;
            public CurrencyManager.CurrencyNeeded reward;
            public int Chance = 10;
        }
    }
}
