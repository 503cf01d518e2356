/*
 * Base class for pooled objects: Activate(parent) reparents, resets local position, rotation and
 * scale, then enables it; Deactivate disables it.
 */
using UnityEngine;

public class AssetPoolItem : MonoBehaviour
{
	public void Activate(Transform parent)
	{
		transform.SetParent(parent);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

		Activate();
	}

	public virtual void Activate()
	{
		gameObject.SetActive(true);
	}

	public virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
