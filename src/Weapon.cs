/*
 * Base weapon that limits the fire rate and, by default, fires one bullet with random yaw spread,
 * shakes the camera and plays a three-puff muzzle flash. Awake binds the weapon to the parent
 * PlayerData, and InitWeapon copies tuning from the matching GameSettings entry. Shoot checks the
 * cooldown and calls the virtual ShootActivity, which subclasses override; Update counts the
 * cooldown down.
 */
using UnityEngine;

public class Weapon : Photon.PunBehaviour {

    public GlobalData.WeaponsNames weaponName;

    public Sprite sprite;

    public Transform firepoint;
    public string bulletName;
    public float bulletLifetime = 2;

    public float damage = 0.1f;
    public float bulletSpeed = 10;
    public float firerate = 300;
    public float spread = 0.1f;

    public int rank;

    public PlayerData pData;
    float timeout;
	public PhotonView parentView;

	public Vector3 forceback;
	public Vector3 forcebackRandomization;

	public Color flameColor;
	[HideInInspector]
	public Vector3 flamePos;
	public Vector3 flameDir;

	float shootingTime;

	void OnEnable ()
	{
		shootingTime = 0;
	}
	
	void OnDisable ()
	{
		LogEventShootingTime ev = new LogEventShootingTime(weaponName, shootingTime);
	}

	public virtual void Awake()
	{
		pData = GetComponentInParent<PlayerData>();
		parentView = pData.photonView;

		if(!pData.PlayerWeapons)
			return;
		// firepoint keeps its inspector value when PlayerData has no PlayerWeapons.
		firepoint = pData.PlayerWeapons.weapFirePoint;
	}

    public void InitWeapon ()
    {
        timeout = 0;
		// Every matching entry overwrites the fields, so the last match wins; with no match, the
		// inspector values stay.
		foreach(Weapon b in GameSettings.instance.weaponsSettings)
		{
			if(b.weaponName == weaponName)
			{
				bulletName = b.bulletName;
				bulletLifetime = b.bulletLifetime;
				damage = b.damage;
				bulletSpeed = b.bulletSpeed;
				firerate = b.firerate;
				spread = b.spread;
				rank = b.rank;
				forceback = b.forceback;
				forcebackRandomization = b.forcebackRandomization;
				flameColor = b.flameColor;
			}
		}
    }

    void Update ()
    {
        timeout -= Time.deltaTime;
    }

    public void Shoot ()
	{
		// shootingTime grows on every call, including calls the cooldown then blocks.
		shootingTime += Time.deltaTime;

		if(timeout>0)
            return;

		if(pData == null)
			pData = GetComponentInParent<PlayerData>();

		ShootActivity(pData, parentView);

		if(pData.Player == Player.LocalPlayer)
		{
			SavingData.PlayerStatData.AddWeaponEvent(weaponName, WeaponStatData.WeaponEvents.SHOT);
		}

        // firerate is in shots per minute, scaled by the player's multiplier; 300 at multiplier 1
        // gives 0.2 seconds between shots.
        timeout = 60.0f/(firerate*pData.firerate);
    }

    public virtual void ShootActivity( PlayerData pData, PhotonView parentView)
    {
        if(PoolMaster.instance!=null)
        {
            Vector3 shootDir = firepoint.eulerAngles;
            shootDir.y += Random.Range(-spread, spread);

            PoolMaster.instance.SendSpawnBullet(bulletName, firepoint.position, Quaternion.Euler(shootDir), bulletLifetime, bulletSpeed, damage*pData.damage, parentView.viewID, true, (int)weaponName);

            ApplyForceBack();

            flamePos = firepoint.position;
            flameDir = firepoint.forward;
            GetFlame();
            Invoke("GetFlame", 0.05f);
            Invoke("GetFlame", 0.1f);
        }
    }

    public void GetFlame ()
    {
        PoolMaster.instance.SendSpawnFXWithColor("weaponFlame", flamePos, flameDir, flameColor, false);
		// Each call steps the puff 0.4 along flameDir plus up to 0.2 of jitter per axis, so calls
		// at 0, 0.05 and 0.1 seconds march outward from the muzzle.
		flamePos += flameDir*0.4f;
        flamePos += new Vector3(Random.value*2-1, Random.value*2-1, Random.value*2-1)*0.2f;
    }

    public void ApplyForceBack ()
	{
        // Only a locally owned human player gets camera shake; the force combines forceback along
        // forward, up and left with a random part of up to half of forcebackRandomization on each
        // axis.
        if(pData.GetComponent<PlayerHuman>())
            if(pData.photonView.isMine)
            {
                Vector3 force = pData.gameObject.transform.forward*forceback.z +
								pData.gameObject.transform.up*forceback.y +
								-pData.gameObject.transform.right*forceback.x;
                
                Vector3 forceRand = pData.gameObject.transform.forward*(Random.value-0.5f)*forcebackRandomization.z +
									pData.gameObject.transform.up*(Random.value-0.5f)*forcebackRandomization.y +
									-pData.gameObject.transform.right*(Random.value-0.5f)*forcebackRandomization.x;

                GlobalData.cameraShake = force + forceRand;
            }
	}
}
