using System;
using System.Collections.Generic;

/// <summary>
/// One map of the map list: the scene to load and the gamemodes it can be played in.
/// </summary>
[Serializable]
public class MapSettings
{
    public string sceneName;
    public List<GlobalData.Gamemode> gamemodes = new List<GlobalData.Gamemode>();

    public bool Serves(GlobalData.Gamemode mode)
    {
        return gamemodes != null && gamemodes.Contains(mode);
    }
}
