/*
 * Hides its GameObject as soon as it starts by deactivating it.
 */
using UnityEngine;

public class DisableObject : MonoBehaviour
{
	void Start()
	{
		this.gameObject.SetActive(false);
	}
}
