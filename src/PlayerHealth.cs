using UnityEngine;

/// <summary>
/// The player's health, 0 to 100; its reaching 0 ends a survival run.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	public int currentHealth = 100;

	public void AddHealth(int health) => currentHealth = System.Math.Min(currentHealth + health, 100);

	public void ApplyDamage(int damage)
	{
		currentHealth = System.Math.Max(currentHealth - damage, 0);

		if (currentHealth == 0 && FindObjectOfType<LevelScript>())
		{
			FindObjectOfType<LevelScript>().LevelDone();
		}
	}
}
