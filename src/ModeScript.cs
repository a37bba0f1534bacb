/*
 * On enable, copies saved "Mode" into m: 0 stays 0, and any other value becomes 1.
 */
using UnityEngine;

public class ModeScript : MonoBehaviour
{
	[HideInInspector]
	public int m;
	
	void OnEnable()
	{
		if (PlayerPrefs.GetInt("Mode", 0) == 0)
		{
			m = 0;
		}	
		else
		{
			m = 1;
		}
	}
}
