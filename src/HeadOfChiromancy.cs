/*
 * Times and judges the palm-reading minigame. It counts the static TimerDown down from Timer, and
 * at zero clears the static timeOn flag so the lines stop reacting. Each frame it checks whether
 * all six registered lines are complete. A win or a loss is reported to Controller, after which
 * the timer canvas is hidden and the six lines and this object are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeadOfChiromancy : MonoBehaviour {
	public GameObject[] line;
	private bool compliteChiromancy;
	private bool allLinesDone;
	public GameObject timerObject;
	public float Timer;
	public static float TimerDown;
	public static bool timeOn = true;
	// Use this for initialization
	void Start () {
		// The flag is static and stays false after an earlier round ran out, so each new head
		// resets it.
		timeOn = true;
		timerObject = GameObject.Find ("CanvasChiromancy");
		TimerDown = Timer;
		timerObject.GetComponent<Canvas>().enabled = true;
	}
	void win(){
		GameObject.Find ("GameController").GetComponent<Controller> ().Win ();
		timerObject.GetComponent<Canvas>().enabled = false;
		for (int i = 0; i < 6; i++)
						Destroy (line [i]);
		Destroy (gameObject);

	}
	void lose(){
		GameObject.Find ("GameController").GetComponent<Controller> ().Lose ();
		timerObject.GetComponent<Canvas>().enabled = false;
		for (int i = 0; i < 6; i++)
			Destroy (line [i]);
		Destroy (gameObject);
		
	}
	// Update is called once per frame
	void Update () {
		if (!compliteChiromancy && timeOn) {
			if (TimerDown > 0) {
				TimerDown -= Time.deltaTime;
				GameObject.Find ("ChiromancyClockTop").GetComponent<Image> ().fillAmount = TimerDown / Timer;
				GameObject.Find ("ChiromancyClockBot").GetComponent<Image> ().fillAmount = 1 - TimerDown / Timer;

			}
			if (TimerDown < 0) {
				TimerDown = 0;
			}
			if (TimerDown == 0) {
				timeOn = false;
			}
			for (int i = 0; i <= 5; i++) {
					if (!line [i].GetComponent<ChiromancyLine> ().complite) {
							allLinesDone = false;
							break;
					}
			}
			// After a failed check the flag is set back to true, so the next frame's scan starts
			// from true.
			if (allLinesDone) {
					compliteChiromancy = true;
					win ();
					Debug.Log ("WinAll");
			} else
					allLinesDone = true;
			if (!timeOn && !compliteChiromancy) {
					lose ();
					Debug.Log ("Lose");
			}
		}
	}
}
