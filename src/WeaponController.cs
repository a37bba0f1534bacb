using UnityEngine;

/// <summary>
/// A magazine weapon (rifle, pistol, ...): _bullets loaded, bullets in reserve, bulletsClip to a clip.
/// </summary>
public class WeaponController : MonoBehaviour
{
	public int bullets;
	public int bulletsClip;
	public int _bullets;

	void Start() => MyStart();
	public void MyStart() => AmmoReload();
	public void AmmoReload() => FindObjectOfType<GameMenu>().ShowAmmo(_bullets + " / " + bullets);
}
