/*
 * Drives one drawable palm line between two endpoint objects. While either endpoint reports a
 * press and the mouse button is held, a particle effect follows the cursor. Leaving the line's
 * collider keeps the drag alive if the cursor lands on an endpoint; otherwise it cancels the press
 * on both endpoints. The static timer state of HeadOfChiromancy gates all of this, and
 * ChiromancyLineStart reads dragLine to decide whether the line is completed.
 */
using UnityEngine;

public class ChiromancyLine : MonoBehaviour {
	public GameObject startPosition;
	public GameObject finishPosition;
	public bool dragLine;
	public bool complite;
	public int i;
	public GameObject line;
	public GameObject head;
	private int counnt;
	private RaycastHit2D hit;
	// Use this for initialization
	void Start () {
		head = GameObject.Find ("Chiromancy(Clone)");
		// Registers itself in the head's line array at slot i, so each line needs its own i from 0
		// to 5, the slots HeadOfChiromancy checks.
		head.GetComponent<HeadOfChiromancy> ().line [i] = gameObject;
	}

	void OnMouseEnter(){
		// Entering the line clears the flag, so a drag only counts after the cursor leaves the
		// line directly onto an endpoint.
		dragLine = false;
	}
	void OnMouseExit(){
		if (!complite && HeadOfChiromancy.timeOn) {
			if (startPosition.GetComponent<ChiromancyLineStart> ().turnOn || finishPosition.GetComponent<ChiromancyLineStart> ().turnOn) {
				dragLine = false;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				hit = Physics2D.Raycast (ray.origin, ray.direction);
				if (hit.collider != null) {
					if (hit.transform.name == "finishPosition" || hit.transform.name == "startPosition") {
						dragLine = true;
					} else {
						startPosition.GetComponent<ChiromancyLineStart> ().turnOn = false;
						finishPosition.GetComponent<ChiromancyLineStart> ().turnOn = false;
					}
				} else {
					startPosition.GetComponent<ChiromancyLineStart> ().turnOn = false;
					finishPosition.GetComponent<ChiromancyLineStart> ().turnOn = false;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (!complite && HeadOfChiromancy.timeOn) {


			if (startPosition.GetComponent<ChiromancyLineStart> ().turnOn || finishPosition.GetComponent<ChiromancyLineStart> ().turnOn) {
				if (Input.GetMouseButton (0)) {
					line.GetComponent<ParticleSystem> ().Play ();
					var pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					// Keeps the emitter at its own depth rather than at the depth
					// ScreenToWorldPoint returns.
					pos.z = line.transform.position.z;
					line.transform.position = pos;
				} else {
					line.GetComponent<ParticleSystem> ().Stop ();
				}
			} else
				line.GetComponent<ParticleSystem> ().Stop ();
		}
		else 
			line.GetComponent<ParticleSystem> ().Stop ();
	}
}
