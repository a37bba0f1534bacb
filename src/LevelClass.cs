using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One campaign level: the seconds between enemies, and the enemies and ammo crates it spawns, in order.
/// </summary>
public class LevelClass : MonoBehaviour
{
	public float respawnTime;
	public List<GameObject> enemyList;
	public List<GameObject> ammoList;
}
