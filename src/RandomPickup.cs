/*
 * Handles a parachuted crate. When the player touches it, RandomItem grants one of seven outcomes,
 * and the crate hides, plays its sound and is destroyed two seconds later. AddWeapon either tops
 * up a weapon the player already holds or adds it with an empty reserve and one full clip.
 */
using UnityEngine;

public class RandomPickup : MonoBehaviour
{
	public GameObject parashut;

	public GameObject particle1;
	public GameObject particle2;
	
	private bool taken;

	private GameObject weapon;
	
	private GameObject player;
	
	int roll;
	
	void OnTriggerEnter(Collider other)
	{
		// taken stops a second touch from giving another item during the two seconds before the
		// crate is destroyed.
		if (other.gameObject.tag == "Player" && !taken)
		{
			RandomItem();
	
			GetComponent<AudioSource>().Play();
	
			taken = true;

			gameObject.GetComponent<MeshRenderer>().enabled = false;
			particle2.SetActive(true);
			
			Destroy(gameObject, 2);
		}
		
		// Any contact not tagged "Enemy", ground or player, lands the crate by removing the
		// parachute and Rigidbody.
		if (other.gameObject.tag != "Enemy")
		{
			particle1.SetActive(true);
			Destroy(parashut);
			Destroy(gameObject.GetComponent<Rigidbody>());
		}
	}

	void RandomItem()
	{
		// Values 0..6 are equally likely: one of four weapons, 25 health, a fast run, or 25
		// damage.
		roll = Random.Range(0, 7);
	
		if (roll == 0)
		{
			AddWeapon(0);
		}
		else if (roll == 1)
		{
			AddWeapon(1);
		}
		else if (roll == 2)
		{
			AddWeapon(2);
		}
		else if (roll == 3)
		{
			AddWeapon(3);
		}
		else if (roll == 4)
		{
			FindObjectOfType<PlayerHealth>().AddHealth(25);
		}
		else if (roll == 5)
		{
			FindObjectOfType<FPSController>().FastRun();
		}
		else if (roll == 6)
		{
			FindObjectOfType<PlayerHealth>().ApplyDamage(25);
		}
	}
	
	void AddWeapon(int weaponIndex)
	{
		int owned = 0;
		
		player = GameObject.FindGameObjectWithTag("Player");
		
		// Indexes 0–2 carry a WeaponController and index 3 a ShotgunController.
		weapon = player.GetComponent<WeaponChange>().AllWeaponList[weaponIndex];
		
		foreach (GameObject w in player.GetComponent<WeaponChange>().weaponList)
		{
			if (w.name == weapon.name)
			{
				owned = owned + 1;
			
				if (weaponIndex < 3)
				{
					// An owned weapon gains one clip in reserve, for example bullets 60 with
					// bulletsClip 30 becomes 90, and then the active controller reloads.
					weapon.GetComponent<WeaponController>().bullets = weapon.GetComponent<WeaponController>().bullets + weapon.GetComponent<WeaponController>().bulletsClip;
				
					if (FindObjectOfType<WeaponController>())
					{
						FindObjectOfType<WeaponController>().AmmoReload();
					}
				}
				else
				{
					weapon.GetComponent<ShotgunController>().bullets = weapon.GetComponent<ShotgunController>().bullets + weapon.GetComponent<ShotgunController>().bulletsClip;
				
					if (FindObjectOfType<ShotgunController>())
					{
						FindObjectOfType<ShotgunController>().AmmoReload();
					}
				}
			}
		}
		
		// A new weapon joins weaponList with an empty reserve and one loaded clip, and then
		// WeaponChange is told via NewWeapon.
		if (owned == 0)
		{
			player.GetComponent<WeaponChange>().weaponList.Add(weapon);
			
			if (weaponIndex < 3)
			{
				weapon.GetComponent<WeaponController>().bullets = 0;
				weapon.GetComponent<WeaponController>()._bullets = weapon.GetComponent<WeaponController>().bulletsClip;
			}
			else
			{
				weapon.GetComponent<ShotgunController>().bullets = 0;
				weapon.GetComponent<ShotgunController>()._bullets = weapon.GetComponent<ShotgunController>().bulletsClip;
			}
			
			FindObjectOfType<WeaponChange>().NewWeapon();
		}
	}
}
