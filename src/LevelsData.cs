using UnityEngine;

[CreateAssetMenu(fileName = "Levels_", menuName = "Data/Levels", order = 1)]
public class LevelsData : ScriptableObject
{
    public LevelData[] levels;

    /// <summary>
    /// The current level, saved under "Level_" + the asset's name.
    /// </summary>
    public int index
    {
        get
        {
            return PlayerPrefs.GetInt("Level_" + name, 0);
        }
        set
        {
            PlayerPrefs.SetInt("Level_" + name, value);
        }
    }

    public LevelData nowLevel => levels[index];

    /// <summary>
    /// Moves on after a win; the last level stays the current one.
    /// </summary>
    public void Next()
    {
        index = Mathf.Min(index + 1, levels.Length - 1);
    }
}
