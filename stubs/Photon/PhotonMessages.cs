// Stand-in for Photon PUN 1: RPC attribute and calling, PhotonMessageInfo, PhotonStream, IPunObservable.
// A game's server is not rebuilt: the "server" lives in this process and this client is its only player, so
// an RPC is a call of this client's own [PunRPC] methods, and no stream data is ever received.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method, Inherited = true)]
public class PunRPC : Attribute
{
}

/// <summary>Who sent a message, when (PhotonNetwork.time), and through which view.</summary>
public struct PhotonMessageInfo
{
    readonly double timeStamp;
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        timeStamp = timestamp;
        photonView = view;
    }

    public double timestamp { get { return timeStamp; } }

    public override string ToString()
    {
        return string.Format("[PhotonMessageInfo: Sender='{0}' Senttime={1}]", sender, timestamp);
    }
}

/// <summary>Observed components write their state to it or read others' state from it.</summary>
public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

/// <summary>
/// The data of one OnPhotonSerializeView call. This client is alone, so PUN never serializes views here;
/// a test may still build a stream (writing, or reading given values) and hand it to a component.
/// </summary>
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }
    public bool isReading { get { return !write; } }
    public int Count { get { return data.Count; } }

    public object ReceiveNext()
    {
        if (write)
        {
            Debug.LogError("PhotonStream.ReceiveNext() on a stream that is writing; read isWriting first.");
            return null;
        }
        if (currentItem >= data.Count)
        {
            Debug.LogError("PhotonStream.ReceiveNext(): no more values in the stream.");
            return null;
        }
        return data[currentItem++];
    }

    public object PeekNext()
    {
        if (write || currentItem >= data.Count) return null;
        return data[currentItem];
    }

    public void SendNext(object obj)
    {
        if (!write)
        {
            Debug.LogError("PhotonStream.SendNext() on a stream that is reading; read isWriting first.");
            return;
        }
        data.Add(obj);
    }

    public object[] ToArray()
    {
        return data.ToArray();
    }

    void Serialize<T>(ref T value)
    {
        if (write) data.Add(value);
        else if (currentItem < data.Count) value = (T)data[currentItem++];
    }

    public void Serialize(ref bool value) { Serialize<bool>(ref value); }
    public void Serialize(ref int value) { Serialize<int>(ref value); }
    public void Serialize(ref short value) { Serialize<short>(ref value); }
    public void Serialize(ref float value) { Serialize<float>(ref value); }
    public void Serialize(ref double value) { Serialize<double>(ref value); }
    public void Serialize(ref char value) { Serialize<char>(ref value); }
    public void Serialize(ref string value) { Serialize<string>(ref value); }
    public void Serialize(ref Vector2 value) { Serialize<Vector2>(ref value); }
    public void Serialize(ref Vector3 value) { Serialize<Vector3>(ref value); }
    public void Serialize(ref Quaternion value) { Serialize<Quaternion>(ref value); }
    public void Serialize(ref PhotonPlayer value) { Serialize<PhotonPlayer>(ref value); }
}

/// <summary>Finds and calls [PunRPC] methods and OnPhotonInstantiate by reflection.</summary>
internal static class PhotonRpc
{
    static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> rpcCache =
        new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();
    static readonly Dictionary<Type, MethodInfo> instantiateCache = new Dictionary<Type, MethodInfo>();

