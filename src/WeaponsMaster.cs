/*
 * Owns a player's weapons and grenades. Start registers every child Weapon and Grenade by name,
 * initializes them and picks a random current one of each. LateUpdate fires the current weapon
 * while shoot is set, counts down the grenade cooldown and cycles weapon and grenade when an arrow
 * key is released. Only the current weapon's GameObject is active, and OnPhotonSerializeView sends
 * its name so remote copies switch to match.
 */
using UnityEngine;
using System.Linq;

public class WeaponsMaster : Photon.PunBehaviour
{
	public WeaponsDictionary weaponsDict = new WeaponsDictionary();
	public GrenadesDictionary grenadesDict = new GrenadesDictionary();

	public Weapon curWeapon;

	public Grenade curGrenade;

	public Transform weapFirePoint;
	public Transform grenFirePoint;

	public bool shoot;

	float grenadeTimeout;

	void Awake ()
	{
	}

	void Start ()
	{
		// Inactive children are found too; only PLASMAGUN starts active.
		foreach(Weapon w in GetComponentsInChildren<Weapon>(true))
		{
			weaponsDict.Add(w.weaponName, w);
			w.gameObject.SetActive(w.weaponName == GlobalData.WeaponsNames.PLASMAGUN);
			w.InitWeapon();
		}

		// ChangeWeapon first deactivates curWeapon, so curWeapon must already point at a
		// registered weapon, and PLASMAGUN has to be among the children.
		curWeapon = weaponsDict[GlobalData.WeaponsNames.PLASMAGUN];

		// Random.Range with ints excludes the upper bound, so with 4 weapons the pick is 0 to 3.
		ChangeWeapon((GlobalData.WeaponsNames)Random.Range(0, weaponsDict.Count));

		foreach(Grenade g in GetComponentsInChildren<Grenade>(true))
		{
			grenadesDict.Add(g.grenadeName, g);
			g.InitGrenade();
		}

		ChangeGrenade((GlobalData.GrenadesNames)Random.Range(0, grenadesDict.Count));
	}
	
	void LateUpdate ()
	{

		grenadeTimeout -= Time.deltaTime;

		// Runs every frame while shoot is set; Weapon.Shoot applies its own fire rate.
		if(shoot)
			curWeapon.Shoot();

		if (Input.GetKeyUp(KeyCode.UpArrow))
		{
			ChangeWeapon(1);
		}

		if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			ChangeWeapon(-1);
		}

		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			ChangeGrenade(1);
		}

		if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			ChangeGrenade(-1);
		}
	}

	public void ThrowGrenade ()
	{
		if(grenadeTimeout > 0)
			return;

		// The cooldown starts even when no PoolMaster exists to spawn the grenade.
		grenadeTimeout = curGrenade.cooldown;

		if(PoolMaster.instance!=null)
		{
			 PoolMaster.instance.SendSpawnGrenade(curGrenade.grenadeName.ToString(), grenFirePoint.position, grenFirePoint.rotation, photonView.viewID, true);
		}
	}

	public bool CanThrowGrenade ()
	{
		if(curGrenade!=null && grenadeTimeout < 0)
			return true;

		return false;
	}

	public float GetGrenadeTime ()
	{
		if(curGrenade == null)
			return 0;

		// Returns the fraction recharged: a cooldown of 4 with 1 second left gives 0.75.
		return 1-Mathf.Clamp01(grenadeTimeout/curGrenade.cooldown);
	}

	public void ChangeGrenade (GlobalData.GrenadesNames grenadename)
	{
		curGrenade = grenadesDict[grenadename];
	}

	public void ChangeGrenade (int dir)
	{
		// The highest enum value bounds the cycle; stepping past either end wraps to the other
		// end.
		int grenadeNum = (int)System.Linq.Enumerable.Max(System.Enum.GetValues(typeof(GlobalData.GrenadesNames)).Cast<int>());

		int weapon = 0;
		if(curGrenade!=null)
			weapon = (int)curGrenade.grenadeName + dir;

		if(weapon > grenadeNum)
			weapon = 0;
		if(weapon < 0)
			weapon = grenadeNum;

		// Missing names are skipped by widening the step in the same direction, for up to 10
		// tries.
		for(int i = 0; !grenadesDict.ContainsKey( (GlobalData.GrenadesNames)weapon ) && i < 10; i++)
		{
			dir += dir > 0 ? 1:-1;

			weapon = (int)curGrenade.grenadeName + dir;
			if(weapon > grenadeNum)
				weapon = 0;
			if(weapon < 0)
				weapon = grenadeNum;
		}

		curGrenade = grenadesDict[ (GlobalData.GrenadesNames)weapon ];
	}

    public void ChangeWeapon (GlobalData.WeaponsNames weaponName)
    {
        weaponsDict[curWeapon.weaponName].gameObject.SetActive(false);
        curWeapon = null;
        // Keeps drawing random names until one is registered, so the loop ends only when the
        // dictionary holds a weapon.
        while(curWeapon == null)
        {
            if(weaponsDict.ContainsKey(weaponName))
            {
                curWeapon = weaponsDict[weaponName];
            }
            weaponName = (GlobalData.WeaponsNames)Random.Range(0, weaponsDict.Count);
        }
        weaponsDict[curWeapon.weaponName].gameObject.SetActive(true);
    }

	public void ChangeWeapon (int dir)
	{
		int weaponsNum = (int)System.Linq.Enumerable.Max(System.Enum.GetValues(typeof(GlobalData.WeaponsNames)).Cast<int>());
		weaponsDict[curWeapon.weaponName].gameObject.SetActive(false);

		int w = (int)curWeapon.weaponName + dir; 
		if(w > weaponsNum)
			w = 0;
		if(w < 0)
			w = weaponsNum;

		// With names 0 to 4, current 2 and dir +1, a missing 3 makes dir 2, which lands on 4.
		for(int i = 0; !weaponsDict.ContainsKey( (GlobalData.WeaponsNames)w ) && i < 10; i++)
		{
			dir += dir > 0 ? 1:-1;

			w = (int)curWeapon.weaponName + dir; 
			if(w > weaponsNum)
				w = 0;
			if(w < 0)
				w = weaponsNum;
		}

		curWeapon = weaponsDict[ (GlobalData.WeaponsNames)w ];

		weaponsDict[curWeapon.weaponName].gameObject.SetActive(true);
	}

	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if(curGrenade == null)
			return;
		
		if(stream.isWriting)
		{
			// Sent as an int; the reader unboxes it straight to WeaponsNames and switches only
			// when it differs.
			stream.SendNext((int)curWeapon.weaponName);
		}else{
			GlobalData.WeaponsNames weaponsname = (GlobalData.WeaponsNames)stream.ReceiveNext();
			if(weaponsname != curWeapon.weaponName)
				ChangeWeapon(weaponsname);
		}
	}
}
