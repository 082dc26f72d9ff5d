/*
 * Spawns one of two line-layout prefabs at random at this object's position, taking the depth from
 * the chosen prefab; Range(0, 2) yields 0 or 1.
 */
using UnityEngine;

public class ChiromancyLineGeneration : MonoBehaviour {
	public GameObject Line1;
	public GameObject Line2;

	void Start () {
		var pos = transform.position;
		switch (UnityEngine.Random.Range (0, 2)) {
		case 0:
			pos.z = Line1.transform.position.z;
			Instantiate (Line1, pos, transform.rotation);
			break;
		case 1:
			pos.z = Line2.transform.position.z;
			Instantiate (Line2, pos, transform.rotation);
			break;
		}
	}

	void Update () {
	
	}
}
