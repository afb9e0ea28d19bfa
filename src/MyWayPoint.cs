using UnityEngine;

/// <summary>
/// Walks its object along the waypoints at speed while go is true, from the last back to the first
/// when reverse is set, and stops at the end of the path.
/// </summary>
public class MyWayPoint : MonoBehaviour {

	public Transform[] waypoints;
	public float speed = 2f;
	public bool go;
	public bool reverse;

	int reached;

	void Update () {
		if (!go) {
			return;
		}
		Transform point = waypoints[reverse ? waypoints.Length - 1 - reached : reached];
		transform.position = Vector3.MoveTowards (transform.position, point.position, speed * Time.deltaTime);
		if (transform.position == point.position) {
			reached++;
			if (reached == waypoints.Length) {
				reached = 0;
				go = false;
			}
		}
	}
}
