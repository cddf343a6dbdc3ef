/*
 * These xunit tests drive the scripts only through Program.Build and Program.Run, then read the
 * gun's fields, GlobalVars and name counts in the scene. The constructor rebuilds the scene and
 * runs a bare command, so Start and the first Updates have run before a test sets counts on the
 * gun.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// GlobalVars and the scene are static: all tests stay in this one class, which xunit runs one at a time.
public class JobTests
{
	readonly ShootScript gun;

	public JobTests()
	{
		Program.Build();
		Program.Run("wait");
		gun = Program.gun;
	}

	/// <summary>
	/// Only live objects are counted, so for a prefab this counts only its copies still in the
	/// scene.
	/// </summary>
	static int Count(string name) => GameObject.scene.Count(g => g.name == name);

	[Fact]
	public void HeldGunFollowsTheCameraPublishesItsCountsAndGoesBackWhenPutDown()
	{
		gun.magazineAmmo = 15;
		Program.Run("fire");
		Program.Run("wait 2");
		var camera = Camera.main.transform;
		Assert.Equal((camera.position + camera.up * gun.holdHeight + camera.right * gun.holdSide + camera.forward * gun.holdForward).ToString(), gun.transform.position.ToString());
		Assert.Equal(camera.forward.ToString(), gun.transform.forward.ToString());
		// One shot leaves 10 − 1 = 9 loaded; the spare stays at the 15 set above.
		Assert.Equal((9, 10, 15, 20), (GlobalVars.currentAmmo, GlobalVars.maxCurrentAmmo, GlobalVars.magazineAmmo, GlobalVars.maxMagazineAmmo));
		Program.Run("down");
		Assert.Equal("(0.00, 0.00, 0.00)", gun.transform.position.ToString());
	}

	[Fact]
	public void EachPressFiresOneBulletFromTheCameraAndAnEmptyPressReloads()
	{
		Program.Run("fire");
		// With automatic off, the asserts expect a single bullet from the press and 25 held
		// frames, so two in all with the earlier fire.
		Program.Run("hold 0.5");
		var camera = Camera.main.transform;
		var bullet = GameObject.scene.Last(g => g.name == "Bullet").transform;
		Assert.Equal((8, 2, 2, 2), (gun.currentAmmo, Count("Bullet"), Count("MuzzleFlash"), Count("ShotSound")));
		Assert.Equal((camera.position + camera.forward * 2).ToString(), bullet.position.ToString());
		Assert.Equal((camera.forward * gun.Speed).ToString(), bullet.rigidbody.force.ToString());
		Assert.Same(gun.shootArea, GameObject.scene.Last(g => g.name == "MuzzleFlash").transform.parent);
		gun.currentAmmo = 0;
		Program.Run("fire");
		Assert.True(gun.reloading);
	}

	[Fact]
	public void AutomaticFiresEveryFireRateWhileHeldAndRetriesAnEmptyReloadAsOften()
	{
		Program.Run("auto");
		Program.Run("hold 0.5");
		// 25 held frames at 0.02 s make 0.5 s; at fireRate 0.1 that is 5 shots, leaving 10 − 5 = 5
		// loaded.
		Assert.Equal((5, 5), (gun.currentAmmo, Count("Bullet")));
		gun.currentAmmo = gun.magazineAmmo = 0;
		Program.Run("hold 0.5");
		// With nothing loaded or spare, the same 0.1 s spacing gives five no-ammo sounds.
		Assert.Equal(5, Count("NoAmmoSound"));
	}

	[Fact]
	public void ReloadFillsTheGunAfterTheWaitAndIgnoresPressesMeanwhile()
	{
		gun.currentAmmo = 7;
		Program.Run("r");
		Program.Run("fire");
		Program.Run("r");
		// The press and the second r made during the reload are expected to change nothing.
		Assert.Equal((7, true, 1, 1), (gun.currentAmmo, gun.reloading, Count("ReloadSound"), Count("ReloadGUI")));
		Program.Run("wait 1");
		// After reloadTime 1, the gun holds 7 + 3 = 10 loaded and 20 − 3 = 17 spare.
		Assert.Equal((10, 17, false, 0), (gun.currentAmmo, gun.magazineAmmo, gun.reloading, Count("ReloadGUI")));
	}

	[Fact]
	public void ReloadWhenFullDoesNothingWithNoSpareSoundsAndOtherwiseTakesAllSpare()
	{
		Program.Run("r");
		Assert.Equal((false, 0), (gun.reloading, Count("ReloadSound")));
		gun.currentAmmo = 3;
		gun.magazineAmmo = 2;
		Program.Run("r");
		// Rounds picked up while the gun is put down count too.
		Program.Run("down");
		Program.Run("walk");
		Program.Run("wait 1");
		// 3 loaded plus 2 spare makes 5, plus the box's rounds, and all of it ends up loaded.
		Assert.Equal((5 + Program.box.weaponAmmo, 0, 0), (gun.currentAmmo, gun.magazineAmmo, Count("ReloadGUI")));
		Program.Run("up");
		Program.Run("fire");
		Program.Run("r");
		Assert.Equal((false, 1), (gun.reloading, Count("NoAmmoSound")));
	}

	[Fact]
	public void HeldGunCapsSpareAndGivesExcessLoadedBack()
	{
		gun.magazineAmmo = 40;
		Program.Run("wait");
		// 40 spare is cut to maxMagazineAmmo, 20.
		Assert.Equal(20, gun.magazineAmmo);
		gun.magazineAmmo = 15;
		gun.currentAmmo = 14;
		Program.Run("wait");
		// 14 loaded over a maximum of 10 gives 4 back, so the spare becomes 15 + 4 = 19.
		Assert.Equal((10, 19), (gun.currentAmmo, gun.magazineAmmo));
	}

	[Fact]
	public void PlayerPicksUpTheBoxIntoTheCurrentGunsSpare()
	{
		gun.magazineAmmo = 15;
		Program.Run("wait");
		Program.Run("walk");
		Assert.InRange(Program.box.weaponAmmo, 1, 5);
		Assert.Equal((15 + Program.box.weaponAmmo, 0, 1), (gun.magazineAmmo, Count("AmmoBox"), Count("PickUpEffect")));
	}

	[Fact]
	public void PickupIsRefusedAtFullSpareAndForAnythingButThePlayer()
	{
		Program.Run("walk");
		// Build leaves the spare full at 20, so the box stays and no effect appears.
		Assert.Equal((20, 1, 0), (gun.magazineAmmo, Count("AmmoBox"), Count("PickUpEffect")));
		gun.magazineAmmo = 15;
		Program.Run("wait");
		// The Rock collider keeps the default "Untagged" tag, so it is not the player.
		Program.box.OnTriggerEnter(new GameObject("Rock").AddComponent<Collider>());
		Assert.Equal((1, 0), (Count("AmmoBox"), Count("PickUpEffect")));
	}
}
