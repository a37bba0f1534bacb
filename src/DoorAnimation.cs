using UnityEngine;

/// <summary>
/// Door of a spawn point: opens as an enemy comes through.
/// </summary>
public class DoorAnimation : MonoBehaviour
{
	public void DoorAnim() => GetComponent<Animation>().Play();
}
