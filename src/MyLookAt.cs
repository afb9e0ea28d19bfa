using UnityEngine;

/// <summary>
/// Turns the arrow to face its target, the current destination, which DestinationPoint.Start sets.
/// </summary>
public class MyLookAt : MonoBehaviour {

	public Transform target;

	void Update () {
		if (target != null) {
			transform.LookAt (target);
		}
	}
}
