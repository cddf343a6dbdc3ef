/*
 * Stores the player's current gun object; Program.Build assigns it.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerHealthScript : MonoBehaviour
{
	public GameObject currentGun;
}
