/*
 * Drives a bot player. On the master client it picks a nav-mesh destination near the nearest
 * enemy, a flag carrier or a targeted pickup, then aims with random error and shoots. On other
 * clients it only derives the walk animation from how the synced transform moves. LateUpdate runs
 * lazy Init, the game-state gate, CheckTarget and CheckGrenade on the master, then MoveAI on every
 * client. PickupPowerup and PickupWeapon set targetPickup and steer the agent directly, and
 * CheckTarget then keeps or drops that target each frame. ApplyLevel trades aim error for turn
 * speed.
 */
using UnityEngine;

using UnityEngine.AI;

public class PlayerAIMovement : PlayerMovement
{
    /// <summary>
    /// Reach in world units: it is the ray length for hitscan shots, the rocket firing range and
    /// the scale of the random rings that destinations are drawn on.
    /// </summary>
    public float maxDistance = 15f;

    /// <summary>
    /// Half-width of the aim error added to the target's x and z before looking at it;
    /// spreadDefault is the baseline that ApplyLevel divides.
    /// </summary>
    public float spread = 10f;
    public float spreadDefault = 10f;

    public ILiftableObject targetPickup;
    Player targetPlayer;

    private CharacterController cc;
    NavMeshAgent agent;
    /// <summary>
    /// Current nav goal; CheckTarget keeps it until it lies more than maxDistance from the target
    /// or the agent is within 1 unit of it.
    /// </summary>
    Vector3 destination = Vector3.zero;
    /// <summary>
    /// Position seen last frame on non-master clients; Vector3.zero means no sample yet, and
    /// OnRespawn resets it so a respawn jump is not read as speed.
    /// </summary>
    Vector3 oldPos = Vector3.zero;

    /// <summary>
    /// Time.time after which the next grenade may be thrown.
    /// </summary>
    float grenadeRandomTime;

    Vector3 velocity;
    bool init = false;
    bool canMove = true;
    bool canRotate = true;

    public override void LateUpdate()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // OnPhotonInstantiate initialises only the owner's instance, so otherwise the master
            // initialises here with the agent enabled at once.
            if (!init)
                Init(0);

            if (!agent.enabled)
                return;

            // Outside the PLAY state the bot stands still with idle animation and skips targeting
            // and movement.
            if (GamemodeManager.CurrentGamemode && GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY)
            {
                anim.SetFloat("HorizSpeed", 0);
                anim.SetFloat("VertSpeed", 0);
                agent.Stop();

                return;
            }

