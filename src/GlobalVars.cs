using System;

// The held gun's ammo counts, for the HUD.
[Serializable]
public class GlobalVars
{
	public static int currentAmmo;

	public static int maxCurrentAmmo;

	public static int magazineAmmo;

	public static int maxMagazineAmmo;
}
