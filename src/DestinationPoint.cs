/*
 * Trigger checkpoint whose behaviour depends on its own tag. "Start" freezes the player and fades
 * into the garbage pickup view; "last" freezes it and fades into the dump view; "Enemy" ends the
 * game. Timed Invoke calls chain the dump path: the dump view, a fade 9 s later, back to driving,
 * then LevelComplete 1.5 s after that. Cameras, canvas, traffic and the fade all come from the
 * shared GamePlayManager.
 */
using UnityEngine;

public class DestinationPoint : MonoBehaviour {
	public GamePlayManager gpm;
	public GameObject nextDestination;
	public GameObject objToHide;

	bool updateCheck;
	bool oneTimeCheck;

	void Start () {
		// Points the guide arrow at this point when it starts, so activating the next destination
		// retargets the arrow.
		gpm.arrow.GetComponent<MyLookAt>().target = gameObject.transform;
	}
	public void OnTriggerEnter(Collider other)
	{
        Debug.Log("DestinationPoint:OnTriggerEnter:other is: " + other.gameObject.tag);
        if (this.gameObject.tag == "last") {
			if (other.gameObject.tag == "Player")
			{
				gpm.fadeIn (1.5f);
				// At 1.3 s the view switch lands just before the 1.5 s fade reaches full black.
				// The point then deactivates itself so the trigger fires only once.
				Invoke ("startDumpScene", 1.3f);
				other.gameObject.GetComponentInParent<Rigidbody> ().isKinematic = true;
				gameObject.SetActive(false);
			}
		}
		if (this.gameObject.tag == "Start") {
			if (other.gameObject.tag == "Player")
			{
				other.gameObject.GetComponentInParent<Rigidbody> ().isKinematic = true;
				gpm.fadeIn (1.5f);
				Invoke ("startGarbagepickUpScene", 1.3f);
				gpm.traffic.SetActive(false);
				gameObject.SetActive (false);
			}
		}
		if (this.gameObject.tag == "Enemy") {
			if (other.gameObject.tag == "Player")
			{
				gpm.GameOver ();
			}
		}
	}
	public void OnColissionEnter(Collision other)
	{}
	public void startFade()
	{
		gpm.fadeIn(1.5f);
		Invoke ("returnToGame",1.5f);
	}

	public void startGarbagepickUpScene()
	{
		Debug.Log ("1");
		gpm.mainCam.SetActive (false);
		gpm.mainCanvas.SetActive (false);
		gpm.garbageCam.SetActive (true);
		gpm.GT.civilian.SetActive (true);
		gpm.GT.trashCan.SetActive (true);
		gpm.GT.garbage.SetActive (true);
		// From level 3 onward the pickup also enables the following destination.
		if (GameConstants.activeLevel >= 3) {
			nextDestination.SetActive (true);
		}
	}
	public void returnToGame()
	{
		Debug.Log ("2");
		gpm.mainCam.SetActive (true);
		gpm.mainCanvas.SetActive (true);
		gpm.player.GetComponent<Rigidbody> ().isKinematic = false;
		// The level completes 1.5 s after driving resumes.
		Invoke("Complete2",1.5f);
	}
	public void startDumpScene()
	{
		Debug.Log ("3");
		gpm.mainCam.SetActive (false);
		gpm.mainCanvas.SetActive (false);
		gpm.dumpScene.SetActive (true);
		gpm.dumpSceneTrash.SetActive (true);
		Invoke ("startFade", 9f);
	}
	public void Complete()
	{
		gpm.player.SetActive (false);
		gpm.mainCanvas.SetActive (false);
		gpm.mainCam.SetActive (false);
		Invoke ("Complete2", 9f);
	}
	public void Complete2()
	{
		gpm.mainCanvas.SetActive (true);
		gpm.LevelComplete ();
	}
	public void Fail()
	{
		gpm.GameOver ();
	}
}
