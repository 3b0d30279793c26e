using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary that the inspector can fill; the typed dictionaries in GlobalData.cs derive from it.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
