using Dalsaza.Client.Sound;
using Dalsaza.SpecialData;
using Dalsaza.system.Currency;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The map screen: its items start levels (one energy each), and the end of a level comes back here
/// with a win or lose panel before returning to the map.
/// </summary>
public class MapController : MonoBehaviour
{
    [Header("-> UI")]
    public MapUI ui;
    public TravelShower travel;

    [Header("-> Items")]
    public MapItemShower[] items;

    [Header("-> Energy")]
    public EnergySystem energy;

    [Header("-> Screen")]
    public GameObject root;

    [Header("-> End Level")]
    public GameObject win_panel, lose_panel;
    public CurrencyGroupShower winReward, loseReward;
    public Button winContinue_btn, loseContinue_btn;

    private MapItemShower item;

    public void Init()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // A local copy, so each click plays its own item.
            MapItemShower shower = items[i];
            shower.Show(true, () => Play(shower));
        }

        winReward.Init();
        loseReward.Init();

        winContinue_btn.onClick.RemoveAllListeners();
        winContinue_btn.onClick.AddListener(MainMenu);
        loseContinue_btn.onClick.RemoveAllListeners();
        loseContinue_btn.onClick.AddListener(MainMenu);

        win_panel.SetActive(false);
        lose_panel.SetActive(false);
    }

    /// <summary>
    /// Uses one energy; without energy nothing starts (the energy meter opens its page).
    /// </summary>
    public void Play(MapItemShower _item)
    {
        if (!energy.Use())
            return;

        item = _item;
        root.SetActive(false);
        GameManager.level.Show(_item);
        // Runs on GameManager, which stays active while the map's screen is hidden.
        GameManager.Instance.StartCoroutine(GameManager.level.StartGame());
    }

    public void Win(uint _coins)
    {
        print("-> Win " + _coins);
        CurrencyManager.Instance.AddCurrency((int)NameCurrency.Coin, _coins, "Level", "Win");
        // The next play of this item starts its next level (the last one repeats).
        if (item != null)
            item.level.Next();

        win_panel.SetActive(true);
        winReward.Show(new CurrencyManager.CurrencyNeeded { type = NameCurrency.Coin, count = _coins });
    }

    public void GameOver(uint _coins)
    {
        print("-> Game Over " + _coins);
        CurrencyManager.Instance.AddCurrency((int)NameCurrency.Coin, _coins, "Level", "Lose");

        lose_panel.SetActive(true);
        loseReward.Show(new CurrencyManager.CurrencyNeeded { type = NameCurrency.Coin, count = _coins });
    }

    public void MainMenu()
    {
        win_panel.SetActive(false);
        lose_panel.SetActive(false);
        GameManager.level.Hide();
        root.SetActive(true);
        Time.timeScale = 1;

        SoundController.Instance.Stop((int)GameManager.level.gameplay);
        SoundController.Instance.Play((int)GameManager.level.music);
    }
}
