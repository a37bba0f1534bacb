using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's weapons: every weapon object, the owned ones, and which one is held.
/// </summary>
public class WeaponChange : MonoBehaviour
{
	public List<GameObject> AllWeaponList;
	public List<GameObject> weaponList;

	/// <summary>
	/// Holds the newest owned weapon and puts the others away.
	/// </summary>
	public void NewWeapon()
	{
		foreach (GameObject w in AllWeaponList)
		{
			w.SetActive(w == weaponList[weaponList.Count - 1]);
		}
	}
}
