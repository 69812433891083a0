using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screen (the "HUD" resource): the HUD, the another-chance panel, the target of flying
/// icons and the power-up and home buttons.
/// </summary>
public class GamePlayUI : MonoBehaviour
{
    public HUD hud;
    public AnotherChance anotherChangce;
    public Transform targetShower;

    [Header("-> Buttons")]
    public Button powerUp01_btn;
    public Button powerUp02_btn;
    public Button home_btn;

    /// <summary>
    /// A prefab cannot point at the scene's level, so the buttons are wired here.
    /// </summary>
    public void Init()
    {
        anotherChangce.Hide();

        powerUp01_btn.onClick.RemoveAllListeners();
        powerUp01_btn.onClick.AddListener(() => GameManager.level.PowerUp_01());
        powerUp02_btn.onClick.RemoveAllListeners();
        powerUp02_btn.onClick.AddListener(() => GameManager.level.PowerUp_02());
        home_btn.onClick.RemoveAllListeners();
        home_btn.onClick.AddListener(() => GameManager.level.ShowMap());
    }

    public void Restart()
    {
        anotherChangce.Hide();
    }
}
