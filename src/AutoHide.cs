/*
 * Disables its own GameObject as soon as Awake runs.
 */
using UnityEngine;
using TMPro;

public class AutoHide : MonoBehaviour
{
	private void Awake()
	{
		gameObject.SetActive(false);
	}
}
