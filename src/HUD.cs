using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows what is left of the level (time or guests) and the progress toward its goal.
/// </summary>
public class HUD : MonoBehaviour
{
    public RTLTextMeshPro value_txt, progress_txt;
    public Image progress_img;
    private LevelData data;

    public void Init(LevelData _data)
    {
        data = _data;
        UpdateValue(data.valueType);
        UpdateProgesBar(0, data.valueWining);
    }

    /// <summary>
    /// A Time level shows the seconds left as m:ss (65 gives "1:05"), a Buyer level the guests left.
    /// </summary>
    public void UpdateValue(float _value)
    {
        if (data.type == LevelData.TypeLevel.Time)
        {
            int seconds = Mathf.CeilToInt(_value);
            value_txt.text = $"{seconds / 60}:{seconds % 60:00}";
        }
        else
            value_txt.text = ((int)_value).ToString();
    }

    public void UpdateProgesBar(int _now, int _goal)
    {
        progress_img.fillAmount = _goal > 0 ? Mathf.Clamp01(_now * 1f / _goal) : 1;
        progress_txt.text = $"{_now}/{_goal}";
    }
}
