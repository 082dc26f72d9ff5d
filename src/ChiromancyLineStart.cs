/*
 * Marks an endpoint as pressed from mouse-down to mouse-up. If the cursor enters it while the
 * opposite endpoint is pressed, the line reports a valid drag and time is left, the line is
 * completed, animated and tinted green.
 */
using UnityEngine;

public class ChiromancyLineStart : MonoBehaviour {
	public bool turnOn;
	public GameObject otherPosition;
	public GameObject line;
	// Use this for initialization
	void Start () {
	
	}
	void OnMouseDown(){
		turnOn = true;
	}
	void OnMouseUp(){
		turnOn = false;
	}
	void OnMouseEnter(){
				if (otherPosition.GetComponent<ChiromancyLineStart> ().turnOn && line.GetComponent<ChiromancyLine> ().dragLine && HeadOfChiromancy.timeOn) {
						line.GetComponent<ChiromancyLine> ().complite = true;
						line.GetComponent<Animation> ().Play ();
			line.GetComponent<SpriteRenderer> ().color = new Color (0, 1, 0);
						Debug.Log ("Win");
				}
		}
	// Update is called once per frame
	void Update () {
	
	}
}
