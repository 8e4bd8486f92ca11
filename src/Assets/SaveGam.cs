/*
 * Runs the front-end menus of a Unity board game using NGUI tweens: the main page, map selection,
 * player setup, pawn colours, the AI player picker, options, help, the tutorial and the hand-off
 * into a new or loaded game. Button handlers usually switch off the EventSystem and UICamera input
 * and then start animateCanvas. That coroutine picks a branch by the canvas's name and a back
 * flag, runs timed tweens, switches canvases on or off, and turns input back on at its end. Start
 * records each secondary canvas's resting localPosition and parks it one screen width to the
 * right, so screens slide between resting and ±width offsets. playGame copies the players list and
 * the static colors slots into GameStateSingleton, saves per-map player settings to PlayerPrefs,
 * and then shows the loading canvas.
 */
using Soomla.Store;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// Start returns early on an object named GamePhaseImg and whenever no language is saved, so on
/// those paths the canvas offsets, width and colors set up in Start are not prepared by that
/// instance.
/// </summary>
public class SaveGam : MonoBehaviour {

	/// <summary>
	/// Screen roots assigned in the Inspector. Start parks selectMap, selectPlayer, choosePawn,
	/// selectPlayersCanvas, optionCanvas and helpCanvas off screen; mainPage and loadGameCanvas are
	/// left where they are.
	/// </summary>
	public GameObject mainPage;
	public GameObject selectMap;
	public GameObject selectPlayer;
	public GameObject choosePawn;
	public GameObject selectPlayersCanvas;
	public GameObject loadGameCanvas;
	public GameObject optionCanvas;
	public GameObject helpCanvas;

	/// <summary>
	/// One slot per pawn colour, shared statically. Slot j holds 1 once colour (PlayerColor)(j+1)
	/// has been handed out in playGame. The slots are cleared in Start and when leaving the player
	/// setup screen.
	/// </summary>
	public static int[] colors;
	private const int maxColors = 6;
	public static Board.MapType mapType;
	/// <summary>
	/// Resting localPositions captured in Start before the canvases are offset. Every slide in
	/// tweens back to these values, and every slide out targets these values ± width.
	/// </summary>
	private Vector3 selectMapPos;
	private Vector3 selectPlayerPos;
	private Vector3 choosePawnPos;
	private Vector3 selectPlayersCanvasPos;
	private Vector3 optionsCanvasPos;
	private Vector3 helpCanvasPos;
	/// <summary>
	/// Map chosen in selectPlayerCanvas(string), later cast to int and used as the suffix of the
	/// PlayerPrefs keys written by playGame.
	/// </summary>
	public Board.MapType boardType;
	/// <summary>
	/// Screen width in UIRoot virtual units, computed in Start and used as the horizontal offset
	/// for parking and sliding canvases.
	/// </summary>
	private float width;
	/// <summary>
	/// Duration of a full canvas slide. Some steps wait a half or a quarter of it so the next tween
	/// overlaps the slide.
	/// </summary>
	private float animateScreenTime = 0.5f;

	/// <summary>
	/// True while animateCanvas runs. Any further call made in that time exits at once, so button
	/// mashing cannot start two transitions together.
	/// </summary>
	private bool animating;
	public AudioSource audioSource;

	private bool restoreBtn;
	/// <summary>
	/// Set by playTutorial so animateTutorialCanvas takes the branch that leaves from the help
	/// screen, then cleared by that branch.
	/// </summary>
	private bool optionsHelp;
	/// <summary>
	/// Becomes true after the menu label anchors are detached the first time a menu exit animation
	/// runs, so the detachment happens only once.
	/// </summary>
	private bool resetAchors;

	/// <summary>
	/// Resting positions of the four main-menu buttons, set in the Inspector. Exit animations
	/// offset them by objectWidth and return animations tween back to them exactly.
	/// </summary>
	public Vector3 newGamePos;
	public Vector3 loadGamePos;
	public Vector3 helpPos;
	public Vector3 optionsPos;

	/// <summary>
	/// Resting positions of the four button labels, used the same way as the button positions
	/// above.
	/// </summary>
	public Vector3 newGamePosTxt;
	public Vector3 loadGamePosTxt;
	public Vector3 helpPosTxt;
	public Vector3 optionsPosTxt;
	/// <summary>
	/// A quarter of the NewGame widget width. For a width of 300 it is 75, so the clicked button
	/// nudges 75 right and then slides to 150 left of rest, while the other buttons move 75 left.
	/// </summary>
	private float objectWidth;
	
	public static List<PlayerSetupList> playersRestart = new List<PlayerSetupList>();
	/// <summary>
	/// Per-seat setup filled by other components before playGame; it is indexed by the original
	/// seat number, not the shuffled play order.
	/// </summary>
	public List<PlayerSetupList> players = new List<PlayerSetupList> ();

	/// <summary>
	/// Static toggle flipped by checkSwapToggle; when true, playGame shuffles the seating order.
	/// </summary>
	public static bool checkSwap;
	/// <summary>
	/// Maps turn position to seat: playerOrder[i] is the index into players for whoever plays i-th.
	/// </summary>
	private int[] playerOrder;

	/// <summary>
	/// Escape acts as a back button. Only the first matching active screen in this chain is closed,
	/// so the order sets the priority when several canvases are active at once.
	/// </summary>
	void Update () {

		if (Input.GetKeyDown (KeyCode.Escape)) {

			// On the main page, Escape shows the exit prompt, but only when the DownloadMap
			// language and download canvases on BackgroundImg are hidden; otherwise it falls
			// through to the other checks.
			if (!GameObject.Find("BackgroundImg").GetComponent<DownloadMap>().chooseLanguage.activeInHierarchy && !GameObject.Find("BackgroundImg").GetComponent<DownloadMap>().downloadCanvas.activeInHierarchy && mainPage.activeInHierarchy) {
				StartCoroutine(quitGame(false));
			}
			else if (selectMap.activeInHierarchy)
			{
				StartCoroutine(animateCanvas(selectMap, true));
			}
			else if (selectPlayersCanvas.activeInHierarchy)
			{
				StartCoroutine(animateCanvas(selectPlayersCanvas, true));
			}
			else if (choosePawn.activeInHierarchy)
			{
				StartCoroutine(animateCanvas(choosePawn, true));
			}
			else if (selectPlayer.activeInHierarchy)
			{
				// Going back from player setup goes through backToMap, which also reactivates
				// selectMap before the slide so the map screen is there to return to.
				backToMap();
			}
			else if (helpCanvas.activeInHierarchy)
			{
				StartCoroutine(animateCanvas(helpCanvas, true));
			}
			else if (optionCanvas.activeInHierarchy)
			{
				StartCoroutine(animateCanvas(optionCanvas, true));
			}
		}
	}

	/// <summary>
	/// Hides the exit prompt; quitGame(true) is the hide path.
	/// </summary>
	public void returnApp() {
		StartCoroutine (quitGame (true));
	}

	/// <summary>
	/// Ends the application outright, with no animation.
	/// </summary>
	public void quitApp(){
		Application.Quit ();
	}
	
	public void showLogs(){
		StartCoroutine (showLogCanvas (true));
	}
	
	public void hideLogs(){
		StartCoroutine (showLogCanvas (false));
	}

