using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game HUD: the score, the best score, the held weapon's ammo and the loading image.
/// </summary>
public class GameMenu : MonoBehaviour
{
	public Text scoresText;
	public Text bestScoresText;
	public Text ammoText;
	public GameObject loadingImage;

	public void ShowScores(int scores) => scoresText.text = scores.ToString();
	public void ShowBestScores(int scores) => bestScoresText.text = scores.ToString();
	public void ShowAmmo(string ammo) => ammoText.text = ammo;
	public void ShowLoadingImage() => loadingImage.SetActive(true);
}
