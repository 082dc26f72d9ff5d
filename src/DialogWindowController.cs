/*
 * Fills in a dialog window's text and buttons and stores the pressed button in answer (0 pending,
 * 1 yes, 2 no), which Controller polls every frame. A no-label of "CLOSEX" hides the no button and
 * leaves its text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindowController : MonoBehaviour {

	public int answer = 0;
	public string info;
	public string text_yes;
	public string text_no;
	private Button button_yes;
	private Button button_no;

	// Use this for initialization
	void Start () {
		// Buttons and texts are found by name across the whole scene, not under this window.
		button_yes = GameObject.Find ("DialogWindowButtonYes").GetComponent<Button>();
		button_no = GameObject.Find ("DialogWindowButtonNo").GetComponent<Button>();
		if (text_no == "CLOSEX") {
			button_no.gameObject.SetActive (false);
		}
		button_yes.onClick.AddListener (() => {AnswerYes();});
		button_no.onClick.AddListener (() => {AnswerNo();});
		
		
		
		GameObject.Find ("DialogWindowText").GetComponent<Text>().text = info;
		GameObject.Find ("DialogWindowTextYes").GetComponent<Text>().text = text_yes;
		
		
		if (text_no != "CLOSEX") {
			GameObject.Find ("DialogWindowTextNo").GetComponent<Text>().text = text_no;
		}
	}

	private void CloseWindow(){
		GameObject.Find ("GameController").GetComponent<Controller> ().StopAllCoroutines ();
		Destroy (gameObject);
	}
	
	private void AnswerYes()
	{
		answer = 1;
	}
	
	private void AnswerNo()
	{
		answer = 2;
	}
}