	/// <summary>
	/// When back is true, ExitGame pops to 1.3 scale and then fades to 0 while shrinking to 0.7.
	/// When false, it grows to 1.3 while fading in and then settles at scale 1.
	/// </summary>
	private IEnumerator quitGame(bool back){
		
		if (back){
			TweenScale.Begin(GameObject.Find("ExitGame").gameObject, 0.1f, new Vector3(1.3f, 1.3f, 1.3f));
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("ExitGame").gameObject, 0.2f, 0f);
			TweenScale.Begin(GameObject.Find("ExitGame").gameObject, 0.2f, new Vector3(0.7f, 0.7f, 0.7f));
		}else{
			TweenScale.Begin(GameObject.Find("ExitGame").gameObject, 0.25f, new Vector3(1.3f, 1.3f, 1.3f));
			TweenAlpha.Begin(GameObject.Find("ExitGame").gameObject, 0.2f, 1f);
			yield return new WaitForSeconds (0.25f);
			TweenScale.Begin(GameObject.Find("ExitGame").gameObject, 0.1f, new Vector3(1f, 1f, 1f));
		}
		yield return new WaitForSeconds (0f);
	}
	
	/// <summary>
	/// Pop-in and pop-out for LogsGuiCanvas. Input is blocked for the whole animation so a second
	/// tap cannot start an overlapping tween on the same object.
	/// </summary>
	private IEnumerator showLogCanvas(bool show){
		
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
		if (!show){
			// Hiding: grow to 1.2 over 0.2s, then shrink to 0.8 and fade to 0 over another 0.2s.
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds (0.2f);
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, 0f);
			yield return new WaitForSeconds (0.2f);
		}else{
			// Showing: first snap to 0.8 in 0.01s so the grow always starts small, then fade in
			// while growing to 1.2, play the effect sound midway, and settle at 1.
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"), 0.01f, new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds (0.01f);
			TweenAlpha.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, 1f);
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true)
			{
				audioSource.Play();
			}
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(GameObject.Find("LogsGuiCanvas"), 0.2f, new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds (0.2f);
		}
		// Input is turned back on only after every tween step has had its time, whichever branch
		// ran.
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = true;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;

		yield return new WaitForEndOfFrame ();
		
	}
	
	public void noInternetShow(){
		StartCoroutine (showNoInternetCanvas (true));
	}
	
	public void noInternetHide(){
		StartCoroutine (showNoInternetCanvas (false));
	}
	/// <summary>
	/// Same animation shape as showLogCanvas but for LogsErrorCanvas; here the effect sound plays
	/// before the panel appears rather than midway.
	/// </summary>
	private IEnumerator showNoInternetCanvas(bool show){
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
		if (!show){
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds (0.2f);
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, 0f);
			yield return new WaitForSeconds (0.2f);
		}else{
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true)
			{
				audioSource.Play();
			}
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"), 0.01f, new Vector3(0.8f, 0.8f, 0.8f));

			yield return new WaitForSeconds (0.01f);
			TweenAlpha.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, 1f);
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds (0.2f);
			TweenScale.Begin(GameObject.Find("LogsErrorCanvas"), 0.2f, new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds (0.2f);
		}
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = true;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;

		yield return new WaitForEndOfFrame ();
	}

	/// <summary>
	/// Sets up the menu: applies the saved language, writes default option prefs on the first run,
	/// starts music, records the canvas resting positions, works out width, parks the canvases off
	/// screen and clears the colour slots.
	/// </summary>
	void Start () {

		restoreBtn = false;
		// Keeps the device screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// An empty saved language means none was ever chosen. English is applied and Start returns
		// here, so none of the setup below runs on that call.
		string language = PlayerPrefs.GetString ("Language");
		if (language == string.Empty) {
			Localization.language = "English";
			return;
		}else{
			Localization.language = PlayerPrefs.GetString("Language");
		}

		// The same script also sits on GamePhaseImg, which only needs the language applied.
		if (gameObject.name == "GamePhaseImg") {
			return;
		}

		// Options reads 0 until it has been written once, so these defaults are stored only on the
		// first run and not on later launches.
		if (PlayerPrefs.GetInt ("Options") == 0){
			PlayerPrefs.SetInt ("Options", 1);
			PlayerPrefs.SetInt ("OptionsMusic", 1);
			PlayerPrefs.SetInt ("OptionsEffects", 1);
			PlayerPrefs.SetFloat ("SliderValue", 0);
			PlayerPrefs.SetFloat ("CurrentPlayerValue", 0);
		}

		// Music starts only when the AudioPlaySource on the main camera reports music enabled.
		if (Camera.main.GetComponent<AudioPlaySource>().isMusic() == true)
		{
			Camera.main.GetComponent<AudioSource>().Play();
		}

		// Must run before the positions are changed below, since these captured values are the
		// targets for every later slide.
		selectMapPos = selectMap.transform.localPosition;
		selectPlayerPos = selectPlayer.transform.localPosition;
		choosePawnPos = choosePawn.transform.localPosition;
		selectPlayersCanvasPos = selectPlayersCanvas.transform.localPosition;
		optionsCanvasPos = optionCanvas.transform.localPosition;
		helpCanvasPos = helpCanvas.transform.localPosition;

		objectWidth = GameObject.Find("NewGame").GetComponent<UIWidget>().width / 4;

		UIRoot _root = NGUITools.FindInParents<UIRoot>(gameObject);
		// Converts pixels to NGUI virtual units. With activeHeight 720 on a 2560x1440 screen the
		// ratio is 0.5, so width is Ceil(2560 * 0.5) = 1280.
		float _lRatio = (float)_root.activeHeight / Screen.height;

		width = Mathf.Ceil(Screen.width * _lRatio);
		// The width is shared with GamePlay so in-game screens can use the same offset.
		GamePlay.width = width;

		// Each secondary canvas sits one width to the right of its rest position, off screen until
		// its slide-in tween brings it back.
		helpCanvas.transform.localPosition = new Vector3 (helpCanvasPos.x + width, helpCanvasPos.y, helpCanvasPos.z);
		optionCanvas.transform.localPosition = new Vector3 (optionsCanvasPos.x + width, optionsCanvasPos.y, optionsCanvasPos.z);
		selectMap.transform.localPosition = new Vector3 (selectMapPos.x + width, selectMapPos.y, selectMapPos.z);
		selectPlayer.transform.localPosition = new Vector3 (selectPlayerPos.x + width, selectPlayerPos.y, selectPlayerPos.z);
		choosePawn.transform.localPosition = new Vector3 (choosePawnPos.x + width, choosePawnPos.y, choosePawnPos.z);
		selectPlayersCanvas.transform.localPosition = new Vector3 (selectPlayersCanvasPos.x + width, selectPlayersCanvasPos.y, selectPlayersCanvasPos.z);

		// A fresh array of six zeros, so no colour counts as taken.
		colors = new int[maxColors];
		for (int i = 0; i < colors.Length; i++) {
			colors[i] = 0;
		}
	}

	/// <summary>
	/// Closes the tutorial offer without starting it; animateTutorialCanvas(true) only hides
	/// TutorialPanel.
	/// </summary>
	public void cancelTutorial() {

		StartCoroutine (animateTutorialCanvas (true));
	}

	public void showFeedBackThanks(){
		TweenAlpha.Begin (GameObject.Find("FeedbackThanks"), 0.3f, 1f);
	}
	public void hideFeedBackThanks(){
		TweenAlpha.Begin (GameObject.Find("FeedbackThanks"), 0.3f, 0f);
	}


	/// <summary>
	/// Starts the tutorial from the help screen. optionsHelp steers animateTutorialCanvas to the
	/// branch that slides helpCanvas away.
	/// </summary>
	public void playTutorial() {
		optionsHelp = true;
		StartCoroutine (animateTutorialCanvas (false));
	}

	/// <summary>
	/// Accepts the tutorial offer shown on the map screen; it reaches the final branch of
	/// animateTutorialCanvas, which slides selectMap away.
	/// </summary>
	public void confirmTutorial() {
		StartCoroutine (animateTutorialCanvas (false));
	}
	
	/// <summary>
	/// Opens the language chooser owned by DownloadMap, then positions the radio buttons of the
	/// language list.
	/// </summary>
	public void startLanguageCanvas(){
		StartCoroutine (GameObject.Find("BackgroundImg").GetComponent<DownloadMap>().chooseLanguageCanvas (true));
		GameObject.Find("LanguageBackground/FinishTurn2").GetComponent<LanuageRadioBtns>().positionLanguageBtn();
	}
	
	public void hideLanguageCanvas()
	{
		StartCoroutine (GameObject.Find("BackgroundImg").GetComponent<DownloadMap>().chooseLanguageCanvas(false));
	}

	/// <summary>
	/// Three outcomes, in priority order: optionsHelp set means leave the help screen and start the
	/// tutorial; canceled means only hide TutorialPanel; otherwise leave the map screen and start
	/// the tutorial. Input is disabled throughout and re-enabled at the end.
	/// </summary>
	private IEnumerator animateTutorialCanvas(bool canceled) {
	
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		if (optionsHelp == true) {
			optionsHelp = false;
			// Slides help off to the left. Afterwards it is snapped back to its right-hand parking
			// spot and deactivated, so the next showHelp slides in from the right as usual.
			TweenPosition.Begin(helpCanvas, animateScreenTime, new Vector3(helpCanvasPos.x - width, helpCanvasPos.y, helpCanvasPos.z));
			yield return new WaitForSeconds (animateScreenTime);
			
			helpCanvas.transform.localPosition = new Vector3 (helpCanvasPos.x + width, helpCanvasPos.y, helpCanvasPos.z);
			helpCanvas.SetActive (false);

			// The loading canvas fades in over 0.6s. The waits of 0.1s and 0.5s after it let the
			// fade finish before the game is started.
			TweenAlpha.Begin(loadGameCanvas, 0.6f, 1f);
			yield return new WaitForSeconds (0.1f);

			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true)
			{
				audioSource.Play();
			}
			yield return new WaitForSeconds (0.5f);
			
			// Clears any earlier game state before a fresh three-player tutorial state is created.
			// The GamePlay flags are reset so the game scene treats this as a new game and not a
			// loaded one.
			GameStateSingleton.reset();
			GamePlay.loadAutoGame = false;
			GamePlay.loadGame = false;
			GamePlay.map = Board.MapType.MAP_TUTORIAL;
			GameStateSingleton.initInstance (3, Board.MapType.MAP_TUTORIAL);

			// DisableStartCanavs on BackgroundImg takes over from here to launch the game.
			GameObject.Find ("BackgroundImg").GetComponent<DisableStartCanavs> ().startGame ();

		}else if (canceled) {
			// Fade TutorialPanel out while it swells to 1.2, then return its scale to 1 so it is
			// ready the next time it is shown.
			TweenAlpha.Begin(GameObject.Find("TutorialPanel"), 0.6f, 0f);
			TweenScale.Begin(GameObject.Find("TutorialPanel"), 0.4f, new Vector3(1.2f, 1.2f, 1f));
			
			yield return new WaitForSeconds (0.4f);
			TweenScale.Begin(GameObject.Find("TutorialPanel"), 0.2f, new Vector3(1f, 1f, 1f));

		}else{
			// The map screen's back button is faded and shrunk first so it is gone before the
			// screen slides left.
			GameObject revert = GameObject.Find("SelectMapCanvas/RevertCanvas");
			TweenAlpha.Begin(revert, 0.1f, 0f);
			TweenScale.Begin(revert, 0.1f, new Vector3(0.7f, 0.7f, 1f));

			TweenAlpha.Begin(GameObject.Find("TutorialPanel"), 0.6f, 0f);
			TweenScale.Begin(GameObject.Find("TutorialPanel"), 0.4f, new Vector3(1.2f, 1.2f, 1f));

			TweenPosition.Begin(selectMap, animateScreenTime, new Vector3(selectMapPos.x - width, selectMapPos.y, selectMapPos.z));
			// Waiting only half the slide lets the loading fade overlap the end of the map
			// screen's exit.
			yield return new WaitForSeconds (animateScreenTime/2);
			TweenScale.Begin(GameObject.Find("TutorialPanel"), 0.2f, new Vector3(1f, 1f, 1f));

			TweenAlpha.Begin(loadGameCanvas, 0.6f, 1f);
			yield return new WaitForSeconds (0.7f);
			
			// Same tutorial start as the help branch: reset the state, clear the load flags,
			// create the three-player tutorial map, then start the game.
			GameStateSingleton.reset();
			GamePlay.loadAutoGame = false;
			GamePlay.loadGame = false;
			GamePlay.map = Board.MapType.MAP_TUTORIAL;
			GameStateSingleton.initInstance (3, Board.MapType.MAP_TUTORIAL);
			
			GameObject.Find ("BackgroundImg").GetComponent<DisableStartCanavs> ().startGame ();

		}

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = true;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
	}
	
	/// <summary>
	/// Transition dispatcher. The canvas name picks the screen, and back picks entering or leaving.
	/// Each branch handles its own tweens, activation and cleanup, and all branches meet at the end
	/// to clear animating and re-enable input. Unmatched names fall straight through to that end.
	/// </summary>
	private IEnumerator animateCanvas (GameObject canvas, bool back){
		// An overlapping request is dropped, not queued.
		if (animating) {
			yield break;
		}
		animating = true;

		// Entering map selection from the main page: the menu animates out, then selectMap slides
		// in, and the tutorial offer appears on the very first visit.
		if (canvas.name == "SelectMapCanvas" && !back) {

			// Detaching the label anchors lets their positions be tweened freely. The same block
			// appears in every branch that animates the menu out, guarded by resetAchors so it
			// runs only once.
			if (!resetAchors){
				
				GameObject.Find("NewGame/NewLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("NewGame/NewLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Help/HelpLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Help/HelpLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Options/OptionsLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Options/OptionsLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				resetAchors = true;
				
			}

			// The clicked button nudges right by objectWidth and scales its label up. After 0.3s
			// it slides to 2×objectWidth left of rest and fades.
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.3f, new Vector3(newGamePos.x + objectWidth, newGamePos.y, newGamePos.z));
			TweenScale.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.3f, new Vector3(1.2f, 1.2f, 1f));

			yield return new WaitForSeconds (0.3f);

			TweenPosition.Begin(GameObject.Find("NewGame"), 0.3f, new Vector3(newGamePos.x - (objectWidth*2), newGamePos.y, newGamePos.z));
			TweenScale.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.3f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 0f);

			// The other buttons follow in a fixed 0.1s stagger: each label slides left by
			// objectWidth, then its button slides and fades, top to bottom.
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.3f, new Vector3(loadGamePosTxt.x - objectWidth, loadGamePosTxt.y , loadGamePosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.3f, new Vector3(loadGamePos.x - objectWidth, loadGamePos.y , loadGamePos.z));
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 0f);

			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.3f, new Vector3(helpPosTxt.x - objectWidth, helpPosTxt.y , helpPosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("Help"), 0.3f, new Vector3(helpPos.x - objectWidth, helpPos.y , helpPos.z));
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 0f);

			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.3f, new Vector3(optionsPosTxt.x - objectWidth, optionsPosTxt.y , optionsPosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("Options"), 0.3f, new Vector3(optionsPos.x - objectWidth, optionsPos.y , optionsPos.z));
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 0f);

			// The SteamText and SteamLogo pair pop to 1.3 and then shrink to 0.8 while fading,
			// finishing the main-page exit.
			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1.3f, 1.3f , 1f));
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 0f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1.3f, 1.3f , 1f));

			yield return new WaitForSeconds (0.15f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.2f);
			// The screens are swapped only after the menu has visually cleared; selectMap is still
			// parked to the right at this point.
			mainPage.SetActive (false);
			selectMap.SetActive(true);
			GameObject revert = GameObject.Find("SelectMapCanvas/RevertCanvas");
			
			GameObject restore = null;

			restore = GameObject.Find("SelectMapCanvas/RestoreCanvas");
				
			// A quarter of the slide in, the revert and restore buttons fade in, pop to 1.4 and
			// settle at 1, with the effect sound on the pop.
			TweenPosition.Begin(selectMap, animateScreenTime, selectMapPos);
			yield return new WaitForSeconds (animateScreenTime/4);
			
			TweenAlpha.Begin(revert, 0.25f, 1f);
			TweenAlpha.Begin(restore, 0.25f, 1f);
			
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			TweenScale.Begin(revert, 0.3f, new Vector3(1.4f, 1.4f, 1f));
			TweenScale.Begin(restore, 0.3f, new Vector3(1.4f, 1.4f, 1f));
			yield return new WaitForSeconds (0.2f);
				
			TweenScale.Begin(revert, 0.2f, new Vector3(1f, 1f, 1f));
			TweenScale.Begin(restore, 0.2f, new Vector3(1f, 1f, 1f));
			
			yield return new WaitForSeconds (0.3f);
			// FirstGame is 0 until set here, so TutorialPanel is faded in automatically only on
			// the first visit to map selection.
			int firstGameInt = PlayerPrefs.GetInt("FirstGame");
			if (firstGameInt == 0){
				if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
					audioSource.Play();
				}
				TweenAlpha.Begin(GameObject.Find("TutorialPanel"), 0.6f, 1f);
				TweenScale.Begin(GameObject.Find("TutorialPanel"), 0.4f, new Vector3(1.2f, 1.2f, 1f));
				
				yield return new WaitForSeconds (0.4f);
				TweenScale.Begin(GameObject.Find("TutorialPanel"), 0.2f, new Vector3(1f, 1f, 1f));
				
				PlayerPrefs.SetInt("FirstGame", 1);
			}

			// Flushes the FirstGame flag to disk right away so it survives an abrupt exit.
			PlayerPrefs.Save ();

		}else if (canvas.name == "SelectMapCanvas" && back) {
			
			GameObject revert = GameObject.Find("SelectMapCanvas/RevertCanvas");
			GameObject restore = null;

			restore = GameObject.Find("SelectMapCanvas/RestoreCanvas");
	
			TweenAlpha.Begin(revert, 0.1f, 0f);
			TweenAlpha.Begin(restore, 0.1f, 0f);
			
			TweenScale.Begin(revert, 0.1f, new Vector3(0.7f, 0.7f, 1f));
			TweenScale.Begin(restore, 0.1f, new Vector3(0.7f, 0.7f, 1f));

			// After the slide, the position is also snapped to the parked spot so the next entry
			// always starts exactly one width to the right.
			TweenPosition.Begin(selectMap, animateScreenTime, new Vector3(selectMapPos.x + width, selectMapPos.y, selectMapPos.z));
			yield return new WaitForSeconds (animateScreenTime);
			selectMap.transform.localPosition = new Vector3 (selectMapPos.x + width, selectMapPos.y, selectMapPos.z);
			mainPage.SetActive (true);
			selectMap.SetActive(false);

			// Brings every main-menu element back to full alpha, unit scale and its Inspector rest
			// position in 0.2s, undoing any of the exit animations.
			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.1f, 1f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1f, 1f , 1f));

			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.1f, 1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1f, 1f , 1f));
			
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 1f);
			
			TweenPosition.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, newGamePosTxt);
			TweenPosition.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, loadGamePosTxt);
			TweenPosition.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, helpPosTxt);
			TweenPosition.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, optionsPosTxt);

			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.2f, newGamePos);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.2f, loadGamePos);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("Help"), 0.2f, helpPos);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("Options"), 0.2f, optionsPos);

		}else if (canvas.name == "SelectPlayersCanvas" && !back) {
			
			GameObject revert = GameObject.Find("SelectMapCanvas/RevertCanvas");
			TweenAlpha.Begin(revert, 0.1f, 0f);
			TweenScale.Begin(revert, 0.1f, new Vector3(0.7f, 0.7f, 1f));
			
			TweenPosition.Begin(selectMap, animateScreenTime, new Vector3(selectMapPos.x - width, selectMapPos.y, selectMapPos.z));
			yield return new WaitForSeconds (animateScreenTime/2);

			// Reused to point at the player screen's own back button, which then gets the fade-in
			// and pop animation.
			revert = GameObject.Find("SelectPlayersCanvas/RevertCanvas");

			TweenPosition.Begin(selectPlayer, animateScreenTime, selectPlayerPos);
			yield return new WaitForSeconds (animateScreenTime/4);

			TweenAlpha.Begin(revert, 0.25f, 1f);
			
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			TweenScale.Begin(revert, 0.3f, new Vector3(1.4f, 1.4f, 1f));
			yield return new WaitForSeconds (0.1f);

			// Once off screen to the left, selectMap is moved back to its right-hand parking spot
			// and deactivated, ready for a later forward entry.
			selectMap.transform.localPosition = new Vector3 (selectMapPos.x + width, selectMapPos.y, selectMapPos.z);
			selectMap.SetActive(false);

			yield return new WaitForSeconds (0.1f);

			TweenScale.Begin(revert, 0.2f, new Vector3(1f, 1f, 1f));
			
			yield return new WaitForSeconds (0.3f);
			
		}else if (canvas.name == "SelectPlayersCanvas" && back) {

			players = new List<PlayerSetupList>();
			colors = new int[maxColors];

			GameObject revert = GameObject.Find("SelectPlayersCanvas/RevertCanvas");
			TweenAlpha.Begin(revert, 0.1f, 0f);
			TweenScale.Begin(revert, 0.1f, new Vector3(0.7f, 0.7f, 1f));
		
			TweenPosition.Begin(selectPlayer, animateScreenTime, new Vector3(selectPlayerPos.x + width, selectPlayerPos.y, selectPlayerPos.z));
			yield return new WaitForSeconds (animateScreenTime/2);

			revert = GameObject.Find("SelectMapCanvas/RevertCanvas");
			
			// selectMap is placed one width to the left before tweening to rest, so on the way
			// back it enters from the left.
			selectMap.transform.localPosition = new Vector3 (selectMapPos.x - width, selectMapPos.y, selectMapPos.z);
			TweenPosition.Begin(selectMap, animateScreenTime, selectMapPos);

			yield return new WaitForSeconds (0.2f);

			TweenAlpha.Begin(revert, 0.25f, 1f);
			
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(revert, 0.3f, new Vector3(1.4f, 1.4f, 1f));
			yield return new WaitForSeconds (0.1f);

			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			// The player screen is reset to its parking spot, its list entries are removed through
			// SelectPlayerListItems, and it is deactivated.
			selectPlayer.transform.localPosition = new Vector3 (selectPlayerPos.x + width, selectPlayerPos.y, selectPlayerPos.z);
			GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().removePlayerList();
			selectPlayer.SetActive(false);
			
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(revert, 0.2f, new Vector3(1f, 1f, 1f));
			
			yield return new WaitForSeconds (0.3f);

		}else if (canvas.name == "SelectColorCanvas" && !back) {

			choosePawn.SetActive(true);
			GameObject.Find("SelectColorCanvas/Pawns").GetComponent<ChoosePawnColor>().setPawnOrder();
			
			TweenPosition.Begin(choosePawn, animateScreenTime, choosePawnPos);
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			
		}else if (canvas.name == "SelectColorCanvas" && back) {

			// The colour screen exits to the left in both cases. Only afterwards is it cleared
			// with removePawnOrder and parked back on the right.
			TweenPosition.Begin(choosePawn, animateScreenTime, new Vector3(choosePawnPos.x - width, choosePawnPos.y, choosePawnPos.z));
			yield return new WaitForSeconds (animateScreenTime);
			
			GameObject.Find("SelectColorCanvas/Pawns").GetComponent<ChoosePawnColor>().removePawnOrder();
			choosePawn.transform.localPosition = new Vector3 (choosePawnPos.x + width, choosePawnPos.y, choosePawnPos.z);
			choosePawn.SetActive(false);

		}else if (canvas.name == "SelectAIPlayerCanvas" && !back) {
			
			TweenPosition.Begin(selectPlayersCanvas, animateScreenTime, selectPlayersCanvasPos);
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			
		}else if (canvas.name == "SelectAIPlayerCanvas" && back) {
			
			// The picker leaves to the left; its list is emptied and it is re-parked on the right
			// and deactivated.
			TweenPosition.Begin(selectPlayersCanvas, animateScreenTime, new Vector3(selectPlayersCanvasPos.x - width, selectPlayersCanvasPos.y, selectPlayersCanvasPos.z));
			yield return new WaitForSeconds (animateScreenTime);
			
			selectPlayersCanvas.GetComponent<AiPlayerList>().removePlayerList();
			selectPlayersCanvas.transform.localPosition = new Vector3 (selectPlayersCanvasPos.x + width, selectPlayersCanvasPos.y, selectPlayersCanvasPos.z);
			selectPlayersCanvas.SetActive(false);
			
		}else if (canvas.name == "LoadingPanel" && !back) {

			yield return new WaitForSeconds ( 0.2f );

			TweenPosition.Begin(selectPlayer, animateScreenTime, new Vector3(selectPlayerPos.x - width, selectPlayerPos.y, selectPlayerPos.z));
			yield return new WaitForSeconds (animateScreenTime);
			
			TweenAlpha.Begin(loadGameCanvas, 0.6f, 1f);
			yield return new WaitForSeconds (0.7f);
			
			GameObject.Find ("BackgroundImg").GetComponent<DisableStartCanavs> ().startGame ();

		}else if (canvas.name == "LoadingPanel" && back) {

			if (!resetAchors){
				
				GameObject.Find("NewGame/NewLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("NewGame/NewLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Help/HelpLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Help/HelpLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Options/OptionsLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Options/OptionsLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				resetAchors = true;
				
			}
			
			// LoadSave nudges and slides out first; the stagger then runs NewGame, Help, Options,
			// so the clicked button always goes first.
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.3f, new Vector3(loadGamePos.x + objectWidth, loadGamePos.y, loadGamePos.z));
			TweenScale.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.3f, new Vector3(1.2f, 1.2f, 1f));
			
			yield return new WaitForSeconds (0.3f);
			
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.3f, new Vector3(loadGamePos.x - (objectWidth*2), loadGamePos.y, loadGamePos.z));
			TweenScale.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.3f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.3f, new Vector3(newGamePosTxt.x - objectWidth, newGamePosTxt.y , newGamePosTxt.z));
			
			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.3f, new Vector3(newGamePos.x - objectWidth, newGamePos.y , newGamePos.z));
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.3f, new Vector3(helpPosTxt.x - objectWidth, helpPosTxt.y , helpPosTxt.z));
			
			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("Help"), 0.3f, new Vector3(helpPos.x - objectWidth, helpPos.y , helpPos.z));
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.3f, new Vector3(optionsPosTxt.x - objectWidth, optionsPosTxt.y , optionsPosTxt.z));
			
			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("Options"), 0.3f, new Vector3(optionsPos.x - objectWidth, optionsPos.y , optionsPos.z));
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 0f);
			
			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1.3f, 1.3f , 1f));
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 0f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1.3f, 1.3f , 1f));
			
			yield return new WaitForSeconds (0.15f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.2f, 0f);
			
			yield return new WaitForSeconds ( 0.2f );

			TweenAlpha.Begin(loadGameCanvas, 0.6f, 1f);
			yield return new WaitForSeconds (0.7f);

			GameObject.Find("BackgroundImg").GetComponent<DisableStartCanavs>().loadAutoGame();
			
		}else if (canvas.name == "OptionsPanel" && !back) {
			
			if (!resetAchors){

				GameObject.Find("NewGame/NewLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("NewGame/NewLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Help/HelpLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Help/HelpLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Options/OptionsLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Options/OptionsLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				resetAchors = true;
			}

			TweenPosition.Begin(GameObject.Find("Options"), 0.3f, new Vector3(optionsPos.x + objectWidth, optionsPos.y, optionsPos.z));
			TweenScale.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.3f, new Vector3(1.2f, 1.2f, 1f));

			yield return new WaitForSeconds (0.3f);
			
			TweenPosition.Begin(GameObject.Find("Options"), 0.3f, new Vector3(optionsPos.x - (objectWidth*2), optionsPos.y, optionsPos.z));
			TweenScale.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.3f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.3f, new Vector3(helpPosTxt.x - objectWidth, helpPosTxt.y , helpPosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("Help"), 0.3f, new Vector3(helpPos.x - objectWidth, helpPos.y , helpPos.z));
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.3f, new Vector3(loadGamePosTxt.x - objectWidth, loadGamePosTxt.y , loadGamePosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.3f, new Vector3(loadGamePos.x - objectWidth, loadGamePos.y , loadGamePos.z));
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 0f);

			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.3f, new Vector3(newGamePosTxt.x - objectWidth, newGamePosTxt.y , newGamePosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.3f, new Vector3(newGamePos.x - objectWidth, newGamePos.y , newGamePos.z));
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 0f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1.3f, 1.3f , 1f));
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 0f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1.3f, 1.3f , 1f));

			yield return new WaitForSeconds (0.15f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.2f);
			mainPage.SetActive (false);
			optionCanvas.SetActive (true);
			
			// OptionMenu.showOptions runs before the slide starts, so the panel shows current
			// settings as it comes in.
			optionCanvas.GetComponent<OptionMenu> ().showOptions ();
			TweenPosition.Begin(optionCanvas, animateScreenTime, optionsCanvasPos);
			
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			
			// Waits out the rest of the slide; the total equals animateScreenTime, so input is not
			// re-enabled mid-slide.
			yield return new WaitForSeconds (animateScreenTime - 0.1f);

		}else if (canvas.name == "OptionsPanel" && back) {

			// Leaves options to the right, re-parks and deactivates the panel, reactivates the
			// main page and tweens all menu elements back to rest.
			TweenPosition.Begin(optionCanvas, animateScreenTime, new Vector3(optionsCanvasPos.x + width, optionsCanvasPos.y, optionsCanvasPos.z));

			yield return new WaitForSeconds (animateScreenTime);
			optionCanvas.transform.localPosition = new Vector3 (optionsCanvasPos.x + width, optionsCanvasPos.y, optionsCanvasPos.z);
			mainPage.SetActive (true);
			optionCanvas.SetActive (false);
			
			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.1f, 1f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1f, 1f , 1f));
			
			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.1f, 1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1f, 1f , 1f));
			
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 1f);
			
			TweenPosition.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, newGamePosTxt);
			TweenPosition.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, loadGamePosTxt);
			TweenPosition.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, helpPosTxt);
			TweenPosition.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, optionsPosTxt);
			
			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.2f, newGamePos);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.2f, loadGamePos);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("Help"), 0.2f, helpPos);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("Options"), 0.2f, optionsPos);
			
		} else if (canvas.name == "HelpPanel" && !back) {

			if (!resetAchors){
				
				GameObject.Find("NewGame/NewLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("NewGame/NewLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("LoadSave/LoadLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Help/HelpLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Help/HelpLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				GameObject.Find("Options/OptionsLabelTxt").GetComponent<UIWidget>().leftAnchor.target = null;
				GameObject.Find ("Options/OptionsLabelTxt").GetComponent<UIWidget>().rightAnchor.target = null;
				resetAchors = true;
				
			}
			
			TweenPosition.Begin(GameObject.Find("Help"), 0.3f, new Vector3(helpPos.x + objectWidth, helpPos.y, helpPos.z));
			TweenScale.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.3f, new Vector3(1.2f, 1.2f, 1f));
			
			yield return new WaitForSeconds (0.3f);
			
			TweenPosition.Begin(GameObject.Find("Help"), 0.3f, new Vector3(helpPos.x - (objectWidth*2), helpPos.y, helpPos.z));
			TweenScale.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.3f, new Vector3(1f, 1f, 1f));
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.3f, new Vector3(optionsPosTxt.x - objectWidth, optionsPosTxt.y , optionsPosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("Options"), 0.3f, new Vector3(optionsPos.x - objectWidth, optionsPos.y , optionsPos.z));
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.3f, new Vector3(loadGamePosTxt.x - objectWidth, loadGamePosTxt.y , loadGamePosTxt.z));

			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.3f, new Vector3(loadGamePos.x - objectWidth, loadGamePos.y , loadGamePos.z));
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 0f);
			TweenPosition.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.3f, new Vector3(newGamePosTxt.x - objectWidth, newGamePosTxt.y , newGamePosTxt.z));
			
			yield return new WaitForSeconds (0.1f);
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.3f, new Vector3(newGamePos.x - objectWidth, newGamePos.y , newGamePos.z));
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 0f);

			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1.3f, 1.3f , 1f));
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 0f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1.3f, 1.3f , 1f));

			yield return new WaitForSeconds (0.15f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.2f, new Vector3(0.8f, 0.8f , 1f));
			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.2f, 0f);
			
			yield return new WaitForSeconds (0.2f);
			mainPage.SetActive (false);
			helpCanvas.SetActive (true);
			
			TweenPosition.Begin(helpCanvas, animateScreenTime, helpCanvasPos);
			
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			
			yield return new WaitForSeconds (animateScreenTime - 0.1f);
			
		}else if (canvas.name == "HelpPanel" && back) {

			// Help exits to the right and is re-parked; the main page returns the same way as from
			// options.
			TweenPosition.Begin(helpCanvas, animateScreenTime, new Vector3(helpCanvasPos.x + width, helpCanvasPos.y, helpCanvasPos.z));
			yield return new WaitForSeconds (animateScreenTime);
			helpCanvas.transform.localPosition = new Vector3 (helpCanvasPos.x + width, helpCanvasPos.y, helpCanvasPos.z);
			mainPage.SetActive (true);
			helpCanvas.SetActive (false);

			TweenAlpha.Begin(GameObject.Find("SteamText"), 0.1f, 1f);
			TweenScale.Begin(GameObject.Find("SteamText"), 0.25f, new Vector3(1f, 1f , 1f));
			
			TweenAlpha.Begin(GameObject.Find("SteamLogo"), 0.1f, 1f);
			TweenScale.Begin(GameObject.Find("SteamLogo"), 0.25f, new Vector3(1f, 1f , 1f));
			
			TweenAlpha.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, 1f);
			TweenAlpha.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, 1f);
			
			TweenPosition.Begin(GameObject.Find("NewGame/NewLabelTxt"), 0.2f, newGamePosTxt);
			TweenPosition.Begin(GameObject.Find("LoadSave/LoadLabelTxt"), 0.2f, loadGamePosTxt);
			TweenPosition.Begin(GameObject.Find("Help/HelpLabelTxt"), 0.2f, helpPosTxt);
			TweenPosition.Begin(GameObject.Find("Options/OptionsLabelTxt"), 0.2f, optionsPosTxt);
			
			TweenAlpha.Begin(GameObject.Find("NewGame"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("NewGame"), 0.2f, newGamePos);
			TweenAlpha.Begin(GameObject.Find("LoadSave"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("LoadSave"), 0.2f, loadGamePos);
			TweenAlpha.Begin(GameObject.Find("Help"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("Help"), 0.2f, helpPos);
			TweenAlpha.Begin(GameObject.Find("Options"), 0.2f, 1f);
			TweenPosition.Begin(GameObject.Find("Options"), 0.2f, optionsPos);

		}

		// The single exit point for all matched and unmatched branches, which clears the re-entry
		// guard and restores input.
		yield return new WaitForEndOfFrame ();
		animating = false;

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = true;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
	}

	/// <summary>
	/// The caller disables input before the coroutine so taps during the first frame are ignored
	/// too; animateCanvas re-enables it when done.
	/// </summary>
	public void showHelp(){
	
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas(helpCanvas, false));
	}
	
	/// <summary>
	/// The link text comes from the localization table, so each language can point to its own page.
	/// </summary>
	public void getHelp(){
		Debug.Log(Localization.Get("HelpURL"));
		Application.OpenURL(Localization.Get("HelpURL"));
	}
	public void getQuanovoSite(){
		Application.OpenURL(Localization.Get("QuanovoURL"));
	}
	public void getBelrirelSite(){
		Application.OpenURL(Localization.Get("BelrirelURL"));
	}
	
	/// <summary>
	/// Leaves help for the main page through the HelpPanel back branch.
	/// </summary>
	public void cancelHelp(){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas (helpCanvas, true));
	}
	
	/// <summary>
	/// Hides the AboutTeamCanvas panel inside help; showTeamInfoAnimate(true) is its closing path.
	/// </summary>
	public void returnToHelp (){
		StartCoroutine (showTeamInfoAnimate (true));
	}
	
		/// <summary>
		/// Shows the AboutTeamCanvas panel; false selects the opening path of showTeamInfoAnimate.
		/// </summary>
		public void showTeamInfo (){
		StartCoroutine (showTeamInfoAnimate (false));
	}
	
	/// <summary>
	/// The panel is a child of helpCanvas, found with FindChild. A true argument shrinks and fades
	/// it out; a false argument snaps it to 0.8, fades it in, pops it to 1.2 with the effect sound
	/// and settles it at 1.
	/// </summary>
	private IEnumerator showTeamInfoAnimate(bool show){
		
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
		if (show){
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds (0.2f);
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, new Vector3(0.8f, 0.8f, 0.8f));
			TweenAlpha.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, 0f);
			yield return new WaitForSeconds (0.2f);
		}else{
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.01f, new Vector3(0.8f, 0.8f, 0.8f));
			yield return new WaitForSeconds (0.01f);
			TweenAlpha.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, 1f);
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1.2f));
			yield return new WaitForSeconds (0.1f);
			if (Camera.main.GetComponent<AudioPlaySource>().isEffects() == true){
				audioSource.Play();
			}
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin(helpCanvas.transform.FindChild("AboutTeamCanvas").gameObject, 0.2f, new Vector3(1f, 1f, 1f));
			yield return new WaitForSeconds (0.2f);
		}
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = true;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
	}
	
	public void showOption(){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas(optionCanvas, false));
	}
	
	/// <summary>
	/// OptionMenu.confirmSettings applies the choices before the panel slides away; cancelOptions
	/// below skips that call and only slides out.
	/// </summary>
	public void setOption(){
		
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
		
		optionCanvas.GetComponent<OptionMenu> ().confirmSettings ();
		StartCoroutine (animateCanvas (optionCanvas, true));
	}
	
	public void cancelOptions(){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas (optionCanvas, true));
	}
	/// <summary>
	/// Passes back=true, which for the loading panel selects the resume-saved-game path and not a
	/// return to the previous screen.
	/// </summary>
	public void loadSaveGame(){

		StartCoroutine (animateCanvas (loadGameCanvas, true));
	}
	
	/// <summary>
	/// Saving is handed to GameStateSingleton; nothing on screen changes here.
	/// </summary>
	public void saveGame(){

		GameStateSingleton.saveGame ();
	}

	public void newGame(){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas (selectMap, false));
	}

	public void backMainPage() {

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas (selectMap, true));

	}

	/// <summary>
	/// Shows RestoringPopup with the localized Loading text while the store purchase is pending.
	/// </summary>
	public void buyMapLoading() {

		TweenAlpha.Begin(GameObject.Find("RestoringPopup"), 0.3f, 1f);
		GameObject.Find("RestoringPopup/RestorePopup/RestoringTxt").GetComponent<UILabel>().text = Localization.Get("Loading");

	}

	/// <summary>
	/// A map button was pressed. Each known map sets boardType, names the map from its
	/// AddMapListItem.mapItems entry, builds the player list from that entry's minimum and maximum
	/// player counts, and slides the player screen in.
	/// </summary>
	public void selectPlayerCanvas(string mapName){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		// Any earlier game state is cleared as soon as a map is picked, before the name is
		// checked.
		GameStateSingleton.reset ();

		switch (mapName)
		{
		case "MAP000USA":
			boardType = Board.MapType.MAP_000_USA;
			selectPlayer.SetActive(true);
			GameObject.Find("MapNameTxt").GetComponent<UILabel>().text = AddMapListItem.mapItems[0].displayMapName;
			GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().createPlayerList(AddMapListItem.mapItems[0].minPlayers, AddMapListItem.mapItems[0].maxPlayers, (int)boardType);
			StartCoroutine (animateCanvas (selectPlayer, false));
			break;
		// This map is sold through the Soomla store. A balance other than 1 means it is not owned,
		// so input is restored and a purchase is started in place of opening the player screen.
		case "MAP001EUROPE":
			
			int mapBalance = StoreInventory.GetItemBalance("map_germany");
			if (mapBalance != 1){
				GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = true;
				GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
				
				// Any UnityException thrown by buyMapLoading or the purchase call is caught and
				// ignored, leaving the menu on the map screen.
				try {
					buyMapLoading();
					StoreInventory.BuyItem("map_germany");
				}
				catch (UnityException) {}
			}else{
				// Owned: uses mapItems index 1 with the MAP_001_GERMANY board, even though the
				// button is named MAP001EUROPE.
				boardType = Board.MapType.MAP_001_GERMANY;
				selectPlayer.SetActive(true);
				GameObject.Find("MapNameTxt").GetComponent<UILabel>().text = AddMapListItem.mapItems[1].displayMapName;
				GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().createPlayerList(AddMapListItem.mapItems[1].minPlayers, AddMapListItem.mapItems[1].maxPlayers, (int)boardType);
				StartCoroutine (animateCanvas (selectPlayer, false));
			}
			break;
		case "MAP003FRANCE":
			
			boardType = Board.MapType.MAP_003_FRANCE;
			selectPlayer.SetActive(true);
			GameObject.Find("MapNameTxt").GetComponent<UILabel>().text = AddMapListItem.mapItems[2].displayMapName;
			GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().createPlayerList(AddMapListItem.mapItems[2].minPlayers, AddMapListItem.mapItems[2].maxPlayers, (int)boardType);
			StartCoroutine (animateCanvas (selectPlayer, false));
			break;
		case "MAP004CARCASSONNE":
			boardType = Board.MapType.MAP_004_CARCASSONNE;
			selectPlayer.SetActive(true);
			GameObject.Find("MapNameTxt").GetComponent<UILabel>().text = AddMapListItem.mapItems[3].displayMapName;
			GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().createPlayerList(AddMapListItem.mapItems[3].minPlayers, AddMapListItem.mapItems[3].maxPlayers, (int)boardType);
			StartCoroutine (animateCanvas (selectPlayer, false));
			break;
		// PlayBtn makes no change beyond the reset above.
		case "PlayBtn":
			break;
		}
		
	}

	public void selectPawnCanvas(){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas (choosePawn, false));
	}
	/// <summary>
	/// Opens the AI picker for seat pos. The FinishTurn button starts disabled, and the seat index
	/// is set before populatePlayerList so the list is built for that seat.
	/// </summary>
	public void selectPlayerCanvas(int pos){
		
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		selectPlayersCanvas.SetActive(true);
		
		selectPlayersCanvas.transform.FindChild("FinishTurn").GetComponent<UIButton>().isEnabled = false;
		selectPlayersCanvas.GetComponent<AiPlayerList>().pos = pos;
		selectPlayersCanvas.GetComponent<AiPlayerList>().populatePlayerList();
		StartCoroutine (animateCanvas (selectPlayersCanvas, false));

	}


	/// <summary>
	/// Closes the AI picker through its back branch, which empties its list.
	/// </summary>
	public void selectPlayerCanvasFinish(){
		
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
		StartCoroutine (animateCanvas (selectPlayersCanvas, true));
		
	}

	/// <summary>
	/// Closes the colour screen; the back branch slides it out and clears its pawn order.
	/// </summary>
	public void selectedPawnCanvas(){
		
		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

		StartCoroutine (animateCanvas (choosePawn, true));
		
	}

	/// <summary>
	/// Switches from the player screen to the map screen at once, with no slide, after removing the
	/// player list entries.
	/// </summary>
	public void returnToMapSelection() {
		
		GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().removePlayerList();
		selectPlayer.SetActive (false);
		selectMap.SetActive(true);
	}
	public void selectMapCanvas()
	{
		selectMap.SetActive(true);
		selectPlayer.SetActive (false);
	}
	/// <summary>
	/// selectMap is activated first because the SelectPlayersCanvas back branch slides it in from
	/// the left while the player screen is still leaving.
	/// </summary>
	public void backToMap(){

		GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
		GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
		
		selectMap.SetActive(true);
		StartCoroutine (animateCanvas (selectPlayer, true));

	}

	/// <summary>
	/// Builds playerOrder as 0..totalPlayers-1 and then makes ten random swaps. Random.Range with
	/// int bounds never returns the upper bound, so every index is valid. A swap can pick the same
	/// index twice, so some shuffles change fewer pairs or none.
	/// </summary>
	public void checkSwapPlayer(int totalPlayers){

		playerOrder = new int[totalPlayers];
		for (int i=0; i<totalPlayers; i++) {
			playerOrder[i] = i;
		}

		UnityEngine.Random.Range (0, totalPlayers);
		int temp;
		int randomPos1;
		int randomPos2;
		
		// For three players, an order of 0,1,2 followed by a swap of positions 0 and 2 gives
		// 2,1,0, meaning seat 2 plays first.
		for (int j=0; j<10; j++) {
			randomPos1 = UnityEngine.Random.Range (0, totalPlayers);
			randomPos2 = UnityEngine.Random.Range (0, totalPlayers);
			temp= playerOrder[randomPos1];
			playerOrder[randomPos1] = playerOrder[randomPos2];
			playerOrder[randomPos2] = temp;
		}
	}

	/// <summary>
	/// Flips the shared flag and updates the SwapPlayerCheck sprite to match it.
	/// </summary>
	public void checkSwapToggle(){
		checkSwap = !checkSwap;

		if (checkSwap) {
			GameObject.Find ("SwapPlayerCheck").GetComponent<UISprite> ().spriteName = "checkbox_on";
		} else {
			GameObject.Find ("SwapPlayerCheck").GetComponent<UISprite> ().spriteName = "checkbox_off";
		}
	}

	/// <summary>
	/// Turns the player setup into a game: names are gathered, the state is created, the turn order
	/// is chosen, colours are assigned, every seat is saved under keys suffixed by the map number,
	/// the state is logged and the loading transition starts.
	/// </summary>
	public void playGame() {
	
		// getPlayerNames is called first so the names and totalPlayers read next reflect the
		// current inputs.
		GameObject.Find ("PlayerList").GetComponent<SelectPlayerListItems> ().getPlayerNames ();
		int totalPlayers = GameObject.Find ("PlayerList").GetComponent<SelectPlayerListItems> ().totalPlayers;

		GameStateSingleton.initInstance (totalPlayers, boardType);
		// GamePlay keeps a reference to this same list, so the colour assignments made below are
		// visible through it.
		GamePlay.playersRestart = players;
		GamePlay.map = boardType;
	
		// Without swapping, playerOrder is the identity, so turn i is seat i.
		if (checkSwap) {
			checkSwapPlayer(totalPlayers);			
		} else {
			playerOrder = new int[totalPlayers];
			for (int i = 0; i < totalPlayers; i++) {
				playerOrder [i] = i;
			}
		}

		GameState state = GameStateSingleton.getInstance ();
	
		int mapInt = (int)boardType;

		for (int i=0; i<totalPlayers; i++) {
			// Turn position i takes its data from seat playerOrder[i]; human means the seat is not
			// flagged as a bot.
			state.playersOrderInfo[i].isHuman = !players[playerOrder[i]].playerBot;
			
			// A chosen colour is kept as is. A seat left at None gets the first slot in colors not
			// marked 1, which is then marked taken. For example, with slot 0 taken the seat gets
			// (PlayerColor)2. If every slot is taken, the state keeps whatever colour it already
			// had.
			if (players[playerOrder[i]].playerColor != PlayerInfo.PlayerColor.None){
				state.playersOrderInfo[i].playerPawnColor = players[playerOrder[i]].playerColor;
			}else{
				for (int j=0; j<maxColors; j++){
					if (colors[j]!=1 ){
						colors[j] = 1;
						state.playersOrderInfo[i].playerPawnColor = (PlayerInfo.PlayerColor)(j+1);
						// The assigned colour is also written back to the seat so the PlayerPrefs
						// record and a later restart see it.
						players[playerOrder[i]].playerColor = (PlayerInfo.PlayerColor)(j+1);
						break;
					}
				}
			}
			
			// Keys use the seat number plus one and the map number. Seat 2 on map 3 writes
			// Player3Bot3, storing 1 for a human and 0 for a bot.
			PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "Bot" + mapInt, players[playerOrder[i]].playerBot == false?1:0);
			// The colour stored is the one that ended up in the state, including any automatically
			// assigned colour.
			PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "Color" + mapInt, (int)state.playersOrderInfo[i].playerPawnColor);
			
			// Bots store their name, AI kind and three star values. Humans store zeros for the
			// stars and -1 as the kind, so the two can be told apart on reload.
			if (players[playerOrder[i]].playerBot){
				state.playersOrderInfo[i].name = players[playerOrder[i]].botName;
				state.playersOrderInfo[i].aiPlayerKind = players[playerOrder[i]].type;
				
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "star0" + mapInt, players[playerOrder[i]].star0);
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "star1" + mapInt, players[playerOrder[i]].star1);
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "star2" + mapInt, players[playerOrder[i]].star2);
				
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "PlayerKind" + mapInt, (int)players[playerOrder[i]].type);
			}else{
				
				state.playersOrderInfo[i].name = players[playerOrder[i]].playerName;
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "star0" + mapInt, 0);
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "star1" + mapInt, 0);
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "star2" + mapInt, 0);
				
				PlayerPrefs.SetInt("Player" + (playerOrder[i] + 1) + "PlayerKind" + mapInt, -1);
				
			}
			
			// The name comes from the state, after the bot or human branch has set it.
			PlayerPrefs.SetString("Player" + (playerOrder[i] + 1) + "Name" + mapInt, state.playersOrderInfo[i].name);
		}
		
		// Seats above the current count have their names cleared up to six seats. With four
		// players, Player5Name and Player6Name are set to empty for this map.
		if (totalPlayers < 6) {
			for (int i=totalPlayers; i<6; i++){
				PlayerPrefs.SetString("Player" + (i + 1) + "Name" + mapInt, String.Empty);
			}
		}
		
		// The flag is stored as the text of bool.ToString, and the Map key records that this map
		// has saved setup data.
		PlayerPrefs.SetString("SetSwapPlayer" + mapInt, checkSwap.ToString());
		PlayerPrefs.SetInt("Map" + mapInt, mapInt);
		PlayerPrefs.Save ();
		
		// The initial state is logged before the loading transition hands control to the game.
		state.saveGameStateToLog ();
		
		// back=false on the loading canvas selects the branch that slides the player screen away
		// and calls startGame.
		StartCoroutine (animateCanvas (loadGameCanvas, false));
	}

}
