/*
 * Cycles three arrow objects so exactly one shows at a time, each for interval seconds. one, two
 * and three each schedule the next, so Arrows needs at least three elements.
 */
using UnityEngine;

public class DirectionArrowAnim : MonoBehaviour {

	public GameObject[] Arrows;
	public float interval = 0.7f;

	void Start () {
		one ();
	}
	public void one(){
		Arrows[0].SetActive(true);
		Arrows[1].SetActive(false);
		Arrows[2].SetActive(false);
		Invoke("two",interval);
	}
	public void two(){
		Arrows[0].SetActive(false);
		Arrows[1].SetActive(true);
		Arrows[2].SetActive(false);
		Invoke("three",interval);
	}
	public void three(){
		Arrows[0].SetActive(false);
		Arrows[1].SetActive(false);
		Arrows[2].SetActive(true);
		Invoke("one",interval);
	}
}
