/*
 * Gates rewarded videos behind a per-unit view limit. The view count lives in memory, or in
 * PlayerPrefs under the object's name when saveDay is set, and the stored count is reset once the
 * day changes. Init shows the button and wires it to ShowVideo while views remain, and hides it
 * otherwise. ShowVideo requests and shows a Tapsell rewarded ad, and only its rewarded callback
 * reaches Success. Success hides the button, counts the view, runs the stored callback and stamps
 * the day.
 */
using UnityEngine;
using TMPro;
using RTLTMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using GameAnalyticsSDK;
using Dalsaza.system.Currency;

public class AdsUnit : MonoBehaviour
{
    #region Var
    [SerializeField] public bool saveDay;
    [SerializeField] public int _countShow;
    /// <summary>
    /// With saveDay the count is keyed by the object's name, so two units with the same name read
    /// and write one shared count.
    /// </summary>
    public int CountShow
    {
        get
        {
            if (saveDay)
            {
                return PlayerPrefs.GetInt("CountAd" + name,0);
            }
            else
                return _countShow;
        }
        set
        {
            if (saveDay)
                PlayerPrefs.SetInt("CountAd" + name, value);
            else
                _countShow = value;
        }
    }

    [SerializeField] public int maxShow = 2;
    public string tapsellUnitId = "YOUR_TAPSELL_REWARDED_ZONE_ID";
    public string key = "123";

    private UnityAction succesAction;
    [SerializeField] public RTLTextMeshPro Shower_txt, count_txt;
    [SerializeField] public Button button = default;
    #endregion

    private void Awake()
    {
        if (Shower_txt != null)
            Shower_txt.text = "???";
        // The date, as a count of days, is compared with the stamp written in Success. Without
        // saveDay, the count restarts on every Awake.
        if (saveDay)
        {
            // A day stamp that was never written reads as -1, which never matches today, so the
            // first run resets the count as well.
            if (PlayerPrefs.GetInt("Day" + name,-1)!=(DateTime.Today - DateTime.MinValue).Days)
            {
                CountShow = 0;
            }
        }
        else
        {
            CountShow = 0;
        }
        
        // With autoInit the callback is AddRewardAuto, which grants the reward and calls Init
        // again. The button therefore reappears after each view until maxShow is reached.
        if(autoInit)
             Init("", AddRewardAuto);
    }

    [Header("-> Auto")]
    public bool autoInit;
    public CurrencyManager.CurrencyNeeded reward;
    public void Init(string _value, UnityAction _succesAction)
    {
        
        if (CountShow < maxShow)
        {
            button.gameObject.SetActive(true);
            button.interactable = true;
            if (Shower_txt != null)
                Shower_txt.text = _value;
            succesAction = _succesAction;

            // Listeners are cleared first because Init runs again after every success. Without
            // this, ShowVideo handlers would stack up and one click would start several ads.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(ShowVideo);
        }
        else
        {
            button.gameObject.SetActive(false);
        }

        // Shows the remaining views over the limit. For example, maxShow 2 with one view counted
        // gives "1/2".
        if (count_txt != null)
            count_txt.text = (this.maxShow - this.CountShow).ToString() + "/" + this.maxShow.ToString();
    }

    public void ShowVideo()
    {
        // In the editor no ad is requested. Result gets an empty string and returns without doing
        // anything, then Success grants the reward directly.
        if (Application.isEditor)
        {
            Result("");
            Success();
            return;
        }
        
        // The request hands an ad id to its success callback, which then shows the ad. Closing the
        // ad or a failed show only logs, so the reward comes only from the rewarded callback.
        Tapsell.Mediation.Tapsell.RequestRewardedAd(tapsellUnitId,
            adId =>
            {
                Debug.Log("onRewardedAd requestSuccess");
                
                Tapsell.Mediation.Tapsell.ShowRewardedAd(adId,
                    () =>
                    {
                        Debug.Log("onRewardedAd impression");
                    },
                    () =>
                    {
                        Debug.Log("onRewardedAd click");
                    },
                    (Tapsell.Mediation.Show.ShowCompletionState completionState) =>
                    {
                        Debug.Log("onRewardedAd close: " + completionState);
                    },
                    message =>
                    {
                        Debug.Log("onRewardedAd showFailed: " + message);
                    },
                    () =>
                    {
                        Debug.Log("onRewardedAd rewarded");
                        Success();
                        GameAnalytics.NewAdEvent(GAAdAction.RewardReceived,GAAdType.RewardedVideo,"Adivery",tapsellUnitId);
                    });
                // This event is sent as soon as ShowRewardedAd is called, not when the impression
                // callback fires.
                GameAnalytics.NewAdEvent(GAAdAction.Show,GAAdType.RewardedVideo,"Tapsell",tapsellUnitId);
            },
            () =>
            {
                Debug.Log("onRewardedAd requestFailed");
            });
    }

    /// <summary>
    /// Parses a JSON result and calls Success only when its done flag is true. An empty string is
    /// skipped without parsing.
    /// </summary>
    public void Result(string _result)
    {
        if (_result != string.Empty)
        {
            Banner.ResultClass resultClass = JsonConvert.DeserializeObject<Banner.ResultClass>(_result);
            
            if(resultClass.done)
                Success();
        }
        
    }
    
    /// <summary>
    /// The count is raised before succesAction runs, so a callback that calls Init sees the new
    /// count. For example, with maxShow 2 and count 1, the count becomes 2 and Init hides the
    /// button. The day stamp is written only here, on a granted view.
    /// </summary>
    public void Success()
    {
        button.gameObject.SetActive(false);
        CountShow = CountShow + 1;
        succesAction.Invoke();
        if (saveDay)
        {
            PlayerPrefs.SetInt("Day" + name, (DateTime.Today - DateTime.MinValue).Days);
        }
        GameAnalytics.NewDesignEvent("Video:"+name);
    }
    
    /// <summary>
    /// Adds the inspector-set reward through CurrencyManager and then rebinds the button through
    /// Init.
    /// </summary>
    public void AddRewardAuto()
    {
        CurrencyManager.Instance.AddCurrency(reward, "", "");
        Init("", AddRewardAuto);
    }
}
