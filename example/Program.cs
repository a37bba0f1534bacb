/*
 * Scenes are built in code: Main hooks Build into Host.onLoad, so each Application.LoadLevel first
 * destroys every object not kept and then calls Build with the scene name. Build routes "Arena" to
 * the survival setup and "Level" to the campaign setup; any other name builds nothing. The helpers
 * make templates through Prefab, whose isPrefab flag keeps them out of FindObjectsOfType until
 * Instantiate makes live copies. Level scripts are made inactive and switched on only after their
 * fields are filled, so OnEnable sends find them ready.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. Builds in code each scene that the game loads, runs 0.1 s frames and
/// prints the scene's objects and the HUD's texts.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Host.onLoad = Build;
		Application.LoadLevel(args[0]);

		// The frame count is the seconds in args[1] times ten, so "3" gives 30 frames of 0.1 s. An
		// Application.Quit call from a script stops the loop early.
		for (int i = 0; i < float.Parse(args[1]) * 10 && !Host.quit; i++)
		{
			Host.Frame(0.1f);
		}

		System.Console.WriteLine("Scene: " + Application.loadedLevelName);
		// The count is per exact name, so "Enemy1(Clone)" is listed apart from "Enemy1". Templates
		// and inactive objects are left out because FindObjectsOfType skips them.
		foreach (var group in Object.FindObjectsOfType<Transform>().GroupBy(t => t.gameObject.name).OrderBy(g => g.Key))
		{
			System.Console.WriteLine(group.Key + " x" + group.Count());
		}
		foreach (Text text in Object.FindObjectsOfType<Text>())
		{
			System.Console.WriteLine(text.gameObject.name + ": " + text.text);
		}
	}

	public static void Build(string scene)
	{
		if (scene == "Arena")
		{
			Arena();
		}
		if (scene == "Level")
		{
			Level();
		}
	}

	static void Arena()
	{
		Menu();
		GameObject terrain = New("Terrain", null, new Vector3(145, 0, 190));
		terrain.AddComponent<Collider>().size = new Vector3(76, 1, 66);
		Player(false);

		// The object is made inactive so that no OnEnable reaches LevelScript before its lists are
		// set; SetActive(true) below sends it once everything is filled.
		LevelScript level = New("LevelScript", null, default, false).AddComponent<LevelScript>();
		level.spawnPoints = Doors();
		level.ai1 = Prefab("Enemy1");
		level.ai2 = Prefab("Enemy2");
		level.ai3 = Prefab("Enemy3");
		level.ammoList = new List<GameObject> { Crate() };
		level.gameObject.SetActive(true);
	}

	static void Level()
	{
		Menu();
		LevelScript1 level = New("LevelScript1", null, default, false).AddComponent<LevelScript1>();
		level.playerStartPoint = New("PlayerStart", null, new Vector3(5, 1, 5)).transform;
		level.FPSPlayerPrefab = Player(true);
		// Each Prefab call returns a one-item list, so the joined list is exactly [Enemy1, Enemy2,
		// Enemy3], and the indexes below pick from it.
		List<GameObject> enemies = Prefab("Enemy1").Concat(Prefab("Enemy2")).Concat(Prefab("Enemy3")).ToList();
		level.levelPrefab = new List<GameObject>
		{
			Campaign("Level1", 10, new List<GameObject> { enemies[0], enemies[0], enemies[1] }, 1),
			Campaign("Level2", 8, new List<GameObject> { enemies[0], enemies[1], enemies[2] }, 2)
		};
		level.spawnPoints = Doors();
		level.ammoSpawnPoints = new List<GameObject> { New("AmmoPoint", null, new Vector3(20, 0, 20)), New("AmmoPoint", null, new Vector3(-20, 0, 20)) };
		level.levelPanel = New("LevelPanel", null, default, false);
		level.gameObject.SetActive(true);
	}

	static GameObject New(string name, Transform parent = null, Vector3 position = default, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = position;
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// Marking the root is enough: FindObjectsOfType tests g.Root.isPrefab, so the children of a
	/// template are hidden as well.
	/// </summary>
	static List<GameObject> Prefab(string name)
	{
		GameObject prefab = New(name);
		prefab.isPrefab = true;
		return new List<GameObject> { prefab };
	}

	static void Menu()
	{
		GameMenu menu = New("GameMenu").AddComponent<GameMenu>();
		menu.scoresText = New("Scores", menu.transform).AddComponent<Text>();
		menu.bestScoresText = New("BestScores", menu.transform).AddComponent<Text>();
		menu.ammoText = New("Ammo", menu.transform).AddComponent<Text>();
		menu.loadingImage = New("LoadingImage", menu.transform, default, false);
	}

	/// <summary>
	/// In the campaign the player is a template that the level script spawns; in the Arena it is
	/// live at (0, 1, 0). AllWeaponList index 4 is the bat, which is the only owned weapon at the
	/// start and the only weapon object created active.
	/// </summary>
	static GameObject Player(bool prefab)
	{
		GameObject player = New("FPSPlayer", null, new Vector3(0, 1, 0));
		player.isPrefab = prefab;
		player.tag = "Player";
		player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
		player.AddComponent<PlayerHealth>();
		player.AddComponent<FPSController>();
		WeaponChange weapons = player.AddComponent<WeaponChange>();
		weapons.AllWeaponList = new List<GameObject>
		{
			Weapon<WeaponController>("Rifle", player, 30),
			Weapon<WeaponController>("Pistol", player, 12),
			Weapon<WeaponController>("SMG", player, 25),
			Weapon<ShotgunController>("Shotgun", player, 6),
			New("Bat", player.transform)
		};
		weapons.AllWeaponList[4].AddComponent<BitaController>();
		weapons.weaponList = new List<GameObject> { weapons.AllWeaponList[4] };
		return player;
	}

	/// <summary>
	/// A full clip is loaded and twice a clip is held in reserve, e.g. the rifle starts at 30
	/// loaded and 60 in reserve.
	/// </summary>
	static GameObject Weapon<T>(string name, GameObject player, int clip) where T : WeaponController, new()
	{
		T weapon = New(name, player.transform, default, false).AddComponent<T>();
		weapon.bulletsClip = clip;
		weapon._bullets = clip;
		weapon.bullets = clip * 2;
		return weapon.gameObject;
	}

	/// <summary>
	/// The four doors stand at x = 0, 10, 20 and 30, each with a child spawn point at the same
	/// position. The spawn points are returned, not the doors.
	/// </summary>
	static List<GameObject> Doors()
	{
		List<GameObject> points = new List<GameObject>();
		for (int i = 0; i < 4; i++)
		{
			GameObject door = New("Door", null, new Vector3(i * 10, 0, 0));
			door.AddComponent<Animation>();
			door.AddComponent<DoorAnimation>();
			points.Add(New("SpawnPoint", door.transform, door.transform.position));
		}
		return points;
	}

	/// <summary>
	/// The parachute stays active while both particle objects start inactive.
	/// </summary>
	static GameObject Crate()
	{
		GameObject crate = Prefab("AmmoCrate")[0];
		crate.AddComponent<AudioSource>();
		crate.AddComponent<MeshRenderer>();
		crate.AddComponent<Rigidbody>();
		RandomPickup pickup = crate.AddComponent<RandomPickup>();
		pickup.parashut = New("Parachute", crate.transform);
		pickup.particle1 = New("Particle1", crate.transform, default, false);
		pickup.particle2 = New("Particle2", crate.transform, default, false);
		return crate;
	}

	/// <summary>
	/// Each crate is a fresh template, so Level1 (10 s, three enemies, one crate) and Level2 (8 s,
	/// three enemies, two crates) share no crate objects.
	/// </summary>
	static GameObject Campaign(string name, float respawnTime, List<GameObject> enemies, int crates)
	{
		LevelClass level = Prefab(name)[0].AddComponent<LevelClass>();
		level.respawnTime = respawnTime;
		level.enemyList = enemies;
		level.ammoList = Enumerable.Range(0, crates).Select(i => Crate()).ToList();
		return level.gameObject;
	}
}
