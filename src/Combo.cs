/*
 * Tracks a delivery streak. Each Add raises count and restarts the timer, and FixedUpdate advances
 * the timer while the streak is active. Once the timer passes timeRunnigOut, or
 * timeRunnigOutFreeze when LevelController.frezeCombo is set, the Remove coroutine pays out.
 * Reaching capecity pays out after one second. The payout is rewards[count - 1], passed to
 * AddCoinCombo, and then the streak resets; UpdateShowers lights one icon per count and drains the
 * timer image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using Dalsaza.Client.Sound;
using Dalsaza.SpecialData;
using Dalsaza.SpecialData.Sound;

public class Combo : MonoBehaviour
{
    public bool active;
    /// <summary>
    /// Current streak length; zero means no streak.
    /// </summary>
    public ObscuredInt count = 0;
    public ObscuredInt capecity = 5;
    /// <summary>
    /// Indexed by count - 1, clamped to capecity - 1, so it needs at least capecity entries.
    /// </summary>
    public ObscuredInt[] rewards;
    ObscuredInt cash = 0;

    public ObscuredFloat time;
    public ObscuredFloat timeRunnigOut = 2f;
    public ObscuredFloat timeRunnigOutFreeze = 4;

    public SFx combo3Sfx  = SFx.Combo_3;
    public SFx combo4Sfx = SFx.Combo_4;
    public SFx combo5Sfx  = SFx.Combo_5;

    [Header("-> Showe")]
    public Image[] comboShowers_img, comboFreezeShowers_img;
    public Image timerShower_img;
    public Sprite iconDefault_spr, iconFreeze_spr;
    public GameObject combooShower_obj, combooFreezeShower_obj;
    private int countShower;

    /// <summary>
    /// Resets the streak on enable and shows either the frozen or the normal display, depending on
    /// LevelController.frezeCombo.
    /// </summary>
    private void OnEnable()
    {
        count = 0;
        time = 0;
        active = false;
        countShower = comboShowers_img.Length;
        UpdateShowers();
        if (LevelController.frezeCombo)
        {
            timerShower_img.sprite = iconFreeze_spr;
            combooShower_obj.SetActive(false);
            combooFreezeShower_obj.SetActive(true);
        }
        else
        {
            timerShower_img.sprite = iconDefault_spr;
            combooShower_obj.SetActive(true);
            combooFreezeShower_obj.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        Calculate();
    }

    private void Calculate()
    {
        if (active)
        {
            // Fixed timestep, so the timeout does not depend on frame rate.
            time += Time.fixedDeltaTime;

            if (LevelController.frezeCombo)
            {
                if (time > timeRunnigOutFreeze)
                    StartCoroutine(Remove(0));
            }
            else
            {
                if (time > timeRunnigOut)
                    StartCoroutine(Remove(0));
            }
            UpdateShowers();
        }
    }

    public void Add(Vector3 _pos)
    {
        count++;
        // The capping delivery pays after one second; with capecity 5, the fifth Add pays
        // rewards[4].
        if (count >= capecity)
        {
            StartCoroutine(Remove(1f));
        }
        else
        {
            // Counts 2, 3 and 4 each play the combo particle with the matching sound; a first
            // delivery plays nothing.
            switch (count)
            {
                case 2:
                    EffectManager.instance.Show(Particle.Combo, _pos);
                    SoundController.Instance.Play((int)combo3Sfx);
                    break;
                case 3:
                    EffectManager.instance.Show(Particle.Combo, _pos);
                    SoundController.Instance.Play((int)combo4Sfx);
                    break;
                case 4:
                    EffectManager.instance.Show(Particle.Combo, _pos);
                    SoundController.Instance.Play((int)combo5Sfx);
                    break;
            }
            // Each delivery restarts the countdown.
            time = 0;
            active = count > 0;
            UpdateShowers();
        }
    }
    public IEnumerator Remove(float _time)
    {
        yield return new WaitForSeconds(_time);
        // A payout that came first has already closed the combo.
        if (count == 0)
            yield break;
        cash = rewards[Mathf.Clamp(count-1, 0, capecity-1)];
        GameManager.level.AddCoinCombo(cash);
        count = 0;
        active = count > 0;
        time = 0;
        UpdateShowers();
    }

    /// <summary>
    /// Immediate payout, ignored when no streak is running.
    /// </summary>
    public void Remove()
    {
        if (!active)
            return;
        cash = rewards[Mathf.Clamp(count - 1, 0, capecity - 1)];
        GameManager.level.AddCoinCombo(cash);
        count = 0;
        active = count > 0;
        time = 0;
        UpdateShowers();
    }

    /// <summary>
    /// The fill is the time remaining; for example, time 0.5 with timeRunnigOut 2 gives 0.75. A
    /// time of exactly 0 shows an empty timer.
    /// </summary>
    private void UpdateShowers()
    {
        for (int a = 0; a < countShower; a++)
        {
            // Both arrays are walked up to the length of comboShowers_img, so
            // comboFreezeShowers_img must be at least as long.
            comboShowers_img[a].enabled = a < count;
            comboFreezeShowers_img[a].enabled = a < count;
        }
        if (time == 0)
            timerShower_img.fillAmount = 0;
        else
        {
            if (LevelController.frezeCombo)
                timerShower_img.fillAmount = 1f-( time *1f / timeRunnigOutFreeze);
            else
                timerShower_img.fillAmount = 1f - (time * 1f / timeRunnigOut);
        }
            
    }
}
