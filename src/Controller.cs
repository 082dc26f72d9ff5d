/*
 * Runs the fortune-teller loop. The invite button starts Timer, which shows a silhouette and then
 * calls ComingOfClient. That sets the client's reward and has Speaching type out the request, dim
 * the screen and launch a minigame chosen by NextSituation (3 voodoo, 2 palm reading, 1 cards).
 * The minigame reports back through Win or Lose, whose dialog window applies money and reputation
 * changes once a button is pressed. WORKING stays true from the invite until that dialog is
 * answered, so further invites do nothing, and Update redraws money and reputation and fades the
 * shadow overlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Controller : MonoBehaviour {

	/// <summary>
	/// Clamped to 0..100 by ReputationUpdate every frame; reaching 0 brings up the losing window.
	/// </summary>
	public float Reputation;

	public int Money;

	// 0 - nothing
	// 1 - first start working
	// 2 - second start working
	// 3 - third start working
	private int Situation = 0;
	/// <summary>
	/// ShadowIsActive picks the fade direction; ShadowAlpha is the overlay's current alpha, kept
	/// between 0 and MaxShadow.
	/// </summary>
	private bool ShadowIsActive;
	private float ShadowAlpha;
	private bool ShadowIsEnded;
	
	private const float SpeedOfWriting = 0.05f;

	public GameObject DialogWindow;
	private GameObject CanvasCard;
	private GameObject SpeachBackground;
	private GameObject CharacterBackground;
	private Image Shadow;
	private Image ReputationBar;
	private Text SpeachText;
	private Text ReputationInfo;
	private Text MoneyCount;
	private bool Writing;

	private const float MaxShadow = 0.5f;
	/// <summary>
	/// Alpha changes by deltaTime / TimeShadowing, i.e. 0.5 per second, so a full fade to MaxShadow
	/// takes about one second.
	/// </summary>
	private const int TimeShadowing = 2;
	private const float MaxReputation = 100;

	public Sprite[] Charachters = new Sprite[10];
	/// <summary>
	/// Set per client in ComingOfClient and read by Win and Lose.
	/// </summary>
	private int MoneyFromClient;
	private int ReputationFromClient;

	private int CountOfClient;


	public GameObject ChiromancyGame;
	public GameObject VoodooGame;




	/// <summary>
	/// True from the start of a client's Timer until that client's closing dialog is answered.
	/// </summary>
	private bool WORKING;

	private Button ButtonInviteClient;
	/// <summary>
	/// Which minigame the next client asks for. It starts at 3 and drops by one after each win,
	/// stopping at 1; a loss leaves it unchanged.
	/// </summary>
	private int NextSituation;
	// Use this for initialization
	void Start () {
		NextSituation = 3;
		ButtonInviteClient = GameObject.Find ("ButtonInvuteClient").GetComponent<Button>();
		// Each click waits a random 3 to 5 seconds through Timer before the client arrives.
		ButtonInviteClient.onClick.AddListener(()=>{StartCoroutine(Timer(Random.Range(3f,5f), ()=>{
			ComingOfClient(NextSituation);
		}));});
		CharacterBackground = GameObject.Find ("BackgroundWithHero");
		Audio_unit = GetComponent<AudioSource>();
		Main_theme = GameObject.Find ("MainTheme").GetComponent<AudioSource>();

		SpeachText = GameObject.Find ("SpeachText").GetComponent<Text>();
		ReputationBar = GameObject.Find ("RaputationBar").GetComponent<Image>();
		Shadow = GameObject.Find ("Shadow").GetComponent<Image>();
		ReputationInfo = GameObject.Find ("ReputationInfo").GetComponent<Text>();
		MoneyCount = GameObject.Find ("MoneyCount").GetComponent<Text>();
		CanvasCard = GameObject.Find ("CanvasCards");
		SpeachBackground = GameObject.Find ("SpeachBackground");
		// Portrait, speech bubble and card canvas start hidden and are shown only while a client
		// is served.
		CharacterBackground.SetActive (false);
		SpeachBackground.SetActive (false);
		ShadowIsActive = false;
		CanvasCard.SetActive (false);

		Money = 50;
		MoneyUpdate ();
	}

	public AudioClip Audio_CardStart;
	public AudioClip MusicMainBack;
	public AudioClip MiniGames;
	
	AudioSource Audio_unit;
	AudioSource Main_theme;
	IEnumerator PlayBack(AudioClip Audio, float time){
		Main_theme.Stop ();
		Main_theme.PlayOneShot (MusicMainBack);
		Main_theme.Play ();
		yield return new WaitForSeconds (time);
		StartCoroutine(PlayBack(Audio,time));
	}
	void Update () {

		// Checked every frame; the losing window is built only while no window is open, so it is
		// built once and its coroutine lives to read the press.
		if (Reputation <= 0 && GameObject.FindGameObjectWithTag ("DialogWindowTag") == null) {
			CreateDialogWindow ("Очень жаль, но вы проиграли! Вас прозвали шарлатаном и никто не хочет к вам ходить. :(", "Выход", () => {
				Application.Quit ();
			});
		}

		// Both are refreshed every frame, so direct changes to the public Money or Reputation show
		// up on screen.
		ReputationUpdate ();
		MoneyUpdate ();

		// Fading in stops once alpha reaches MaxShadow, and fading out once it reaches 0; the
		// colour is only written while alpha is still changing.
		if (ShadowIsActive) {
			if (ShadowAlpha < MaxShadow) {
				ShadowAlpha += Time.deltaTime / TimeShadowing;
				Shadow.color = new Color (0, 0, 0, ShadowAlpha);
			} else {
				ShadowIsEnded = true;
				ShadowAlpha = MaxShadow;
			}
		} else {
			if (ShadowAlpha > 0) {
				ShadowAlpha -= Time.deltaTime / TimeShadowing;
				Shadow.color = new Color (0, 0, 0, ShadowAlpha);
			} else {
				ShadowIsEnded = true;
				ShadowAlpha = 0;
			}
		}
	}

	
	
	//Activate 1, 2, 3 situation in arguments
	private void ComingOfClient(int Situation)
	{
		CountOfClient++;
		// The n-th client pays 20 + 5n, e.g. 25 for the first and 30 for the second, and gives n
		// reputation.
		MoneyFromClient = 20 + 5 * CountOfClient;
		ReputationFromClient = CountOfClient;
		// Any other value shows no speech and starts no minigame.
		switch (Situation) {
		case 1:
			Speaching("Здравствуйте, вы не могли бы погадать мне на картах таро?", ()=>{PlayCards();});
			break;
		case 2:
			Speaching("Экстрасенс, я пришел на приём чтобы узнать что ждет меня в будущем.", ()=>{PlayChiromancy();});
			break;
		case 3:
			Speaching("Я хочу cдать зачет по физике, не могли бы вы урегулировать вопрос с моим преподавателем путем какого-нибудь ритуала?", ()=>{PlayVoodoo();});
			break;
		}
	}
	private void Speaching(string Speach, mydelegate Method)
	{
		SpeachText.text = string.Empty;
		SpeachBackground.SetActive (true);
		CharacterBackground.SetActive (true);
		// Sprite index runs 0, 1, 2 as NextSituation goes 3, 2, 1; index 3 is the silhouette shown
		// in Timer.
		CharacterBackground.GetComponent<Image>().sprite = Charachters [3 - NextSituation];
		Writing=true;
		StartCoroutine (SpeachTextWriting (Speach, Method));
	}
	IEnumerator SpeachTextWriting(string Speach, mydelegate Method)
	{
		// Letters appear one per 0.05 seconds, with a 0.15-second pause after a comma, period,
		// exclamation or question mark.
		for (int i = 0; i < Speach.Length; i++) 
		{
			char letter = Speach[i];
			SpeachText.text += letter;
			float delay;
			if(letter == ',' || letter == '.' || letter=='!' || letter=='?')
			{
				delay = 0.15f;
			}
			else{
				delay = SpeedOfWriting;
			}
			yield return new WaitForSeconds(delay);
		}
		Writing = false;
		// After the text, the bubble stays up 2/3 second, then the shadow starts. The minigame
		// follows after 10/9 seconds, a little longer than the one-second fade.
		yield return new WaitForSeconds (2.0f/3.0f);
		SpeachBackground.SetActive (false);
		ShadowOn ();
		yield return new WaitForSeconds (10.0f/9.0f);
		Method ();
	}
	private void ShadowOn()
	{
		ShadowAlpha = 0;
		ShadowIsActive = true;
		ShadowIsEnded = false;
	}
	/// <summary>
	/// Starting from MaxShadow lets Update fade the overlay back out over about a second.
	/// </summary>
	private void ShadowOff()
	{
		ShadowAlpha = MaxShadow;
		ShadowIsActive = false;
		ShadowIsEnded = false;
	}

	private void MoneyUpdate()
	{
		MoneyCount.text = "$ " + Money;
	}
	private void ReputationUpdate()
	{
		if (Reputation > MaxReputation) {
			Reputation = MaxReputation;
		}
		if (Reputation < 0) {
			Reputation = 0;
		}
		// Fill is the 0..1 fraction; the label rounds the clamped value, e.g. 37.4 shows as 37%.
		float repu = Reputation / MaxReputation;
		
		ReputationBar.fillAmount = repu;
		ReputationInfo.text = "Репутация: " + Mathf.Round (repu * MaxReputation) + "%";
	}

	/// <summary>
	/// Picks one of three thank-you lines, since Random.Range(1, 4) yields 1 to 3. Rewards are
	/// applied only when the dialog's button is pressed.
	/// </summary>
	public void Win()
	{
		string info = "Спасибо.";
		int luck = Random.Range (1, 4);
		switch (luck) {
		case 1:
			info = "Благодарю за сеанс! Я обязательно загляну к вам ещё";
			break;
		case 2:
			info = "Спасибо! Это изменило мою жизнь!";
			break;
		case 3:
			info = "О Великий! Ваши силы не знаю границ!!!";
			break;
		}
		CreateDialogWindow (info + " + " + MoneyFromClient + "$ +" + ReputationFromClient + " Репутации.", "Спасибо, до свидания!", () => {
			Money+=MoneyFromClient;
			Reputation+=ReputationFromClient;
			MoneyUpdate();
			ReputationUpdate();
			ShadowOff();
			CharacterBackground.SetActive (false);
			if (NextSituation > 1) {
				NextSituation--;
			}
			WORKING=false;
		});
	}
	public void Lose()
	{
		// A bribe of twice the client's fee is offered only if it can be paid; the first client's
		// fee of 25 needs at least 50.
		if (Money >= MoneyFromClient * 2) {
			string info = "Спасибо.";
			int luck = Random.Range (1, 4);
			switch (luck) {
			case 1:
				info = "Вы просто ужасный экстрасенс!(Вы можете дать взятку чтобы не испортить свою репутацию)";
				break;
			case 2:
				info = "Да вы знаете кто я? Я уничтожу вашу карьеру!(Вы можете дать взятку чтобы не испортить свою репутацию)";
				break;
			case 3:
				info = "Это было так себе(Вы можете дать взятку чтобы не испортить свою репутацию)";
				break;
			}
			CreateDialogWindow (info, "Дать взятку " + MoneyFromClient * 2 + "$", "Выгнать", () => {
				Money=Money-(MoneyFromClient*2);
				MoneyUpdate();
				ShadowOff();
				CharacterBackground.SetActive (false);
				WORKING=false;
			},()=>{
				// Refusing costs 1.3 times the client's reputation value, e.g. 1.3 for the first
				// client.
				Reputation=Reputation-ReputationFromClient*1.3f;
				ReputationUpdate();
				ShadowOff();
				CharacterBackground.SetActive (false);
				WORKING=false;
			});
		} else {
			CreateDialogWindow ("У вас не хватает денег на взятку, теперь он расскажет всем о Вас!", "Выгнать недовльца", () => {
				Reputation=Reputation-ReputationFromClient*1.3f;
				ReputationUpdate();
				ShadowOff();
				CharacterBackground.SetActive (false);
				WORKING=false;
			});
		}
	}

	#region Cards
	private void PlayCards()
	{
		CanvasCard.SetActive (true);
		Audio_unit.PlayOneShot (Audio_CardStart);
		// The card game is started by calling Play on the frame component after its canvas is made
		// active.
		GameObject.Find ("CardsFrame").GetComponent<GameCardController> ().Play();
	}
	#endregion

	#region Chiromancy
	private void PlayChiromancy()
	{
		Audio_unit.PlayOneShot (Audio_CardStart);
		Instantiate (ChiromancyGame, Vector3.zero, transform.rotation );

	}
	#endregion

	#region Voodoo
	private void PlayVoodoo()
	{
		Audio_unit.PlayOneShot (Audio_CardStart);
		Instantiate (VoodooGame, Vector3.zero, transform.rotation );

	}
	#endregion

	#region dialogWindowMethod
	public delegate void mydelegate();
	/// <summary>
	/// Any window already open is destroyed first. StopAllCoroutines ends that window's waiting
	/// coroutine along with every other coroutine on this Controller, such as a running Timer or
	/// speech.
	/// </summary>
	public void CreateDialogWindow (string WindowText, string ButtonYesText, string ButtonNoText, mydelegate YesMethod)
	{

		GameObject openWindow = GameObject.FindGameObjectWithTag ("DialogWindowTag");
		if (openWindow != null) {
			StopAllCoroutines ();
			Destroy (openWindow, 0);
		}
		GameObject dialogwindow = Instantiate (DialogWindow);
		dialogwindow.GetComponent<DialogWindowController>().info = WindowText;
		dialogwindow.GetComponent<DialogWindowController>().text_yes = ButtonYesText;
		dialogwindow.GetComponent<DialogWindowController>().text_no = ButtonNoText;
		StartCoroutine(CoroutineForDialogWindow(dialogwindow, YesMethod));
	}
	
	public void CreateDialogWindow (string WindowText, string ButtonYesText, string ButtonNoText, mydelegate YesMethod, mydelegate NoMethod)
	{
		
		GameObject openWindow = GameObject.FindGameObjectWithTag ("DialogWindowTag");
		if (openWindow != null) {
			StopAllCoroutines ();
			Destroy (openWindow, 0);
		}
		GameObject dialogwindow = Instantiate (DialogWindow);
		dialogwindow.GetComponent<DialogWindowController>().info = WindowText;
		dialogwindow.GetComponent<DialogWindowController>().text_yes = ButtonYesText;
		dialogwindow.GetComponent<DialogWindowController>().text_no = ButtonNoText;
		StartCoroutine(CoroutineForDialogWindow(dialogwindow, YesMethod, NoMethod));
	}

	/// <summary>
	/// One-button variant: the "CLOSEX" label tells DialogWindowController to hide the no button.
	/// </summary>
	public void CreateDialogWindow (string WindowText, string ButtonYesText, mydelegate YesMethod)
	{
		
		GameObject openWindow = GameObject.FindGameObjectWithTag ("DialogWindowTag");
		if (openWindow != null) {
			StopAllCoroutines ();
			Destroy (openWindow, 0);
		}
		GameObject dialogwindow = Instantiate (DialogWindow);
		dialogwindow.GetComponent<DialogWindowController>().info = WindowText;
		dialogwindow.GetComponent<DialogWindowController>().text_yes = ButtonYesText;
		dialogwindow.GetComponent<DialogWindowController>().text_no = "CLOSEX";
		StartCoroutine(CoroutineForDialogWindow(dialogwindow, YesMethod));
	}
	
	/// <summary>
	/// Polls the window's answer once per frame until a button sets it. Answer 1 runs YesMethod,
	/// answer 2 only logs the cancellation, and the window is then destroyed.
	/// </summary>
	IEnumerator CoroutineForDialogWindow(GameObject dialogwindow, mydelegate YesMethod)
	{
		while (dialogwindow.GetComponent<DialogWindowController>().answer == 0) {
			yield return null;
		}
		
		if (dialogwindow.GetComponent<DialogWindowController>().answer == 1) {
			
			YesMethod ();
			
		}
		
		if (dialogwindow.GetComponent<DialogWindowController>().answer == 2) {
			Debug.Log("Отменено");
		}
		Destroy (dialogwindow, 0);
	}
	
	/// <summary>
	/// Same as above, but answer 2 runs NoMethod.
	/// </summary>
	IEnumerator CoroutineForDialogWindow(GameObject dialogwindow, mydelegate YesMethod, mydelegate NoMethod)
	{
		while (dialogwindow.GetComponent<DialogWindowController>().answer == 0) {
			yield return null;
		}
		
		if (dialogwindow.GetComponent<DialogWindowController>().answer == 1) {
			
			YesMethod ();
			
		}
		
		if (dialogwindow.GetComponent<DialogWindowController>().answer == 2) {
			NoMethod ();
		}
		Destroy (dialogwindow, 0);
	}

	#endregion

	IEnumerator Timer(float time, mydelegate Method){
		// While a client is in progress the coroutine ends at once, so the click does nothing.
		if (!WORKING) {
			WORKING = true;	
			// With time 3 the waits are 1.5, 0.5 and 0.3 seconds; the silhouette portrait shows
			// during the middle span, before the client arrives.
			yield return new WaitForSeconds (time/2.0f);
			CharacterBackground.SetActive (true);
			CharacterBackground.GetComponent<Image> ().sprite = Charachters [3];
			yield return new WaitForSeconds (time/6);
			CharacterBackground.SetActive (false);
			yield return new WaitForSeconds (time/10);
			Method ();
		}
	}

}
