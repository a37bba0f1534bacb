using UnityEngine;

/// <summary>
/// The melee bat: it uses no ammo, so its start empties the HUD's ammo text.
/// </summary>
public class BitaController : MonoBehaviour
{
	void Start() => MyStart();
	public void MyStart() => FindObjectOfType<GameMenu>().ShowAmmo("");
}
