// Stand-in for Photon PUN 1: PhotonAnimatorView, which would send an Animator's layers and parameters. A
// game's server is not rebuilt: the "server" lives in this process and this client is its only player, so
// nothing is sent; the view only remembers how each layer and parameter is to be synchronized.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class PhotonAnimatorView : UnityEngine.MonoBehaviour, IPunObservable
{
    public enum SynchronizeType
    {
        Disabled = 0,
        Discrete = 1,
        Continuous = 2
    }

    public enum ParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    sealed class Settings
    {
        public readonly Dictionary<int, SynchronizeType> layers = new Dictionary<int, SynchronizeType>();
        public readonly Dictionary<string, KeyValuePair<ParameterType, SynchronizeType>> parameters =
            new Dictionary<string, KeyValuePair<ParameterType, SynchronizeType>>();
    }

    // Kept beside the component, not in its fields, so a clone starts with settings of its own.
    static readonly ConditionalWeakTable<PhotonAnimatorView, Settings> settings = new ConditionalWeakTable<PhotonAnimatorView, Settings>();

    Settings Mine { get { return settings.GetValue(this, _ => new Settings()); } }

    public void SetLayerSynchronized(int layerIndex, SynchronizeType synchronizeType)
    {
        Mine.layers[layerIndex] = synchronizeType;
    }

    public void SetParameterSynchronized(string name, ParameterType type, SynchronizeType synchronizeType)
    {
        Mine.parameters[name] = new KeyValuePair<ParameterType, SynchronizeType>(type, synchronizeType);
    }

    /// <summary>The same, with the Animator's own parameter type (as Animator.parameters gives it).</summary>
    public void SetParameterSynchronized(string name, AnimatorControllerParameterType type, SynchronizeType synchronizeType)
    {
        ParameterType own;
        if (!Enum.TryParse(type.ToString(), out own)) own = (ParameterType)(int)type;
        SetParameterSynchronized(name, own, synchronizeType);
    }

    public bool DoesLayerSynchronizeTypeExist(int layerIndex)
    {
        return Mine.layers.ContainsKey(layerIndex);
    }

    public bool DoesParameterSynchronizeTypeExist(string name)
    {
        return Mine.parameters.ContainsKey(name);
    }

    public SynchronizeType GetLayerSynchronizeType(int layerIndex)
    {
        SynchronizeType t;
        return Mine.layers.TryGetValue(layerIndex, out t) ? t : SynchronizeType.Disabled;
    }

    public SynchronizeType GetParameterSynchronizeType(string name)
    {
        KeyValuePair<ParameterType, SynchronizeType> p;
        return Mine.parameters.TryGetValue(name, out p) ? p.Value : SynchronizeType.Disabled;
    }

    /// <summary>Nothing to send or to receive: no other client exists.</summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
    }
}
