/*
 * Runs the scenes from the console: the arguments become the first load command, then each line
 * read from standard input goes through Do until input ends. Do picks a command by its first word.
 * An unknown word is read as Class.method: the method is looked up by reflection on the first
 * behaviour of that class, and the rest of the line is converted to each of its parameters. A
 * command that is carried out is followed by one SceneRunner.Frame, so loads, Starts and Invokes
 * happen through that frame loop.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the scene given on the command line and turns typed lines
/// into clicks and animation events, triggers, collisions and passing time.
/// </summary>
public static class Example {

	static void Main (string[] args) {
		// Must be set before the first Do: a load only records the scene name, and the Frame at
		// the end of Do lays the scene out through this hook.
		SceneRunner.loadScene = Scenes.Load;
		// With no arguments the line trims to "load", scene[0] is "" and Scenes.Load prints its
		// hint.
		Do ("load " + string.Join (" ", args));
		for (string line; (line = Console.ReadLine ()) != null; ) {
			try {
				Do (line);
			} catch (Exception e) {
				// Reflection wraps a called method's exception in TargetInvocationException, so
				// the inner message is shown; the loop then reads the next line.
				Debug.LogError ((e.InnerException ?? e).Message);
			}
		}
	}

	/// <summary>
	/// Matches the class name without namespace and returns the first such behaviour in the order
	/// it was added, or null.
	/// </summary>
	static MonoBehaviour find (string className) {
		return SceneRunner.behaviours.FirstOrDefault (b => b.GetType ().Name == className);
	}

	/// <summary>
	/// Carries out one command, then lets one frame pass, as the engine goes on after a click.
	/// </summary>
	public static void Do (string line) {
		// The split keeps everything after the first space as one argument, so
		// "DialogScript.scaleUp Well done" passes "Well done".
		string[] words = line.Trim ().Split (' ', 2);
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "":
			return;
		// Returns before the trailing Frame because Run already steps frames: "wait 1" is 50
		// frames of 0.02 s.
		case "wait":
			SceneRunner.Run (float.Parse (arg, CultureInfo.InvariantCulture));
			return;
		case "load":
			string[] scene = arg.Split (' ');
			if (scene.Length > 1) {
				GameConstants.activeLevel = int.Parse (scene[1]);
			}
			Application.LoadLevel (scene[0]);
			break;
		case "enter":
			DestinationPoint destination = SceneRunner.behaviours.OfType<DestinationPoint> ().FirstOrDefault (p => p.gameObject.tag == arg && p.gameObject.activeInHierarchy);
			if (destination == null) {
				Debug.Log ("No active point tagged " + arg);
				return;
			}
			destination.OnTriggerEnter (SceneRunner.objects.First (o => o.tag == "Player").GetComponent<Collider> ());
			break;
		case "hit":
			((GarbageTruck)find ("GarbageTruck")).OnCollisionEnter (new Collision { gameObject = SceneRunner.objects.First (o => o.name == "EnemyCar") });
			break;
		case "show":
			show ();
			break;
		default:
			string[] call = words[0].Split ('.');
			MonoBehaviour script = find (call[0]);
			MethodInfo method = script == null || call.Length != 2 ? null : script.GetType ().GetMethod (call[1]);
			if (method == null) {
				Debug.Log ("Unknown command, class or method: " + words[0]);
				return;
			}
			// A parameterless method gets an empty array, and "false" becomes a bool for a bool
			// parameter.
			method.Invoke (script, method.GetParameters ().Select (p => Convert.ChangeType (arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray ());
			break;
		}
		SceneRunner.Frame ();
	}

	static void show () {
		var active = SceneRunner.objects.Where (o => o.activeInHierarchy);
		Debug.Log ("Active: " + string.Join (", ", active.Select (o => o.name)));
		foreach (Text text in active.Select (o => o.GetComponent<Text> ()).Where (t => t != null)) {
			Debug.Log (text.gameObject.name + ": " + text.text);
		}
		Timer timer = (Timer)find ("Timer");
		Debug.Log ("Time.timeScale " + Time.timeScale + ", activeLevel " + GameConstants.activeLevel + ", activeCharacter " + GameConstants.activeCharacter + (timer == null ? "" : ", timeLeft " + timer.timeLeft.ToString ("0.0")));
		Debug.Log ("PlayerPrefs: " + string.Join (", ", new[] { GameConstants.unlockedLevels, GameConstants.rateUs, GameConstants.turtle1, GameConstants.turtle2 }.Select (k => k + " " + PlayerPrefs.GetInt (k))));
	}
}
