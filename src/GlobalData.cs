using UnityEngine;

#region Dictionaries
[System.Serializable] public class PoolDictionary : SerializableDictionary<string, Pool> { }
[System.Serializable] public class PlayersDictionary : SerializableDictionary<int, Player> { }
[System.Serializable] public class WeaponsDictionary : SerializableDictionary<GlobalData.WeaponsNames, Weapon> { }
[System.Serializable] public class GrenadesDictionary : SerializableDictionary<GlobalData.GrenadesNames, Grenade> { }
[System.Serializable] public class UIPanelsDictionary : SerializableDictionary<GlobalData.UIPanel, UIPanelBase> { }
[System.Serializable] public class GamemodeDictionary : SerializableDictionary<GlobalData.Gamemode, int> { }
[System.Serializable] public class AnnouncesDictionary : SerializableDictionary<string, Announce> { }
#endregion
