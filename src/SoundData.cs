/*
 * ScriptableObject asset holding sound categories and a maxPlay value limited to 1–1000 in the
 * inspector. The Save context menu calls Init on each category in order.
 */
using System;
using Dalsaza.Client.Sound;
using UnityEngine;

[CreateAssetMenu(fileName = "Data_Sound", menuName = "ScriptableObjects/SoundData", order = 1)]
public class SoundData : ScriptableObject
{
    [NonReorderable]
    public SoundController.SoundCategory[] categories;
    
    [Range(1,1000)]
    public int maxPlay = 20;

    [ContextMenu("Save")]
    public void SaveData()
    {
        for (int i = 0; i < categories.Length; i++)
        {
            categories[i].Init();
        }
    }

    public class Sound2
    {
        public enum Sound
        {
            reza,ali
        }
    }
}
