/*
 * Regenerates an energy currency stored in CurrencyManager, one unit every timeFillHeart seconds,
 * up to capecity. Init credits the units earned while the game was closed, using the time and
 * countdown saved in ObscuredPrefs. It then subscribes to currency changes and to
 * GameManager.saveAction. FixedUpdate counts down timeCash while the meter is not full. Use spends
 * one unit and fires endAction once none are left.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using Dalsaza;
using Dalsaza.Client.Sound;
using Dalsaza.system.Currency;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class EnergySystem : MonoBehaviour
{
    #region Var
    [Header("-> HP")] public CurrencyManager.CurrencyName type;
    /// <summary>
    /// The setter adds value to the currency rather than replacing it. That is how Full tops up:
    /// with 2 of 5, it adds 3, giving 5.
    /// </summary>
    public ObscuredUInt nowHp
    {
        get
        {
            return CurrencyManager.Instance.GetCurrency(type).GetValue();
        }
        set
        {
            CurrencyManager.CurrencyNeeded currency = new CurrencyManager.CurrencyNeeded();
            currency.type = type.type;
            currency.count = value;
            CurrencyManager.Instance.AddCurrency(currency, new Vector3(Screen.width/2,Screen.height/2,0), "", "");
        }
    }
    public ObscuredUInt capecity = 5;
    public bool full;
    public UnityAction endAction;
    public float timeFillHeart = 20;
    public float timeCash;
    public EnergyPage panel;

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
            // If no time has been saved yet, the default is now, so the time away is zero and
            // nothing is credited.
            DateTime lastDate = JsonConvert.DeserializeObject<DateTime>(ObscuredPrefs.GetString("Time",
                JsonConvert.SerializeObject(DateTime.Now)));
            print(lastDate);
            var timeAway = DateTime.Now - lastDate;
            // Example: timeFillHeart 20, 65 s away gives 3 units, capped at what the meter lacks.
            ObscuredUInt nowAdd = (ObscuredUInt)Math.Clamp((ObscuredUInt)(timeAway.TotalSeconds / timeFillHeart), 0,
                capecity - nowHp);
            AddHp(nowAdd);
            print(timeAway.TotalSeconds + "s _ " + nowAdd);

            // Keeps the partial period left over after the whole units credited for the time away.
            // Example: timeFillHeart 20, saved countdown 15, 65 s away, so 65 % 20 = 5 and the
            // countdown is 10. With a saved countdown of 3, the result is -2, so one more unit is
            // added if there is room and the countdown restarts at 20.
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

        // Any change to this currency calls UpdateValue, which re-checks full and so restarts or
        // stops the countdown.
        CurrencyManager.Instance.data.currencies[(int) type.type].AddShower(UpdateValue,
            GameManager.map.ui.timerEnergy_txt.transform);
        // Each Init call adds another Save subscription.
        GameManager.saveAction += Save;
    }

    internal void Full()
    {
        nowHp = capecity - nowHp;
        UpdateShower();
    }

    private void UpdateValue(uint _value)
    {
        UpdateShower();
    }

    #region Fill

    private void ChekFill()
    {
        // Uses unscaled time, so regeneration continues while timeScale is 0.
        timeCash -= Time.fixedUnscaledDeltaTime;
        GameManager.map.ui.ShowTimer(timeCash);
        if (timeCash <= 0)
        {
            AddHp(1);
            timeCash = timeFillHeart;
            full = nowHp >= capecity;
            UpdateShower();
        }
    }

    [ContextMenu("Use")]
    public bool Use()
    {
        // nowHp is unsigned, so this only matches zero. An empty meter fires endAction and spends
        // nothing.
        if (nowHp <= 0)
        {
            endAction?.Invoke();
            return false;
        }
        UseHp(1);
        // Spending from full starts a fresh period, because the countdown was stopped while full
        // and may hold a stale value. For example, with capecity 5, going from 5 to 4 resets
        // timeCash to timeFillHeart.
        if (nowHp == capecity - 1)
        {
            timeCash = timeFillHeart;
        }
        UpdateShower();

        if (nowHp == 0)
        {
            endAction?.Invoke();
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
        // Only the full state writes text here. While not full, ChekFill updates the timer on
        // every tick.
        full = nowHp >= capecity;
        if (full)
        {
            GameManager.map.ui.ShowTimer("پر");
        }
    }

    private void Save()
    {
        // Stores the current time and the remaining countdown, which Init reads back to work out
        // the time away.
        ObscuredPrefs.SetString("Time", JsonConvert.SerializeObject(DateTime.Now));
        ObscuredPrefs.SetFloat("TimeCash", timeCash);
    }
}
