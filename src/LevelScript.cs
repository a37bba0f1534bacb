/*
 * Runs an endless wave mode in which two countdowns in Update call SpawnAI and SpawnAmmo. SpawnAI
 * rolls 0..99 against the thresholds a1 and a2 to pick a spawn pattern. After every wave both
 * thresholds and spawnTime shrink, so waves come faster and the heavier patterns are chosen more
 * often. SpawnAmmo drops a pickup only where five downward rays hit the object named "Terrain".
 * AddScores, AddHS and EnemyDie keep counters that LevelDone saves to PlayerPrefs, along with best
 * values, before loading the results scene.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class LevelScript : MonoBehaviour
{
	public List<GameObject> ai1;
	public List<GameObject> ai2;
	public List<GameObject> ai3;
	public List<GameObject> ammoList;

	/// <summary>
	/// Rolls at or below a1 spawn one ai1 enemy at every spawn point. It drops by a1Step after each
	/// wave and is floored at 10, for example 90, 83, 76, and so on, until 6 becomes 10 on the
	/// thirteenth wave.
	/// </summary>
	public int a1 = 90;
	private int roll;

	/// <summary>
	/// Rolls above a1 and up to a2 pick the mixed pattern, and rolls above a2 pick the heavy
	/// pattern. It drops by 3 per wave, floored at 50.
	/// </summary>
	public int a2 = 95;
	private int door;

	private int a1Step = 7;
	private int a2Step = 3;

	public List<GameObject> spawnPoints;
	private GameObject currentSpawnPoint;
	private GameObject currentAI;
	private RaycastHit hit;

	/// <summary>
	/// Seconds between waves, cut by 0.2 per wave. The values 25, 24.8 and 24.6 keep the mixed band
	/// on ai1 only, and the fourth wave (24.4) is the first below 24.5.
	/// </summary>
	private float spawnTime = 25;
	private float ammoSpawnTime = 15;
	private int playerScores;
	private int k;
	private int hs;
	private int playerBestScores;
	
	/// <summary>
	/// Starting at 1, the first wave and ammo drop come after about one second, and then the timers
	/// reset to their spawn times.
	/// </summary>
	private float spawnTimer = 1f;
	private float ammoSpawnTimer = 1f;
	
	void OnEnable()
	{
		// The best score is read here only for display; LevelDone is what raises it.
		playerBestScores = PlayerPrefs.GetInt("BestScores", 0);
		
		FindObjectOfType<GameMenu>().ShowScores(playerScores);
		FindObjectOfType<GameMenu>().ShowBestScores(playerBestScores);
	}
	
	void Start()
	{
		if (GameObject.Find("s1"))
		{
			Destroy(GameObject.Find("s1"));
		}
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
			SpawnAI();
		}
		if (ammoSpawnTimer > 0)
		{
			ammoSpawnTimer -= Time.deltaTime;
		}
		else
		{
			ammoSpawnTimer = ammoSpawnTime;
			SpawnAmmo();
		}
	}
	
	public void SpawnAI()
	{
		// Random.Range with ints excludes the upper bound, so roll is 0..99.
		roll = Random.Range(0, 100);

		if (roll <= a1)
		{
			foreach (GameObject s in spawnPoints)
			{
				currentSpawnPoint = s;
				currentSpawnPoint.GetComponentInParent<DoorAnimation>().DoorAnim();
				currentAI = ai1[Random.Range(0, ai1.Count)];
				Instantiate(currentAI, currentSpawnPoint.transform.position, Quaternion.identity);
			}
		}
		if (roll > a1 && roll <= a2)
		{
			// Below 24.5, each of the pairs of points 0/1 and 2/3 gets one ai2 enemy and one ai1
			// enemy, with the door roll choosing which point gets ai2.
			if (spawnTime < 24.5f)
			{
				door = Random.Range(0, 2);

				if (door == 0)
				{
					Spawn(0, 2);
					Spawn(1, 1);
				}
				if (door == 1)
				{
					Spawn(0, 1);
					Spawn(1, 2);
				}

				door = Random.Range(2, 4);

				if (door == 2)
				{
					Spawn(2, 2);
					Spawn(3, 1);
				}
				if (door == 3)
				{
					Spawn(2, 1);
					Spawn(3, 2);
				}
			}
			else
			{
				foreach (GameObject s in spawnPoints)
				{
					currentSpawnPoint = s;
					currentSpawnPoint.GetComponentInParent<DoorAnimation>().DoorAnim();
					currentAI = ai1[Random.Range(0, ai1.Count)];
					Instantiate(currentAI, currentSpawnPoint.transform.position, Quaternion.identity);
				}
			}
		}
		if (roll > a2)
		{
			if (spawnTime < 24.3f)
			{
				// One randomly chosen point gets an ai3 enemy, and the other three get ai1.
				door = Random.Range(0, 4);

				if (door == 0)
				{
					Spawn(0, 3);
					Spawn(1, 1);
					Spawn(2, 1);
					Spawn(3, 1);
				}
				if (door == 1)
				{
					Spawn(0, 1);
					Spawn(1, 3);
					Spawn(2, 1);
					Spawn(3, 1);
				}
				if (door == 2)
				{
					Spawn(0, 1);
					Spawn(1, 1);
					Spawn(2, 3);
					Spawn(3, 1);
				}
				if (door == 3)
				{
					Spawn(0, 1);
					Spawn(1, 1);
					Spawn(2, 1);
					Spawn(3, 3);
				}
			}
			else
			{
				// Before spawnTime falls below 24.3, the heavy band puts ai2 at points 0 and 2 and
				// ai1 at points 1 and 3.
				Spawn(0, 2);
				Spawn(1, 1);
				Spawn(2, 2);
				Spawn(3, 1);
			}
		}

		// Thresholds shrink after every wave, whichever pattern ran.
		a1 -= a1Step;
		a2 -= a2Step;

		if (a1 < 10)
		{
			a1 = 10;
		}
		if (a2 < 50)
		{
			a2 = 50;
		}

		// Stops once spawnTime reaches about 5, after roughly 100 waves.
		if (spawnTime > 5)
		{
			spawnTime -= 0.2f;
		}
	}

	/// <summary>
	/// spawnPoint indexes spawnPoints, so the patterns above need at least four entries. aiType 1,
	/// 2 or 3 picks a random prefab from ai1, ai2 or ai3.
	/// </summary>
	public void Spawn(int spawnPoint, int aiType)
	{
		currentSpawnPoint = spawnPoints[spawnPoint];
		
		if (aiType == 1)
		{
			currentAI = ai1[Random.Range(0, ai1.Count)];
		}
		if (aiType == 2)
		{
			currentAI = ai2[Random.Range(0, ai2.Count)];
		}
		if (aiType == 3)
		{
			currentAI = ai3[Random.Range(0, ai3.Count)];
		}
		
		// The door on the spawn point's parent opens before the enemy appears.
		currentSpawnPoint.GetComponentInParent<DoorAnimation>().DoorAnim();
		
		Instantiate(currentAI, currentSpawnPoint.transform.position, Quaternion.identity);
	}
	
	public void SpawnAmmo()
	{
		// Integer Range excludes the upper bound, so x is 110..179 and z is 160..219, starting 15
		// units up.
		Vector3 p1 = new Vector3(Random.Range(110, 180), 15, Random.Range(160, 220));
		Vector3 p2 = new Vector3(p1.x + 1, p1.y, p1.z);
		Vector3 p3 = new Vector3(p1.x - 1, p1.y, p1.z);
		Vector3 p4 = new Vector3(p1.x, p1.y, p1.z + 1);
		Vector3 p5 = new Vector3(p1.x, p1.y, p1.z - 1);
		
		// The centre ray and four rays offset by 1 unit on x and z must each hit "Terrain" within
		// 50 units. If any offset ray misses or hits something else, this cycle drops nothing.
		if (Physics.Raycast(p1, Vector3.down, out hit, 50))
		{
			if (hit.collider.gameObject.name == "Terrain")
			{
				if (Physics.Raycast(p2, Vector3.down, out hit, 50))
				{
					if (hit.collider.gameObject.name == "Terrain")
					{
						if (Physics.Raycast(p3, Vector3.down, out hit, 50))
						{
							if (hit.collider.gameObject.name == "Terrain")
							{
								if (Physics.Raycast(p4, Vector3.down, out hit, 50))
								{
									if (hit.collider.gameObject.name == "Terrain")
									{
										if (Physics.Raycast(p5, Vector3.down, out hit, 50))
										{
											if (hit.collider.gameObject.name == "Terrain")
											{
												Instantiate(ammoList[Random.Range(0, ammoList.Count)], p1, Quaternion.identity);
											}
										}
									}
								}
							}
						}
					}
				}
			}
			else
			{
				// Only a centre ray that hits a non-terrain object retries, with a fresh random
				// point.
				SpawnAmmo();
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
		// Each call to AddHS adds one to hs and 5 to the score.
		AddScores(5);
	}

	public void EnemyDie()
	{
		k = k + 1;
	}

	public void LevelDone()
	{
		PlayerPrefs.SetInt("Scores", playerScores);
		PlayerPrefs.SetInt("HS", hs);
		PlayerPrefs.SetInt("K", k);
		
		// Best values are only ever raised, never lowered.
		if (PlayerPrefs.GetInt("BestScores", 0) < playerScores)
		{
			PlayerPrefs.SetInt("BestScores", playerScores);
		}
		if (PlayerPrefs.GetInt("BestHS", 0) < hs)
		{
			PlayerPrefs.SetInt("BestHS", hs);
		}
		if (PlayerPrefs.GetInt("BestK", 0) < k)
		{
			PlayerPrefs.SetInt("BestK", k);
		}
		
		FindObjectOfType<GameMenu>().ShowLoadingImage();
		Application.LoadLevel("ResultsScene");
	}
}
