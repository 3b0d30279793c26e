/*
 * On each enable, hands this Animator to the parent PlayerMovement and reparents the heads and
 * weapons transforms under their given parents. It then zeroes their local position and rotation,
 * along with this object's own.
 */
using UnityEngine;

public class SkinnedMeshApplier : MonoBehaviour
{
	public Transform headsTransform;
	public Transform headsParentTransform;
	
	public Transform weaponsTransform;
	public Transform weaponsParentTransform;
	
	private PlayerMovement playerMovement;

	private void OnEnable()
	{
		// Looked up once and reused on later enables.
		if(!playerMovement)
			playerMovement = GetComponentInParent<PlayerMovement>();
		
		playerMovement.SetAnimator(GetComponent<Animator>());
		
		headsTransform.SetParent(headsParentTransform);
		headsTransform.localPosition = Vector3.zero;
		headsTransform.localRotation = Quaternion.identity;
		
		weaponsTransform.SetParent(weaponsParentTransform);
		weaponsTransform.localPosition = Vector3.zero;
		weaponsTransform.localRotation = Quaternion.identity;

		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}
