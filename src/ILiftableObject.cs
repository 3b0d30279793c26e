using UnityEngine;

/// <summary>
/// Something a bot can walk to and pick up: a pickup, a flag or a flag base.
/// </summary>
public interface ILiftableObject
{
    bool IsActive();

    Transform GetTransform();

    GlobalData.LiftableObjectsTypes GetObjectType();
}
