/*
 * Shows a briefing chosen by GameConstants.activeLevel. After 4.5 s it sets the child Animator's
 * "complete" flag, and 1.2 s later it deactivates the dialog. scaleUp reuses the same panel for
 * other text: it reactivates it, resets the flag and closes it again after 3.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogScript : MonoBehaviour {

	public Text dialogText;
	public GamePlayManager gpm;
	void Start ()
	{
		// Levels outside 1 to 10 keep whatever text dialogText already holds.
		switch (GameConstants.activeLevel) {
		case 1:
			dialogText.text = "Drive the Truck and Pick Up Garbage From City Center";
			break;
		case 2:
			dialogText.text = "Drive the Truck and Drop the Garbage in City Junk Yard";
			break;
		case 3:
			dialogText.text = "Drive the Truck and Pick Up Garbage from City Plaza and then Drop It in the Junk Yard!";
			break;
		case 4:
			dialogText.text = "Drive the Truck and Pick Up Garbage from City Hotel and then Drop It in the Junk Yard!";
			break;
		case 5:
			dialogText.text = "Drive the Truck and Pick Up Garbage from Super Market and then Drop It in the Junk Yard!";
			break;
		case 6:
			dialogText.text = "Drive the Truck and Pick Up Garbage from City Hospital and then Drop It in the Junk Yard";
			break;
		case 7:
			dialogText.text = "Drive the Truck and Pick Up Garbage from Factory and then Drop It in the Junk Yard!";
			break;
		case 8:
			dialogText.text = "Drive the Truck and Pick Up Garbage from Vehetable Market and then Drop It in the Junk Yard!";
			break;
		case 9:
			dialogText.text = "Escape From the Main Gate, Knock Out Any Terrorist in Your Way!";
			break;
		case 10:
			dialogText.text = "Your Hero has Gone Berserk! Kill 5 Public Civilians!";
			break;
			
		default:
			break;
		}
		Invoke ("scaleDown",4.5f);
	}
	public void scaleDown()
	{
		// GetComponentInChildren also searches this object itself, so the Animator can sit on the
		// dialog or on a child.
		gameObject.GetComponentInChildren<Animator>().SetBool("complete",true);
		Invoke ("hideDialog",1.2f);
	}
	public void scaleUp(string textToDisplay)
	{ gameObject.SetActive (true);
		dialogText.text = textToDisplay;
		gameObject.GetComponentInChildren<Animator>().SetBool("complete",false);
		Invoke ("scaleDown",3.5f);
	}
	public void hideDialog()
	{
		gameObject.SetActive(false);
	}
}
