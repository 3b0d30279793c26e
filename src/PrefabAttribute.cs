/*
 * Class-only attribute holding an optional name; the parameterless constructor leaves Name null.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Class)]
public class PrefabAttribute : System.Attribute
{
	public readonly string Name;

	public PrefabAttribute(string name)
	{
		Name = name;
	}
	
	public PrefabAttribute()
	{
		Name = null;
	}
}
