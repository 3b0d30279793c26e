/*
 * Bullet that plays a shot sound on each enable and an explosion sound on every disable.
 */
using UnityEngine;

public class PlasmaBullet : Bullet
{
    public override void OnEnable()
    {
        AkSoundEngine.PostEvent("plasmaShot", gameObject);
        base.OnEnable();
    }

    public override void Disable()
    {
        AkSoundEngine.PostEvent("plasmaExpl", gameObject);
        base.Disable();
    }
}