    const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Calls, on each behaviour of the view's GameObject, the [PunRPC] method of that name whose parameters
    /// fit the arguments best (a trailing PhotonMessageInfo parameter gets info). An exception in the method
    /// reaches the caller, as any call would.
    /// </summary>
    internal static void Execute(PhotonView view, string methodName, object[] args, PhotonMessageInfo info)
    {
        bool called = false;
        foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            List<MethodInfo> candidates;
            if (!RpcMethods(mb.GetType()).TryGetValue(methodName, out candidates)) continue;

            MethodInfo best = null;
            object[] bestArgs = null;
            int bestScore = -1;
            foreach (MethodInfo m in candidates)
            {
                object[] callArgs;
                int score = Fit(m, args, info, out callArgs);
                if (score > bestScore)
                {
                    best = m;
                    bestArgs = callArgs;
                    bestScore = score;
                }
            }
            if (best == null)
            {
                Debug.LogError(string.Format("PhotonView with ID {0} has a [PunRPC] method {1} on {2}, but none takes ({3}).",
                    view.viewID, methodName, mb.GetType().Name, string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name))));
                called = true;
                continue;
            }
            called = true;
            try
            {
                best.Invoke(mb, bestArgs);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
            }
        }
        if (!called)
            Debug.LogError(string.Format("PhotonView with ID {0} has no [PunRPC] method {1} on {2}.", view.viewID, methodName,
                view != null ? view.gameObject.name : "a destroyed object"));
    }

    /// <summary>Calls OnPhotonInstantiate(PhotonMessageInfo) on the behaviours of go that have it.</summary>
    internal static void SendOnPhotonInstantiate(GameObject go, PhotonMessageInfo info)
    {
        foreach (UnityEngine.MonoBehaviour mb in go.GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            MethodInfo m = InstantiateMethod(mb.GetType());
            if (m == null) continue;
            try
            {
                m.Invoke(mb, new object[] { info });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("OnPhotonInstantiate on " + go.name + " (" + mb.GetType().Name + ") failed.");
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    /// <summary>Score of the best way m takes args (-1: it does not); callArgs are the values to pass.</summary>
    static int Fit(MethodInfo m, object[] args, PhotonMessageInfo info, out object[] callArgs)
    {
        callArgs = null;
        ParameterInfo[] ps = m.GetParameters();
        bool takesInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
        int formal = takesInfo ? ps.Length - 1 : ps.Length;

        int score = 0;
        bool fits = args.Length <= formal;
        for (int i = 0; fits && i < formal; i++)
        {
            if (i < args.Length)
            {
                int s = ArgScore(args[i], ps[i].ParameterType);
                if (s < 0) fits = false;
                else score += s;
            }
            else if (!ps[i].HasDefaultValue)
            {
                fits = false;
            }
        }
        if (fits)
        {
            callArgs = new object[ps.Length];
            for (int i = 0; i < formal; i++) callArgs[i] = i < args.Length ? args[i] : ps[i].DefaultValue;
            if (takesInfo) callArgs[ps.Length - 1] = info;
            // Every argument matched, and fewer defaults filled in is the closer fit.
            return 1000 + score * 10 - (formal - args.Length);
        }

        // A method taking one object[] gets all the arguments as that array.
        if (formal == 1 && ps[0].ParameterType == typeof(object[]))
        {
            callArgs = takesInfo ? new object[] { args, info } : new object[] { args };
            return 0;
        }
        return -1;
    }

    /// <summary>2 for the exact type, 1 for a type it converts to by reference (or null to a reference type), -1 else.</summary>
    static int ArgScore(object arg, Type paramType)
    {
        if (arg == null)
            return !paramType.IsValueType || Nullable.GetUnderlyingType(paramType) != null ? 1 : -1;
        Type t = arg.GetType();
        if (t == paramType) return 2;
        return paramType.IsAssignableFrom(t) ? 1 : -1;
    }

    static Dictionary<string, List<MethodInfo>> RpcMethods(Type type)
    {
        Dictionary<string, List<MethodInfo>> byName;
        if (rpcCache.TryGetValue(type, out byName)) return byName;
        byName = new Dictionary<string, List<MethodInfo>>();
        var seen = new HashSet<(Module, int)>();
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(Declared))
            {
                if (!Attribute.IsDefined(m, typeof(PunRPC), true)) continue;
                // An override and the method it overrides are one method: the most derived one is kept.
                MethodInfo root = m.GetBaseDefinition();
                if (!seen.Add((root.Module, root.MetadataToken))) continue;
                List<MethodInfo> list;
                if (!byName.TryGetValue(m.Name, out list)) byName[m.Name] = list = new List<MethodInfo>();
                list.Add(m);
            }
        }
        rpcCache[type] = byName;
        return byName;
    }

    static MethodInfo InstantiateMethod(Type type)
    {
        MethodInfo found;
        if (instantiateCache.TryGetValue(type, out found)) return found;
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour) && found == null; t = t.BaseType)
            found = t.GetMethods(Declared).FirstOrDefault(m => m.Name == "OnPhotonInstantiate"
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(PhotonMessageInfo));
        instantiateCache[type] = found;
        return found;
    }
}
