/*
 * Runs the main game scene's screen flow around a shared GameState from GameStateSingleton. Awake
 * restores a saved, auto-saved or fresh state, redraws tracks, city markers and pawns from the
 * board hexes, and opens the canvas for the current phase. Start fills the turn bar, then a
 * coroutine fills the player rows and the pawn tracks a frame later. At the end of a turn,
 * continueGame applies income and expenses into the summary screens, and endCoroutine runs the
 * phase change on a worker thread, shows new bankruptcies and reopens the loan canvas. Most
 * animation coroutines turn off the EventSystem and UICamera while tweening, so input is blocked
 * until they turn them back on; static fields carry load flags, the restart roster and the map
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

public class GamePlay : MonoBehaviour {
	
	public GameObject[] trackRailsObjectTxt = new GameObject[13];
	public GameObject[] trackCityObjectTxt = new GameObject[5];
	public GameObject[] trackRailsObject = new GameObject[26];
	public GameObject[] trackCityObject = new GameObject[5];
	public GameObject animateTxtPref;
	public GameObject finishedTutorialCanvas;
	public GameObject bankruptCanvas;
	public GameObject tutorialArrow;
	public GameObject setLoan;
	public GameObject cancelBtn;
	public GameObject currentTurnNotification;
	public GameObject loanCanvas;
	public GameObject bidCanvas;
	public GameObject actionCardCanvas;
	public GameObject finishBtn;
	public GameObject locoBtn;
	public GameObject revertBtn;
	public GameObject turnOver;
	public GameObject turnOver2;
	public GameObject gameOver;
	public GameObject helpCanvas;
	public GameObject optionCanvas;
	public GameObject growthMarker;
		
	/// <summary>
	/// On-screen local positions of the sliding panels. waitForLevel saves them before moving each
	/// panel one screen width to the right, and the slide tweens then move between these values and
	/// offsets of plus or minus width.
	/// </summary>
	private Vector3 turnOverPos;
	private Vector3 turnOver2Pos;
	private Vector3 gameOverPos;
	private Vector3 helpCanvasPos;
	private Vector3 optionCanvasPos;
	/// <summary>
	/// Slide duration in seconds for the help and options panels, also used by playTutorialAnimate.
	/// </summary>
	private float animateScreenTime = 0.5f;
	/// <summary>
	/// True only around the first playerSetup call in waitForLevel, so the panels are set up even
	/// when the current player is a bot.
	/// </summary>
	private bool firstPass = false;
	/// <summary>
	/// Stays true until updatePlayerPosition finishes its loop; while true, updatePlayerInfo draws
	/// action cards whatever the phase.
	/// </summary>
	private bool startPass = true;
	private CamerRoll cam;
	public AIHelp aiHelp;
	/// <summary>
	/// Delay passed to DisablePanelRoll.checkBot. Awake sets it to 0.6 and checkPlayer replaces it
	/// with the stored player setting.
	/// </summary>
	public static float playerTurnTimer;
	//game state
	public static int cityTrackIndex = 0;
	int numberOfPlayers;
	/// <summary>
	/// Horizontal slide distance. Off-screen panels sit at their saved position plus this value,
	/// and panels leave by tweening to the saved position minus it.
	/// </summary>
	public static float width;
	private GameObject fpsLabel;
	/// <summary>
	/// Set true when a modal phase canvas or the turn summary is up, false for the build and move
	/// phases that use the board directly.
	/// </summary>
	public static bool onGui = false;
	public static bool continued = false;
	/// <summary>
	/// Read in Awake to choose which save to restore. Restart and tutorial clear both flags so the
	/// next scene builds a fresh state.
	/// </summary>
	public static bool loadGame = false;
	public static bool loadAutoGame = false;
	/// <summary>
	/// Polled by the tutorial dialogs and set by tutorialEndContinue when the player presses
	/// continue.
	/// </summary>
	public static bool waitContinue;
	private float timeDelta;
	private int framesPerSecond;
	/// <summary>
	/// Roster used to rebuild a game on restart, indexed by seat. animateRestartGame reads entries
	/// 0 to startNumberOfPlayers-1, so addPlayerRestartList has to run first.
	/// </summary>
	public static List<PlayerSetupList> playersRestart;
	public static Board.MapType map;
	//change language
	public GameObject chooseLanguage;
	private bool languageShow = false;
	/// <summary>
	/// Count of entries in GameState.bankruptPlayers already handled; checkEndTurnPlayers treats
	/// entries from this index onward as new.
	/// </summary>
	private int numberBankrupt;
	/// <summary>
	/// Set in continueGame when any player's projected money is below zero. It makes the second
	/// summary (turnOver2) appear and keeps the game-over slide on that panel; cleared at the end
	/// of endCoroutine.
	/// </summary>
	private bool secondEndTurn;
	/// <summary>
	/// Set when continueGame sees a human seat. While false, endCoroutine asks AIHelp to validate
	/// the turn canvas.
	/// </summary>
	private bool botcheck;
	/// <summary>
	/// Before-and-after rows for players who went negative, filled in continueGame and copied into
	/// turnOver2 rows in the order they were added.
	/// </summary>
	private List<EndTurnTempData> endTurnData;
	/// <summary>
	/// While true, endCoroutine waits; cleared when the bankrupt dialog is hidden, or at once when
	/// checkEndTurnPlayers runs without showing it.
	/// </summary>
	private bool newBankrupts;
	private List<PlayerInfo> newBankruptPlayers;
	/// <summary>
	/// Position in newBankruptPlayers of the next name for the bankrupt dialog.
	/// </summary>
	private int bankruptIndex;
	/// <summary>
	/// endCoroutine loops while this is true; cleared when the summary screens slide away or the
	/// game-over screen takes over.
	/// </summary>
	private bool onScreen;
	public int numberOfHumans;
	/// <summary>
	/// True while animateCanvasCoRoutine runs; animatePlayerInfo waits for it to drop before
	/// writing to the canvas.
	/// </summary>
	public bool animating;
	public static bool clickable = true;
	static Dictionary<string, int> el;

	/// <summary>
	/// Runs before Start, so the state, board visuals and phase canvas exist before Start reads the
	/// singleton.
	/// </summary>
	void Awake () {
		playerTurnTimer = 0.6f;
		onGameLoad(loadGame, loadAutoGame);
		cam = Camera.main.GetComponent<CamerRoll>();
	}
	// Use this for initialization
	void Start () {
		// setTurn fills the turn bar at once; startGame defers the rest of the layout by a frame
		// through waitForLevel.
		aiHelp = Camera.main.GetComponent<AIHelp>();
		setTurn();
		startGame();
		Camera.main.GetComponent<AudioPlaySource>().startMusic();
		fpsLabel = GameObject.Find("fpsLabel");
		timeDelta=0;
		framesPerSecond = 0;
		// Saves where the bottom track canvas sits so FilterTracks can return it there.
		FilterTracks.scrollCanvasPos = GameObject.Find("Panel/BottomCanvas").transform.localPosition;
	}

	public void showLogs(){
		StartCoroutine(showLogCanvas(true));
	}
	public void hideLogs(){
		StartCoroutine(showLogCanvas(false));
	}
	/// <summary>
	/// Pop-in and pop-out for the log canvas. Showing sets scale 0.8, fades in while growing to
	/// 1.2, plays the popup sound if effects are on, then settles to 1.0 (about 0.41 s). Hiding
	/// grows to 1.2, then shrinks to 0.8 while fading out (0.4 s). Input is off until the tweens
	/// end.
	/// </summary>
	private IEnumerator showLogCanvas(bool show){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		if(!show){
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"),0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"),0.2f,new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
		}
		else{
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"),0.01f,new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds(0.01f);
			TweenAlpha.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, 1f);
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"),0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.1f); 
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"),0.2f,new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(0.2f);
		}
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
		yield return new WaitForEndOfFrame();
	}
	/// <summary>
	/// Fades the thanks label out over 0.3 s without touching input.
	/// </summary>
	public void hideFeedbackThanks(){
		TweenAlpha.Begin(GameObject.Find("FeedbackThanks"), 0.3f, 0f);
	}
	public void noInternetShow()
	{
		StartCoroutine(showNoInternetCanvas( true  ));
	}
	public void noInternetHide()
	{
		StartCoroutine(showNoInternetCanvas(false));
	}
	/// <summary>
	/// Same pop animation as the log canvas but for the error canvas, with the sound played before
	/// the tween starts.
	/// </summary>
	private IEnumerator showNoInternetCanvas(bool show){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		if(!show){
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"),0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"),0.2f,new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
		}
		else{
			
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"),0.01f,new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds(0.01f);
			TweenAlpha.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, 1f);
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"),0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f); 
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"),0.2f,new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(0.2f);
		}
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
		yield return new WaitForEndOfFrame();
	}
	public void trainSoundLoop(float waitTime){
		StartCoroutine(startTrainLoopSound(waitTime));
	}

	/// <summary>
	/// Plays the map's looping train sound after waitTime seconds, only when sound effects are on.
	/// </summary>
	private IEnumerator startTrainLoopSound(float waitTime){
		yield return new WaitForSeconds(waitTime);
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			GameObject.Find("MapCanvas").GetComponent<AudioSource>().Play();
		}
	}
	private void startGame()
	{
		StartCoroutine(waitForLevel());
	}
	public void mainMenu()
	{
		StartCoroutine(loadingPanelWait());
	}
	/// <summary>
	/// Fades the loading panel in over 0.6 s and loads the setup scene after 0.7 s, so the fade has
	/// finished first.
	/// </summary>
	private IEnumerator loadingPanelWait(){
		TweenAlpha.Begin(GameObject.Find("LoadingPanel"), 0.6f, 1f );
		yield return new WaitForSeconds(0.7f);
		Application.LoadLevel("PlayerStaging");
	}
	public void playTutorial(){
		StartCoroutine(playTutorialAnimate());
	}
	/// <summary>
	/// Builds a new 3-player tutorial state before the scene change. The load flags are cleared so
	/// Awake in the next scene takes the fresh state instead of a save, and the help panel slides
	/// out while the loading panel fades in.
	/// </summary>
	public IEnumerator playTutorialAnimate()
	{
		GameStateSingleton.reset();
		loadAutoGame = false;
		loadGame = false;
		map = Board.MapType.MAP_TUTORIAL;
		GameStateSingleton.initInstance(3, Board.MapType.MAP_TUTORIAL);
		TweenPosition.Begin(helpCanvas, animateScreenTime, new Vector3(helpCanvasPos.x - width, helpCanvasPos.y ,helpCanvasPos.z));
		yield return new WaitForSeconds(animateScreenTime / 2);
		TweenAlpha.Begin(GameObject.Find("LoadingPanel"), 0.6f, 1f);
		yield return new WaitForSeconds(0.6f);
		Application.LoadLevel("CameraStaging");
	}
	public void restartGame()
	{
		StartCoroutine(animateRestartGame());
	}
	/// <summary>
	/// Rebuilds the game with the same seats. startNumberOfPlayers is read before reset because
	/// reset discards the old instance. Each seat j then takes its human or bot setting, colour and
	/// name from playersRestart[j], and bots also get their AI kind.
	/// </summary>
	private IEnumerator animateRestartGame(){
		loadGame = false;
		loadAutoGame = false;	
		TweenAlpha.Begin(GameObject.Find("LoadingPanel"), 0.6f, 1f );
		float startTime = Time.time + 0.7f;
		float endTime = Time.time;
		GameState gameState = GameStateSingleton.getInstance();
		int numberPlayers = gameState.startNumberOfPlayers;
		GameStateSingleton.reset();
		gameState = GameStateSingleton.initInstance(numberPlayers, map);
		
		for(int j = 0; j < numberPlayers; j++){
			
			// The roster stores bot-ness, so the human flag is its inverse.
			gameState.playersOrderInfo[j].isHuman = !playersRestart[j].playerBot;
			gameState.playersOrderInfo[j].playerPawnColor = playersRestart[j].playerColor;
			
			if(playersRestart[j].playerBot){ 
				gameState.playersOrderInfo[j].name = playersRestart[j].botName;
				gameState.playersOrderInfo[j].aiPlayerKind = playersRestart[j].type;
			} else {
				gameState.playersOrderInfo[j].name = playersRestart[j].playerName;
			}
			
		}
		// Polls every 0.1 s until 0.7 s have passed since the fade began, so the scene loads
		// roughly 0.7 to 0.8 s later.
		while(endTime < startTime){
			endTime = Time.time;	
			yield return new WaitForSeconds(0.1f);
		}
		Application.LoadLevel("CameraStaging");
	}
	public void startLanguageCanvas()
	{
		// StartCoroutine runs the show branch up to its first yield before returning, so the
		// canvas is already active when the language buttons are positioned.
		StartCoroutine(chooseLanguageCanvas(true));
		GameObject.Find("LanguageBackground/FinishTurn3").GetComponent<LanuageRadioBtns>().positionLanguageBtn();
	}
	public void hideLanguageCanvas()
	{
		StartCoroutine(chooseLanguageCanvas(false));
	}
	/// <summary>
	/// Show activates the canvas, then scales 0.8 to 1.2 to 1.0 while fading in. Hide shrinks and
	/// fades it, deactivates it and resets languageShow.
	/// </summary>
	private IEnumerator chooseLanguageCanvas(bool show)
	{
		if(show){
			chooseLanguage.SetActive(true);
			TweenScale.Begin(chooseLanguage,0.01f,new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds(0.01f);
			TweenAlpha.Begin(chooseLanguage, 0.2f, 1f);
			TweenScale.Begin(chooseLanguage,0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(chooseLanguage,0.2f,new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(0.2f);
			
		}
		else if(!show){
			TweenScale.Begin(chooseLanguage,0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(chooseLanguage,0.2f,new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(chooseLanguage, 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
			chooseLanguage.SetActive(false);
			languageShow = false;
		}
	}

	/// <summary>
	/// Tutorial intro. It shows the start dialog with its cancel button hidden and waits for
	/// tutorialEndContinue. Then it steps through four hint panels (options, goods, tracks, player
	/// info): each fades in over 0.6 s and stays until the left mouse button is down. Input is off,
	/// so raw mouse polling is the only way to advance. At the end it restores the cancel button
	/// and hands the turn on through checkPlayer.
	/// </summary>
	private IEnumerator animateLayout(){
		waitContinue = false;
		GameObject endCancelBtn = finishedTutorialCanvas.transform.FindChild("EndCancel").gameObject;
		endCancelBtn.SetActive(false);
		finishedTutorialCanvas.transform.FindChild("TutorialEndTitle").GetComponent<UILabel>().text = Localization.Get("StartTutorialTitle");
		finishedTutorialCanvas.transform.FindChild("TutorialEndMessage").GetComponent<UILabel>().text = Localization.Get("StartTutorialMessage");
		TweenAlpha.Begin(finishedTutorialCanvas, 0.4f, 1f);

		// Checked every 0.1 s; waitContinue is set by the continue button.
		while(!waitContinue){
			yield return new WaitForSeconds(0.1f);
		}
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;	
		
		TweenAlpha.Begin(GameObject.Find("TutorialOptionMenu"), 0.6f, 1f);
		GameObject.Find("TutorialOptionMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = Localization.Get("TutorialOptionMenuMessageTxt");
		GameObject.Find("TutorialOptionMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("TutorialOptionMenuTitleTxt");
		// This wait matches the fade-in. GetMouseButton reports a held button, so a press still
		// down when the wait ends dismisses the panel.
		yield return new WaitForSeconds(0.6f);
		bool clicked = false;
		while(!clicked){
			if(Input.GetMouseButton(0)){
				clicked = true;
				
			}	
			yield return new WaitForEndOfFrame();
		}
		TweenAlpha.Begin(GameObject.Find("TutorialOptionMenu"), 0.6f, 0f);
		
		TweenAlpha.Begin(GameObject.Find("TutorialGoods"), 0.6f, 1f);
		GameObject.Find("TutorialGoods/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = Localization.Get("TutorialGoodsMessageTxt");
		GameObject.Find("TutorialGoods/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("TutorialGoodsTitleTxt");
		yield return new WaitForSeconds(0.6f);
		clicked = false;
		while(!clicked){
			if(Input.GetMouseButton(0)){
				clicked = true;
			}	
			yield return new WaitForEndOfFrame();
		}
		TweenAlpha.Begin(GameObject.Find("TutorialGoods"), 0.6f, 0f);
		
		TweenAlpha.Begin(GameObject.Find("TutorialTracks"), 0.6f, 1f);
		GameObject.Find("TutorialTracks/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = Localization.Get("TutorialTracksMessageTxt");
		GameObject.Find("TutorialTracks/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("TutorialTracksTitleTxt");
		yield return new WaitForSeconds(0.6f);
		clicked = false;
		while(!clicked){
			if(Input.GetMouseButton(0)){
				clicked = true;
			}	
			yield return new WaitForEndOfFrame();
		}
		TweenAlpha.Begin(GameObject.Find("TutorialTracks"), 0.6f, 0f);
		
		TweenAlpha.Begin(GameObject.Find("TutorialPlayerInfo"), 0.6f, 1f);
		GameObject.Find("TutorialPlayerInfo/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = Localization.Get("TutorialPlayerInfoMessageTxt");
		GameObject.Find("TutorialPlayerInfo/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("TutorialPlayerInfoTitleTxt");
		yield return new WaitForSeconds(0.6f);
		clicked = false;
		while(!clicked){
			if(Input.GetMouseButton(0)){
				clicked = true;
			}	
			// This panel polls every 0.1 s instead of at each frame end, so the press must last
			// long enough to fall on a poll.
			yield return new WaitForSeconds(0.1f);
		}
		TweenAlpha.Begin(GameObject.Find("TutorialPlayerInfo"), 0.6f, 0f);
		yield return new WaitForEndOfFrame();
		endCancelBtn.SetActive(true);
		// Hands the first turn to checkBot; for the tutorial's first BuyCapital turn this replaces
		// the checkPlayer call in animateCanvasCoRoutine.
		checkPlayer();
	}

	/// <summary>
	/// Deferred layout after the scene's objects have run their own setup. Order matters:
	/// setPlayers hides unused rows before goods and pawn tracks are drawn, and firstPass wraps
	/// playerSetup so a bot's seat still gets panels. After 0.4 s the loading panel fades out.
	/// </summary>
	private IEnumerator waitForLevel(){
		yield return new WaitForEndOfFrame();
		GameState gameState = GameStateSingleton.getInstance();
		setPlayers();
		InitGoods.setGoods();
		quickOptionLoanPawns();
		quickOptionLocoPawns();
		firstPass = true;
		playerSetup();
		firstPass = false;
		yield return new WaitForSeconds(0.4f);
		TweenAlpha.Begin(GameObject.Find("LoadingPanel"), 0.6f, 0f );
		// BuildTrack and MoveGoods open no phase canvas, so the turn is started here instead of by
		// animateCanvasCoRoutine.
		if(gameState.gamePhase == GameState.GamePhase.MoveGoods || gameState.gamePhase == GameState.GamePhase.BuildTrack){
			checkPlayer();
		}
		//set positions
		helpCanvasPos = helpCanvas.transform.localPosition;
		// Each panel's on-screen position is saved before it is pushed one width to the right; the
		// slide-in tweens target the saved value.
		helpCanvas.transform.localPosition = new Vector3(helpCanvasPos.x+ width, helpCanvasPos.y, helpCanvasPos.z);
		optionCanvasPos = optionCanvas.transform.localPosition;
		optionCanvas.transform.localPosition = new Vector3(optionCanvasPos.x + width, optionCanvasPos.y, optionCanvasPos.z);
		turnOverPos = turnOver.transform.localPosition;
		turnOver.transform.localPosition = new Vector3(turnOverPos.x + width, turnOverPos.y, turnOverPos.z);
		turnOver2Pos = turnOver2.transform.localPosition;
		turnOver2.transform.localPosition = new Vector3(turnOver2Pos.x + width, turnOver2Pos.y, turnOver2Pos.z);
		gameOverPos = gameOver.transform.localPosition;
		gameOver.transform.localPosition = new Vector3(gameOverPos.x + width, gameOverPos.y, gameOverPos.z);
		// Hidden until finishGame activates it.
		gameOver.SetActive(false);
		// Resets the bottom scroll view, its anchors and the rail grid after the layout changes
		// above.
		GameObject.Find("BottomCanvas").GetComponent<UIScrollView>().ResetPosition();
		GameObject.Find("BottomCanvas").GetComponent<UIPanel>().ResetAndUpdateAnchors();
		GameObject.Find("RailsCanvas").GetComponent<UIGrid>().Reposition();
	}
	/// <summary>
	/// Fills the turn summary and applies end-of-turn money. Each seat's projected total is money +
	/// income - locomotive level: money 5, income 3, loco 2 gives 6. A negative total, such as
	/// money 1, income -2, loco 3 giving -4, sets secondEndTurn and records before-and-after values
	/// for turnOver2. collectIncomeAndPayExpenses runs for the seat in both branches, and
	/// endCoroutine then drives the screens.
	/// </summary>
	public void continueGame(){ 
		endTurnData = new List<EndTurnTempData>();
		continued = true;
		onGui = true;
		GameState gameState = GameStateSingleton.getInstance();
		// Clamped so the label does not show a turn past the maximum once the counter moves beyond
		// it.
		int temp = Mathf.Min(gameState.currentGameTurn, gameState.maxGameTurn);
		turnOver.transform.FindChild("Banner/TurnLabel").GetComponent<UILabel>().text = Localization.Get("Turn1Txt") +" "+ temp.ToString() + "/" + gameState.maxGameTurn.ToString();
		for(int i=0; i<gameState.numberOfPlayers; i++)
		{	
			string playerPawn=Setloan.getPawn(gameState.playersOrderInfo[i].playerPawnColor);
			if(gameState.playersOrderInfo[i].isHuman){
				botcheck = true;
			}
			// Summary rows are named by seat, Player1End for seat 0; the alpha is raised to reveal
			// the row.
			Transform playerTransform = turnOver.transform.FindChild("Player"+(i+1)+"End");
			playerTransform.GetComponent<UIWidget>().alpha = 1;
			turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"NameTurn").GetComponent<UILabel>().text = gameState.playersOrderInfo[i].name;
			turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"PawnTurn").GetComponent<UISprite>().spriteName = playerPawn;
			// Shown with a leading minus because the locomotive level is paid as an expense.
			turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"LocoTurn").GetComponent<UILabel>().text = "-" + gameState.playersOrderInfo[i].locomotiveLevel.ToString();
			turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"LoanTurn").GetComponent<UILabel>().text = gameState.playersOrderInfo[i].incomeLevel.ToString();
			turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"PrevTotalTurn").GetComponent<UILabel>().text = gameState.playersOrderInfo[i].moneyCount.ToString();
			turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"TotalTurn").GetComponent<UILabel>().text = (gameState.playersOrderInfo[i].moneyCount + (gameState.playersOrderInfo[i].incomeLevel - gameState.playersOrderInfo[i].locomotiveLevel)).ToString();
			
			if((gameState.playersOrderInfo[i].moneyCount + (gameState.playersOrderInfo[i].incomeLevel - gameState.playersOrderInfo[i].locomotiveLevel)) < 0){
				secondEndTurn = true;
				PlayerInfo tempPlayerInfo = gameState.playersOrderInfo[i];
				int tempVitoryPoints = tempPlayerInfo.victoryPoint;
				int tempMoneyCount, tempLoan;
				// Parses the total just written, that is the projected money before the payment is
				// applied. tempPlayerInfo refers to the seat's PlayerInfo object, so reading its
				// fields after collectIncomeAndPayExpenses gives the after values.
				tempMoneyCount = int.Parse(turnOver.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"TotalTurn").GetComponent<UILabel>().text);
				tempLoan = tempPlayerInfo.incomeLevel;
				gameState.collectIncomeAndPayExpenses(i);	
				endTurnData.Add(new EndTurnTempData(playerPawn, tempPlayerInfo.name, 
				                                    tempVitoryPoints, tempPlayerInfo.victoryPoint, 
				                                    tempLoan, tempPlayerInfo.incomeLevel, 
				                                    tempMoneyCount, tempPlayerInfo.moneyCount));
			} else {
				gameState.collectIncomeAndPayExpenses(i);
			}
		}
		StartCoroutine(endCoroutine(gameState));
	}

	/// <summary>
	/// Refreshes active rows, then checks whether bankruptPlayers has grown since the last call.
	/// New entries are copied from numberBankrupt onward, moving it forward. All bankrupt rows are
	/// then redrawn from the bottom seat upward: with 4 seats and 2 bankrupts, bankrupts[0] goes to
	/// row 4 and bankrupts[1] to row 3. With show false, as on load, newBankrupts is cleared
	/// without a dialog.
	/// </summary>
	public void checkEndTurnPlayers(bool show){
		updatePlayerPosition();
		GameState gameState = GameStateSingleton.getInstance();
		List<PlayerInfo> bankrupts = gameState.bankruptPlayers;
		int numberOfBankrups = bankrupts.Count;
		int tempInt = 0;
		if(numberOfBankrups != numberBankrupt){
			newBankrupts = true;
			newBankruptPlayers = new List<PlayerInfo>();
			while(numberOfBankrups != numberBankrupt){
				newBankruptPlayers.Add(bankrupts[numberBankrupt++]);
			}
			tempInt = 0;
			for (int i = gameState.startNumberOfPlayers; i > gameState.startNumberOfPlayers - bankrupts.Count; i--) {
				updateBankruptPlayerInfo(bankrupts[tempInt++], i);
			}
			if(show){
				showNewBankruptPlayers();
			} else {
				newBankrupts = false;
			}
		}
	}
	/// <summary>
	/// Blocks input and passes the turn to DisablePanelRoll.checkBot with a delay. The delay is the
	/// stored CurrentPlayerValue doubled, so 0.3 gives 0.6, while 0 stays 0; PlayerPrefs returns 0
	/// when the key is missing.
	/// </summary>
	public void checkPlayer(){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		float tempDelay = PlayerPrefs.GetFloat("CurrentPlayerValue");
		if(tempDelay != 0){
			playerTurnTimer = tempDelay * 2;
		} else {
			playerTurnTimer = tempDelay;
		}
		StartCoroutine(GameObject.Find("TurnPhaseNotification").GetComponent<DisablePanelRoll>().checkBot(playerTurnTimer, clickable));
	}
	/// <summary>
	/// Sets the current player's bottom rail panel and goods panel. Bots return early except on the
	/// first pass. In BuildTrack the rails are shown, with cities for Urbanization and tracks
	/// otherwise, and CityGrowth or Urbanization open the goods panel. Other phases restore the
	/// seat's saved panel choices.
	/// </summary>
	public void playerSetup(){
		GameState gameState = GameStateSingleton.getInstance();
		if(!gameState.playersOrderInfo[gameState.currentPlayer].isHuman && !firstPass){
			return;
		}
		GoodsPanel goodsPanel = GameObject.Find("QuickOptions").GetComponent<GoodsPanel>();
		RailPanel railPanel = GameObject.Find("UIGameObject").GetComponent<RailPanel>();
		// Held true only while the panels are switched below, and cleared at the end.
		goodsPanel.forced = true;
		railPanel.forced = true;

		if(gameState.gamePhase == GameState.GamePhase.BuildTrack){
			if(railPanel.hidden){
				railPanel.showBottomTracks();
			}
			
			if(gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.Urbanization){
				int currentRailState = railPanel.getState();
				// As compared here, rail panel state 1 is the cities tab and 0 the tracks tab.
				if(currentRailState != 1){
					railPanel.showCities();
				}
			}
			else{
				int currentRailState = railPanel.getState();
				if(currentRailState != 0){
					railPanel.showTracks();
				}
			}
			if(gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.CityGrowth
			   || gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.Urbanization){
				int currentGoodsState = goodsPanel.getState();
				// Goods panel state 7 is the goods view; ShowHideGoods is called only when it is
				// not already open.
				if(currentGoodsState != 7){
					goodsPanel.ShowHideGoods();
				}
			}
			else{
				checkQuickOptionsCanavs(gameState, goodsPanel);
			}
		}
		else{
			checkQuickOptionsCanavs(gameState, goodsPanel);
			checkRailsCanavs(gameState, railPanel);
		}
		goodsPanel.forced = false;
		railPanel.forced = false;
	}
	/// <summary>
	/// Restores the bottom rail panel from the seat's saved choice. showBottomTracks is called to
	/// toggle: for None it hides the panel if visible. For Cities or Rails it makes the panel
	/// hidden during MoveGoods and visible in other phases, then selects the matching tab.
	/// </summary>
	private void checkRailsCanavs(GameState gameState, RailPanel railPanel){
		PlayerInfo.BottomTrackCanvas tempCurrentRailState = gameState.playersOrderInfo[gameState.currentPlayer].bottomTrackCanvas;
		switch(tempCurrentRailState){
			
		case PlayerInfo.BottomTrackCanvas.None:
			if(!railPanel.hidden){
				railPanel.showBottomTracks();
			}
			break;
			
		case PlayerInfo.BottomTrackCanvas.Cities:
			if(railPanel.hidden && gameState.gamePhase != GameState.GamePhase.MoveGoods){
				railPanel.showBottomTracks();
			}
			else if(!railPanel.hidden && gameState.gamePhase == GameState.GamePhase.MoveGoods){
				railPanel.showBottomTracks();
			}
			railPanel.showCities();
			break;
			
		case PlayerInfo.BottomTrackCanvas.Rails:
			if(railPanel.hidden && gameState.gamePhase != GameState.GamePhase.MoveGoods){
				railPanel.showBottomTracks();
			}
			else if(!railPanel.hidden && gameState.gamePhase == GameState.GamePhase.MoveGoods){
				railPanel.showBottomTracks();
			}
			railPanel.showTracks();

			break;
			
		}
	}
	/// <summary>
	/// Fades the dialog out and releases the coroutines polling waitContinue.
	/// </summary>
	public void tutorialEndContinue(){
		TweenAlpha.Begin(finishedTutorialCanvas, 0.4f, 0f);
		waitContinue = true;
	}
	/// <summary>
	/// Advances the bankrupt dialog. Showing it displays name 0 and sets the index to 1, and each
	/// press shows the next name. With two new bankrupts: the first press shows the second name
	/// (index 2), and the second press finds index equal to the count, resets it and hides the
	/// dialog.
	/// </summary>
	public void bankruptContinue(){
		if(bankruptIndex == newBankruptPlayers.Count){
			bankruptIndex = 0;
			StartCoroutine(bankruptCanvasAnimate(false));
		} else {
			bankruptCanvas.transform.FindChild("BRPlayerMessage").GetComponent<UILabel>().text = string.Format(Localization.Get("BankruptPlayerMessage"), newBankruptPlayers[bankruptIndex].name);
			bankruptIndex++;
		}
	}
	public void bankruptStart(){
		StartCoroutine(bankruptCanvasAnimate(true));
	}
	public void showNewBankruptPlayers(){
		StartCoroutine(bankruptCanvasAnimate(true));
	}
	public void addGoodsRemind(){
		StartCoroutine(addGoodsRemindCoRoutine(Localization.Get("GoodsRemindTxt")));
	}
	/// <summary>
	/// Hint popup: fades in over 0.6 s with the given message and the hint title, then fades out
	/// once the left mouse button is down.
	/// </summary>
	private IEnumerator addGoodsRemindCoRoutine(string message){
		TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6f, 1f);
		GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = message;
		GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("PopupHint");
		yield return new WaitForSeconds(0.6f);
		bool clicked = false;
		while(!clicked){
			if(Input.GetMouseButton(0)){
				clicked = true;
			}	
			yield return new WaitForEndOfFrame();
		}
		TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6f, 0f);
	}
	/// <summary>
	/// Hiding shrinks and fades the dialog, then clears newBankrupts so endCoroutine can continue.
	/// Showing enables restart only when no human is left, disables continue when no players
	/// remain, writes the first new name and pops the dialog in.
	/// </summary>
	private IEnumerator bankruptCanvasAnimate(bool show){
		if(!show){
			TweenScale.Begin(bankruptCanvas,0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(bankruptCanvas,0.2f,new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(bankruptCanvas, 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
			newBankrupts = false;
		}
		else{
			GameState gameState = GameStateSingleton.getInstance();
			if (gameState.anyHumanPlayerLeft()) {
				bankruptCanvas.transform.FindChild("BRRestartBtn").GetComponent<UIButton>().isEnabled = false;
			}else{
				bankruptCanvas.transform.FindChild("BRRestartBtn").GetComponent<UIButton>().isEnabled = true;
			}
			if(gameState.numberOfPlayers == 0){
				bankruptCanvas.transform.FindChild("BRContinueBtn").GetComponent<UIButton>().isEnabled = false;
			}
			bankruptCanvas.transform.FindChild("BRPlayerMessage").GetComponent<UILabel>().text = string.Format(Localization.Get("BankruptPlayerMessage"), newBankruptPlayers[bankruptIndex].name);
			TweenScale.Begin(bankruptCanvas,0.01f,new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds(0.01f);
			TweenAlpha.Begin(bankruptCanvas, 0.2f, 1f);
			TweenScale.Begin(bankruptCanvas,0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.1f);
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			yield return new WaitForSeconds(0.1f);        
			TweenScale.Begin(bankruptCanvas,0.2f,new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(0.2f);
			// Name 0 is on screen, so bankruptContinue shows index 1 next.
			bankruptIndex = 1;
		}
	}
	/// <summary>
	/// Restores the goods quick-options panel from the seat's saved choice. As compared here, state
	/// 7 is goods, 3 loan, 9 locomotive and 5 none open. For None, the toggle of whichever view is
	/// open is called to close it. For a named view, its toggle is called when it is not already
	/// showing; Points changes nothing.
	/// </summary>
	private void checkQuickOptionsCanavs(GameState gameState, GoodsPanel goodsPanel){
		PlayerInfo.QuickOptionCanvas tempCurrentQuestState = gameState.playersOrderInfo[gameState.currentPlayer].quickOptionCanvas;
		switch(tempCurrentQuestState){
			
		case PlayerInfo.QuickOptionCanvas.None:
			int currentGoodsState = goodsPanel.getState();
			switch(currentGoodsState){
			case 7:
				goodsPanel.ShowHideGoods();
				break;	
			case 3:
				goodsPanel.ShowHideLoan();
				break;	
			case 9:
				goodsPanel.ShowHideLoco();
				break;	
			case 5:
				
				break;	
				
			}
			break;
			
		case PlayerInfo.QuickOptionCanvas.Goods:
			if(goodsPanel.getState() != 7){
				goodsPanel.ShowHideGoods();
			}
			break;
			
		case PlayerInfo.QuickOptionCanvas.InclomeLevel:
			if(goodsPanel.getState() != 3){
				goodsPanel.ShowHideLoan();
			}
			break;
			
		case PlayerInfo.QuickOptionCanvas.Lovomotive:
			if(goodsPanel.getState() != 9){
				goodsPanel.ShowHideLoco();
			}
			break;	
			
		case PlayerInfo.QuickOptionCanvas.Points:
			break;	
			
		}
	}

	/// <summary>
	/// Dismisses the first summary. On the last turn with no negative balances it goes straight to
	/// game over; otherwise it slides the TurnOver screen away, which brings in turnOver2 when
	/// secondEndTurn is set.
	/// </summary>
	public void finishTurnCheck(){
		GameState gameState = GameStateSingleton.getInstance();
		updatePlayerPosition();
		if(gameState.currentGameTurn == gameState.maxGameTurn && !secondEndTurn){
			StartCoroutine(animateFinishScreens(gameOver, false));
		} else {
			StartCoroutine(animateFinishScreens(turnOver, true));
		}
	}
	/// <summary>
	/// Dismisses turnOver2; on the last turn this goes to game over, which then slides turnOver2
	/// out in place of turnOver.
	/// </summary>
	public void finishSecondTurnCheck(){
		GameState gameState = GameStateSingleton.getInstance();
		if(gameState.currentGameTurn == gameState.maxGameTurn){
			StartCoroutine(animateFinishScreens(gameOver, false));
		} else {
			StartCoroutine(animateFinishScreens(turnOver2, false));
		}
	}
	/// <summary>
	/// Moves the end-of-turn screens, chosen by panel name (GameOver, TurnOver, TurnOver2) and the
	/// second flag. Input is turned off at the start and back on after the chosen branch ends.
	/// Panels leave by tweening one width left and are reset one width right for their next entry.
	/// </summary>
	public IEnumerator animateFinishScreens(GameObject finish, bool second){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		float animateTime = 0.5f;
		// Game over: onScreen is cleared so endCoroutine moves on, the scoreboard is filled, and
		// the summary on screen (turnOver2 when secondEndTurn, else turnOver) slides left while
		// the game-over panel slides in.
		if(finish.name == "GameOver" && !second){
			onScreen = false;
			finishGame(GameStateSingleton.getInstance());
			if(secondEndTurn){
				gameOver.transform.GetComponent<UIWidget>().alpha = 1;
				turnOver2.transform.FindChild("Transparent").GetComponent<UIWidget>().alpha = 0;
				TweenPosition.Begin(turnOver2, animateTime,new Vector3(turnOver2Pos.x - width, turnOver2Pos.y, turnOver2Pos.z));
				
				yield return new WaitForSeconds(0.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				// Waits 0.3 s here, so the game-over slide starts 0.5 s after the summary begins
				// to leave; the other branch waits 0.05 s, starting it at 0.25 s.
				yield return new WaitForSeconds(animateTime - 0.2f);
				TweenPosition.Begin(gameOver, animateTime, gameOverPos);
			
				yield return new WaitForSeconds(animateTime);
				// Pins the exact position once the tween time has passed.
				gameOver.transform.localPosition = gameOverPos;
				turnOver2.transform.GetComponent<UIWidget>().alpha = 0;
				turnOver2.transform.FindChild("Transparent").GetComponent<UIWidget>().alpha = 1;
			
			} else{
				
				gameOver.transform.GetComponent<UIWidget>().alpha = 1;
				turnOver.transform.FindChild("Transparent").GetComponent<UIWidget>().alpha = 0;
				TweenPosition.Begin(turnOver, animateTime, new Vector3(turnOverPos.x - width, turnOverPos.y, turnOverPos.z));
				yield return new WaitForSeconds(0.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				yield return new WaitForSeconds(animateTime / 2 - 0.2f);
				TweenPosition.Begin(gameOver, animateTime, gameOverPos);
				yield return new WaitForSeconds(animateTime);
				gameOver.transform.localPosition = gameOverPos;
				turnOver.transform.GetComponent<UIWidget>().alpha = 0;
				turnOver.transform.FindChild("Transparent").GetComponent<UIWidget>().alpha = 1;
			}
		}
		else if(finish.name == "GameOver" && second){
			TweenPosition.Begin(gameOver, animateTime,new Vector3(gameOverPos.x - width, gameOverPos.y, gameOverPos.z));
			yield return new WaitForSeconds(animateTime);
		}
		else if(finish.name == "TurnOver" && !second){
			turnOver.transform.GetComponent<UIWidget>().alpha = 1;
			TweenPosition.Begin(turnOver, animateTime, turnOverPos);
			if(GameStateSingleton.getInstance().isTutorial){
				turnOver.transform.FindChild("TutorialMessageTurnScoreCanvas").GetComponent<UIWidget>().alpha = 1;
			}
			yield return new WaitForSeconds(0.1f);
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			yield return new WaitForSeconds(animateTime - 0.1f);
		} 
		else if(finish.name == "TurnOver" && second){
			if(secondEndTurn){
				for(int i=0; i<endTurnData.Count; i++){
					turnOver2.transform.FindChild("Banner/TurnLabel").GetComponent<UILabel>().text = turnOver.transform.FindChild("Banner/TurnLabel").GetComponent<UILabel>().text;
					turnOver2.transform.FindChild("Player"+(i+1)+"End").GetComponent<UIWidget>().alpha = 1;
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"PawnTurn").GetComponent<UISprite>().spriteName = endTurnData[i].playerPawn;
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"NameTurn").GetComponent<UILabel>().text = endTurnData[i].name.ToString();
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"PrevPointsTurn").GetComponent<UILabel>().text = endTurnData[i].prevPoints.ToString();
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"TotalPointsTurn").GetComponent<UILabel>().text = endTurnData[i].nowPoints.ToString();
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"PrevLoanTurn").GetComponent<UILabel>().text = endTurnData[i].prevLoan.ToString();
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"TotalLoanTurn").GetComponent<UILabel>().text = endTurnData[i].nowLoan.ToString();
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"PrevTotalTurn").GetComponent<UILabel>().text = endTurnData[i].prevMoney.ToString();
					turnOver2.transform.FindChild("Player"+(i+1)+"End/Player"+(i+1)+"TotalTurn").GetComponent<UILabel>().text = endTurnData[i].nowMoney.ToString();
				}
				if(GameStateSingleton.getInstance().isTutorial){
					turnOver2.transform.FindChild("TutorialMessageTurnScore2Canvas").GetComponent<UIWidget>().alpha = 1;
				}
				setLoan.GetComponent<Setloan>().animateFinishTurn();
				turnOver.transform.FindChild("Transparent").GetComponent<UIWidget>().alpha = 0;
				turnOver2.transform.GetComponent<UIWidget>().alpha = 1;
				TweenPosition.Begin(turnOver, animateTime, new Vector3(turnOverPos.x - width, turnOverPos.y, turnOverPos.z));
				yield return new WaitForSeconds(animateTime / 2);
				TweenPosition.Begin(turnOver2, animateTime, turnOver2Pos);
				yield return new WaitForSeconds(0.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				yield return new WaitForSeconds(animateTime / 2 - 0.2f);
				// Returns the first summary to its off-screen start on the right, ready for the
				// next turn.
				turnOver.transform.localPosition = new Vector3(turnOverPos.x + width, turnOverPos.y, turnOverPos.z);
				
				turnOver.transform.GetComponent<UIWidget>().alpha = 0;
				turnOver.transform.FindChild("Transparent").GetComponent<UIWidget>().alpha = 1;
				
			} else {
				setLoan.GetComponent<Setloan>().animateFinishTurn();
				TweenPosition.Begin(turnOver, animateTime, new Vector3(turnOverPos.x - width, turnOverPos.y, turnOverPos.z));
				yield return new WaitForSeconds(animateTime);
				turnOver.transform.localPosition = new Vector3(turnOverPos.x + width, turnOverPos.y, turnOverPos.z);
				turnOver.transform.GetComponent<UIWidget>().alpha = 0;
				onScreen = false;
			}
			// Hides all five summary rows so the next continueGame reveals only the active seats.
			for(int i=0; i<5; i++){
					turnOver.transform.FindChild("Player"+(i+1)+"End").GetComponent<UIWidget>().alpha = 0;
			}
		}
		else if(finish.name == "TurnOver2"){
			TweenPosition.Begin(turnOver2, animateTime, new Vector3(turnOver2Pos.x - width, turnOver2Pos.y, turnOver2Pos.z));
			yield return new WaitForSeconds(animateTime);
			turnOver2.transform.localPosition = new Vector3(turnOver2Pos.x + width, turnOver2Pos.y, turnOver2Pos.z);
			turnOver2.transform.GetComponent<UIWidget>().alpha = 0;
			onScreen = false;
			for(int i=0; i<endTurnData.Count; i++){
				turnOver2.transform.FindChild("Player"+(i+1)+"End").GetComponent<UIWidget>().alpha = 0;
			}
			setLoan.GetComponent<Setloan>().animateFinishTurn();
		}
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
	}
	/// <summary>
	/// End-of-turn sequence. It enables input for the summary buttons, shows the summary and waits
	/// while it is up, forcing input back on every 0.1 s because the screen animations turn it off.
	/// Then it runs the phase change on a worker thread, shows new bankrupts and refreshes the turn
	/// bar and income pawns. After the bankrupt dialog closes, it either ends the game or opens the
	/// next loan canvas.
	/// </summary>
	public IEnumerator endCoroutine(GameState gameState ){
		onScreen = true;
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
		StartCoroutine(animateFinishScreens(turnOver, false));
		// Raised here; threadCoroutine lowers it when the worker thread ends, and the wait below
		// depends on that.
		Setloan.threadedCo = true;
		if(!botcheck){
			StartCoroutine(aiHelp.validateTurnCanvas(secondEndTurn));
		}
		while(onScreen){
			yield return new WaitForSeconds(0.1f);
			if(!GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled){
				GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
				GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
			}
		}
		
		StartCoroutine(threadCoroutine());
		while(Setloan.threadedCo){
			yield return new WaitForEndOfFrame();
		}
		// Shows the dialog for players who went bankrupt during the phase change; newBankrupts
		// holds the wait below until it closes.
		checkEndTurnPlayers(true);
		setTurn();
		quickOptionLoanPawns();
		while(newBankrupts)
		{
			yield return new WaitForEndOfFrame();
		}
		Setloan.updateCurrentPlayerFrame();
		// A turn counter past the maximum means the game is over; the game-over scoreboard itself
		// comes from finishTurnCheck or finishSecondTurnCheck.
		if(gameState.currentGameTurn > gameState.maxGameTurn){
			StartCoroutine(hidePlayerCanvas());
		} else {
			// The tutorial ends when turn 3 reaches BuyCapital. isTutorial is cleared, the end
			// dialog opens with its continue button hidden, and the loop waits for waitContinue.
			if(gameState.isTutorial && gameState.gamePhase == GameState.GamePhase.BuyCapital && gameState.currentGameTurn == 3){
				waitContinue = false;
				gameState.isTutorial = false;
				TweenAlpha.Begin(finishedTutorialCanvas, 0.4f, 1f);
				GameObject continueBtn = finishedTutorialCanvas.transform.FindChild("EndContinue").gameObject;
				continueBtn.SetActive(false);
				finishedTutorialCanvas.transform.FindChild("TutorialEndTitle").GetComponent<UILabel>().text = Localization.Get("TutorialEndTxt");
				finishedTutorialCanvas.transform.FindChild("TutorialEndMessage").GetComponent<UILabel>().text = Localization.Get("FinishTutorialTxt");
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				while(!waitContinue){
					yield return new WaitForSeconds(0.1f);
				}
			}   
			// A new empty GameObject is passed as the outgoing canvas, so the remove branch fades
			// and deactivates that object instead of a real canvas.
			StartCoroutine(animateCanvasCoRoutine(new GameObject(), loanCanvas));
			loanCanvas.SetActive(true);
			// The increase arrow is disabled when the current player cannot buy any capital.
			if(gameState.maxCapitalToBuy(gameState.currentPlayer) == 0 ){
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
			} else {
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
			}
		}
		secondEndTurn = false;
	}
	/// <summary>
	/// Fades out the current-player frame and, with effects on, pauses the camera's music and plays
	/// the end-of-game clip before destroying the frame.
	/// </summary>
	private IEnumerator hidePlayerCanvas(){
		TweenAlpha.Begin(GameObject.Find("Players/SelectedFrame"), 0.3f, 0f );
		yield return new WaitForSeconds(0.5f);
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			Camera.main.GetComponent<AudioSource>().Pause();
			GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/end of game") as AudioClip;
			GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
		}
		yield return new WaitForSeconds(0.3f);       
		Destroy(GameObject.Find("Players/SelectedFrame"));
		yield return new WaitForSeconds(5.5f);
	}
	/// <summary>
	/// Runs finishTurn on a new thread and checks IsAlive at each frame end, then lowers the flag
	/// endCoroutine waits on. finishTurn runs off Unity's main thread, where most Unity APIs may
	/// not be called, so changes there must stay within GameState logic.
	/// </summary>
	public IEnumerator threadCoroutine(){
		Setloan.threadedCo = true;

		Thread m_Thread = new Thread(finishTurn);
		m_Thread.Start();
		while(m_Thread.IsAlive) {
			yield return new WaitForEndOfFrame ();
		}
		Setloan.threadedCo = false;
	}
	
	/// <summary>
	/// Acts only when the state is in the income-and-expenses phase; in any other phase the thread
	/// ends at once.
	/// </summary>
	public void finishTurn(){
		GameState gameState = GameStateSingleton.getInstance();
		if(gameState.gamePhase == GameState.GamePhase.SetUpIncomeAndPayExpense){
			gameState.endPhaseSetUpIncomeAndPayExpense();
		}
		
	}
	/// <summary>
	/// Fills the game-over scoreboard in rank order from getPlayerWins. A ranked index below
	/// numberOfPlayers is an active seat; a higher one is taken as an offset into bankruptPlayers.
	/// The coins column halves a non-negative income level with integer division (5 gives 2) and
	/// doubles a negative one (-3 gives -6). The grand total comes from
	/// calculateModyfiedVictoryPoint.
	/// </summary>
	private void finishGame(GameState gameState){	
		int[,] playerWins = getPlayerWins(gameState);
		PlayerInfo playerInfo = null;
		gameOver.SetActive(true);
		TweenAlpha.Begin(GameObject.Find("GameOver"), 1f, 1f);
		for(int i = 1; i <	gameState.startNumberOfPlayers + 1; i++){
			if(playerWins[i-1,0] < gameState.numberOfPlayers){
				playerInfo = gameState.playersOrderInfo[playerWins[i-1,0]];
			} else {
				playerInfo = gameState.bankruptPlayers[playerWins[i-1,0] - gameState.numberOfPlayers];
			}
			GameObject.Find("GameOver/Player"+i+"End").GetComponent<UIWidget>().alpha = 1;
			GameObject.Find("GameOver/Player"+i+"End/Player"+i+"NameEnd").GetComponent<UILabel>().text = playerInfo.name;
			GameObject.Find("GameOver/Player"+i+"End/Player"+i+"PointsEnd").GetComponent<UILabel>().text = playerInfo.victoryPoint.ToString();
			GameObject.Find("GameOver/Player"+i+"End/Player"+i+"ConnectionsEnd").GetComponent<UILabel>().text = playerInfo.numberOfLinks.ToString();
			if(playerInfo.incomeLevel >= 0){
				GameObject.Find("GameOver/Player"+i+"End/Player"+i+"TotalCoinsEnd").GetComponent<UILabel>().text = (playerInfo.incomeLevel / 2).ToString();
			} else{
				GameObject.Find("GameOver/Player"+i+"End/Player"+i+"TotalCoinsEnd").GetComponent<UILabel>().text = (playerInfo.incomeLevel * 2).ToString();
			}
			GameObject.Find("GameOver/Player"+i+"End/Player"+i+"GranTotal").GetComponent<UILabel>().text = playerInfo.calculateModyfiedVictoryPoint().ToString();
			GameObject.Find("GameOver/Player"+i+"End/Player"+i+"PawnEnd").GetComponent<UISprite>().spriteName = Setloan.getPawn(playerInfo.playerPawnColor);
		}
		
	}
	/// <summary>
	/// Insertion sort into startNumberOfPlayers rows of [index, score], highest
	/// calculateModyfiedVictoryPointExtra first. Rows start as index -1, score 0. A candidate goes
	/// into the first row whose score it beats, shifting lower rows down, or else into the first
	/// empty row. For example, scores 7, 12, 9 give seats 1, 2, 0. Equal scores do not beat each
	/// other, so the earlier candidate stays ahead. Candidates past numberOfPlayers take bankrupt
	/// players in list order.
	/// </summary>
	private int[,] getPlayerWins(GameState gameState){
		int[,] finalArray = new int[gameState.startNumberOfPlayers,2];
		// Length counts both columns, so halving it gives the number of rows.
		int lenthX = finalArray.Length / 2;
		int numberBankrupt = 0;
		for(int i = 0; i < lenthX; i++){
			finalArray[i,0] = -1;
		}
		
		for(int i = 0; i < lenthX; i++){
			
			for(int j = 0; j < lenthX ; j++){
				if(i < gameState.numberOfPlayers){
					if(gameState.playersOrderInfo[i].calculateModyfiedVictoryPointExtra() > finalArray[j,1]){
						for(int k = lenthX - 1; k > j; k--){
							finalArray[k,0] = finalArray[k - 1,0];
							finalArray[k,1] = finalArray[k - 1,1];
						}
						finalArray[j,0] = i;
						finalArray[j,1] = gameState.playersOrderInfo[i].calculateModyfiedVictoryPointExtra();
						break;
					} else if(finalArray[j,0] == -1){
						finalArray[j,0] = i;
						finalArray[j,1] = gameState.playersOrderInfo[i].calculateModyfiedVictoryPointExtra();
						break;
					}
				} else {
					if(gameState.bankruptPlayers[numberBankrupt].calculateModyfiedVictoryPointExtra() > finalArray[j,1]){
						for(int k = lenthX - 1; k > j; k--){
							finalArray[k,0] = finalArray[k - 1,0];
							finalArray[k,1] = finalArray[k - 1,1];
						}
						finalArray[j,0] = i;
						finalArray[j,1] = gameState.bankruptPlayers[numberBankrupt].calculateModyfiedVictoryPointExtra();
						numberBankrupt++;
						break;
					} else if(finalArray[j,0] == -1){
						finalArray[j,0] = i;
						finalArray[j,1] = gameState.bankruptPlayers[numberBankrupt].calculateModyfiedVictoryPointExtra();
						numberBankrupt++;
						break;
					}
				}
			}
		}
		return finalArray;
	}
	
	/// <summary>
	/// Writes the clamped turn label and sets the slider to current/maximum, so turn 3 of 8 gives
	/// 0.375. The last turn uses another bar sprite, and the half sprite, set last, takes
	/// precedence during MoveGoods when unMovedGoogsPlayerLeft is at most numberOfPlayers.
	/// </summary>
	private void setTurn(){

		GameState gameState=GameStateSingleton.getInstance();
		GameObject.Find("TurnNumberTxt").GetComponent<UILabel>().text = Mathf.Min(gameState.currentGameTurn, gameState.maxGameTurn)+"/"+gameState.maxGameTurn;
		GameObject.Find("TurnBackGround_Green").GetComponent<UISlider>().value = (1f / gameState.maxGameTurn * gameState.currentGameTurn);
		GameObject.Find("TurnBackGround_Green/Sprite").GetComponent<UISprite>().spriteName = "interfejs_load_backg";
		if(gameState.currentGameTurn == gameState.maxGameTurn){
			GameObject.Find("TurnBackGround_Green/Sprite").GetComponent<UISprite>().spriteName = "interfejs_load_backg02";
		}
		if(gameState.gamePhase == GameState.GamePhase.MoveGoods && gameState.unMovedGoogsPlayerLeft <= gameState.numberOfPlayers){
			GameObject.Find("TurnBackGround_Green/Sprite").GetComponent<UISprite>().spriteName = "interfejs_load_backg_half";
		}
	}
	
	/// <summary>
	/// Deactivates rows past the starting seat count: with 3 seats, Player5 and Player4 go
	/// inactive. Rows of bankrupt seats stay active for updateBankruptPlayerInfo. It then counts
	/// humans, writes names and fills each active row.
	/// </summary>
	private void setPlayers()
	{
		GameState gameState=GameStateSingleton.getInstance();
		int length =5;
		int numberOfPlayers = gameState.startNumberOfPlayers;
		for(;numberOfPlayers < length; length--){
			GameObject.Find("Player"+length).SetActive(false);	
		}
		numberOfPlayers = gameState.numberOfPlayers;
		for(int i = numberOfPlayers; i > 0; i--)
		{
			if(gameState.playersOrderInfo[i - 1].isHuman){
				numberOfHumans += 1;
			}
			GameObject.Find("Player"+i+"Name").GetComponent<UILabel>().text = gameState.playersOrderInfo[i-1].name;
		}
		
		for(int i=0; i<numberOfPlayers; i++)  //Get players
		{	
			updatePlayerInfo(i);
		}
		Setloan.updateCurrentPlayerFrame();
	}

	/// <summary>
	/// Redraws the active rows and ends the first-pass card drawing.
	/// </summary>
	public void updatePlayerPosition(){
		GameState gameState = GameStateSingleton.getInstance();
		int numberOfPlayers = gameState.numberOfPlayers;
		for(int i=0; i<numberOfPlayers; i++){	
			updatePlayerInfo(i);
		}
		startPass = false;
	}
	public void updateGamePhaseIcon(){
		GameState gameState = GameStateSingleton.getInstance();
		// normalSprite is set as well, so the button does not switch back to the old icon when its
		// state changes.
		GameObject.Find("GamePhaseImg").GetComponent<UISprite>().spriteName=getGamePhaseSprite(gameState);
		GameObject.Find("GamePhaseImg").GetComponent<UIButton>().normalSprite=getGamePhaseSprite(gameState);
	}

	/// <summary>
	/// Copies one active seat's income, points, money, locomotive, name and pawn into its row,
	/// named from 1. The action card is redrawn only in SelectActionTiles, BuyCapital or the first
	/// pass. With no card held or used it is hidden; a held card shows at full alpha; a card that
	/// was only used fades to 0.4.
	/// </summary>
	private void updatePlayerInfo(int playerIndex)
	{
		GameState gameState = GameStateSingleton.getInstance();
		GameObject.Find("Player"+(playerIndex+1)+"LoanTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[playerIndex].incomeLevel.ToString();
		GameObject.Find("Player"+(playerIndex+1)+"PointsTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[playerIndex].victoryPoint.ToString();
		GameObject.Find("Player"+(playerIndex+1)+"MoneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[playerIndex].moneyCount.ToString();
		GameObject.Find("Player"+(playerIndex+1)+"LocoTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[playerIndex].locomotiveLevel.ToString();
		GameObject.Find("Player"+(playerIndex+1)+"Name").GetComponent<UILabel>().text = gameState.playersOrderInfo[playerIndex].name.ToString();
		updateGamePhaseIcon();
		GameObject.Find("Player"+(playerIndex+1)+"Pawn").GetComponent<UISprite>().spriteName = Setloan.getPawn(gameState.playersOrderInfo[playerIndex].playerPawnColor);
		if(gameState.gamePhase == GameState.GamePhase.SelectActionTiles || gameState.gamePhase == GameState.GamePhase.BuyCapital || startPass){
			if(gameState.playersOrderInfo[playerIndex].actionKeyType == GameState.ActionKeyType.None &&  gameState.playersOrderInfo[playerIndex].actionKeyTypeUsed == GameState.ActionKeyType.None){
				GameObject.Find("Player"+(playerIndex+1)+"Card").GetComponent<UISprite>().alpha = 0;
			} else if(gameState.playersOrderInfo[playerIndex].actionKeyType != GameState.ActionKeyType.None) {
				GameObject.Find("Player"+(playerIndex+1)+"Card").GetComponent<UISprite>().spriteName =  getCardSprite(gameState.playersOrderInfo[playerIndex].actionKeyType);
				TweenAlpha.Begin(GameObject.Find("Player"+(playerIndex+1)+"Card"), 0.4f, 1f);
				GameObject.Find("Player"+(playerIndex+1)+"Card").GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
			} else {
				GameObject.Find("Player"+(playerIndex+1)+"Card").GetComponent<UISprite>().spriteName =  getCardSprite(gameState.playersOrderInfo[playerIndex].actionKeyTypeUsed);
				TweenAlpha.Begin(GameObject.Find("Player"+(playerIndex+1)+"Card"), 0.4f, 0.4f);
				GameObject.Find("Player"+(playerIndex+1)+"Card").GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
			}
		}
	}
	/// <summary>
	/// Fills the row at canvasIndex from a bankrupt player, shows the bankrupt badge and hides the
	/// action card.
	/// </summary>
	private void updateBankruptPlayerInfo(PlayerInfo player, int canvasIndex){
		GameObject.Find("Player"+canvasIndex+"LoanTxt").GetComponent<UILabel>().text = player.incomeLevel.ToString();
		GameObject.Find("Player"+canvasIndex+"PointsTxt").GetComponent<UILabel>().text = player.victoryPoint.ToString();
		GameObject.Find("Player"+canvasIndex+"MoneyTxt").GetComponent<UILabel>().text = player.moneyCount.ToString();
		GameObject.Find("Player"+canvasIndex+"LocoTxt").GetComponent<UILabel>().text = player.locomotiveLevel.ToString();
		GameObject.Find("Player"+canvasIndex+"Bankrupt").GetComponent<UISprite>().alpha = 1;
		GameObject.Find("Player"+canvasIndex+"Name").GetComponent<UILabel>().text = player.name.ToString();
		GameObject.Find("Player"+canvasIndex+"Pawn").GetComponent<UISprite>().spriteName = Setloan.getPawn(player.playerPawnColor);
		GameObject.Find("Player"+canvasIndex+"Card").GetComponent<UISprite>().alpha = 0;
	}

	/// <summary>
	/// Slides the options or help panel, chosen by name. Opening toggles the exit menu, hides the
	/// ExitPanel overlay during the slide, moves the panel to its saved position and plays the
	/// popup sound. Closing slides it one width right, fades it over 0.6 s and pins it off-screen.
	/// The callers turn input off, and it is turned back on here after any branch.
	/// </summary>
	private IEnumerator animateCanvas(GameObject canvas, bool back)
	{
		if(canvas.name == "OptionsPanel" && !back){
			GameObject.Find("TopCanvas/GamePhaseImg").GetComponent<ExitMenu>().setClickTime();
			GameObject.Find("TopCanvas/GamePhaseImg").GetComponent<ExitMenu>().toggleOptionMenu();
			GameObject.Find("ExitPanel/Transparent").GetComponent<UISprite>().alpha = 0f;
			optionCanvas.GetComponent<UIWidget>().alpha = 1;
			optionCanvas.GetComponent<OptionMenu>().showOptions();
			TweenPosition.Begin(optionCanvas, animateScreenTime, optionCanvasPos);
			yield return new WaitForSeconds(0.1f);
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			yield return new WaitForSeconds(animateScreenTime - 0.1f);
			GameObject.Find("ExitPanel/Transparent").GetComponent<UISprite>().alpha = 1f;
		}
		else if(canvas.name == "OptionsPanel" && back){
			TweenPosition.Begin(optionCanvas, animateScreenTime, new Vector3(optionCanvasPos.x + width, optionCanvasPos.y, optionCanvasPos.z));
			yield return new WaitForSeconds(animateScreenTime);
			TweenAlpha.Begin(optionCanvas, 0.6f, 0f);
			yield return new WaitForSeconds(0.6f);
			optionCanvas.transform.localPosition = new Vector3(optionCanvasPos.x + width, optionCanvasPos.y, optionCanvasPos.z);
		} 
		else if(canvas.name == "HelpPanel" && !back){
			GameObject.Find("TopCanvas/GamePhaseImg").GetComponent<ExitMenu>().setClickTime();
			GameObject.Find("TopCanvas/GamePhaseImg").GetComponent<ExitMenu>().toggleOptionMenu();
			GameObject.Find("ExitPanel/Transparent").GetComponent<UISprite>().alpha = 0f;
			helpCanvas.GetComponent<UIWidget>().alpha = 1;
			yield return new WaitForSeconds(0.1f);
			TweenPosition.Begin(helpCanvas, animateScreenTime, helpCanvasPos);
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			yield return new WaitForSeconds(animateScreenTime - 0.1f);
			GameObject.Find("ExitPanel/Transparent").GetComponent<UISprite>().alpha = 1f;
		}
		else if(canvas.name == "HelpPanel" && back){
			TweenPosition.Begin(helpCanvas, animateScreenTime, new Vector3(helpCanvasPos.x + width, helpCanvasPos.y ,helpCanvasPos.z));
			yield return new WaitForSeconds(animateScreenTime);
			TweenAlpha.Begin(helpCanvas, 0.6f, 0f);
			yield return new WaitForSeconds(0.6f);
			helpCanvas.transform.localPosition = new Vector3(helpCanvasPos.x + width , helpCanvasPos.y ,helpCanvasPos.z);
		}
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
	}
	/// <summary>
	/// Input stays off until animateCanvas ends.
	/// </summary>
	public void showHelp(){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		StartCoroutine(animateCanvas(helpCanvas, false));
	}
	public void getHelp(){
		// The address comes from the localization table under HelpURL; the two methods below use
		// other keys the same way.
		Application.OpenURL(Localization.Get("HelpURL"));
	}
	public void getQuanovoSite(){
		Application.OpenURL(Localization.Get("QuanovoURL"));
	}
	public void getBelrirelSite(){
		Application.OpenURL(Localization.Get("BelrirelURL"));
	}
	public void returnToHelp(){
		StartCoroutine(showTeamInfoAnimate(true));
	}
	public void showTeamInfo(){
		StartCoroutine(showTeamInfoAnimate(false));
	}
	/// <summary>
	/// True shrinks and fades the about canvas back to the help view; false pops it in with the
	/// usual 0.8, 1.2, 1.0 scale sequence. Input is off in between.
	/// </summary>
	private IEnumerator showTeamInfoAnimate(bool show){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		if(show){
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject,0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.2f);
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject,0.2f,new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, 0f);
			yield return new WaitForSeconds(0.2f);
		}
		else{			
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject,0.01f,new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds(0.01f);
			TweenAlpha.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, 1f);
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject,0.2f,new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds(0.1f); 
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/popups") as AudioClip;
				GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			}
			yield return new WaitForSeconds(0.1f);
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject,0.2f,new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds(0.2f);
		}
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
	}
	
	public void cancelHelp(){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		StartCoroutine(animateCanvas(helpCanvas, true));
	}
	public void showOption(){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		StartCoroutine(animateCanvas(optionCanvas, false));
	}
	public void setOption(){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		// Saves the option choices before the panel leaves; cancelOptions closes without saving.
		optionCanvas.GetComponent<OptionMenu>().confirmSettings();
		StartCoroutine(animateCanvas(optionCanvas, true));
	}
	public void cancelOptions(){
		GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		StartCoroutine(animateCanvas(optionCanvas, true));
	}
	/// <summary>
	/// Maps an action card type to its player-row sprite; an unlisted value gives an empty name.
	/// </summary>
	private string getCardSprite(GameState.ActionKeyType type)	
	{
		switch(type)	
		{
		case GameState.ActionKeyType.TurnOrder:
			return "ic_user_cart1";
		case GameState.ActionKeyType.FirstMove:
			return "ic_user_cart2";
		case GameState.ActionKeyType.Engineer:
			return "ic_user_cart3";
		case GameState.ActionKeyType.FirstBuild:
			return "ic_user_cart4";
		case GameState.ActionKeyType.CityGrowth:
			return "ic_user_cart5";
		case GameState.ActionKeyType.Locomotive:
			return "ic_user_cart6";
		case GameState.ActionKeyType.Urbanization:
			return "ic_user_cart7";
		case GameState.ActionKeyType.None:
			return "ico_board_normal";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Phases not listed fall back to the buy-capital icon.
	/// </summary>
	private string getGamePhaseSprite(GameState gameState)
	{
		switch(gameState.gamePhase)	
		{
		case GameState.GamePhase.Bid:
			return "ic_phase_order";
		case GameState.GamePhase.BuildTrack:
			return "ic_phase_build 1";
		case GameState.GamePhase.BuyCapital:
			return "ic_phase_buy";
		case GameState.GamePhase.MoveGoods:
			return "ic_phase_move";
		case GameState.GamePhase.SelectActionTiles:
			return "ic_phase_select";
		default:
			return "ic_phase_buy";
		}
	}
	/// <summary>
	/// The unowned colour reuses the sixth pawn sprite, and unlisted values fall back to the first.
	/// </summary>
	public static string getColorSprite(PlayerInfo.PlayerColor type)	
	{
		switch(type)	
		{
		case PlayerInfo.PlayerColor.colorP1:
			return "pawn_player_1";
		case PlayerInfo.PlayerColor.colorP2:
			return "pawn_player_2";
		case PlayerInfo.PlayerColor.colorP3:
			return "pawn_player_3";
		case PlayerInfo.PlayerColor.colorP4:
			return "pawn_player_4";
		case PlayerInfo.PlayerColor.colorP5:
			return "pawn_player_5";
		case PlayerInfo.PlayerColor.colorP6:
			return "pawn_player_6";
		case PlayerInfo.PlayerColor.unOwned:
			return "pawn_player_6";
		default:
			return "pawn_player_1";
		}
	}
	
    /// <summary>
    /// Writes the remaining counts for the 13 rail tile pairs and the 5 city colours. Label order
    /// must follow the index order of railTilesCounts and citiesToBuild.
    /// </summary>
    private void setRailsNumber()
	{
		GameState gameState=GameStateSingleton.getInstance();
		
		
		GameObject.Find("21-22LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[0].ToString();
		GameObject.Find("T21-T22LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[1].ToString();
		GameObject.Find("23-T23LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[2].ToString();
		GameObject.Find("T11LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[3].ToString();
		GameObject.Find("42-T41LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[4].ToString();
		GameObject.Find("T31-T34LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[5].ToString();
		GameObject.Find("T42-41LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[6].ToString();
		GameObject.Find("43-T43LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[7].ToString();
		GameObject.Find("T32-T33LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[8].ToString();
		GameObject.Find("44-45LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[9].ToString();
		GameObject.Find("44-47LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[10].ToString();
		GameObject.Find("47-46LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[11].ToString();
		GameObject.Find("45-46LeftTxt").GetComponent<UILabel>().text=gameState.railsDictionary.railTilesCounts[12].ToString();

		GameObject.Find("RedCityLeftTxt").GetComponent<UILabel>().text = gameState.board.citiesToBuild[0].ToString();
		GameObject.Find("YellowCityLeftTxt").GetComponent<UILabel>().text = gameState.board.citiesToBuild[1].ToString();
		GameObject.Find("PurpleCityLeftTxt").GetComponent<UILabel>().text = gameState.board.citiesToBuild[2].ToString();
		GameObject.Find("BlueCityLeftTxt").GetComponent<UILabel>().text = gameState.board.citiesToBuild[3].ToString();
		GameObject.Find("GreyCityLeftTxt").GetComponent<UILabel>().text = gameState.board.citiesToBuild[4].ToString();
	}
	/// <summary>
	/// Undoes the current build phase by reloading the auto-save and calling revertBuildPhase. It
	/// resets the goods drag indices to -1 and picks the vector map for the board's parity. It then
	/// destroys every object tagged Rails or SingleGoods and redraws tracks and pawns for each hex,
	/// refreshes the rows, goods and pawn tracks, and gives the turn back through checkPlayer.
	/// </summary>
	public void loadRevert(){
		GameStateSingleton.loadAutoSavedGame();
		GameState gameState = GameStateSingleton.getInstance();
		gameState.revertBuildPhase();
		GoodsDragDetection.intX = -1;
		GoodsDragDetection.intY = -1;
		if(gameState.board.isMapTypeEven){
			VectorMap.evenMaps();
		} else {
			VectorMap.oddMaps();
		}
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Rails");
		GameObject[] deleteGoods = GameObject.FindGameObjectsWithTag("SingleGoods");
		for(int i = 0; i < objects.Length; i++){
			Destroy(objects[i]);
		}
		for(int i = 0; i < deleteGoods.Length; i++){
			Destroy(deleteGoods[i]);
		}
		// The grid is walked over sizeX by sizeY, and each hex redraws its own pawns and track.
		for(int i = 0; i < gameState.board.sizeX; i++){
			for(int j = 0; j < gameState.board.sizeY; j++){
				BoardFieldHex tempHex = gameState.board.getBoardFieldHex(i,j);
				addPawns(tempHex);
				addTracks(tempHex, i, j);
			}
		}
		numberOfPlayers = gameState.numberOfPlayers;
		checkGoodSupplySpace();
		updatePlayerPosition();
		InitGoods.setGoods();
		quickOptionLoanPawns();
		quickOptionLocoPawns();
		RotateRails.updateTracksLeftTxt(true);
		RotateRails.updateTracksLeftTxt (false);
		checkPlayer();
		GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = gameState.tracksLeftToBuildForPlayer().ToString();
	}

	/// <summary>
	/// The argument is ignored; the coroutine reads the singleton itself.
	/// </summary>
	public void loadMap(GameState gameState)
	{
		StartCoroutine(loadMapCo());
	}
	/// <summary>
	/// Loads the board image. A bundle address is chosen for the platform and fetched with
	/// LoadFromCacheOrDownload at version 1, so a cached copy of that version is reused. On a
	/// download error it logs and leaves the map image unchanged. Two map types come from the
	/// bundle and the other two from Resources.
	/// </summary>
	private IEnumerator loadMapCo()
	{
		GameState gameState = GameStateSingleton.getInstance();
		string path;
		if(Application.platform == RuntimePlatform.Android){
			path = "http://203.0.113.10/steam/android/steamdefaultmaps";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer){
			path = "http://203.0.113.10/steam/ios/steamdefaultmaps";
		} else {
			path = "http://203.0.113.10/steam/steamdefaultmaps";
		}
		using (WWW www = WWW.LoadFromCacheOrDownload(path,1)) {
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				UnityEngine.Debug.Log(www.error);
				yield break;
			}
			yield return null;
			switch(gameState.board.mapTypeID)
			{
			case Board.MapType.MAP_000_USA:
				// Bundle maps are loaded as textures and wrapped in a full-size sprite with its
				// pivot at the bottom-left corner.
				UnityEngine.Object mapAsset = www.assetBundle.LoadAsset("map_01_USA");
				System.Type type  = mapAsset.GetType();
				Texture2D tex = mapAsset as Texture2D;
				Sprite newSprite = Sprite.Create(mapAsset as Texture2D, 
				                                 new Rect (0, 0, tex.width, tex.height), Vector2.zero);
				GameObject.Find("Map").GetComponent<Image>().sprite = newSprite;
				break;
			// The tutorial falls through to the same map as MAP_001_GERMANY.
			case Board.MapType.MAP_TUTORIAL:
			case Board.MapType.MAP_001_GERMANY:
				UnityEngine.Object mapAsset2 = www.assetBundle.LoadAsset("map_02_GERMANY");
				System.Type type2  = mapAsset2.GetType();
				Texture2D tex2 = mapAsset2 as Texture2D;
				Sprite newSprite2 = Sprite.Create(mapAsset2 as Texture2D, 
				                                  new Rect (0, 0, tex2.width, tex2.height), Vector2.zero);
				GameObject.Find("Map").GetComponent<Image>().sprite = newSprite2;
				break;
			case Board.MapType.MAP_003_FRANCE:
				GameObject.Find("Map").GetComponent<Image>().sprite = Resources.Load<Sprite>("map_03_FRANCE");
				break;
			case Board.MapType.MAP_004_CARCASSONNE:
				GameObject.Find("Map").GetComponent<Image>().sprite = Resources.Load<Sprite>("map_04_CARCASSONNE");
				break;
			}
			// Unload(false) frees the bundle but keeps the textures already taken from it in use.
			www.assetBundle.Unload(false);
		}
	}
	public void saveGame()
	{
		GameStateSingleton.saveGame();
	}
	
	/// <summary>
	/// Picks the state to play. A manual save or auto-save is restored, the map and vector map are
	/// set, and the board's tracks and pawns are redrawn. The restart roster is recorded, and saved
	/// bankrupts are registered without a dialog. A fresh game only prepares the pawn grid and map,
	/// and the tutorial also records its roster. Finally the phase canvas or buttons are opened for
	/// the current phase.
	/// </summary>
	private void onGameLoad(bool loadSavedGame, bool loadSavedAutoGame)
	{
		GameState gameState = null;
		if(loadSavedGame || loadSavedAutoGame)
		{	
			if(loadSavedGame){
				GameStateSingleton.loadGame();
				gameState = GameStateSingleton.getInstance();
			} else{
				gameState = GameStateSingleton.loadAutoSavedGameContinue();
			}
			loadMap(gameState);
			if(gameState.board.isMapTypeEven){
				VectorMap.evenMaps();
			} else {
				VectorMap.oddMaps();
			}
		    // A fresh grid must exist before addPawns writes placement lists into it.
		    FinishTurn.pawnPlacment = new List<PawnsState>[gameState.board.sizeX, gameState.board.sizeY];
			for(int i = 0; i < gameState.board.sizeX; i++){
				for(int j = 0; j < gameState.board.sizeY; j++){
					BoardFieldHex tempHex = gameState.board.getBoardFieldHex(i,j);
					addPawns(tempHex);
					addTracks(tempHex, i, j);
				}
			}
			addPlayerRestartList(gameState);
			// numberBankrupt starts at 0, so every saved bankrupt counts as new here; false skips
			// the dialog.
			checkEndTurnPlayers(false);
		} else {
			gameState = GameStateSingleton.getInstance();
			FinishTurn.pawnPlacment = new List<PawnsState>[gameState.board.sizeX, gameState.board.sizeY];
			loadMap(gameState);
		if(gameState.board.isMapTypeEven){
				VectorMap.evenMaps();
			} else {
				VectorMap.oddMaps();
			}
			if(gameState.board.mapTypeID == Board.MapType.MAP_TUTORIAL){
				addPlayerRestartList(gameState);
				map = Board.MapType.MAP_TUTORIAL;
			}
		}

		
		numberOfPlayers = gameState.numberOfPlayers;
		// Extra goods slots are removed if the supply is small, and both tracks-left labels are
		// refreshed.
		checkGoodSupplySpace();
		RotateRails.updateTracksLeftTxt(true);
		RotateRails.updateTracksLeftTxt (false);
		//First Turn
		if(gameState.gamePhase == GameState.GamePhase.BuyCapital){
			// The phase canvases use animateCanvasCoRoutine, and animatePlayerInfo fills their
			// headers once it stops animating.
			StartCoroutine(animateCanvasCoRoutine(new GameObject(), loanCanvas ));
			onGui =true;
			StartCoroutine(animatePlayerInfo());
		}
		//Second Turn
		else if(gameState.gamePhase == GameState.GamePhase.Bid){
			StartCoroutine(animateCanvasCoRoutine(new GameObject(), bidCanvas ));
			onGui = true;
			StartCoroutine(animatePlayerInfo());
		}
		//Third Turn
		else if(gameState.gamePhase == GameState.GamePhase.SelectActionTiles){
			StartCoroutine(animateCanvasCoRoutine(new GameObject(), actionCardCanvas ));
			onGui = true;
			StartCoroutine(animatePlayerInfo());
		}
		//Fourth Turn
		else if(gameState.gamePhase == GameState.GamePhase.BuildTrack){
			// Build phase: the tracks-to-build counter is shown with the finish and revert
			// buttons.
			GameObject.Find("TracktoBuild").GetComponent<UIWidget>().alpha = 1;
			GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = gameState.tracksLeftToBuildForPlayer().ToString();
			finishBtn.SetActive(true);
			revertBtn.SetActive(true);
			onGui = false;
			
		}
		else if(gameState.gamePhase == GameState.GamePhase.MoveGoods){
			locoBtn.SetActive(true);
			finishBtn.SetActive(true);
			onGui = false;
			// Locomotive upgrade is disabled at level 6 or when this seat has already upgraded
			// this turn.
			if(gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6 || gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer]){
				GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = false;
			} else {
				GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = true;
			}
		}
	}
	/// <summary>
	/// Records the roster for a restart: active players in seat order, then one bankrupt player for
	/// each seat from numberOfPlayers+1 to startNumberOfPlayers, in list order. With 4 seats and 3
	/// active players, one bankrupt entry is added. Bots keep their AI kind and name.
	/// </summary>
	public void addPlayerRestartList(GameState gameState){
		map = gameState.board.mapTypeID;
		playersRestart = new List<PlayerSetupList>(); 
		for(int i = 0; i < gameState.numberOfPlayers; i++){
			PlayerSetupList tempPlayerSetup = new PlayerSetupList(gameState.playersOrderInfo[i].name, gameState.playersOrderInfo[i].isHuman, gameState.playersOrderInfo[i].playerPawnColor);
			if(!gameState.playersOrderInfo[i].isHuman){
				tempPlayerSetup.type = gameState.playersOrderInfo[i].aiPlayerKind;
				tempPlayerSetup.playerBot = true;
				tempPlayerSetup.botName = gameState.playersOrderInfo[i].name;
			} else {
				tempPlayerSetup.playerBot = false;
			}
			playersRestart.Add(tempPlayerSetup);	
		}
		int tempInt = 0;
		if(gameState.bankruptPlayers.Count > 0){
			for(int i = gameState.startNumberOfPlayers; i > gameState.numberOfPlayers; i--){
				PlayerSetupList tempPlayerSetup = new PlayerSetupList(gameState.bankruptPlayers[tempInt].name, gameState.bankruptPlayers[tempInt].isHuman, gameState.bankruptPlayers[tempInt].playerPawnColor);
				if(!gameState.bankruptPlayers[tempInt].isHuman){
					tempPlayerSetup.type = gameState.bankruptPlayers[tempInt].aiPlayerKind;
					tempPlayerSetup.playerBot = true;
					tempPlayerSetup.botName = gameState.bankruptPlayers[tempInt].name;
				} else {
					tempPlayerSetup.playerBot = false;
				}
				tempInt ++;
				playersRestart.Add(tempPlayerSetup);	
			}
		}
	}
	/// <summary>
	/// Greys out the card's sprite, disables its collider so it cannot be picked, and hides its
	/// drag image; None changes nothing.
	/// </summary>
	public void blockChoosenActionCards(GameState.ActionKeyType key){

		switch (key)
		{
		case GameState.ActionKeyType.TurnOrder:
			GameObject.Find("ActionCard1").GetComponent<UISprite>().spriteName = "tiles_big"+1+ "inactive";
			GameObject.Find("ActionCard1").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 1).GetComponent<UISprite>().alpha = 0;
			break;
		case GameState.ActionKeyType.FirstMove:
			GameObject.Find("ActionCard2").GetComponent<UISprite>().spriteName = "tiles_big"+2+ "inactive";
			GameObject.Find("ActionCard2").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 2).GetComponent<UISprite>().alpha = 0;
			break;
		case GameState.ActionKeyType.Engineer:
			GameObject.Find("ActionCard3").GetComponent<UISprite>().spriteName = "tiles_big"+3+ "inactive";
			GameObject.Find("ActionCard3").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 3).GetComponent<UISprite>().alpha = 0;
			break;
		case GameState.ActionKeyType.FirstBuild:
			GameObject.Find("ActionCard4").GetComponent<UISprite>().spriteName = "tiles_big"+4+ "inactive";
			GameObject.Find("ActionCard4").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 4).GetComponent<UISprite>().alpha = 0;
			break;
		case GameState.ActionKeyType.CityGrowth:
			GameObject.Find("ActionCard5").GetComponent<UISprite>().spriteName = "tiles_big"+5+ "inactive";
			GameObject.Find("ActionCard5").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 5).GetComponent<UISprite>().alpha = 0;
			break;
		case GameState.ActionKeyType.Locomotive:
			GameObject.Find("ActionCard6").GetComponent<UISprite>().spriteName = "tiles_big"+6+ "inactive";
			GameObject.Find("ActionCard6").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 6).GetComponent<UISprite>().alpha = 0;
			break;
		case GameState.ActionKeyType.Urbanization:
			GameObject.Find("ActionCard7").GetComponent<UISprite>().spriteName = "tiles_big"+7+ "inactive";
			GameObject.Find("ActionCard7").GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg"+ 7).GetComponent<UISprite>().alpha = 0;
			break;  
		case GameState.ActionKeyType.None:
			break;
		}
	}
	/// <summary>
	/// When the first supply space holds fewer than 3 goods, the second goods image is destroyed in
	/// all 12 slots, GoodsSlot00 to GoodsSlot11, whose names are zero-padded below 10. An empty
	/// supply list leaves the slots alone.
	/// </summary>
	private void checkGoodSupplySpace(){
		GameState gameState = GameStateSingleton.getInstance();
		if(gameState.board.goodsSupplySpaces.Count == 0){
			return;
		}
		if(gameState.board.goodsSupplySpaces[0].Count < 3){
			int length = 12;
			for(int i = 0; i < length; i++){
				if(i < 10){
					Destroy(GameObject.Find("GoodsSlot0"+i +"/Goods2"));	
				} else {
					Destroy(GameObject.Find("GoodsSlot"+i +"/Goods2"));	
				}
			}
		}
	}
	/// <summary>
	/// Redraws one hex. A city hex gets its growth marker replaced, with a new one placed 1.55
	/// units left at z 10 when resources can no longer be added. A hex with a rail has its tile
	/// rebuilt and placed on the hex at z 1. Dragging and rotating components are stripped so the
	/// placed tile stays fixed.
	/// </summary>
	private void addTracks(BoardFieldHex hex, int i, int j){
		
		if(hex.cityType == BoardFieldHex.CityType.City){
			if(VectorMap.mappedTokens[i,j] != null){
				Destroy(VectorMap.mappedTokens[i,j]);
			}
			if(!hex.canAddResources){
				VectorMap.mappedTokens[i,j] = Instantiate(growthMarker, 
				                                          new Vector3(VectorMap.points[i, j, 0] - 1.55f, VectorMap.points[i, j, 1], 10.0f), 
				                                          Quaternion.identity) as GameObject;
			}
		}
		if(hex.railName != null){
			GameObject railTile = null;
			// City tracks are picked by cityColor's name, colorC0 to colorC4; other names map to
			// rail prefabs whose land-type and cost images are removed.
			if(hex.railName == "city"){
				railTile = findRail(hex.cityColor.ToString());
			} else {
				railTile = findRail(hex.railName);
				// findRail returns null for names it does not list, so railName must be one of its
				// cases.
				Destroy(railTile.transform.Find("LandTypeImg").gameObject);
				Destroy(railTile.transform.Find("CostImg").gameObject);
			}
			if(VectorMap.mappedRails[i,j] != null){
				Destroy(VectorMap.mappedRails[i,j]);
			}
			VectorMap.mappedRails[i,j] = railTile;
			Destroy(railTile.GetComponent<GraphicRaycaster>());
			Destroy(railTile.GetComponentInChildren<EventTrigger>());
			Destroy(railTile.GetComponentInChildren<RotateRails>());
			// Raises the tile's canvas sorting order so placed tiles draw at order 1.
			railTile.GetComponentInParent<Canvas>().sortingOrder = 1;
			railTile.transform.position = new Vector3(VectorMap.points[i,j,0], VectorMap.points[i,j,1], 1);
			// City tiles keep their spawn orientation; rails turn by their stored rotation.
			if(hex.railName != "city")
				setRotaion(railTile, hex.rotation);
		}	
	}

	/// <summary>
	/// Places a pawn at one of six hex-edge slots: 0 top (y+1.2), 1 upper right (x+1.1, y+0.7), 2
	/// lower right, 3 bottom, 4 lower left, 5 upper left, at z 10. Other values leave the pawn
	/// where it is.
	/// </summary>
	public static void positionPawn(GameObject pawn, int rotation, float x, float y){
		switch(rotation){
		case 0:
			pawn.transform.position = new Vector3(x, y + 1.2f, 10.0f);
			break;
		case 1:
			pawn.transform.position = new Vector3(x + 1.1f, y + 0.7f, 10.0f);
			break;
		case 2:
			pawn.transform.position = new Vector3(x + 1.1f, y - 0.7f, 10.0f);
			break;
		case 3:
			pawn.transform.position = new Vector3(x, y - 1.2f, 10.0f);
			break;
		case 4:
			pawn.transform.position = new Vector3(x - 1.1f, y - 0.7f, 10.0f);
			break;
		case 5:
			pawn.transform.position = new Vector3(x - 1.1f, y + 0.7f, 10.0f);
			break;
		}
	}

	/// <summary>
	/// Redraws the pawns on a hex's edges. For each edge with an owner colour it creates that
	/// colour's pawn prefab, records a PawnsState with the edge index, and places it with
	/// positionPawn. VectorMap.mappedGoods keeps the last pawn created for the hex.
	/// </summary>
	private void addPawns(BoardFieldHex hex){
		int len = 0;
		List<PawnsState> placmentList = new List<PawnsState>();
		if(VectorMap.mappedGoods[hex.indX, hex.indY] != null){
			Destroy(VectorMap.mappedGoods[hex.indX, hex.indY]);
		}
		for(int i = 0; i < hex.pawnsColors.Length; i++){
			
			if(hex.pawnsColors[i] != PlayerInfo.PlayerColor.unOwned){
				if(hex.pawnsColors[i] == PlayerInfo.PlayerColor.colorP1){
					VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_1")) as GameObject;
					placmentList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
					positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
					len++;
				} else if (hex.pawnsColors[i] == PlayerInfo.PlayerColor.colorP2){
					VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_2")) as GameObject;
					placmentList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY],hex.indX, hex.indY));
					positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
					len++;
				} else if (hex.pawnsColors[i] == PlayerInfo.PlayerColor.colorP3){
					VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_3")) as GameObject;
					placmentList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY],hex.indX, hex.indY));
					positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
					len++;
				} else if (hex.pawnsColors[i] == PlayerInfo.PlayerColor.colorP4){
					VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_4")) as GameObject;
					placmentList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY],hex.indX, hex.indY));
					positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
					len++;
				} else if (hex.pawnsColors[i] == PlayerInfo.PlayerColor.colorP5){
					VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_5")) as GameObject;
					placmentList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY],hex.indX, hex.indY));
					positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
					len++;
				} else if (hex.pawnsColors[i] == PlayerInfo.PlayerColor.colorP6){
					VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_6")) as GameObject;
					placmentList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY],hex.indX, hex.indY));
					positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
					len++;
				}
			}
		}
		// Only a non-empty list replaces the hex's entry in the placement grid.
		if(placmentList.Count != 0){
			FinishTurn.pawnPlacment[hex.indX, hex.indY] = placmentList;
			placmentList = new List<PawnsState>();
		}
		// A single pawn on a 21 or 22 rail is centred on the hex instead of sitting on its edge.
		if(len == 1){
			if(hex.railName == "21" || hex.railName == "22"){
				VectorMap.mappedGoods[hex.indX, hex.indY].transform.position = new Vector3(VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1], 10.0f);
			}
		}
	}
	/// <summary>
	/// Rotation step r turns the tile by 360 - 60r degrees about z, so step 1 gives 300 and step 4
	/// gives 120. Rotate is relative, and addTracks calls this on a tile it has just created.
	/// </summary>
	private void setRotaion(GameObject rail, int rotation){
		if(rotation == 0){
			rail.transform.Rotate(0.0f, 0.0f, 0.0f);
		} else if(rotation == 1){
			rail.transform.Rotate(0.0f, 0.0f, 300.0f);
		} else if(rotation == 2){
			rail.transform.Rotate(0.0f, 0.0f, 240.0f);
		} else if(rotation == 3){
			rail.transform.Rotate(0.0f, 0.0f, 180.0f);
		} else if(rotation == 4){
			rail.transform.Rotate(0.0f, 0.0f, 120.0f);
		} else if(rotation == 5){
			rail.transform.Rotate(0.0f, 0.0f, 60.0f);
		}
	}
	/// <summary>
	/// Creates the prefab for a rail or city name. Paired names load the two faces of one tile, so
	/// 21 loads 21-22 and 22 loads 22-21; unknown names give null.
	/// </summary>
	private GameObject findRail(string railName){
		switch(railName)
		{
		case "21":
			return Instantiate(Resources.Load("RailPrefab/21-22")) as GameObject;

		case "22":
			return Instantiate(Resources.Load("RailPrefab/22-21")) as GameObject;

		case "T21":
			return Instantiate(Resources.Load("RailPrefab/T21-T22")) as GameObject;

		case "T22":
			return Instantiate(Resources.Load("RailPrefab/T22-T21")) as GameObject;

		case "23":
			return Instantiate(Resources.Load("RailPrefab/23-T23")) as GameObject;
			
		case "T23":
			return Instantiate(Resources.Load("RailPrefab/T23-23")) as GameObject;

		case "T11":
			return Instantiate(Resources.Load("RailPrefab/T11")) as GameObject;

		case "42":
			return Instantiate(Resources.Load("RailPrefab/42-T41")) as GameObject;

		case "T41":
			return Instantiate(Resources.Load("RailPrefab/T41-42")) as GameObject;

		case "T31":
			return Instantiate(Resources.Load("RailPrefab/T31-T34")) as GameObject;

		case "T34":
			return Instantiate(Resources.Load("RailPrefab/T34-T31")) as GameObject;

		case "41":
			return Instantiate(Resources.Load("RailPrefab/41-T42")) as GameObject;

		case "T42":
			return Instantiate(Resources.Load("RailPrefab/T42-41")) as GameObject;

		case "43":
			return Instantiate(Resources.Load("RailPrefab/43-T43")) as GameObject;

		case "T43":
			return Instantiate(Resources.Load("RailPrefab/T43-43")) as GameObject;

		case "T32":
			return Instantiate(Resources.Load("RailPrefab/T32-T33")) as GameObject;

		case "T33":
			return Instantiate(Resources.Load("RailPrefab/T33-T32")) as GameObject;

		case "44":
			return Instantiate(Resources.Load("RailPrefab/44-45")) as GameObject;

		case "45":
			return Instantiate(Resources.Load("RailPrefab/45-44")) as GameObject;

		case "47":
			return Instantiate(Resources.Load("RailPrefab/47-44")) as GameObject;

		case "46":
			return Instantiate(Resources.Load("RailPrefab/46-45")) as GameObject;
		
		case "colorC0":
			return Instantiate(Resources.Load("CityIcon/RedCityTrack")) as GameObject;
			
		case "colorC1":
			return Instantiate(Resources.Load("CityIcon/YellowCityTrack")) as GameObject;
			
		case "colorC2":
			return Instantiate(Resources.Load("CityIcon/PurpleCityTrack")) as GameObject;
			
		case "colorC3":
			return Instantiate(Resources.Load("CityIcon/BlueCityTrack")) as GameObject;
			
		case "colorC4":
			return Instantiate(Resources.Load("CityIcon/GreyCityTrack")) as GameObject;
		default:
			return null;
		}
	}
	/// <summary>
	/// Sorts pawn colours into six lists by locomotive level, level 1 in list 0. Levels above 6 are
	/// written back to the state as 6; levels must be at least 1 for the list index.
	/// </summary>
	public static void quickOptionLocoPawns(){
		
	
		GameState gameState = GameStateSingleton.getInstance();
		int numberOfPlayers = gameState.numberOfPlayers;
		List<PlayerInfo.PlayerColor>[] locoAmount = new List<PlayerInfo.PlayerColor>[6];
		
		for(int i = 0; i < 6; i++){
			locoAmount[i] = new List<PlayerInfo.PlayerColor>();
			
		}
		
		
		for(int i = 0; i < gameState.numberOfPlayers; i++){


			if(gameState.playersOrderInfo[i].locomotiveLevel -1 >= 6)
				gameState.playersOrderInfo[i].locomotiveLevel = 6;

			locoAmount[gameState.playersOrderInfo[i].locomotiveLevel -1].Add(gameState.playersOrderInfo[i].playerPawnColor);
		}
		quickOptionLocoPawnsArrangement(locoAmount);
	}
	/// <summary>
	/// Places the income-track pawns by scanning levels 10 down to -10. Players on the same level
	/// take places 1, 2 and so on in seat order, and the count restarts at 1 for each level.
	/// LoanPawn objects are named by seat, so seat 0 always uses LoanPawn1.
	/// </summary>
	public static void quickOptionLoanPawns(){
		GameState gameState = GameStateSingleton.getInstance();
		int numberOfPlayers = gameState.numberOfPlayers;
		int placeCount=1;
		for(int j=10; j>= -10; j--){
			for(int i = 0; i < numberOfPlayers; i++){
				
				if(gameState.playersOrderInfo[i].incomeLevel == j){
					
					GameObject.Find("LoanPawn"+(i+1)).transform.localPosition = quickOptionLoanPawnsPos(gameState.playersOrderInfo[i].incomeLevel, placeCount);
					GameObject.Find("LoanPawn"+(i+1)).GetComponent<UISprite>().spriteName = Setloan.getPawn(gameState.playersOrderInfo[i].playerPawnColor);
					GameObject.Find("LoanPawn"+(i+1)).GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
					placeCount++;
				}
			}
			
			placeCount=1;
		}
	}
	/// <summary>
	/// Places the locomotive pawns level by level, numbering LocoPawn objects across all levels. A
	/// level with 1 to 3 pawns uses one row; with 4 or more, the first three share an upper row and
	/// the rest a lower row. List index i is drawn on the Loco(i+1) widget.
	/// </summary>
	private static void quickOptionLocoPawnsArrangement(List<PlayerInfo.PlayerColor>[] locoAmount){
		int n=1, length, amount;
		float posY, posX;
		length=locoAmount.Length;
		for(int i=0; i<length; i++){
			amount=locoAmount[i].Count;
			if(amount>0 && amount<4){
				posY=getLocoPawnsY(i, amount,0);
				for(int j=0; j<amount; j++){	
					posX=getLocoPawnsX(amount, j);
					GameObject.Find("LocoPawn"+n).GetComponent<UISprite>().spriteName =  getColorSprite(locoAmount[i][j]);
					GameObject.Find("LocoPawn"+n).GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
					GameObject.Find("LocoPawn"+(n++)).transform.localPosition = new Vector3(posX, posY, 0);
				}
			}
			else if(amount>0 && amount>3){
				for(int j=0; j<amount; j++){
					posY=getLocoPawnsY(i, amount, j);
					posX=getLocoPawnsX(amount, j);
					GameObject.Find("LocoPawn"+n).GetComponent<UISprite>().spriteName =  getColorSprite(locoAmount[i][j]);
					GameObject.Find("LocoPawn"+n).GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
					GameObject.Find("LocoPawn"+(n++)).transform.localPosition = new Vector3(posX, posY, 0);
				}
			}
		}
	}

	/// <summary>
	/// Column offset inside the locomotive box. One pawn sits at 0, two at minus and plus sizeX/6,
	/// and three or more use columns -sizeX/4, 0 and +sizeX/4, repeating for pawns 3 to 5. With
	/// sizeX 120, two pawns sit at -20 and 20.
	/// </summary>
	private static float getLocoPawnsX(int count, int numberPawn){
		float sizeX=GameObject.Find("LocoMotives").GetComponent<UIWidget>().localSize.x;
		if(count==1){
			return 0;
		}
		else if(count==2){
			if(numberPawn==0){
				return -(sizeX/6);
			}
			else if(numberPawn==1){
				return sizeX/6;
			}
		}
		else if(count>2){
			if(numberPawn==0 || numberPawn==3){
				return -(sizeX/4);
			}
			else if(numberPawn==1 || numberPawn==4){
				return 0;
			}
			else if(numberPawn==2 || numberPawn==5){
				return sizeX/4;
			}
		}	
		return 0;
	}
	
	/// <summary>
	/// Row height on the level's widget. Up to three pawns sit at posY - sizeY/4. With more, pawns
	/// 0 to 2 sit at posY - sizeY/6.5 and the rest at posY - sizeY/2.8. For posY 100 and sizeY 52
	/// that gives 87, 92 and about 81.4.
	/// </summary>
	private static float getLocoPawnsY(int locoLevel, int count, int numberPawn){

		float sizeY=GameObject.Find("Loco"+(locoLevel+1)).GetComponent<UIWidget>().localSize.y;
		float posY = GameObject.Find("Loco"+(locoLevel+1)).transform.localPosition.y;
		float returnValue=0;
		if(count<=3){
			returnValue=posY-sizeY/4;
		}else if(count >3 && numberPawn<3){
			returnValue=posY-sizeY/6.5f;
		}else if(count>3 && numberPawn>=3){
			returnValue=posY-sizeY/2.8f;
		}
		return returnValue;
	}
	/// <summary>
	/// Position on the Loan{level} widget: y is the widget's y, and x steps by a width/11 for
	/// places 1 to 5. A 220-wide widget gives 0, 20, 40, 60 and 80; other places stay at x 0. The
	/// Vector2 becomes a localPosition with z 0.
	/// </summary>
	private static Vector2 quickOptionLoanPawnsPos(int loan, int place){
		Vector2 tempPos=new Vector2(0,0);
		tempPos.y=GameObject.Find("Loan"+loan).transform.localPosition.y;
		float tempSize=GameObject.Find("Loan"+loan).GetComponent<UIWidget>().localSize.x/11;
		switch(place){
		case 1:
			tempPos.x=0;
			break;
		case 2:
			tempPos.x=tempSize;
			break;
		case 3:
			tempPos.x=tempSize*2;
			break;
		case 4:
			tempPos.x=tempSize*3;
			break;
		case 5:
			tempPos.x=tempSize*4;
			break;
		}
		return tempPos;
	}
	public void trainPassing(){
		StartCoroutine(trainPassingSound());
	}
	/// <summary>
	/// Plays the train-passing clip once if sound effects are on.
	/// </summary>
	private IEnumerator trainPassingSound(){
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/train passing") as AudioClip;
			GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
		}
		yield return new WaitForEndOfFrame();
	}
	public void playGoodsMovedSound(){
		StartCoroutine(goodsSound());
	}
	/// <summary>
	/// Plays the goods clip three times, 0.2 s apart, if effects are on.
	/// </summary>
	private IEnumerator goodsSound(){
		if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
			GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/warehouse box") as AudioClip;
			GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.2f);
			GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.2f);
			GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForEndOfFrame();
	}
	//1 = remove, 2 = add
	public IEnumerator animateCanvasCoRoutine(GameObject g1, GameObject g2){
		GameState gameState = GameStateSingleton.getInstance();
		animating = true;
		yield return new WaitForSeconds(0.6f);
		if(g1 != null){
			TweenAlpha.Begin(g1, 0.5f, 0f);
			yield return new WaitForSeconds(0.5f);
			if(g1.name == "BidCanvas"){
				for(int i = 0; i < 5; i++){
					GameObject.Find("Place"+(i+1)+"Img/Label").GetComponent<UILabel>().text = "0%";
					GameObject.Find("Place"+(i+1)+"Img").GetComponent<UISprite>().alpha = 1;
				}
				for (int i = 1; i< gameState.numberOfPlayers + 1; i++) {
					GameObject.Find("Place"+i).GetComponent<UISprite>().color =new Color(1f,1f,1f,0f);
				}
				GameObject.Find("BidCanvas/PassBtn").GetComponent<Collider>().enabled = true;
				GameObject.Find("BidCanvas/BidBtn").GetComponent<Collider>().enabled = true;
				GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<Collider>().enabled = true;
			}
			g1.SetActive(false);
		}
		if(g2 != null && g2.transform.childCount != 0){
			g2.SetActive(true);
			TweenAlpha.Begin(g2, 0.5f, 1f);
			if(g2.name == "ActionCardCanvas"){
				GameObject.Find("ActionCardCanvas/TakeBtn").GetComponent<UIButton>().isEnabled = false;
			}
			if(g2.name == "LoanCanvas"){
				GameObject.Find("LoanCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			if(g2.name == "BidCanvas"){
				// Insertion sort of seats by the bid saved in PlayerPrefs as NumberBid{i}; seats
				// that have not bid get -1. Bids 3, pass, 5 for seats 0, 1, 2 sort to seats 2, 0,
				// 1. Assigning -1 also resets tempFloat, so the comparisons that follow use -1.
				float[,] playerBids = new float[gameState.numberOfPlayers,2];
				int bidPlace = 1;
				for(int i = 0; i < gameState.numberOfPlayers; i++){
					float tempFloat = PlayerPrefs.GetFloat("NumberBid" + i);
					for(int j = i; j >= 0;j--){
						if(j == i){
							playerBids[j,0] = i;
							if(!gameState.playersOrderInfo[i].hasBided){
								playerBids[j,1] = tempFloat = -1;
							} else {
								playerBids[j,1] = tempFloat;	
							}
							
						} else if (j != i){
							if(tempFloat > playerBids[j,1]){
								playerBids[j + 1,0] = playerBids[j,0];
								playerBids[j + 1,1] = playerBids[j,1];
								playerBids[j,0] = i;
								playerBids[j,1] = tempFloat;
							} else {
								playerBids[j + 1,0] = i;
								playerBids[j + 1,1] = tempFloat;
								break;
							}
						}
					}
				}
				List<PlayerInfo> passedPlayers = gameState.bidPhasePlayersOutOfBid();
				// Bidders fill places from 1 in sorted order with their pawn and bid; rows for
				// seats without a bid are set to -1 in the list passed to Setloan.
				for(int i = 0; i < gameState.numberOfPlayers; i++){
					int currentPlayer = (int)playerBids[i,0];
					if(gameState.playersOrderInfo[currentPlayer].hasBided){
						GameObject.Find("Place"+bidPlace).GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
						string tempPawn = Setloan.getPawn(gameState.playersOrderInfo[currentPlayer].playerPawnColor);
						GameObject.Find("Place"+bidPlace).GetComponent<UISprite>().spriteName = tempPawn ;
						GameObject.Find("Place"+bidPlace++).transform.FindChild("moneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentPlayer].bidedValue.ToString();
					} else {
						playerBids[i,1] = -1;
					}
				}
				// Passed players take the places after the bidders, from numberOfPlayers - passed
				// + 1, half-faded. Each is matched to its seat by playerNumber.
				bidPlace = gameState.numberOfPlayers - passedPlayers.Count + 1;//passed bid places
				for(int i = 0; i < passedPlayers.Count; i++){
					int currentPlayer = passedPlayers[i].playerNumber;
					for(int j = 0; j < gameState.numberOfPlayers; j++){
						if(currentPlayer == gameState.playersOrderInfo[j].playerNumber){
							currentPlayer = j;
							break;
						}
					}
					GameObject.Find("Place"+bidPlace+"Img").GetComponent<UISprite>().alpha = 0.5f;
					GameObject.Find("Place"+bidPlace).GetComponent<UISprite>().color =new Color(1f,1f,1f,1f);
					string tempPawn = Setloan.getPawn(gameState.playersOrderInfo[currentPlayer].playerPawnColor);
					GameObject.Find("Place"+bidPlace).GetComponent<UISprite>().spriteName = tempPawn ;
					GameObject.Find("Place"+bidPlace++).transform.FindChild("moneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentPlayer].bidedValue.ToString();
				}
				setLoan.GetComponent<Setloan>().setLastPlayer(gameState.numberOfPlayers - passedPlayers.Count);
				setLoan.GetComponent<Setloan>().setPlayerBidList(playerBids);
				// Writes the payout percentages into the first places and fades the unused places
				// up to 5.
				string[] payoutPercent = gameState.percentageToPay();
				int tempNumber = payoutPercent.Length;
				for(int i = 0; i < tempNumber; i++){
					GameObject.Find("Place"+(i+1)+"Img/Label").GetComponent<UILabel>().text = payoutPercent[i];
				}
				while(tempNumber < 5){
					GameObject.Find("Place"+(++tempNumber)+"Img").GetComponent<UISprite>().alpha = 0.5f;
				}
				GameObject.Find("BidCanvas/BidBtn").GetComponent<UIButton>().isEnabled = false;
				//INCREACE/ DECREASE ARROWS ENABELED/DISABELED
				if(gameState.currentBidMinimumLevel == 0){
					GameObject.Find("BidCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
					if(gameState.playersOrderInfo[gameState.currentPlayer].moneyCount < gameState.currentBidMinimumLevel){
						GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
					} else {
						GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;	
					}
				} else if(gameState.currentBidMinimumLevel > 0) {
					GameObject.Find("BidCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
					if(gameState.playersOrderInfo[gameState.currentPlayer].moneyCount < gameState.currentBidMinimumLevel){
						GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;	
					} else {
						GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;	
					}
				}
			}
			string playerPawn = Setloan.getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			// Banner objects are found by the incoming canvas name plus Banner, so each phase
			// canvas needs this child layout.
			GameObject.Find(g2.name + "Banner/CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
			GameObject.Find(g2.name + "Banner/CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name;
			if(gameState.playersOrderInfo[gameState.currentPlayer].isHuman){
				GameObject.Find(g2.name + "Banner/TurnTxt").GetComponent<UILabel>().enabled = true;
			} else {
				GameObject.Find(g2.name + "Banner/TurnTxt").GetComponent<UILabel>().enabled = false;
			}
		}
		if(!gameState.isTutorial){
			checkPlayer();
		} else if(!loadAutoGame && gameState.gamePhase == GameState.GamePhase.BuyCapital && gameState.currentGameTurn == 1 ){
			StartCoroutine(animateLayout());
		} else {
			checkPlayer();
		}
		animating = false;
	}
	/// <summary>
	/// Waits until animateCanvasCoRoutine finishes, then fills the header for the phase. In
	/// BuyCapital it sets the increase arrow by maxCapitalToBuy. In SelectActionTiles it disables
	/// unavailable cards: availability index 6 is card 7, 4 is card 5 and 5 is the locomotive card.
	/// It also disables cards already held by seats.
	/// </summary>
	public IEnumerator animatePlayerInfo(){
		while(animating){
			yield return new WaitForEndOfFrame();
		}
		GameState gameState = GameStateSingleton.getInstance();
		if(gameState.gamePhase == GameState.GamePhase.BuyCapital){
			if(gameState.maxCapitalToBuy(gameState.currentPlayer) == 0){
				
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			else{
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
			}
			string playerPawn = Setloan.getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			GameObject.Find("CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
			GameObject.Find("CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name+"'s";
		}
		else if(gameState.gamePhase == GameState.GamePhase.Bid){
			GameObject.Find("ScrollNum").GetComponent<UILabel>().text = "Bid";
			string playerPawn=Setloan.getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			GameObject.Find("CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
			GameObject.Find("CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name+"'s";
		}
		else if(gameState.gamePhase == GameState.GamePhase.SelectActionTiles){

			if(gameState.getAvalibleActionKeys()[6] == false){
				GameObject.Find("ActionCard"+ 7).GetComponent<UISprite>().spriteName = "tiles_big"+7+ "inactive";
				GameObject.Find("ActionCard"+ 7).GetComponent<Collider>().enabled = false;
				GameObject.Find("ActionCardDragImg"+ 7).GetComponent<UISprite>().alpha = 0;
			}
			if(gameState.getAvalibleActionKeys()[4] == false){
				GameObject.Find("ActionCard"+ 5).GetComponent<UISprite>().spriteName = "tiles_big"+5+ "inactive";
				GameObject.Find("ActionCard"+ 5).GetComponent<UISprite>().color =new Color(255f,255f,255f);
				GameObject.Find("ActionCard"+ 5).GetComponent<Collider>().enabled = false;
				GameObject.Find("ActionCardDragImg"+ 5).GetComponent<UISprite>().alpha = 0;
			}
			if(gameState.getAvalibleActionKeys()[5] == false){
				blockChoosenActionCards(GameState.ActionKeyType.Locomotive);
			}

			for(int i = 0; i < gameState.numberOfPlayers; i++){
				blockChoosenActionCards(gameState.playersOrderInfo[i].actionKeyType);
			}
			string playerPawn = Setloan.getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			GameObject.Find("CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
			GameObject.Find("CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name+"'s";
		}
		yield return true;
	}
	public void alphaGrowthMarkered(GameObject marker){
		StartCoroutine (alphaGrowthMarker(marker));
	}
	/// <summary>
	/// Raises the marker image alpha by 0.05 and waits a frame each step, so it fades in over about
	/// 20 frames.
	/// </summary>
	private IEnumerator alphaGrowthMarker(GameObject marker){
		float alpha = 0f;
		while(true){
			alpha += 0.05f;
			marker.transform.FindChild("CityGrowthMarkerImg").GetComponent<Image>().color = new Color(1, 1, 1, alpha);
			yield return new WaitForSeconds(0f);
			if(alpha >= 1f){
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Escape opens or closes the options menu through the same toggle as its button.
		if(Input.GetKeyDown (KeyCode.Escape)){
			GameObject.Find("TopCanvas/GamePhaseImg").GetComponent<ExitMenu>().toggleOptionMenu();
		}
	}
}
