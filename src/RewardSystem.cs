/*
 * Regenerates a currency in CurrencyManager up to capecity, with the same catch-up, countdown and
 * save steps as the energy meter. Here the amount is read-only and the countdown uses scaled fixed
 * time. Init credits the offline units and registers UpdateValue and Save. FixedUpdate adds one
 * unit each timeFillHeart seconds while not full. Use spends one unit.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using Dalsaza;
using Dalsaza.system.Currency;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class RewardSystem : MonoBehaviour
{
    #region Var

    [Header("-> HP")] public CurrencyManager.CurrencyName type;

    public ObscuredUInt nowHp
    {
        get { return CurrencyManager.Instance.GetCurrency(type).GetValue(); }
    }

    public ObscuredUInt capecity = 5;
    public bool full;
    public UnityAction endAction;
    public float timeFillHeart = 20;
    public float timeCash;

    public bool allow
    {
        get
        {
            if (nowHp>0)
            {
                return true;
            }
            else return false;
        }
    }

    #endregion

    private void FixedUpdate()
    {
        if(!full)
            ChekFill();
    }

    public void Init()
    {
        UpdateShower();
        full = nowHp >= capecity;
        if (!full)
        {
            DateTime lastDate = JsonConvert.DeserializeObject<DateTime>(ObscuredPrefs.GetString("Time",
                JsonConvert.SerializeObject(DateTime.Now)));
            print(lastDate);
            var timeAway = DateTime.Now - lastDate;
            // Whole periods away become units, capped at the room left. For example, 45 s away
            // with timeFillHeart 20 and 4 of 5 gives 2, clamped to 1.
            ObscuredUInt nowAdd = (ObscuredUInt)Math.Clamp((ObscuredUInt)(timeAway.TotalSeconds / timeFillHeart), 0,
                capecity - nowHp);
            AddHp(nowAdd);
            print(timeAway.TotalSeconds + "s _ " + nowAdd);

            // The countdown resumes from the saved value minus the leftover seconds. If the result
            // is negative, one extra unit is granted and a full period starts.
            timeCash = ObscuredPrefs.GetFloat("TimeCash", timeFillHeart) - (float) timeAway.TotalSeconds %
                timeFillHeart;
            if (timeCash < 0)
            {
                if (nowHp < capecity)
                    AddHp(1);
                timeCash = timeFillHeart;
            }
            UpdateShower();
        }

        CurrencyManager.Instance.data.currencies[(int) type.type].AddShower(UpdateValue,
            GameManager.map.ui.timerEnergy_txt.transform);
        GameManager.saveAction += Save;
    }

    private void UpdateValue(uint _value)
    {
        UpdateShower();
    }

    #region Fill

    private void ChekFill()
    {
        // Scaled time is used, so setting timeScale to 0 freezes this countdown.
        timeCash -= Time.fixedDeltaTime;
        GameManager.map.ui.ShowTimer(timeCash);
        if (timeCash <= 0)
        {
            AddHp(1);
            timeCash = timeFillHeart;
            // This is later recomputed with >= by UpdateShower, which also runs when the currency
            // changes.
            full = nowHp == capecity;
            UpdateShower();
        }
    }

    public bool Use()
    {
        if (nowHp <= 0)
        {
            endAction();
            return false;
        }
        UseHp(1);
        // When a unit is spent from full, the countdown restarts at one whole period.
        if (nowHp == capecity - 1)
        {
            timeCash = timeFillHeart;
        }
        UpdateShower();

        if (nowHp == 0)
        {
            endAction();
        }
        
        return true;
    }

    public void AddHp(ObscuredUInt _value)
    {
        print(_value);
        CurrencyManager.Instance.AddCurrency(type, _value, "Level", "");
    }

    public void UseHp(ObscuredUInt _value)
    {
        CurrencyManager.Instance.UseCurrency(type, _value, "Level", "");
    }

    #endregion


    public void UpdateShower()
    {
        full = nowHp >= capecity;
        if (full)
        {
            GameManager.map.ui.ShowTimer("پر");
        }
    }

    private void Save()
    {
        // These are the same ObscuredPrefs keys the energy meter uses, so both read and overwrite
        // one saved time and countdown.
        ObscuredPrefs.SetString("Time", JsonConvert.SerializeObject(DateTime.Now));
        ObscuredPrefs.SetFloat("TimeCash", timeCash);
    }
}
