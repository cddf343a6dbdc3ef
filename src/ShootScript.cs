/*
 * Positions a held weapon in front of the main camera, fires rigidbody projectiles and tracks
 * ammunition in two counts, currentAmmo and magazineAmmo. While isHolding is set, each frame
 * Update copies the four ammo counts into GlobalVars and eases the weapon toward a hold point set
 * relative to the camera. On fire input it spawns bullet, flash and sound objects. ReloadFunction
 * runs as a coroutine, and its reloading flag blocks both firing paths and further reloads until
 * its wait ends. When the weapon is not held, it snaps back to where it stood at Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShootScript : MonoBehaviour
{
	[HideInInspector]
	public GameObject cameraObject;

	[HideInInspector]
	public Vector3 gunPosition;

	public float smoothDamp = 8;

	public float rotateSpeed = 0.3f;

	public float holdHeight = -0.1f;

	public float holdSide = 0.1f;

	public float holdForward = 0.5f;

	public int currentAmmo;

	public int maxCurrentAmmo;

	public int magazineAmmo;

	public int maxMagazineAmmo;

	public Transform Bullet;

	public float Speed;

	public Transform shootArea;

	public GameObject muzzleFlash;

	public GameObject shootingSound;

	public GameObject reloadingSound;

	public GameObject noAmmoSound;

	public bool automaticWeapon;

	public bool isHolding;

	public float fireRate;

	[HideInInspector]
	public float timerFireRate;

	public GameObject reloadGUI;

	[HideInInspector]
	public bool reloading;

	public float reloadTime;

	[HideInInspector]
	public Transform newBullet;

	[HideInInspector]
	public GameObject holdMuzzleFlash;

	[HideInInspector]
	public GameObject holdShootingSound;

	[HideInInspector]
	public GameObject holdNoAmmoSound;

	[HideInInspector]
	public GameObject holdReloadingSound;

	[HideInInspector]
	public Vector3 positionGUI;

	[HideInInspector]
	public PlayerHealthScript playerScript;

	[HideInInspector]
	public Vector3 initialPosition;

	/// <summary>
	/// Records the spawn position that Update restores whenever isHolding is false.
	/// </summary>
	public virtual void Start()
	{
		initialPosition = transform.position;
		positionGUI.x = 0.5f;
		positionGUI.y = 0.48f;
		positionGUI.z = 0;
	}

	public virtual void Update()
	{
		// Tag lookups run each frame only while the cached reference is still missing.
		if (!playerScript)
			playerScript = (PlayerHealthScript)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerHealthScript));
		if (!cameraObject)
			cameraObject = GameObject.FindWithTag("MainCamera");
		if (isHolding)
		{
			GlobalVars.currentAmmo = currentAmmo;
			GlobalVars.maxCurrentAmmo = maxCurrentAmmo;
			GlobalVars.magazineAmmo = magazineAmmo;
			GlobalVars.maxMagazineAmmo = maxMagazineAmmo;
			if (cameraObject)
			{
				// The offset follows the camera's own axes, so the hold point turns with the view;
				// with the defaults it sits 0.1 below, 0.1 right and 0.5 ahead of the camera.
				gunPosition = cameraObject.transform.position + cameraObject.transform.up * holdHeight + cameraObject.transform.right * holdSide + cameraObject.transform.forward * holdForward;
				// Lerp by a factor scaled by the frame time eases toward the target: with
				// smoothDamp 8 and a 0.016 s frame, it covers about 27% of the remaining gap each
				// frame.
				transform.position = Vector3.Lerp(transform.position, gunPosition, smoothDamp * 2.1f * Time.deltaTime);
				transform.rotation = Quaternion.Slerp(transform.rotation, cameraObject.transform.rotation, smoothDamp * Time.deltaTime);
			}
			if (automaticWeapon)
			{
				if (Input.GetButton("Fire1") && !reloading)
				{
					// The timer counts down only while Fire1 is held; once it is no longer
					// positive, a shot or a reload happens and the timer resets to fireRate, so
					// holding the button acts once per fireRate seconds.
					timerFireRate -= Time.deltaTime;
					if (!(timerFireRate > 0))
					{
						if (currentAmmo > 0)
						{
							// The bullet spawns two units ahead of the camera and is then pushed
							// along the camera's forward direction with force Speed.
							newBullet = (Transform)Instantiate(Bullet, cameraObject.transform.position + cameraObject.transform.forward * 2, cameraObject.transform.rotation);
							holdMuzzleFlash = (GameObject)Instantiate(muzzleFlash, shootArea.position, shootArea.rotation);
							holdShootingSound = (GameObject)Instantiate(shootingSound, shootArea.position, shootArea.rotation);
							currentAmmo--;
							newBullet.rigidbody.AddForce(cameraObject.transform.forward * Speed);
						}
						else
							StartCoroutine(ReloadFunction());
						timerFireRate = fireRate;
					}
				}
			}
			else
			if (Input.GetButtonDown("Fire1") && !reloading)
				if (currentAmmo > 0)
				{
					// The semi-automatic path acts once per press and uses Camera.main rather than
					// the cached cameraObject.
					newBullet = (Transform)Instantiate(Bullet, Camera.main.transform.position + Camera.main.transform.forward * 2, Camera.main.transform.rotation);
					holdMuzzleFlash = (GameObject)Instantiate(muzzleFlash, shootArea.position, shootArea.rotation);
					holdShootingSound = (GameObject)Instantiate(shootingSound, shootArea.position, shootArea.rotation);
					currentAmmo--;
					newBullet.rigidbody.AddForce(Camera.main.transform.forward * Speed);
				}
				else
					StartCoroutine(ReloadFunction());
			if (Input.GetKeyDown("r"))
				StartCoroutine(ReloadFunction());
			// These clamps keep both counts in range, and any surplus in currentAmmo moves to
			// magazineAmmo: currentAmmo 12 with a maximum of 10 returns 2.
			if (magazineAmmo > maxMagazineAmmo)
				magazineAmmo = maxMagazineAmmo;
			if (currentAmmo > maxCurrentAmmo)
			{
				magazineAmmo += currentAmmo - maxCurrentAmmo;
				currentAmmo = maxCurrentAmmo;
			}
			// Parenting to shootArea makes the spawned flash and sound follow the muzzle.
			if (holdMuzzleFlash)
				holdMuzzleFlash.transform.parent = shootArea;
			if (holdShootingSound)
				holdShootingSound.transform.parent = shootArea;
		}
		else
			transform.position = initialPosition;
	}

	public virtual IEnumerator ReloadFunction()
	{
		GameObject holdGUI=null;
		// Nothing happens while a reload is already running or when currentAmmo is full.
		if (!reloading && currentAmmo != maxCurrentAmmo)
		{
			// A full refill happens when magazineAmmo exceeds the shortfall: currentAmmo 3, a
			// maximum of 10 and magazineAmmo 20 end as 10 and 13.
			if (maxCurrentAmmo - currentAmmo < magazineAmmo)
			{
				holdReloadingSound = (GameObject)Instantiate(reloadingSound, shootArea.position, shootArea.rotation);
				if (holdReloadingSound)
					holdReloadingSound.transform.parent = shootArea;
				reloading = true;
				// Put reloadGUI at the aiming cursor to show the gun is reloading.
				holdGUI = (GameObject)Instantiate(reloadGUI, positionGUI, transform.rotation);
				yield return new WaitForSeconds(reloadTime);
				magazineAmmo -= maxCurrentAmmo - currentAmmo;
				currentAmmo = maxCurrentAmmo;
				reloading = false;
				Destroy(holdGUI);
			}
			else
			if (magazineAmmo == 0)
			{
				// When magazineAmmo is empty, only the no-ammo sound plays and reloading stays
				// false.
				holdNoAmmoSound = (GameObject)Instantiate(noAmmoSound, shootArea.position, shootArea.rotation);
				if (holdNoAmmoSound)
					holdNoAmmoSound.transform.parent = shootArea;
			}
			else
			{
				holdReloadingSound = (GameObject)Instantiate(reloadingSound, shootArea.position, shootArea.rotation);
				if (holdReloadingSound)
					holdReloadingSound.transform.parent = shootArea;
				reloading = true;
				yield return new WaitForSeconds(reloadTime);
				// A partial refill moves whatever remains: currentAmmo 3, a maximum of 10 and
				// magazineAmmo 5 end as 8 and 0; a shortfall exactly equal to magazineAmmo also
				// lands here.
				currentAmmo += magazineAmmo;
				magazineAmmo = 0;
				reloading = false;
				Destroy(holdGUI);
			}
		}
	}
}
