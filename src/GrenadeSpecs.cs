/*
 * Serializable grenade settings: name, color, cooldown and speed, with defaults.
 */
using UnityEngine;

[System.Serializable]
public class GrenadeSpecs
{
    public GlobalData.GrenadesNames grenName;
    public Color color;
    private Material mat;
    public float cooldown = 10;
    public float speed = 10;
}
