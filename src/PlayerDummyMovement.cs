/*
 * AI movement that skips its whole LateUpdate while the owning PlayerDummy has canMove set to
 * false.
 */
using UnityEngine;

public class PlayerDummyMovement : PlayerAIMovement {


    /// <summary>
    /// Filled on first access through Helper.GetCachedComponent.
    /// </summary>
    PlayerDummy playerDummy;
    public PlayerDummy PlayerDummy
    {
        get
        {
            return Helper.GetCachedComponent<PlayerDummy>(gameObject, ref playerDummy);
        }
    }

    public override void LateUpdate()
    {
        if (!PlayerDummy.canMove) return;
        base.LateUpdate();
    }
}
