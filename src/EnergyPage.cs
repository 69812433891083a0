using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens when the energy runs out; its video refills the meter.
/// </summary>
public class EnergyPage : MonoBehaviour
{
    public GameObject panel;
    public EnergySystem energy;
    public AdsUnit video;
    public Button close_btn;

    public void Show()
    {
        panel.SetActive(true);
        video.Init("", Reward);
        close_btn.onClick.RemoveAllListeners();
        close_btn.onClick.AddListener(Hide);
    }

    public void Reward()
    {
        energy.Full();
        Hide();
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
