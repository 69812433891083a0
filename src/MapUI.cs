using RTLTMPro;
using UnityEngine;

public class MapUI : MonoBehaviour
{
    [Header("-> Energy")]
    public RTLTextMeshPro timerEnergy_txt;

    /// <summary>
    /// Seconds as mm:ss, e.g. 65.3 gives "01:05". A negative time shows "00:00".
    /// </summary>
    public void ShowTimer(float _seconds)
    {
        int seconds = _seconds > 0 ? (int)_seconds : 0;
        ShowTimer((seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00"));
    }

    public void ShowTimer(string _value)
    {
        timerEnergy_txt.text = _value;
    }
}
