/*
 * Runs a 4×4 sliding-tile puzzle where slots maps each grid field to the card sitting there, card
 * 15 stands for the empty space, and freeSlot holds that space's column (x) and row (y). Start
 * builds the field positions, lays cards out in solved order and then stacks them off the board;
 * StartGame shuffles by random legal slides of the space, so the deal stays reachable from the
 * solved order, then places the cards. Clicks go through CheckMove, which swaps a card with the
 * space and sets its destPos, while Update eases every card toward its destPos each frame and
 * refreshes the move and time labels. Pause and Unpause swap the cards to the solved layout and
 * back and shift the clock, and the chosen card texture persists in PlayerPrefs.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum GameState
{
	MENU,
	RUNNING,
	STOP,
	FINISHED,
}

[System.Serializable]
public enum Sounds
{
	Sirene = 4,
	Checkpoint = 5,
	Race_won = 6,
	Button_Hover = 7,
	Button_Click = 8,
	Typewriter = 9,
	Warning = 10,
	Karate_Ya = 11,
	StampHit = 12,
	Cash_Register = 13,
	Race_won2 = 14
}



public class Game: MonoBehaviour {
	/// <summary>
	/// slots[field] is the card index at that field (0–15, row-major); card 15 marks the empty
	/// space, so the solved state is slots[i] == i.
	/// </summary>
	public int[] slots;
	public GameObject[] cards;
	public Vector3[] positions;
	/// <summary>
	/// Column in x and row in y of the empty field; SwitchFields sets it while shuffling and
	/// CheckMove moves it one step per slide.
	/// </summary>
	public Vector2 freeSlot;
	public Material cardMaterial;
	public int moves;
	public float startTime;
	public GameState gameState = GameState.MENU;
	public GUIText guiDescription;
	public GUITexture guiDescBackground;
	public string guiTextMoves = "Moves: ";
	public string guiTextTime = "Time: ";
	public AudioClip buttonSound;
	public GUISkin customSkin;
	public Material[] materialSet1;
	public Material[] materialSet2;
	public Material[] materialSet3;
	public Texture2D[] cardTextures;
	public int currentMaterial;
	public float lastShakeTime = 0;
	public SpriteManager spriteManager;
	public GUIText debugGui;

	public bool gamePaused;
	/// <summary>
	/// Holds each card's destPos from before a pause so Unpause can put it back.
	/// </summary>
	public Vector3[] pausePositions;
	public GameObject inGameMenuButton;
	public GameObject[] guiObjects;
	public GameObject[] guiObjectsSmall;
	public float pauseTime = 0;
	public float pauseElapsedTime = 0;
	public float elapsedTime = 0;

	public UIPanelManager uiPanelManager;
	public bool smallResolutionDevice = false;
	public SpriteText ezLabelTime;
	public SpriteText ezLabelMove;

	/// <summary>
	/// Set by MoreGames; CallRalnorelWWW returns at once until it is true.
	/// </summary>
	bool ownWWWAllowed = false;

	string PLAYED_ONCE = "PLAYED_ONCE";

	public void Awake()
	{
		// Reset FirstStart-shizzle
		PlayerPrefs.SetInt(PLAYED_ONCE, 0);
		PlayerPrefs.Save();
		
		//start flurry session
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");		
	}

	public System.Collections.IEnumerator Start ()
	{
		AdColony.Configure("1.2", "YOUR_ADCOLONY_APP_ID","YOUR_ADCOLONY_ZONE_ID");
		ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE");
		ChartBoostAndroid.cacheInterstitial(null);
		ChartBoostAndroid.cacheMoreApps();

		Initialize();
		Setup();
		StackCards(true);
		// Restores the card set saved by SetMaterial; a stored index past the end of cardTextures
		// is clamped to the last one.
		currentMaterial = PlayerPrefs.GetInt("Cardset", 0);
		//Array bound check
		if (currentMaterial >= cardTextures.Length)
		{
		  currentMaterial = cardTextures.Length - 1;
		}
		SetMaterial(currentMaterial, false);
		// Waits one frame before playing, by which point the Start methods of objects loaded with
		// the scene, including SoundManager's that fills its sounds array, have run.
		yield return null;
		SoundManager.GetInstance().PlaySound(3);
		string firstStart = "VERYFIRSTSTART";
		int veryFirstStart = PlayerPrefs.GetInt(firstStart, 0);
		// On the very first launch the flag is stored and no interstitial is shown; on later
		// launches one appears two seconds in.
		if (veryFirstStart == 0)
		{
			PlayerPrefs.SetInt(firstStart, 1);
			PlayerPrefs.Save();
		}
		else
		{
			yield return new WaitForSeconds(2);
			ChartBoostAndroid.showInterstitial("Bootup");
		}
	}

	public void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
		
	}




	public void Quit () {
		Application.Quit();
	}

	public void StartGame () {
		
		// Shows the AdColony video when one is ready, otherwise a Chartboost interstitial, before
		// dealing.
		if(AdColony.IsVideoAvailable()){
			AdColony.ShowVideoAd();
		}else{			
			ChartBoostAndroid.showInterstitial("Start Game");		
		}
		
		ezLabelMove.Text = "Moves";
		ezLabelTime.Text = "Time";
		moves = 0;
		// The clock restarts here; Unpause pushes startTime forward by each paused stretch.
		startTime = Time.time;
		
		Shuffle();
		PlaceCards();
		
		gameState = GameState.RUNNING;
		gamePaused = false;
		SoundManager.GetInstance().PlaySound(3);
	}

	/// <summary>
	/// Puts the board in solved order, field i holding card i.
	/// </summary>
	public void Setup () {
		for(int i = 0; i < 16; i++)
			slots[i] = i;
	
		PlaceCards();
	}
	
	public void MoreGames () {
		print("MoreGames");
		ownWWWAllowed = true;
		//Chartboost
		ChartBoostAndroid.showMoreApps();
		
	}

	//backup plan if chartboost doesnt work!!
	public void CallRalnorelWWW () {
		if (!ownWWWAllowed) {
			return;
		}
		print("################## CallRalnorelWWW");
		Application.OpenURL("http://store.example/apps/vendor");
		
	}
	
	/// <summary>
	/// Writes field, row, cell and destPos into each card from slots, e.g. slots[6] = 9 gives card
	/// 9 field 6, row 1, cell 2; card 15 is the empty space and gets nothing.
	/// </summary>
	public void PlaceCards() {
		for(int x = 0; x < 4; x++) {
			for(int i = 0; i < 4; i++) {
				int f = x * 4 + i;
				int cardIndex = slots[f];
				if (cardIndex != 15) {
					Card card = (Card)cards[cardIndex].GetComponent(typeof(Card));
					card.field = f;
					card.row = x;
					card.cell = i;
					card.destPos = positions[f];
				}
			}
		}
	}

	public void Pause()
	{
		gamePaused = true;
		// Sends cards to their solved places while remembering where they were.
		CardsToDefaultPosition();
		pauseTime = Time.time;
	}

	public void Unpause()
	{
		gamePaused = false;
		CardsPositionRestore();
		// Shifts the start forward by the paused span so it drops out of the timer, e.g. paused at
		// 30 s and resumed at 45 s moves startTime 15 s later.
		startTime += (Time.time - pauseTime);
	}

	public void CardsPositionRestore()
	{
		for (int i = 0; i < 15; i++){
			Card card = (Card)cards[i].GetComponent(typeof(Card));
			card.destPos = pausePositions[i];
		}
	}

	public void CardsToDefaultPosition()
	{
		for (int i = 0; i < 15; i++){
			Card card = (Card)cards[i].GetComponent(typeof(Card));
			// Only cards 0–14 are saved and moved; card i goes to positions[i], its solved field.
			pausePositions[i] = card.destPos;
			card.destPos = positions[i];
		}
	}

	public void StackCards(bool instantMove) {
		// Skips the last card, the empty one; instantMove teleports cards, otherwise Update eases
		// them to the stack point.
		for (int i = 0; i < (cards.Length -1); i++) {
			Card card = (Card)cards[i].GetComponent(typeof(Card));
			if (card) {
				Vector3 stackPos = new Vector3(-10, 0, -4.5f);
				if (instantMove) cards[i].transform.position = stackPos;
				card.destPos = stackPos;
			}
		}
	}
	
	public void Initialize() {
		for(int x = 0; x < 4; x++) {
			for(int i = 0; i < 4; i++) {
				int index = x * 4 + i;
				// Fields sit 3 units apart, columns along +x and rows along −z, e.g. index 6 (row
				// 1, cell 2) gives (6, 0, −3).
				positions[index] = new Vector3(i * 3, 0, x * -3);
			}	
		}
	}

	public void CheckWinCondition() {
		bool win = true;
		// Checking slots 0–14 is enough: once they hold cards 0–14, slot 15 must hold card 15.
		for(int i = 0; i < 15; i++) {
			if (slots[i] != i) {
				win = false;
				break;
			}
		}
		
		if (win) {
			SoundManager.GetInstance().PlaySound(2);
			gameState = GameState.FINISHED;
		}
	}
	
	public void GameOver () {
		StackCards(false);
		gameState = GameState.MENU;
		
	}
	
	public void Update () {

		if (gameState == GameState.RUNNING) {
			if (Input.GetButtonDown("Fire1") && !gamePaused)
				CheckMove(Input.mousePosition);
			
			elapsedTime = Time.time - startTime; 
			
			
			// While paused the shown time stays at the moment of pausing.
			if (gamePaused)
				elapsedTime = pauseTime - startTime;
			ezLabelMove.Text = guiTextMoves + moves;
			ezLabelTime.Text =  guiTextTime + elapsedTime.ToString("f0");
		}
		
		else if (gameState == GameState.FINISHED) {
			if (Input.GetButtonDown("Fire1")) {
				GameOver ();
				uiPanelManager.BringIn("Main", UIPanelManager.MENU_DIRECTION.Forwards);
			}
		}


		// Each frame closes about 5·deltaTime of the remaining gap, roughly 8% at 60 fps, so cards
		// glide and slow as they arrive; the last card is skipped.
		for (int i = 0; i < (cards.Length -1); i++) {
			Card card = (Card) cards[i].GetComponent(typeof(Card));
			if (card) {
				cards[i].transform.position = 
					Vector3.Lerp(cards[i].transform.position, card.destPos, Time.deltaTime * 5); 			
		
			}
		}
		
	}
	
	public void CheckMove (Vector2 pos) {
		if (gameState == GameState.STOP)
			return;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		// Only hits within 40 units count; CheckWinCondition runs after any hit, card or not.
		if (Physics.Raycast(ray, out hit, 40)) {
			GameObject go = hit.transform.gameObject;
			Card card = (Card) go.GetComponent(typeof (Card));
			int nextPos = 0, tempField = 0;
			if (card)
			{
				// Each branch fires only when the card is orthogonally next to freeSlot; the card
				// swaps slots with the space and freeSlot moves to the card's old field. Here the
				// space is above, so the card's field drops by 4 and freeSlot.y rises by 1.
				if (card.row - 1 == freeSlot.y && card.cell == freeSlot.x) // try to slide up
				{
					nextPos = card.field - 4;
					tempField = slots[card.field];
					int tempField2 = slots[nextPos];
					slots[card.field - 4] = tempField;
					slots[card.field] = tempField2;
					card.row--;
					card.field -= 4;
					card.destPos = positions[card.field];
					freeSlot.y++;
					
					moves++;
					SoundManager.GetInstance().PlaySound((int)Sounds.Checkpoint);
				}
				else if (card.row + 1 == freeSlot.y && card.cell == freeSlot.x) // try to slide down
				{
					tempField = slots[card.field + 4];
					int tempField2 = slots[card.field];
					slots[card.field + 4] = tempField2;
					slots[card.field] = tempField;
					card.row++;
					card.field += 4;
					card.destPos = positions[card.field];
					freeSlot.y--;
					
					moves++;
					SoundManager.GetInstance().PlaySound((int)Sounds.Checkpoint);
				}
				else if (card.cell + 1 == freeSlot.x && card.row == freeSlot.y)  // try to slide right
				{
					tempField = slots[card.field + 1];
					int tempField2 = slots[card.field];
					slots[card.field + 1] = tempField2;
					slots[card.field] = tempField;
					card.cell++;
					card.field++;
					card.destPos = positions[card.field];
					freeSlot.x--;
					
					moves++;
					SoundManager.GetInstance().PlaySound((int)Sounds.Checkpoint);
				}
				else if (card.cell - 1 == freeSlot.x && card.row == freeSlot.y)  // try to slide left
				{
					tempField = slots[card.field - 1];
					int tempField2 = slots[card.field];
					slots[card.field - 1] = tempField2;
					slots[card.field] = tempField;
					card.cell--;
					card.field--;
					card.destPos = positions[card.field];
					freeSlot.x++;
					
					moves++;
					SoundManager.GetInstance().PlaySound((int)Sounds.Checkpoint);
				}				
			}
			CheckWinCondition();
		}

	}
	
	public System.Collections.IEnumerator AutoSolver () {

		// main loop;
		while (gameState == GameState.RUNNING) {
			// Clicks random screen points (x 20–299, y 50–344, as the int Range excludes its max)
			// once per frame until the game leaves RUNNING.
			int randX = UnityEngine.Random.Range(20, 300);
			int randY = UnityEngine.Random.Range(50, 345);
			CheckMove(new Vector2(randX,randY));
			//check for "timeout!"
			if (moves > 5000) {
				// Past 5000 moves the run gives up; STOP also makes CheckMove ignore later calls.
				gameState = GameState.STOP;
				break;
			}
			yield return null;
		}
	}
	
	public void ChangeMaterial() {
		// Cycles through the card textures, wrapping to 0, e.g. with 3 textures index 2 becomes 0.
		currentMaterial++;
		if (currentMaterial >= cardTextures.Length)
			currentMaterial = 0;
		
		SetMaterial(currentMaterial, false);
	}
	
	public void SetMaterial(int index, bool playSound) {
		currentMaterial = index;
		// Applies to the shared card material and saves the index under Cardset, which Start reads
		// back.
		cardMaterial.mainTexture = cardTextures[index];
		PlayerPrefs.SetInt("Cardset", currentMaterial);
		PlayerPrefs.Save();
		if (playSound)
			SoundManager.GetInstance().PlaySound(3);
	}

	public void Shuffle() {
		// Between 100 and 999 random slides; each one is a legal slide of the empty space, so the
		// result stays reachable from the solved order.
		int shuffleSteps = UnityEngine.Random.Range(100, 1000);
		for (int i = 0; i < shuffleSteps; i++)
			ShuffleCards();
	}
	
	public void ShuffleCards() {
		int arrayLength = 16;
		int emptyField = 0;
		// Finds the field holding card 15, the empty space; emptyField stays 0 if none is found.
		for (int i = 0; i < arrayLength; i++) {
			if (slots[i] == (arrayLength - 1)) {
				emptyField = i;
				break;
			}
		}
		
		int setLastSwitch = 0;
	 
		// Each case lists the fields orthogonally next to the empty one and picks one at random,
		// e.g. field 5 chooses among 1, 4, 6 and 9; corners have 2 choices, edges 3, inner fields
		// 4.
		switch(emptyField) {
		case 15:
			 setLastSwitch = UnityEngine.Random.Range(0, 2);
			 switch(setLastSwitch) {
			  case 0: SwitchFields(11, emptyField); break;
			  case 1: SwitchFields(14, emptyField); break;
		  	}
		  	break;
		case 14:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(13, emptyField); break;
			case 1: SwitchFields(10, emptyField); break;
			case 2: SwitchFields(15, emptyField); break;
			}
		  	break;
		case 13:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(12, emptyField); break;
			case 1: SwitchFields(9, emptyField); break;
			case 2: SwitchFields(14, emptyField); break;
			}
		  	break;
		case 12:
			setLastSwitch = UnityEngine.Random.Range(0, 2);
			switch(setLastSwitch) {
			case 0: SwitchFields(8, emptyField); break;
			case 1: SwitchFields(13, emptyField); break;
			}
		  	break;
		case 11:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(7, emptyField); break;
			case 1: SwitchFields(10, emptyField); break;
			case 2: SwitchFields(15, emptyField); break;
			}
		  	break;
		case 10:
			setLastSwitch = UnityEngine.Random.Range(0, 4);
			switch(setLastSwitch) {
			case 0: SwitchFields(6, emptyField); break;
			case 1: SwitchFields(9, emptyField); break;
			case 2: SwitchFields(11, emptyField); break;
			case 3: SwitchFields(14, emptyField); break;
			}
		  	break;
		case 9:
			setLastSwitch = UnityEngine.Random.Range(0, 4);
			switch(setLastSwitch) {
			case 0: SwitchFields(5, emptyField); break;
			case 1: SwitchFields(8, emptyField); break;
			case 2: SwitchFields(10, emptyField); break;
			case 3: SwitchFields(13, emptyField); break;
			}
		  	break;
		case 8:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(4, emptyField); break;
			case 1: SwitchFields(9, emptyField); break;
			case 2: SwitchFields(12, emptyField); break;
			}
		  	break;
		case 7:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(3, emptyField); break;
			case 1: SwitchFields(6, emptyField); break;
			case 2: SwitchFields(11, emptyField); break;
			}
		  	break;
		case 6:
			setLastSwitch = UnityEngine.Random.Range(0, 4);
			switch(setLastSwitch) {
			case 0: SwitchFields(2, emptyField); break;
			case 1: SwitchFields(5, emptyField); break;
			case 2: SwitchFields(7, emptyField); break;
			case 3: SwitchFields(10, emptyField); break;
			}
		  	break;
		case 5:
			setLastSwitch = UnityEngine.Random.Range(0, 4);
			switch(setLastSwitch) {
			case 0: SwitchFields(1, emptyField); break;
			case 1: SwitchFields(4, emptyField); break;
			case 2: SwitchFields(6, emptyField); break;
			case 3: SwitchFields(9, emptyField); break;
			}
		  	break;
		case 4:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(0, emptyField); break;
			case 1: SwitchFields(5, emptyField); break;
			case 2: SwitchFields(8, emptyField); break;
			}
		  	break;
		case 3:
			setLastSwitch = UnityEngine.Random.Range(0, 2);
			switch(setLastSwitch) {
			case 0: SwitchFields(2, emptyField); break;
			case 1: SwitchFields(7, emptyField); break;
			}
		  	break;
		case 2:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(1, emptyField); break;
			case 1: SwitchFields(3, emptyField); break;
			case 2: SwitchFields(6, emptyField); break;
			}
		  	break;
		case 1:
			setLastSwitch = UnityEngine.Random.Range(0, 3);
			switch(setLastSwitch) {
			case 0: SwitchFields(0, emptyField); break;
			case 1: SwitchFields(2, emptyField); break;
			case 2: SwitchFields(5, emptyField); break;
			}
		  	break;
		case 0:
			setLastSwitch = UnityEngine.Random.Range(0, 2);
			switch(setLastSwitch) {
			case 0: SwitchFields(1, emptyField); break;
			case 1: SwitchFields(4, emptyField); break;
			}
		  	break;
		}
		
	}
	
	public void SwitchFields(int f1, int emptyField) {
		int tempField1 = slots[f1];
		int tempField2 = slots[emptyField];
		
		slots[f1] = tempField2;
		slots[emptyField] = tempField1;
		
		// The empty space is now at f1, so freeSlot becomes its column and row, e.g. f1 = 6 gives
		// x 2, y 1.
		freeSlot.y = Mathf.Floor(f1/4);
		freeSlot.x = f1%4;
	}

	public virtual void Main() {}
}
