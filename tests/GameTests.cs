using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scenes that the start builds; one class, since the engine stand-in's state is global.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Host.Reset leaves onLoad untouched, so Build is installed again to make LoadLevel build the
	/// scenes.
	/// </summary>
	public GameTests()
	{
		Host.Reset();
		Host.onLoad = Program.Build;
	}

	/// <summary>
	/// Ten frames make one second of game time.
	/// </summary>
	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Host.Frame(0.1f);
		}
	}

	/// <summary>
	/// A prefix matches templates and clones alike, but templates never count because
	/// FindObjectsOfType skips them; "Enemy" counts all three enemy kinds.
	/// </summary>
	static int Count(string prefix) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name.StartsWith(prefix));
	/// <summary>
	/// Find sees only active, non-template objects, so the HUD must be live.
	/// </summary>
	static string Hud(string name) => GameObject.Find(name).GetComponent<Text>().text;

	[Fact]
	public void ModeMenuSavesTheModeAndLoadsItsArena()
	{
		// Every key is seeded with 7 so that the mode buttons are seen to reset it.
		foreach (string key in new[] { "Scores", "HS", "K", "ScoresD", "HSD", "KDD" })
		{
			PlayerPrefs.SetInt(key, 7);
		}
		PlayerPrefs.SetFloat("AudioVolume", 0.5f);
		ModeSceneScript menu = new GameObject("Menu").AddComponent<ModeSceneScript>();
		menu.loadingPanel = new GameObject("Loading");
		menu.loadingPanel.SetActive(false);
		Run(1);
		Assert.Equal(0.5f, AudioListener.volume);

		menu.SurvivalButton();
		// The default 9 separates a key set to 0 from one that is missing.
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "Scores", "HS", "K", "Mode" }.Select(k => PlayerPrefs.GetInt(k, 9)));
		Assert.True(menu.loadingPanel.activeSelf);
		Assert.Equal("Arena", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<LevelScript>());
		ModeScript mode = new GameObject("Mode").AddComponent<ModeScript>();
		mode.gameObject.SendMessage("OnEnable");
		Assert.Equal(0, mode.m);

		menu.DefenseButton();
		Assert.Equal(new[] { 0, 0, 0, 1 }, new[] { "ScoresD", "HSD", "KDD", "Mode" }.Select(k => PlayerPrefs.GetInt(k, 9)));
		Assert.Equal("ArenaDefense", Application.loadedLevelName);
		PlayerPrefs.SetInt("Mode", 2);
		mode.gameObject.SendMessage("OnEnable");
		Assert.Equal(1, mode.m);

		menu.BackButton();
		Assert.Equal("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void SurvivalWavesGrowHeavierAndCloser()
	{
		Application.LoadLevel("Arena");
		LevelScript level = Object.FindObjectOfType<LevelScript>();
		// Both are pushed to 99 so that the next spawn's change, 99 to 92 and 96, shows alone.
		level.a1 = level.a2 = 99;
		// After 0.9 s no enemy is out yet, and by 1.2 s there is one Enemy1 clone per spawn point,
		// with every door animating.
		Run(9);
		Assert.Equal(0, Count("Enemy"));
		Run(3);
		Assert.Equal(4, Count("Enemy1(Clone)"));
		Assert.All(Object.FindObjectsOfType<Animation>(), door => Assert.True(door.isPlaying));
		Assert.Equal((92, 96), (level.a1, level.a2));
		level.a1 = level.a2 = 99;
		Run(248);
		Assert.Equal(4, Count("Enemy"));
		Run(5);
		Assert.Equal(8, Count("Enemy"));

		// spawnTime is now 24.6: a mixed roll still gives a light wave, then mixed at 24.4 and heavy at 24.2.
		level.a1 = -1;
		level.a2 = 99;
		level.SpawnAI();
		Assert.Equal((12, 0), (Count("Enemy1(Clone)"), Count("Enemy2")));
		level.a1 = -1;
		level.a2 = 99;
		level.SpawnAI();
		Assert.Equal((14, 2), (Count("Enemy1(Clone)"), Count("Enemy2")));
		// Spawn points sit at x = 0, 10, 20 and 30, so x / 20 gives 0 for the first two doors and
		// 1 for the last two. One Enemy2 clone lands in each half.
		Assert.Equal(new[] { 0, 1 }, Object.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == "Enemy2(Clone)").Select(t => (int)t.position.x / 20));
		level.a1 = -1;
		level.a2 = -1;
		level.SpawnAI();
		Assert.Equal((17, 1), (Count("Enemy1(Clone)"), Count("Enemy3")));

		// After 100 more spawns a1 and a2 are checked to stay at 10 and 50.
		for (int i = 0; i < 100; i++)
		{
			level.SpawnAI();
		}
		Assert.Equal((10, 50), (level.a1, level.a2));
		int enemies = Count("Enemy");
		// Frames are stepped one at a time until a wave appears, which lines the test up with the
		// spawn timer. The next waves then come between 4.8 s and 5.4 s apart.
		while (Count("Enemy") == enemies)
		{
			Run(1);
		}
		Run(48);
		Assert.Equal(enemies + 4, Count("Enemy"));
		Run(6);
		Assert.Equal(enemies + 8, Count("Enemy"));
	}

	[Fact]
	public void SurvivalDropsAmmoOnlyOverTerrain()
	{
		Application.LoadLevel("Arena");
		Run(12);
		Vector3 crate = GameObject.Find("AmmoCrate(Clone)").transform.position;
		// The Terrain box is centred on (145, 190) and is 76 by 66, so it spans x 107 to 183 and z
		// 157 to 223. The test checks a slightly narrower band.
		Assert.InRange(crate.x, 110, 180);
		Assert.Equal(15, crate.y);
		Assert.InRange(crate.z, 160, 220);
		// With the Terrain gone, SpawnAmmo must add no crate, so only the first clone is counted.
		Object.Destroy(GameObject.Find("Terrain"));
		Object.FindObjectOfType<LevelScript>().SpawnAmmo();
		Assert.Equal(1, Count("AmmoCrate"));
	}

	[Fact]
	public void SurvivalRunIsSavedWhenThePlayerDies()
	{
		PlayerPrefs.SetInt("BestScores", 10);
		PlayerPrefs.SetInt("BestK", 5);
		// s1 survives the load because it is kept, and the test checks that it is gone after the
		// first frame.
		Object.DontDestroyOnLoad(new GameObject("s1"));
		Application.LoadLevel("Arena");
		Assert.Equal("10", Hud("BestScores"));
		Run(1);
		Assert.Null(GameObject.Find("s1"));
		// Only the bat starts active, so only its start writes the ammo text, and it writes it
		// empty.
		Assert.Equal("", Hud("Ammo"));

		LevelScript level = Object.FindObjectOfType<LevelScript>();
		level.AddScores(10);
		level.AddHS();
		level.EnemyDie();
		level.EnemyDie();
		Assert.Equal("15", Hud("Scores"));
		GameObject loading = Object.FindObjectOfType<GameMenu>().loadingImage;
		PlayerHealth health = Object.FindObjectOfType<PlayerHealth>();
		// The first 60 damage leaves 40 and the scene stays. The second would go to -20, is
		// clamped to 0, and triggers LevelDone.
		health.ApplyDamage(60);
		Assert.Equal("Arena", Application.loadedLevelName);
		health.ApplyDamage(60);
		Assert.Equal(0, health.currentHealth);

		// BestScores rises from 10 to this run's 15, while BestK keeps 5 over this run's 2.
		Assert.Equal(new[] { 15, 1, 2, 15, 1, 5 }, new[] { "Scores", "HS", "K", "BestScores", "BestHS", "BestK" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.True(loading.activeSelf);
		Assert.Equal("ResultsScene", Application.loadedLevelName);
	}

	[Fact]
	public void CampaignStartSpawnsOrKeepsThePlayer()
	{
		PlayerPrefs.SetInt("Level", 1);
		Application.LoadLevel("Level");
		GameObject player = GameObject.Find("FPSPlayer");
		Vector3 start = Object.FindObjectOfType<LevelScript1>().playerStartPoint.position;
		Assert.Equal(start, player.transform.position);
		// A Level key of 1 gives the second campaign level, Level2.
		Assert.NotNull(GameObject.Find("Level2(Clone)"));

		WeaponChange weapons = player.GetComponent<WeaponChange>();
		// Adding the rifle last and calling NewWeapon makes it the held weapon. After the reload
		// its start shows the 30 / 60 that the Weapon helper gave it.
		weapons.weaponList.Add(weapons.AllWeaponList[0]);
		weapons.NewWeapon();
		player.GetComponent<PlayerHealth>().currentHealth = 40;
		player.transform.position = default;
		// With Mode 1 the kept player keeps its health of 40; with Mode 0 the next load brings it
		// back to 100.
		PlayerPrefs.SetInt("Mode", 1);
		Object.DontDestroyOnLoad(player);
		Application.LoadLevel("Level");
		Assert.Same(player, GameObject.Find("FPSPlayer"));
		Assert.Equal(start, player.transform.position);
		Assert.Equal("30 / 60", Hud("Ammo"));
		Assert.Equal(40, player.GetComponent<PlayerHealth>().currentHealth);
		PlayerPrefs.SetInt("Mode", 0);
		Application.LoadLevel("Level");
		Assert.Equal(100, player.GetComponent<PlayerHealth>().currentHealth);

		// Level 2 points past the last of the two campaign levels, so the load quits and leaves no
		// level script.
		PlayerPrefs.SetInt("Level", 2);
		Application.LoadLevel("Level");
		Assert.True(Host.quit);
		Assert.Null(Object.FindObjectOfType<LevelScript1>());
	}

	[Fact]
	public void CampaignSpawnsEachListedEnemyOnceAtADoor()
	{
		Application.LoadLevel("Level");
		Run(12);
		Transform enemy = GameObject.Find("Enemy1(Clone)").transform;
		Assert.True(enemy.parent == null && GameObject.Find("AmmoCrate(Clone)"));
		Assert.Contains(Object.FindObjectsOfType<DoorAnimation>(), door => door.transform.position.x == enemy.position.x && door.GetComponent<Animation>().isPlaying);
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "AmmoPoint" && t.position.x == GameObject.Find("AmmoCrate(Clone)").transform.position.x);
		// Level1 lists three enemies, so one is out and two remain. The next comes after its 10 s
		// respawn time.
		Assert.Equal((1, 2), (Count("Enemy"), Object.FindObjectOfType<LevelClass>().enemyList.Count));
		Run(105);
		Assert.Equal((2, 1), (Count("Enemy"), Object.FindObjectOfType<LevelClass>().enemyList.Count));
		Run(300);
		Assert.Equal((3, 1), (Count("Enemy"), Count("AmmoCrate")));
	}

	[Fact]
	public void CampaignClearLoadsTheNextLevelThenTheStart()
	{
		PlayerPrefs.SetInt("Scores", 10);
		PlayerPrefs.SetInt("AllHS", 2);
		Application.LoadLevel("Level");
		LevelScript1 level = Object.FindObjectOfType<LevelScript1>();
		GameObject player = GameObject.Find("FPSPlayer");
		level.AddHS();
		level.EnemyDie();
		level.EnemyDie();
		Assert.Null(GameObject.Find("LevelPanel"));
		level.EnemyDie();
		Assert.Equal(new[] { 15, 1, 3 }, new[] { "Scores", "Level", "AllHS" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.NotNull(GameObject.Find("LevelPanel"));
		// The next level is not loaded after 2.8 s but is loaded by 3.2 s, and the kept player
		// carries over.
		Run(28);
		Assert.Same(level, Object.FindObjectOfType<LevelScript1>());
		Run(4);
		Assert.NotSame(level, Object.FindObjectOfType<LevelScript1>());
		Assert.Same(player, GameObject.Find("FPSPlayer"));
		Assert.NotNull(GameObject.Find("Level2(Clone)"));

		// Level2 lists three enemies, so three deaths clear it and end the campaign at the
		// StartScene.
		for (int i = 0; i < 3; i++)
		{
			Object.FindObjectOfType<LevelScript1>().EnemyDie();
		}
		Assert.Equal("StartScene", Application.loadedLevelName);
	}

	[Fact]
	public void ScoresAndAchievementsAreReportedOnlyWhenSignedIn()
	{
		Application.LoadLevel("Level");
		LevelScript1 level = Object.FindObjectOfType<LevelScript1>();
		level.playerScores = 11;
		level.hs = 6;
		// While nobody is signed in, LevelDone must report nothing.
		level.LevelDone();
		Assert.Empty(Social.reports);

		Social.localUser.Authenticate(success => { });
		level.playerScores = 10;
		level.hs = -1;
		level.LevelDone();
		level.playerScores = 11;
		level.hs = 1;
		level.LevelDone();
		PlayerPrefs.SetInt("Mode", 1);
		level.ReportPlayerScores();
		Assert.Equal(new[] { ("YOUR_LEADERBOARD_ID_1", 10.0), ("YOUR_LEADERBOARD_ID_1", 11), ("YOUR_ACHIEVEMENT_ID_1", 100), ("YOUR_ACHIEVEMENT_ID_2", 100), ("YOUR_LEADERBOARD_ID_2", 11) }, Social.reports);
	}

	// Seeds whose first roll from 0..6 gives: 14 the rifle, 11 the shotgun, 17 health, 0 fast run, 6 damage.
	static GameObject Touch(GameObject crate, Collider other, int seed)
	{
		// The seed fixes the pickup roll. The crate is returned so that touches can be chained on
		// one crate.
		Random.InitState(seed);
		crate.SendMessage("OnTriggerEnter", other);
		return crate;
	}

	/// <summary>
	/// The clone's RandomPickup fields are remapped to the clone's own children, so its parachute
	/// and particles are not the template's.
	/// </summary>
	static GameObject Crate() => Object.Instantiate(Object.FindObjectOfType<LevelScript>().ammoList[0]);
	static Collider Player => GameObject.Find("FPSPlayer").GetComponent<Collider>();

	[Fact]
	public void CrateGivesTheTouchingPlayerOneItem()
	{
		Application.LoadLevel("Arena");
		WeaponChange weapons = Object.FindObjectOfType<WeaponChange>();
		GameObject enemy = new GameObject("Enemy1") { tag = "Enemy" };
		// A touch by an enemy takes nothing: the parachute and Rigidbody stay and health stays at
		// 100.
		GameObject crate = Touch(Crate(), enemy.AddComponent<Collider>(), 6);
		Assert.True(crate.GetComponent<RandomPickup>().parashut && crate.GetComponent<Rigidbody>() && Object.FindObjectOfType<PlayerHealth>().currentHealth == 100);
		// Only the first player touch counts. The rifle is added, and the later shotgun roll on
		// the same crate adds nothing.
		Touch(Touch(crate, Player, 14), Player, 11);
		WeaponController rifle = weapons.AllWeaponList[0].GetComponent<WeaponController>();
		Assert.Equal(new[] { "Bat", "Rifle" }, weapons.weaponList.Select(w => w.name));
		Assert.Equal((0, 30, true, false), (rifle.bullets, rifle._bullets, rifle.gameObject.activeSelf, weapons.AllWeaponList[4].activeSelf));
		RandomPickup pickup = crate.GetComponent<RandomPickup>();
		Assert.True(crate.GetComponent<AudioSource>().isPlaying && !crate.GetComponent<MeshRenderer>().enabled && pickup.particle1.activeSelf && pickup.particle2.activeSelf);
		Assert.False(pickup.parashut || crate.GetComponent<Rigidbody>());
		// One frame runs the rifle's start, which shows 30 loaded and 0 in reserve.
		Run(1);
		Assert.Equal("30 / 0", Hud("Ammo"));
		// By 2 s the used crate is checked to be destroyed.
		Run(20);
		Assert.False(crate);
	}

	[Fact]
	public void CrateItemsRefillWeaponsAndChangeThePlayer()
	{
		Application.LoadLevel("Arena");
		WeaponChange weapons = Object.FindObjectOfType<WeaponChange>();
		ShotgunController shotgun = weapons.AllWeaponList[3].GetComponent<ShotgunController>();
		// The first shotgun pickup gives the weapon with an empty reserve. The second fills the
		// reserve with one clip, so the HUD shows 6 / 6.
		Touch(Crate(), Player, 11);
		Assert.Equal((0, 6, true), (shotgun.bullets, shotgun._bullets, shotgun.gameObject.activeSelf));
		Touch(Crate(), Player, 11);
		Assert.Equal("6 / 6", Hud("Ammo"));
		Touch(Crate(), Player, 14);
		Touch(Crate(), Player, 14);
		Assert.Equal(30, weapons.AllWeaponList[0].GetComponent<WeaponController>().bullets);
		Assert.Equal("30 / 30", Hud("Ammo"));

		PlayerHealth health = Object.FindObjectOfType<PlayerHealth>();
		Touch(Crate(), Player, 6);
		// The damage roll takes 100 down to 75. Two health pickups then reach only 100, because
		// AddHealth clamps at 100.
		Assert.Equal(75, health.currentHealth);
		Touch(Crate(), Player, 17);
		Touch(Crate(), Player, 17);
		Assert.Equal(100, health.currentHealth);
		FPSController controller = Object.FindObjectOfType<FPSController>();
		Touch(Crate(), Player, 0);
		Assert.Equal(20, controller.runSpeed);
		// The 10 s wait ends over 100 or 101 frames of 0.1 s, depending on float rounding, so 101
		// frames are run to be sure the speed is back to 10.
		Run(101);
		Assert.Equal(10, controller.runSpeed);
	}
}
