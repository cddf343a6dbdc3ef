// The host's part, played as an engine would: builds what a scene holds for the two scripts and runs
// frames of the stand-in's frame loop for each typed command.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds a small scene in the stub engine's shared static lists, then drives it with text
/// commands. Build clears the scene and creates a tagged main camera, a player whose
/// PlayerHealthScript points at the gun object, the configured gun with its non-live prefabs, and
/// an ammo box. Run turns one command into Input entries or gun flags, steps frames for the given
/// seconds, and steps one more. It then reports the published counts and a tally of scene objects
/// by name. Build has to run before any Run, since Run uses the gun, box and player fields.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set by Build and read by Run and the tests; each Build replaces them.
	/// </summary>
	public static ShootScript gun;

	public static AmmoScript box;

	public static Collider player;

	public static void Main()
	{
		Build();
		for (string line; (line = Console.ReadLine()) != null && line != "quit";)
			Console.WriteLine(Run(line));
	}

	public static void Build()
	{
		// Clearing first lets Build be called again for every test without objects from an earlier
		// scene staying in it.
		GameObject.scene.Clear();
		var camera = new GameObject("Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(2, 1.6f, -3);
		camera.transform.rotation = new Quaternion(0, 0.38268343f, 0, 0.9238795f); // 45 degrees about y
		var playerObject = new GameObject("Player") { tag = "Player" };
		player = playerObject.AddComponent<Collider>();
		var gunObject = new GameObject("Gun");
		playerObject.AddComponent<PlayerHealthScript>().currentGun = gunObject;
		gun = gunObject.AddComponent<ShootScript>();
		gun.isHolding = true;
		gun.currentAmmo = gun.maxCurrentAmmo = 10;
		gun.magazineAmmo = gun.maxMagazineAmmo = 20;
		gun.fireRate = 0.1f;
		gun.reloadTime = 1;
		gun.Speed = 1000;
		// The bullet and effect objects are made with live: false, so they stay out of the scene,
		// get no Update, and are not counted by Run; only copies made by Instantiate join the
		// scene.
		gun.Bullet = new GameObject("Bullet", live: false).transform;
		gun.Bullet.gameObject.AddComponent<Rigidbody>();
		gun.shootArea = new GameObject("ShootArea").transform;
		gun.muzzleFlash = new GameObject("MuzzleFlash", live: false);
		gun.shootingSound = new GameObject("ShotSound", live: false);
		gun.reloadingSound = new GameObject("ReloadSound", live: false);
		gun.noAmmoSound = new GameObject("NoAmmoSound", live: false);
		gun.reloadGUI = new GameObject("ReloadGUI", live: false);
		box = new GameObject("AmmoBox").AddComponent<AmmoScript>();
		box.pickUpAmmo = new GameObject("PickUpEffect", live: false);
	}

	public static string Run(string command)
	{
		var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// A missing or unparsable second word gives 0 seconds, so "wait" and "wait x" behave
		// alike.
		var seconds = words.Length > 1 && float.TryParse(words[1], out var given) ? given : 0;
		switch (words.FirstOrDefault())
		{
			case "fire": Input.pressed.Add("Fire1"); break;
			// Adding to both sets makes the first frame see a press and later frames see the
			// button held, because RunFrame clears pressed after every frame.
			case "hold": Input.held.Add("Fire1"); Input.pressed.Add("Fire1"); break;
			case "r": Input.pressed.Add("r"); break;
			case "auto": gun.automaticWeapon = !gun.automaticWeapon; break;
			case "down": gun.isHolding = false; break;
			case "up": gun.isHolding = true; break;
			// The implicit bool is false once the box or its object is destroyed, so walking again
			// does nothing.
			case "walk": if (box) box.OnTriggerEnter(player); break;
			case "wait": break;
			default: return "unknown command: " + command;
		}
		// The frame count is seconds / deltaTime rounded, with a minimum of one: at 0.02, "hold
		// 0.5" runs 25 frames and a bare command runs 1.
		for (var frame = 0; frame < Math.Max(1, Math.Round(seconds / Time.deltaTime)); frame++)
			Engine.RunFrame();
		// Releasing the button here makes a hold last only for its own command.
		Input.held.Clear();
		Engine.RunFrame(); // Update copies the counts into GlobalVars before it acts, so one more frame shows them
		return $"loaded {GlobalVars.currentAmmo}/{GlobalVars.maxCurrentAmmo} spare {GlobalVars.magazineAmmo}/{GlobalVars.maxMagazineAmmo} reloading {gun.reloading} gun {gun.transform.position} | "
			+ string.Join(", ", GameObject.scene.GroupBy(g => g.name).Select(g => g.Key + " " + g.Count()));
	}
}
