using System;
using Dalsaza.Helper.Singleton;
using Dalsaza.Tool.Event;
using UnityEngine;

/// <summary>
/// The start of the game: sets up the level, the map and the energy meter, and raises the saves
/// on pause and quit.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public static LevelController level;
    public static MapController map;
    public static readonly bool Test;
    public static Action saveAction;
    public static Action Restart;

    public LevelController levelController;
    public MapController mapController;

    private void Start()
    {
        level = levelController;
        map = mapController;
        level.Init();
        map.Init();
        // Out of energy, the meter opens its page, whose video refills it.
        map.energy.endAction = map.energy.panel.Show;
        map.energy.Init();
    }

    private void OnApplicationPause(bool _pause)
    {
        if (_pause)
            Save();
    }

    private void OnApplicationQuit()
    {
        Save();
    }

    public void Save()
    {
        EventManager.instance.Save?.Invoke();
        saveAction?.Invoke();
    }
}
