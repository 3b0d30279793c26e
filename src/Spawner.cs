/*
 * On its first Update, the master client spawns objPrefab as a scene object at the spawner's pose
 * and sends it a buffered Init RPC carrying the spawner's view ID, so players who join later also
 * receive it. Other clients only mark themselves done and never spawn.
 */
using UnityEngine;

public class Spawner : Photon.PunBehaviour {

	public GameObject objPrefab;

	GameObject go;

	bool init;

	void Update ()
	{
		if(!init)
		SpawnObject();
	}

	void SpawnObject ()
	{
		if(!PhotonNetwork.isMasterClient)
		{
			init = true;
			return;
		}
			
		init = true;
		go = PhotonNetwork.InstantiateSceneObject(objPrefab.name, transform.position, transform.rotation, 0, null);
		go.GetComponent<PhotonView>().RPC("Init", PhotonTargets.AllBufferedViaServer, photonView.viewID);
		PhotonNetwork.SendOutgoingCommands();
	}
}