            CheckTarget();
            CheckGrenade();
        }

        MoveAI();
    }

    public void ApplyLevel(int level)
    {
        // Higher levels shrink spread and raise rotationSpeed. Level 7 gives log10(10)=1, a
        // divisor of 0.48, spread about 20.8 and rotationSpeed about 4.8. Level 97 gives a divisor
        // of 0.88, spread about 11.4 and rotationSpeed about 8.8.
        spread = spreadDefault / (Mathf.Log10(level + 3f) * 0.4f + 0.08f);
        rotationSpeed = 10 * (spreadDefault / spread);
    }

    Vector3 lastPos;

    public override void RotationHold(float holdTime)
    {
        canRotate = false;

        // Invoke resolves the method by its string name, so renaming RotationRelease breaks the
        // release.
        Invoke("RotationRelease", holdTime);
    }

    void RotationRelease()
    {
        canRotate = true;
    }

    void CheckGrenade()
    {
        if (!Player.isVisible)
            return;

        if (Time.time < grenadeRandomTime)
            return;

        PlayerWeapons.ThrowGrenade();

        // The next throw comes 10 to 50 seconds later.
        grenadeRandomTime = Time.time + Random.Range(10f, 50f);
    }

    public void WarpAgent(Vector3 pos)
    {
        // Warp keeps the NavMeshAgent's internal position in step with the transform, which moving
        // the transform alone would not do.
        if (agent)
            agent.Warp(pos);
        else
            transform.position = pos;
    }

    void MoveAI()
    {
        // A hidden bot is held in place by zeroing the agent's speed.
        if (!Player.isVisible)
        {
            if ((agent != null) && agent.enabled)
                agent.speed = 0;

            return;
        }

        if (!anim)
            return;

        // non master desync
        if (!PhotonNetwork.isMasterClient)
        {
            // On the first sample after spawn or respawn, only the position is recorded, since a
            // zero oldPos would read the distance from the origin as movement.
            if (oldPos == Vector3.zero)
            {
                oldPos = transform.position;
                return;
            }

            // Observed velocity comes from this frame's displacement, capped at movementSpeed. The
            // smoothed velocity snaps to it on a jump larger than 80% of movementSpeed and
            // otherwise eases toward it.
            Vector3 calcVelocity = Vector3.ClampMagnitude((transform.position - oldPos) / Time.deltaTime, movementSpeed);
            if (Mathf.Abs(velocity.magnitude - calcVelocity.magnitude) > movementSpeed * 0.8f)
            {
                velocity = calcVelocity;
            }
            else
            {
                velocity = Vector3.Lerp(velocity, calcVelocity, Time.deltaTime);
            }

            // Animation uses the point one second of calcVelocity ahead of oldPos in local space,
            // so x is strafe and z is forward, both scaled by full run speed and clamped to -1..1.
            Vector3 modifiedNext = transform.InverseTransformPoint(oldPos + calcVelocity);
            anim.SetFloat("HorizSpeed", Mathf.Clamp(modifiedNext.x / (movementSpeed * PlayerData.Speed), -1, 1));
            anim.SetFloat("VertSpeed", Mathf.Clamp(modifiedNext.z / (movementSpeed * PlayerData.Speed), -1, 1));
            oldPos = transform.position;

            return;
        }

        if ((targetPlayer == null) || !targetPlayer.isVisible)
        {
            // Without a visible target the bot picks the nearest one and waits a frame before
            // aiming.
            targetPlayer = FindTarget(true);
            return;
        }

        float invisMod = 0;
        if (targetPlayer.PlayerData.Invis)
            invisMod = 3f;

        Quaternion oldRot = transform.rotation;

        // A target that did not move last frame gets half the aim error.
        float mod = targetPlayer.PlayerData.CurrentSpeed == 0 ? 0.5f : 1f;

        // The error bound grows by 3 units per point of the target's blind value and by 3 more
        // when it is invisible. For example, spread 10, blind 1 and an invisible, moving target
        // give ±16 on each axis.
        float randX = Random.Range(-spread - 3f * targetPlayer.PlayerData.blind - invisMod, spread + 3f * targetPlayer.PlayerData.blind + invisMod) * mod;
        float randZ = Random.Range(-spread - 3f * targetPlayer.PlayerData.blind - invisMod, spread + 3f * targetPlayer.PlayerData.blind + invisMod) * mod;

        // The look point keeps the bot's own height, so it only turns around the vertical axis.
        transform.LookAt(new Vector3(targetPlayer.transform.position.x + randX, transform.position.y, targetPlayer.transform.position.z + randZ));
        // Against a moving target the turn is smoothed from the previous rotation by rotationSpeed
        // per second; against a still target the LookAt snap stands.
        if (targetPlayer.PlayerData.CurrentSpeed != 0)
            transform.rotation = Quaternion.Lerp(oldRot, transform.rotation, rotationSpeed * Time.deltaTime);

        agent.speed = movementSpeed * PlayerData.Speed;



        // Agent velocity in local space drives the strafe and forward blend values.
        Vector3 modifiedNext2 = transform.InverseTransformPoint(transform.position + agent.velocity);
        anim.SetFloat("HorizSpeed", modifiedNext2.x / agent.speed);
        anim.SetFloat("VertSpeed", modifiedNext2.z / agent.speed);
        
        // The chance of firing each frame falls as spread grows. Spread 20.8 gives Range(0, 3) and
        // a one-in-three chance, spread 11.4 gives one-in-two, and spread below spreadDefault
        // fires every frame.
        if (Random.Range(0, (int)(spread / spreadDefault) + 1) != 0)
            return;

        if (PlayerWeapons.curWeapon.weaponName == GlobalData.WeaponsNames.ROCKET_LAUNCHER)
        {
            // Rockets fire only while facing differs from the movement direction by more than 30
            // degrees and the target is within maxDistance.
            if (Vector3.Angle(transform.forward, agent.velocity.normalized) > 30)
            {
                if ((targetPlayer.transform.position - transform.position).magnitude < maxDistance)
                    PlayerWeapons.Shoot();
            }
        }
        else
        {
            // Other weapons fire only if a ray from the muzzle to one unit above the target's
            // origin hits the target's own GameObject first, so cover blocks the shot.
            Ray ray = new Ray(PlayerWeapons.weapFirePoint.position, (targetPlayer.transform.position + Vector3.up - PlayerWeapons.weapFirePoint.position).normalized);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, maxDistance))
            {
                if (hit.collider.gameObject == targetPlayer.gameObject)
                {
                    PlayerWeapons.Shoot();
                }
            }
        }
    }

    void CheckTarget()
    {
        if (!Player.isVisible)
            return;

        // A pickup that is no longer active is dropped, so the bot falls back to chasing players.
        if (targetPickup != null && !targetPickup.IsActive())
            targetPickup = null;

        Debug.DrawLine(transform.position, destination, Color.green);

        // The target is re-chosen every frame, so a closer enemy or a flag carrier takes over at
        // once.
        targetPlayer = FindTarget(true);

        // Priority order: an enemy carrying the flag, then a targeted pickup, then the nearest
        // enemy.
        if (targetPlayer != null && targetPlayer.HasFlag)
        {
            if ((destination - targetPlayer.transform.position).magnitude > maxDistance || agent.remainingDistance < 1)
            {
                // The new goal is a random point 0.2 to 0.6 of maxDistance from the carrier,
                // flattened to its height. Because onUnitSphere has a y part, the horizontal
                // distance can be shorter than the drawn radius.
                destination = Random.onUnitSphere * Random.Range(maxDistance * 0.2f, maxDistance * 0.6f) + targetPlayer.transform.position;
                destination.y = targetPlayer.transform.position.y;
            }
        }
        else if (targetPickup != null)
        {
            // Only flag spawn points steer the agent here; other pickup types keep the destination
            // that was set when they were targeted.
            if (targetPickup.GetObjectType() == GlobalData.LiftableObjectsTypes.FLAG_SPAWNPOINT)
            {
                if (targetPickup.GetTransform().GetComponent<FlagSpawnPoint>().HasFlag)
                {
                    // A spawn point holding the flag is approached directly. An empty one gets a
                    // random point 0.1 to 0.2 of maxDistance away, refreshed under the same rule.
                    destination = targetPickup.GetTransform().position;
                }
                else if ((destination - targetPickup.GetTransform().position).magnitude > maxDistance || agent.remainingDistance < 1)
                {
                    destination = Random.onUnitSphere * Random.Range(maxDistance * 0.1f, maxDistance * 0.2f) + targetPickup.GetTransform().position;
                    destination.y = targetPickup.GetTransform().position.y;
                }
            }
        }
        else if (targetPlayer != null)
        {
            if ((destination - targetPlayer.transform.position).magnitude > maxDistance || agent.remainingDistance < 1)
            {
                // Around a plain enemy the bot keeps 0.3 to 0.8 of maxDistance, for example 4.5 to
                // 12 units with maxDistance 15.
                destination = Random.onUnitSphere * Random.Range(maxDistance * 0.3f, maxDistance * 0.8f) + targetPlayer.transform.position;
                destination.y = targetPlayer.transform.position.y;
            }
        }

        agent.SetDestination(destination);
    }

    void SetDestination(NavMeshAgent agent, Vector3 dest, float maxLength)
    {
        if ((agent.transform.position - destination).magnitude > maxLength)
        {
            dest = (destination - agent.transform.position).normalized * maxLength + transform.position;
        }

        NavMeshHit hit;
        if (NavMesh.SamplePosition(dest, out hit, maxLength, NavMesh.AllAreas))
        {
            Debug.Log(hit.position, gameObject);
        }
        else
        {
            Debug.Log("no", gameObject);
        }

        destination = dest;
        agent.SetDestination(destination);
    }

    /// <summary>
    /// With closest true, returns the nearest visible enemy, skipping nulls, itself and teammates
    /// when this player has a team. An enemy with the flag wins and ends the search if this bot
    /// lacks the flag. Otherwise it draws random players up to 10 times, rejecting only itself, and
    /// may return null.
    /// </summary>
    Player FindTarget(bool closest = false)
    {
        Player finalPlayer = null;

        if (closest)
        {
            float finalDistance = Mathf.Infinity;

            foreach (Player pl in GamemodeManager.CurrentGamemode.GetPlayers())
            {
                if (pl == null)
                    continue;

                if (pl == this.Player)
                    continue;

                if (!pl.isVisible)
                    continue;

                if (Player.team != GlobalData.Team.NONE && pl.team == Player.team)
                    continue;

                if ((pl.transform.position - transform.position).magnitude < finalDistance)
                {
                    finalPlayer = pl;
                    finalDistance = (pl.transform.position - transform.position).magnitude;
                }

                if (pl.HasFlag && !Player.HasFlag)
                {
                    finalPlayer = pl;
                    break;
                }
            }
        }
        else
        {
            int iter = 0;
            while (finalPlayer == null && iter < 10)
            {
                iter++;
                Player[] pls = GamemodeManager.CurrentGamemode.GetPlayers();
                finalPlayer = pls[Random.Range(0, pls.Length)];

                if (finalPlayer == this.Player)
                    finalPlayer = null;
            }
        }

        return finalPlayer;
    }

    public void PickupPowerup(ILiftableObject pickup, bool force)
    {
        // Re-offering the current pickup is ignored, so the destination is not reset each time.
        if (targetPickup == pickup)
            return;

        if (GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY)
            return;

        if (agent == null || !agent.enabled || !agent.isOnNavMesh)
            return;

        // A flag or flag-spawn target is abandoned for the new pickup unless the bot already holds
        // the flag.
        if (targetPickup != null && !Player.HasFlag)
        {
            if (targetPickup.GetObjectType() == GlobalData.LiftableObjectsTypes.FLAG_SPAWNPOINT || targetPickup.GetObjectType() == GlobalData.LiftableObjectsTypes.FLAG)
                targetPickup = null;
        }

        // force replaces any current pickup.
        if (force || targetPickup == null)
        {
            targetPickup = pickup;
            destination = pickup.GetTransform().position;

            agent.SetDestination(destination);
        }
    }

    public void PickupWeapon(WeaponSpawnPoint pickup)
    {
        if (GamemodeManager.CurrentGamemode.state != GamemodeBase.GameStates.PLAY)
            return;

        if (agent == null || !agent.enabled || !agent.isOnNavMesh)
            return;

        // Only a higher-ranked weapon is worth a detour, and only when no other pickup is
        // targeted.
        if (PlayerWeapons.curWeapon.rank < pickup.weaponRank && targetPickup == null)
        {
            targetPickup = pickup;
            destination = pickup.transform.position;
            agent.SetDestination(destination);
        }
    }

    public void ClearTargetPickup()
    {
        targetPickup = null;
    }

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // The owner enables the agent after 2 seconds, unlike the zero delay of the lazy path in
        // LateUpdate.
        if (photonView.isMine)
        {
            Init(2);
        }
    }

    void Init(float agentDelay)
    {
        // Set first so LateUpdate does not call Init again while the delayed enable is pending.
        init = true;

        cc = GetComponent<CharacterController>();
        agent = GetComponent<NavMeshAgent>();
        Invoke("EnableAgent", agentDelay);
    }

    void EnableAgent()
    {
        agent.enabled = true;
    }

    public override void OnRespawn()
    {
        oldPos = Vector3.zero;

        // The first grenade after respawn comes within 5 to 20 seconds.
        grenadeRandomTime = Time.time + Random.Range(5f, 20f);
    }
}
