/*
 * Runs the card-matching minigame. Play lays out a centered 6-by-3 grid, deals 18 cards in
 * matching pairs and starts a 30-second clock. GameCard clicks arrive at OpenCard, which opens a
 * first card and then a second, keeping the pair on a match or flipping both back after a short
 * delay. Update drains the clock, and win or lose removes the cards, reports to Controller and
 * hides the card canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameCardController : MonoBehaviour {

	//count cards for game
	private const int CountCards = 18;

	//count type cards
	private const int CardsSize = 5;
 
	//front sides
	public Sprite[] Fronts = new Sprite[CardsSize];
	
	//back sides
	public Sprite Back1;

	//if false closed, else true open
	private bool Side;

	//prefab
	public GameObject Prefab;

	//parent gameobject for prefab
	private GameObject CardsFrame;

	//some for open cards
	private bool FirstOpen;
	/// <summary>
	/// Set while a mismatched pair waits to flip back; it blocks OpenCard so no third card can be
	/// turned in that time.
	/// </summary>
	private bool Opening;
	private GameObject FirstOpenGO;

	//array type from Fronts index
	private int[] CardTypes = new int[CountCards + 1];

	//array of gameobjects for man
	private GameObject[] GameCards = new GameObject[CountCards + 1];

	//controll visible cards
	private Image Card;

	//startonTimer
	private float TimeLeft;
	private float MaxTime;

	public void Play () {
		MaxTime = 30;
		TimeLeft = MaxTime;
		GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (Screen.height/5.647f,Screen.height/5.647f * 1.6f);
		GetComponent<GridLayoutGroup> ().spacing = new Vector2 (Screen.height / 48f, Screen.height / 48f);
		// Padding centers the grid. On a 1920x1080 screen a cell is about 191 wide with 22.5
		// spacing, so six cells and five gaps take 1260 and the left padding is (1920 - 1260) / 2
		// = 330.
		GetComponent<GridLayoutGroup> ().padding.left = Mathf.FloorToInt (Screen.width - ((Screen.height / 5.647f * (6))+(5*Screen.height / 48f)))/2;
		GetComponent<GridLayoutGroup> ().padding.top = Mathf.FloorToInt (Screen.height - (((Screen.height / 5.647f * 1.6f) * 3)+(2*Screen.height / 48f)))/2;

		Opening = false;
		FirstOpen = false;
		CardsFrame = GameObject.Find ("CardsFrame");
		for (int i = 0; i < CountCards; i++) {
			GameCards[i] = null;
		}

		//random generation type card
		for (int i = 0; i < CountCards; i+=2) {
			int type = Random.Range (0, CardsSize);
			CardTypes [i] = type;
			CardTypes [i + 1] = type;
		}
		// Twenty random swaps scatter the pairs; a swap with a == b changes nothing, and swapping
		// never breaks the even counts.
		for (int i = 0; i < 20; i++) {
			int a = Random.Range (0, CountCards);
			int b = Random.Range (0, CountCards);
			int tmp = CardTypes [a];
			CardTypes [a] = CardTypes [b];
			CardTypes [b] = tmp;
		}
		//Instaniate our prefabs
		for (int i = 0; i < CountCards; i++) {
			GameObject obj = Instantiate (Prefab);
			GameCard card = obj.GetComponent<GameCard>();
			card.Front = Fronts [CardTypes [i]];
			card.Back = Back1;
			card.Id = i;
			card.Number = CardTypes[i];
			obj.transform.parent = CardsFrame.transform;
			GameCards [i] = obj;
		}
	}
	bool CheckOnWin(){
		bool Win = true;
		for (int i = 0; i < CountCards; i++) {
			if(GameCards[i].GetComponent<GameCard>().Side==false)
			{
				Win=false;
				break;
			}
		}
		return Win;
	}
	public void OpenCard(int id, int number){
		// Matched cards (Opened) and clicks during the flip-back delay are ignored.
		if (!Opening && !GameCards[id].GetComponent<GameCard>().Opened) {
		if (!FirstOpen) {
			FirstOpenGO = GameCards[id];
			GameCards[id].GetComponent<Image>().sprite =GameCards[id].GetComponent<GameCard>().Front;
			GameCards[id].GetComponent<GameCard>().Side=true;
			FirstOpen = true;
		}
		else if(GameCards[id].GetComponent<GameCard>().Side){
				GameCards[id].GetComponent<Image>().sprite =GameCards[id].GetComponent<GameCard>().Back;
				GameCards[id].GetComponent<GameCard>().Side=false;
				FirstOpen = false;
		}
		else{
			GameCards[id].GetComponent<Image>().sprite =GameCards[id].GetComponent<GameCard>().Front;
			GameCards[id].GetComponent<GameCard>().Side=true;
				// Cards match on Number, the type index.
				if(FirstOpenGO.GetComponent<GameCard>().Number==GameCards[id].GetComponent<GameCard>().Number)
				{
					FirstOpenGO.GetComponent<GameCard>().Opened=true;
					GameCards[id].GetComponent<GameCard>().Opened=true;
					FirstOpen = false;
					if(CheckOnWin())
						win();
				}
				else{
					Opening=true;
					StartCoroutine(ToBack(id));
				}
			}
		}
	}
	IEnumerator ToBack(int id){
		yield return new WaitForSeconds(0.35f);
		FirstOpen = false;
		FirstOpenGO.GetComponent<Image>().sprite =FirstOpenGO.GetComponent<GameCard>().Back;
		FirstOpenGO.GetComponent<GameCard>().Side=false;
		GameCards[id].GetComponent<GameCard>().Side=false;
		GameCards[id].GetComponent<Image>().sprite =GameCards[id].GetComponent<GameCard>().Back;
		Opening = false;

	}
	// Update is called once per frame
	void Update () {
		// The clock fills use TimeLeft / MaxTime; after 12 of 30 seconds the top shows 0.6 and the
		// bottom 0.4.
		if (TimeLeft > 0) {
			TimeLeft-=Time.deltaTime;
			GameObject.Find("CardClockTop").GetComponent<Image>().fillAmount = TimeLeft/MaxTime;
			GameObject.Find("CardClockBot").GetComponent<Image>().fillAmount = 1-TimeLeft/MaxTime;
		}
		else {
			lose();
		}
	}
	void lose(){
		for (int i = 0; i < CountCards; i++)
						Destroy (GameCards [i]);
		GameObject.Find ("GameController").GetComponent<Controller> ().Lose ();
		GameObject.Find ("CanvasCards").SetActive (false);
	}
	void win(){
		for (int i = 0; i < CountCards; i++)
			Destroy (GameCards [i]);
		GameObject.Find ("GameController").GetComponent<Controller> ().Win ();
		GameObject.Find ("CanvasCards").SetActive (false);
	}
}
