/*
 * Ammo pickup that, on contact with a "Player"-tagged collider whose global magazine isn't full,
 * spawns the pickUpAmmo object, adds its rounds to the current gun's magazine, then destroys
 * itself.
 */
using System;
using UnityEngine;

[Serializable]
public class AmmoScript : MonoBehaviour
{
	public int weaponAmmo;

	public GameObject pickUpAmmo;

	public virtual void Start()
	{
		// The integer Range excludes its upper bound, so this yields 1 to 5 rounds.
		weaponAmmo = UnityEngine.Random.Range(1, 6);
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(Collider collider)
	{
		if (collider.transform.tag == "Player" && GlobalVars.magazineAmmo != GlobalVars.maxMagazineAmmo)
		{
			Instantiate(pickUpAmmo, transform.position, transform.rotation);
			((ShootScript)((PlayerHealthScript)collider.GetComponent(typeof(PlayerHealthScript))).currentGun.GetComponent(typeof(ShootScript))).magazineAmmo += weaponAmmo;
			Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
