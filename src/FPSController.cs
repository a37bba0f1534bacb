using System.Collections;
using UnityEngine;

/// <summary>
/// The player's movement; a pickup can double its run speed for 10 seconds.
/// </summary>
public class FPSController : MonoBehaviour
{
	public float runSpeed = 10;

	public void FastRun() => StartCoroutine("FastRunTime");

	IEnumerator FastRunTime()
	{
		runSpeed = runSpeed * 2;
		yield return new WaitForSeconds(10);
		runSpeed = runSpeed / 2;
	}
}
