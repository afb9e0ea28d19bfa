using UnityEngine;

/// <summary>
/// Counts the level's time down. At 0 it ends the level as failed: GamePlayManager.Update turns
/// isLevelFail into GameOver 1 s later. GarbageTruck takes 3 s off for each Enemy hit.
/// </summary>
public class Timer : MonoBehaviour {

	/// <summary>
	/// Seconds left, set in the scene.
	/// </summary>
	public float timeLeft;

	void Update () {
		if (GameConstants.isLevelFail) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			timeLeft = 0;
			GameConstants.isLevelFail = true;
		}
	}
}
