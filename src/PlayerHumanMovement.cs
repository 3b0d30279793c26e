/*
 * Drives the human player's movement and animator speed parameters. The owner moves a
 * CharacterController from stick input and turns to face the aim stick, or the move stick when
 * there is no aim. Remote copies derive a velocity from position changes between frames to drive
 * their animation. Nothing updates while the player is hidden. Outside the PLAY state the animator
 * speeds are zeroed. The controller is only assigned in OnPhotonInstantiate on the owner, so owner
 * movement depends on that callback having run first.
 */
using UnityEngine;


public class PlayerHumanMovement : PlayerMovement {


    CharacterController cc;
    Vector3 velocity;
    /// <summary>
    /// Vector3.zero means "no previous sample". OnRespawn resets it so the first remote frame after
    /// respawn only records the position, and the respawn jump isn't read as speed.
    /// </summary>
    Vector3 oldPos = Vector3.zero;


    public override void LateUpdate()
    {

        if (GamemodeManager.CurrentGamemode != null && GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY)
        {

            if (!anim) return;
        
            // Zeroing both speeds keeps the character idle while the match isn't in play.
            anim.SetFloat("HorizSpeed", 0);
            anim.SetFloat("VertSpeed", 0);
            return;
        
        }

        if (!Player.isVisible) return;

        UpdateLocalMovement();
        UpdateLocalRotation();

    }

    public override void RotationHold(float holdTime)
    {
        Invoke("RotationRelease", holdTime);
    }

    private void RotationRelease()
    {
        
    }


    void UpdateLocalMovement()
    {
        if (!anim) return;
        if (photonView.isMine)
        {
            Vector3 move = new Vector3(PlayerControls.MovementInput.x, 0, PlayerControls.MovementInput.y) * movementSpeed;
            // Stick Y maps to world Z, and PlayerData.Speed scales the result.
            move *= PlayerData.Speed;

            // SimpleMove takes a per-second velocity and applies gravity itself.
            cc.SimpleMove(move);

            // Converts the controller's world velocity into local axes, where x is strafe and z is
            // forward, then divides by the maximum speed. With movementSpeed 5, Speed 1 and
            // forward motion at 2.5, VertSpeed becomes 0.5.
            Vector3 rv = transform.InverseTransformPoint(transform.position + cc.velocity);

            anim.SetFloat("HorizSpeed", Mathf.Clamp(rv.x / (movementSpeed * PlayerData.Speed), -1, 1));
            anim.SetFloat("VertSpeed", Mathf.Clamp(rv.z / (movementSpeed * PlayerData.Speed), -1, 1));
        }
        else
        {
            if (oldPos == Vector3.zero)
            {
                oldPos = transform.position; return;
            }

            // The estimated speed is clamped to movementSpeed, so a teleport shows as full speed
            // and not as a spike.
            Vector3 v = Vector3.ClampMagnitude((transform.position - oldPos) / Time.deltaTime, movementSpeed);

            // A change in speed larger than 80% of movementSpeed snaps straight to the new value;
            // smaller changes are blended by Time.deltaTime.
            if (Mathf.Abs(velocity.magnitude - v.magnitude) > movementSpeed * 0.8f)
            {
                velocity = v;
            }
            else
            {
                velocity = Vector3.Lerp(velocity, v, Time.deltaTime);
            }

            Vector3 rv = transform.InverseTransformPoint(oldPos + v);

            anim.SetFloat("HorizSpeed", Mathf.Clamp(rv.x / (movementSpeed * PlayerData.Speed), -1, 1));
            anim.SetFloat("VertSpeed", Mathf.Clamp(rv.z / (movementSpeed * PlayerData.Speed), -1, 1));

            oldPos = transform.position;
        }
    }

    void UpdateLocalRotation()
    {
        if (!photonView.isMine) return;
        if (PlayerControls.RotationInput.magnitude > 0)
        {
            // The angle from stick-up is signed by the stick's x. For example, (1, 0) gives 90
            // degrees, (-1, 0) gives -90, and (0, -1) gives 180.
            Vector3 newEuler = new Vector3(0, Vector2.Angle(Vector2.up, PlayerControls.RotationInput) * Mathf.Sign(PlayerControls.RotationInput.x), 0);
            transform.eulerAngles = newEuler;
        }
        else if (PlayerControls.MovementInput.magnitude > 0)
        {
			Vector3 newEuler = new Vector3(0, Vector2.Angle(Vector2.up, PlayerControls.MovementInput) * Mathf.Sign(PlayerControls.MovementInput.x), 0);
			transform.eulerAngles = newEuler;
        }
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {

        if (photonView.isMine)
        {
            UIMaster.instance.ClearSticks();
            cc = GetComponent<CharacterController>();
        }

    }

    public override void OnRespawn()
    {
        oldPos = Vector3.zero;
    }
}
