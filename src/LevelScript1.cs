/*
 * Runs a level-based mode. OnEnable loads the saved level index and score, reuses or creates the
 * player, instantiates that level's prefab and reads its LevelClass for the spawn interval and
 * kill target. Update drains LevelClass's enemy and ammo lists one item per timer tick. EnemyDie
 * calls LevelDone once kills reach the target. LevelDone saves the next index, reports to the
 * Social leaderboards and achievements, and then either reloads this scene with the player kept,
 * or loads scene 0 after the last level.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using GooglePlayGames;

public class LevelScript1 : MonoBehaviour
{
	public Transform playerStartPoint;
	public GameObject FPSPlayerPrefab;
	
	public List<GameObject> levelPrefab;
	public List<GameObject> spawnPoints;
	public List<GameObject> ammoSpawnPoints;
	public GameObject levelPanel;
	private GameObject currentSpawnPoint;

	private float spawnTime = 20;
	private float spawnTimer = 1f;
	private float ammoSpawnTime = 20;
	private float ammoSpawnTimer = 1f;
	
	private int enemyCount;
	private int enemiesKilled;

	private int currentLevel;
	public int playerScores;
	private int allHs;
	public int k;
	public int hs;
	
	void OnEnable()
	{
		// "Level" is a zero-based index into levelPrefab; LevelDone stores currentLevel + 1, so
		// the reload plays the next one.
		currentLevel = PlayerPrefs.GetInt("Level", 0);
		
		playerScores = PlayerPrefs.GetInt("Scores", 0);
		
		allHs = PlayerPrefs.GetInt("AllHS", 0);

		Debug.Log("currentLevel " + currentLevel);
		Debug.Log("levelPrefab.Count " + levelPrefab.Count);

		// A player kept by DontDestroyOnLoad from the last level has its weapon controllers
		// restarted instead of a second player being created.
		if (GameObject.Find("FPSPlayer"))
		{
			if (FindObjectOfType<BitaController>())
			{
				FindObjectOfType<BitaController>().MyStart();
			}
			if (FindObjectOfType<WeaponController>())
			{
				FindObjectOfType<WeaponController>().MyStart();
			}
			if (FindObjectOfType<ShotgunController>())
			{
				FindObjectOfType<ShotgunController>().MyStart();
			}
		}
		else
		{
			GameObject newPlayer = Instantiate(FPSPlayerPrefab, playerStartPoint.position, Quaternion.identity);
			
			newPlayer.name = "FPSPlayer";
		}
		GameObject.Find("FPSPlayer").transform.position = playerStartPoint.position;
		// In mode 0 health refills each level, and otherwise it carries over.
		if (PlayerPrefs.GetInt("Mode") == 0)
		{
			FindObjectOfType<PlayerHealth>().currentHealth = 100;
		}
	
		if (currentLevel < levelPrefab.Count)
		{
			Instantiate(levelPrefab[currentLevel]);

			spawnTime = FindObjectOfType<LevelClass>().respawnTime;

			// The count is taken before Update starts removing spawned entries, so it stays the
			// kill target.
			enemyCount = FindObjectOfType<LevelClass>().enemyList.Count;  
		}
		else
		{
			Debug.Log("NoLevel");
			// An index past the last prefab quits and removes this component.
			Application.Quit();
			Destroy(this);
		}

		FindObjectOfType<GameMenu>().ShowScores(playerScores);
	}
	
	void Update()
	{
		if (spawnTimer > 0)
		{
			spawnTimer -= Time.deltaTime;
		}
		else
		{
			spawnTimer = spawnTime;
		
			// Enemies spawn in list order, and each is removed after it appears. For example, with
			// respawnTime 10 and six enemies, they appear at about 1, 11, 21, 31, 41 and 51
			// seconds.
			if (FindObjectOfType<LevelClass>().enemyList.Count > 0)
			{
				currentSpawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];

				currentSpawnPoint.GetComponentInParent<DoorAnimation>().DoorAnim();

				Instantiate(FindObjectOfType<LevelClass>().enemyList[0], currentSpawnPoint.transform.position, Quaternion.identity);
	
				FindObjectOfType<LevelClass>().enemyList.RemoveAt(0);
			}
		}
		
		if (ammoSpawnTimer > 0)
		{
			ammoSpawnTimer -= Time.deltaTime;
		}
		else
		{
			ammoSpawnTimer = ammoSpawnTime;
			
			if (FindObjectOfType<LevelClass>().ammoList.Count > 0)
			{
				// One ammo item per 20 seconds, placed at a random ammo spawn point.
				Instantiate(FindObjectOfType<LevelClass>().ammoList[0], ammoSpawnPoints[Random.Range(0, ammoSpawnPoints.Count)].transform.position, Quaternion.identity);
				
				FindObjectOfType<LevelClass>().ammoList.RemoveAt(0);
			}
		}
	}

	public void AddScores(int scores)
	{
		playerScores = playerScores + scores;
		
		FindObjectOfType<GameMenu>().ShowScores(playerScores);
	}

	public void AddHS()
	{
		hs = hs + 1;
		AddScores(5);
	}
	
	public void EnemyDie()
	{
		enemiesKilled = enemiesKilled + 1;
		
		if (enemiesKilled >= enemyCount)
		{
			Debug.Log("Level Clear!!");
			LevelDone();
		}
	}
	
	public void LevelDone()
	{
		PlayerPrefs.SetInt("Scores", playerScores);
		PlayerPrefs.SetInt("Level", currentLevel + 1);
		
		// This level's hs adds to the saved running total that the second achievement checks.
		allHs = allHs + hs;
		PlayerPrefs.SetInt("AllHS", allHs);

		ReportPlayerScores();
		
		if (playerScores > 10)
		{
			ReportPlayerAchievement(1);
		}
		
		if (allHs > 5)
		{
			ReportPlayerAchievement(2);
		}

		// With 3 prefabs, finishing index 2 gives 3, equal to Count, so scene 0 loads instead of a
		// reload.
		if (currentLevel + 1 != levelPrefab.Count)
		{
			DontDestroyOnLoad(GameObject.Find("FPSPlayer"));
			
			StartCoroutine("ShowLevelPanel");
		}
		else
		{
			Application.LoadLevel(0);
		}
	}

	/// <summary>
	/// Shows the level panel, then after 3 seconds loads this scene again to play the saved next level.
	/// </summary>
	IEnumerator ShowLevelPanel()
	{
		levelPanel.SetActive(true);
		yield return new WaitForSeconds(3);
		Application.LoadLevel(Application.loadedLevelName);
	}


	public void ReportPlayerScores()
	{
		// Mode 0 reports to the first leaderboard and other modes to the second. A failed report
		// stores the score under "S0" or "S1", and unauthenticated players report nothing.
		if (Social.localUser.authenticated && PlayerPrefs.GetInt("Mode", 0) == 0)
		{
			Social.ReportScore(playerScores, "YOUR_LEADERBOARD_ID_1", result => {
				if (result)
				{
					Debug.Log("Successfully reported scores progress");
				}
				else
				{
					PlayerPrefs.SetInt("S0", playerScores);
				}
			});
		}
		else
		{
			if (Social.localUser.authenticated)
			{
			Social.ReportScore(playerScores, "YOUR_LEADERBOARD_ID_2", result => {
				if (result)
				{
					Debug.Log("Successfully reported HC scores progress");
				}
				else
				{
					PlayerPrefs.SetInt("S1", playerScores);
				}
			});
			}
		}
	}
	
	public void ReportPlayerAchievement(int achievement)
	{
		// Numbers 1 to 5 map to achievement IDs.
		string achievementName = string.Empty;
		
		if (achievement == 1)
		{
			achievementName = "YOUR_ACHIEVEMENT_ID_1";
		}
		else if (achievement == 2)
		{
			achievementName = "YOUR_ACHIEVEMENT_ID_2";
		}
		else if (achievement == 3)
		{
			achievementName = "YOUR_ACHIEVEMENT_ID_3";
		}
		else if (achievement == 4)
		{
			achievementName = "YOUR_ACHIEVEMENT_ID_4";
		}
		else if (achievement == 5)
		{
			achievementName = "YOUR_ACHIEVEMENT_ID_5";
		}

		if (Social.localUser.authenticated)
		{
			// A progress of 100 marks the achievement as complete.
			Social.ReportProgress(achievementName, 100.0f, result => {
				if (result)
				{
					Debug.Log("Successfully reported achievement progress");
				}
				else
				{
					Debug.Log("Failed to report achievement");
				}
			});
		}
	}



}
