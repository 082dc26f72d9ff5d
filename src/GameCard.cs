using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// One tarot card; clicks go to the controller, which decides whether it may turn.
/// </summary>
public class GameCard : MonoBehaviour, IPointerDownHandler {

	public bool Opened;
	private GameCardController Main;

	//id in array
	public int Id;

	//number of closet card
	public int Number;
	
	//front and back images
	public Sprite Front;
	public Sprite Back;

	//if true open, else close
	public bool Side;

	// Use this for initialization
	void Start () {
		GetComponent<Image>().sprite = Back;
		Opened = false;
		Side = false;
		Main = GameObject.Find ("CardsFrame").GetComponent<GameCardController>();

	}

	public void OnPointerDown(PointerEventData eventData){
		Main.OpenCard (Id, Number);
	}

}
