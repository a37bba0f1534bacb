/*
 * Mode menu that applies the saved volume on start. Each mode button resets that mode's saved
 * counters, stores "Mode" (0 or 1) for the level scripts, shows the loading panel and loads its
 * scene.
 */
using UnityEngine;

public class ModeSceneScript : MonoBehaviour
{
	public GameObject loadingPanel;

	public void Start()
	{
		AudioListener.volume = PlayerPrefs.GetFloat("AudioVolume", 1);
	}
	
	public void SurvivalButton()
	{
		PlayerPrefs.SetInt("Scores", 0);
		PlayerPrefs.SetInt("HS", 0);
		PlayerPrefs.SetInt("K", 0);
		
		PlayerPrefs.SetInt("Mode", 0);

		loadingPanel.SetActive(true);
		Application.LoadLevel("Arena");
	}
	
	public void DefenseButton()
	{
		PlayerPrefs.SetInt("ScoresD", 0);
		PlayerPrefs.SetInt("HSD", 0);
		PlayerPrefs.SetInt("KDD", 0);
		
		PlayerPrefs.SetInt("Mode", 1);

		loadingPanel.SetActive(true);
		Application.LoadLevel("ArenaDefense");
	}
	
	public void BackButton()
	{
		Application.LoadLevel("StartScene");
	}
}
