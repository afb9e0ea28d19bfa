/*
 * Lays out the CharacterSelection and GamePlay scenes from code: each GameObject adds itself to
 * SceneRunner.objects when it is constructed, each AddComponent of a behaviour adds it to
 * SceneRunner.behaviours, and the inspector fields are wired by hand. Nothing runs while the
 * layout is built; the next Frame calls Awake and Start in the order the behaviours were added,
 * but only on objects active in the hierarchy. The order of the calls here therefore decides the
 * order of Start and which objects wait until they are switched on.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out the two scenes with scripts the way the engine's scene files would: the objects, the
/// scripts on them and their inspector fields. The tests lay out their scenes here too.
/// </summary>
public static class Scenes {

	public static void Load (string scene) {
		if (scene == "CharacterSelection") {
			characterSelection ();
		} else if (scene == "GamePlay") {
			gamePlay ();
		} else {
			Debug.Log (scene + " has no scripts here: type load CharacterSelection or load GamePlay LEVEL");
		}
	}

	/// <summary>
	/// An inactive object hides its children as well, because activeInHierarchy checks every
	/// parent; behaviours under it do not start until the object is switched on.
	/// </summary>
	static GameObject make (string name, bool active = true, GameObject parent = null, string tag = "Untagged") {
		GameObject obj = new GameObject (name);
		obj.tag = tag;
		obj.SetActive (active);
		if (parent != null) {
			obj.transform.parent = parent.transform;
		}
		return obj;
	}

	static void characterSelection () {
		CharacterSelection cs = make ("CharacterSelection").AddComponent<CharacterSelection> ();
		cs.btnSound = cs.gameObject.AddComponent<AudioSource> ();
		cs.loading = make ("Loading", false);
		cs.characters = new[] { make ("Truck1"), make ("Truck2"), make ("Truck3") };
		cs.lockImg = make ("LockImage");
		cs.selectBtn = make ("SelectButton");
		cs.unlockBtn = make ("UnlockButton");
		cs.confirmationPanel = make ("ConfirmationPanel", false);
		// Dialog is active itself but counts as inactive until its parent ConfirmationPanel is
		// switched on.
		cs.dialog = make ("Dialog", true, cs.confirmationPanel);
		cs.dialogTxt = cs.dialog.AddComponent<Text> ();
		cs.dialogTxt.text = "Watch a video to unlock this truck";
		cs.completionPanel = make ("CompletionPanel", false);
	}

	/// <summary>
	/// Gives each destination its tag and position and a DestinationPoint that points back to the
	/// manager; the "enter" command finds these points by tag.
	/// </summary>
	static GameObject point (GamePlayManager gpm, string name, string tag, bool active, Vector3 position) {
		GameObject obj = make (name, active, null, tag);
		obj.transform.position = position;
		obj.AddComponent<DestinationPoint> ().gpm = gpm;
		return obj;
	}

	static void gamePlay () {
		// The main menu's music, still playing when the level loads.
		make ("Music", true, null, "Music");
		GameObject manager = make ("GamePlayManager");
		GamePlayManager gpm = manager.AddComponent<GamePlayManager> ();
		gpm.lm = manager.AddComponent<LevelManager> ();
		gpm.BtnSound = manager.AddComponent<AudioSource> ();
		gpm.explosion = manager.AddComponent<AudioSource> ();
		gpm.deathSound = manager.AddComponent<AudioSource> ();

		gpm.player = make ("PlayerTruck");
		gpm.player.AddComponent<Rigidbody> ();
		gpm.player.AddComponent<Animator> ();
		GarbageTruck truck = gpm.GT = gpm.player.AddComponent<GarbageTruck> ();
		truck.gpm = gpm;
		truck.hooks = make ("Hooks", true, gpm.player);
		truck.truckBody = make ("TruckBody", true, gpm.player);
		// The Player tag sits on this child rather than on PlayerTruck; "enter" passes this
		// child's Collider to DestinationPoint.OnTriggerEnter.
		make ("TruckCollider", true, gpm.player, "Player").AddComponent<Collider> ();
		truck.civilian = make ("Civilian", false);
		truck.civilian.AddComponent<Animator> ();
		// go is already true, but the civilian is inactive, so Update does not run until it is
		// switched on. It starts at the origin, where Waypoint1 also is, so the first Update
		// reaches Waypoint1. It then covers the 4 units to Waypoint2 at 2 units per second, which
		// takes 100 frames, or 2 s.
		MyWayPoint walk = truck.civilian.AddComponent<MyWayPoint> ();
		walk.waypoints = new[] { make ("Waypoint1").transform, make ("Waypoint2").transform };
		walk.waypoints[1].position = new Vector3 (0, 0, 4);
		walk.go = true;
		truck.trashCan = make ("TrashCan", false);
		truck.garbage = make ("Garbage", false);

		gpm.arrow = make ("Arrow");
		gpm.arrow.AddComponent<MyLookAt> ();
		gpm.arrow.AddComponent<DirectionArrowAnim> ().Arrows = new[] { make ("Arrow1", true, gpm.arrow), make ("Arrow2", true, gpm.arrow), make ("Arrow3", true, gpm.arrow) };

		// The Enemy zone starts first, so that a destination's Start is the last to aim the arrow.
		point (gpm, "EnemyZone", "Enemy", true, new Vector3 (30, 0, 0));
		// Only one of the two points starts active: in level 2 the JunkYard is active and the
		// PickupPoint is off; in every other level it is the other way round.
		GameObject junkYard = point (gpm, "JunkYard", "last", GameConstants.activeLevel == 2, new Vector3 (0, 0, 60));
		point (gpm, "PickupPoint", "Start", GameConstants.activeLevel != 2, new Vector3 (-20, 0, 0)).GetComponent<DestinationPoint> ().nextDestination = junkYard;
		// The truck and the PickupPoint both lead to the JunkYard, so the pickup's next
		// destination is the same object whichever one reads it.
		truck.nextDestination = junkYard;

		gpm.mainCam = make ("MainCamera");
		gpm.garbageCam = make ("PickupCamera", false);
		gpm.pickGarbageBtn = make ("PickupButton", false);
		gpm.dumpScene = make ("DumpScene", false);
		gpm.dumpSceneTrash = make ("DumpSceneTrash", false);
		gpm.traffic = make ("Traffic");
		// The "hit" command finds this car by its name, and its Enemy tag is what the collision
		// carries.
		make ("EnemyCar", true, gpm.traffic, "Enemy");
		gpm.time = make ("Timer").AddComponent<Timer> ();
		// The player has 180 s; one hit leaves 177.
		gpm.time.timeLeft = 180;

		GameObject canvas = gpm.mainCanvas = make ("MainCanvas");
		gpm.pausePanel = make ("PausePanel", false, canvas);
		gpm.levelFailPanel = make ("LevelFailPanel", false, canvas);
		// RewardText is active itself but stays hidden until LevelFailPanel is shown.
		gpm.rewardText = make ("RewardText", true, gpm.levelFailPanel).AddComponent<Text> ();
		gpm.rewardText.text = "Watch a video to skip this level";
		gpm.levelCompletePanel = make ("LevelCompletePanel", false, canvas);
		gpm.nextBtn = make ("NextButton", true, gpm.levelCompletePanel);
		gpm.confirmPanel = make ("ConfirmPanel", false, canvas);
		gpm.rateUsPanel = make ("RateUsPanel", false, canvas);
		gpm.unlockPanel = make ("UnlockPanel", false, canvas);
		// The sprites are not scene objects; GamePlayManager swaps between the two, and tests
		// compare them by reference.
		gpm.steeringBtn = new Sprite { name = "SteeringSprite" };
		gpm.ButtonBtn = new Sprite { name = "ButtonsSprite" };
		gpm.changeControlsBtn = make ("ChangeControlsButton", true, canvas);
		// The button starts with the steering sprite, which changeControls replaces with
		// ButtonBtn.
		gpm.changeControlsBtn.AddComponent<Image> ().sprite = gpm.steeringBtn;
		gpm.timeImg = make ("TimeImage", false, canvas);

		gpm.dialogScript = make ("Dialog", true, canvas).AddComponent<DialogScript> ();
		gpm.dialogScript.gpm = gpm;
		GameObject dialogPanel = make ("DialogPanel", true, gpm.dialogScript.gameObject);
		dialogPanel.AddComponent<Animator> ();
		gpm.dialogScript.dialogText = dialogPanel.AddComponent<Text> ();
		// The tests expect level 11 to keep this text, while level 8 shows a text of its own.
		gpm.dialogScript.dialogText.text = "Reach the destination before the time runs out!";
	}
}
