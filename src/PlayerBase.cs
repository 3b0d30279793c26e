/*
 * Coroutine that waits t seconds and then has MapOptions destroy this game object online.
 */
using UnityEngine;
using System.Collections;

public partial class PlayerBase : Photon.PunBehaviour
{
	public IEnumerator WaitDelete (float t)
	{
		yield return new WaitForSeconds(t);
		MapOptions.instance.DestroyObjectOnline(gameObject);
	}
}
