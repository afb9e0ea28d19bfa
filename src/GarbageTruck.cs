/*
 * Runs the truck's pickup sequence. pickUpGarbage hangs the trash can on the hooks and plays the
 * pick animation; dropGarbage follows 7 s later and a fade 7 s after that. returnToGame then puts
 * the can back under the truck, restores the driving view and decides whether the level is done.
 * Collisions with "Enemy" objects cost time on the level timer. The Civilian methods chain a
 * walk-back animation and re-enable the pickup button at the end.
 */
using UnityEngine;

public class GarbageTruck : MonoBehaviour {

	public GamePlayManager gpm;
	public GameObject civilian;
	public GameObject trashCan;
	public GameObject hooks;
	public GameObject truckBody;
	public GameObject garbage;
	public GameObject nextDestination;

	void Start () {
	}
	public void hidetimeImg()
	{
		gpm.timeImg.SetActive (false);
	}
	public void OnCollisionEnter(Collision other)
	{
		Debug.Log ("test");
		if (other.gameObject.tag == "Enemy") {
			// Each Enemy hit removes 3 s from the timer and flashes timeImg for 1 s.
			gpm.time.timeLeft = gpm.time.timeLeft - 3f;
			gpm.timeImg.SetActive (true);
			Invoke ("hidetimeImg", 1f);
		}
	}

	public void returnToGame()
	{
		Debug.Log ("4");
		// Reparenting to the truck undoes the move onto the hooks made in pickUpGarbage.
		trashCan.transform.parent = gameObject.transform;
		trashCan.SetActive (false);
		garbage.SetActive (false);
		gpm.garbageCam.SetActive (false);
		gpm.mainCam.SetActive (true);
		gpm.mainCanvas.SetActive (true);
		gpm.player.GetComponent<Rigidbody> ().isKinematic = false;
		// Level 1 ends after a single pickup. From level 4 on, the first pickup sets
		// firstObjectiveCleared and enables the next destination, and the second completes the
		// level. Levels 2 and 3 complete through DestinationPoint instead.
		if (GameConstants.activeLevel == 1) {
			Invoke("Complete",1.5f);
		}
		if (GameConstants.activeLevel >= 4) {
			if (GameConstants.firstObjectiveCleared) {
				Invoke ("Complete",1.5f);
			} else {
				nextDestination.SetActive (true);
				GameConstants.firstObjectiveCleared = true;
			}
		}
		gpm.traffic.SetActive (true);
	}
	public void startFade()
	{
		gpm.fadeIn(1.5f);
		// The 1.3 s delay lets the view switch happen just before the 1.5 s fade turns fully
		// black.
		Invoke ("returnToGame",1.3f);
	}

	public void pickUpGarbage()
	{
		Debug.Log ("5");
		trashCan.transform.parent = hooks.transform;
		GetComponent<Animator> ().SetBool ("isPick",true);
		Invoke ("dropGarbage", 7f);
		gpm.pickGarbageBtn.SetActive (false);

	}
	public void dropGarbage()
	{
		Debug.Log ("6");
		GetComponent<Animator> ().SetBool ( "isDrop",true);
		Invoke ("startFade",7f);
	}
	public void CivilianReturn()
	{
		Debug.Log ("Civilian1");
		civilian.GetComponent< Animator> ().SetBool ("isIdle",true);
		civilian.GetComponent< Animator> ().SetBool ("isWalking",true);
		// The civilian is set to walk its waypoints in reverse, starts 0.5 s later, and is hidden
		// 4.5 s after that.
		civilian.GetComponent< MyWayPoint> ().reverse = true;
		Invoke ("CivilianReturn2",0.5f);
	}
	public void CivilianReturn2()
	{
		Debug.Log ("Civilian2");
		civilian.GetComponent< MyWayPoint> ().go = true;
		Invoke ("CivilianReturn3",4.5f);
	}
	public void CivilianReturn3()
	{
		Debug.Log ("Civilian3");
		civilian.SetActive (false);
		gpm.pickGarbageBtn.SetActive (true);
	}

	public void Complete()
	{
		gpm.LevelComplete ();
	}
	public void Fail()
	{
		gpm.GameOver ();
	}
}
