/*
 * Base for player movement. Update searches the children for an Animator on every frame until one
 * is found. SetAnimator then marks every layer and parameter of that animator as discretely
 * synchronized on the PhotonAnimatorView, when one is present. Subclasses supply late update,
 * respawn and rotation-hold behaviour.
 */
using UnityEngine;

public abstract class PlayerMovement : PlayerBase {
    public float movementSpeed = 10;
    public float rotationSpeed = 1;

    public Animator anim {
        get;
        private set;
    }

    public virtual void Update() {
        // Once an animator is set, the search stops for good.
        if (anim)
            return;
        Animator animator = GetComponentInChildren<Animator>();
        if (animator)
            SetAnimator(animator);
    }

    public void SetAnimator(Animator animator) {
        anim = animator;
        PhotonAnimatorView animView = GetComponent<PhotonAnimatorView>();

        if (animView != null) {
            for (int i = 0; i < anim.layerCount; i++)
                animView.SetLayerSynchronized(i, PhotonAnimatorView.SynchronizeType.Discrete);

            for (int i = 0; i < anim.parameterCount; i++)
                animView.SetParameterSynchronized(anim.parameters[i].name, anim.parameters[i].type, PhotonAnimatorView.SynchronizeType.Discrete);
            
        }
        
    }

    public abstract void LateUpdate();
    public abstract void OnRespawn();
    public abstract void RotationHold(float holdTime);

}
