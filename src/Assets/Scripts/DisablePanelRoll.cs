/*
 * Runs the start of each turn and the dismissal of turn pop-ups. checkBot blocks input, fades the
 * button bar by whether the current player is human, and shows the turn pop-up when needed. It
 * then hands off to tutorialMessage, or reenables input, or on an AI turn waits the given time and
 * fires the TurnPhaseNotification release handlers itself. currentPlayerNotification fades the
 * pop-up, starts tutorial arrow animations in tutorial phases, and calls aiHelp.makeMove on AI
 * turns. The static tapped flag ties these together so a tap is handled once and waiting
 * coroutines know when to move on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class DisablePanelRoll : MonoBehaviour {

    /// <summary>
    /// Found on the main camera in Start; checkBot and currentPlayerNotification use it for the
    /// human count, the turn pop-up, the tutorial arrow and the AI helper.
    /// </summary>
    GamePlay gamePlay;
    /// <summary>
    /// Static, so shared by every instance: currentPlayerNotification sets it when a dismiss is
    /// handled, tutorialMessage polls it to advance messages, and checkBot reads it to skip the
    /// automatic AI trigger.
    /// </summary>
    public static bool tapped = false;

	/// <summary>
	/// Set true by moveGoodsDisable during the MoveGoods phase; nothing in this class clears it.
	/// </summary>
	public static bool guiClick = false;
	public static bool flagged = false;
	/// <summary>
	/// While true, every running animateTutorialArrows loop keeps cycling; once false, each loop
	/// ends after its current 0.8 s cycle and parks the arrows.
	/// </summary>
	public static bool animateArrows;

	// Use this for initialization
	void Start () {
        // Camera.main must carry a GamePlay component when Start runs, since later calls go
        // through gamePlay without a null check.
        gamePlay = Camera.main.GetComponent<GamePlay>();
	}

    public static void toggleFlag(bool flag)
    {
        flagged = flag;
    }

    /// <summary>
    /// Same as returning flagged directly.
    /// </summary>
    public static bool checkFlag()
    {
        if (flagged)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    
	
	/// <summary>
	/// Shows each string in turn in the message box and waits for a tap between them, after turning
	/// input back on because checkBot turned it off. A call to currentPlayerNotification while
	/// tutorialMess is true only sets tapped and returns, which moves this loop to the next
	/// message. With an empty list the box fades in and straight back out.
	/// </summary>
	public IEnumerator tutorialMessage(List<string> tutorialMessages){
        GameState gameState = GameStateSingleton.getInstance();
        yield return new WaitForSeconds(0.6f);

            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
            GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;

            TweenAlpha.Begin(GameObject.Find("TutorialMessage"), 0.5f, 1.0f);
            GameObject.Find("TutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("PopupHint");

            // Cleared so a tap recorded before the box appeared does not skip the first message.
            tapped = false;

            foreach (string message in tutorialMessages)
            {
                GameObject.Find("TutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = message;
                // Polls every 0.1 s, so a tap is noticed up to 0.1 s late.
                while (!tapped)
                    yield return new WaitForSeconds(0.1f);
                tapped = false;

            }
            // Cleared before currentPlayerNotification is called below, so that call runs its full
            // path instead of returning early; tapped is also false at this point.
            tutorialMess = false;


            TweenAlpha.Begin(GameObject.Find("TutorialMessage"), 0.5f, 0.0f);
        
        yield return new WaitForEndOfFrame();
        // Runs the normal dismiss logic on this object, which fades the pop-up and, when this
        // object is TurnPhaseNotification on an AI turn, starts the AI move.
        currentPlayerNotification();
	}
	
	/// <summary>
	/// True from the moment checkBot finds tutorial messages until tutorialMessage has shown them
	/// all; while set, currentPlayerNotification only records the tap.
	/// </summary>
	bool tutorialMess;
	//--make sure game not ai turn for buttons
    public IEnumerator checkBot(float timer, bool clickable){

        GameState gameState = GameStateSingleton.getInstance();

        //Block all player input while we run transition effects
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        // Both the EventSystem and the UICamera are switched off, so neither input path takes
        // clicks during the transition.
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;



	    // The button bar fades out on AI turns and in on human turns; GameObject.Find returns null
	    // when FinishTurn is not found, hence the check.
	    if (!gameState.playersOrderInfo [gameState.currentPlayer].isHuman) {
			TweenAlpha.Begin (GameObject.Find ("UI Root/Btns"), 0.3f, 0f);
		} else {
			TweenAlpha.Begin (GameObject.Find ("UI Root/Btns"), 0.3f, 1.0f);
			if(GameObject.Find("FinishTurn") != null)
				GameObject.Find("FinishTurn").GetComponent<UIButton>().enabled = true;
		}







		List<string> tutorialMessages;
		tutorialMessages = TutorialManager.getMessage_BeginTurn(gameState);

		// -2 stops here, after input was switched off and the button bar set.
		if (timer == -2f)
			yield break;

		// An AI turn with no delay and no tutorial text skips the pop-up entirely: after 0.5 s the
		// TurnPhaseNotification release handlers run directly, as a tap would.
		if (timer == 0f && tutorialMessages.Count == 0 && !gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
		{
			tapped = false;
			yield return new WaitForSeconds(0.5f);
			EventDelegate.Execute(GameObject.Find("TurnPhaseNotification").GetComponent<UIEventTrigger>().onRelease);
			yield break;
		}



		// The turn pop-up appears only with more than one human, pending tutorial text, or a
		// positive timer; its collider is switched on so it can be tapped.
		if (gamePlay.numberOfHumans > 1 || tutorialMessages.Count>0 || timer>0) {

			TweenAlpha.Begin (gamePlay.currentTurnNotification, 0.6f, 1.0f);
			GameObject.Find ("TurnPhaseNotification").GetComponent<BoxCollider> ().enabled = true;

			
			
            // Setloan.getPawn turns the player's pawn color into the sprite name shown beside the
            // player's name.
            string playerPawn = Setloan.getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			GameObject.Find ("CurrentPlayerTurnPawn").GetComponent<UISprite> ().spriteName = playerPawn;
			GameObject.Find ("CurrentPlayerTurnTxt").GetComponent<UILabel> ().text = gameState.playersOrderInfo [gameState.currentPlayer].name;

            // Human turns show the TurnTxt label with the name at y = 5.78; AI turns hide TurnTxt
            // and drop the name to y = -28.
            if (gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            {
                    gamePlay.currentTurnNotification.transform.FindChild("PopupWindow/CurrentPlayerTurnTxt").transform.localPosition = new Vector3(190f,5.78f,0);
                    gamePlay.currentTurnNotification.transform.FindChild("PopupWindow/TurnTxt").GetComponent<UILabel>().enabled = true;
            }
            else
            {
                    gamePlay.currentTurnNotification.transform.FindChild("PopupWindow/TurnTxt").GetComponent<UILabel>().enabled = false;
                    gamePlay.currentTurnNotification.transform.FindChild("PopupWindow/CurrentPlayerTurnTxt").transform.localPosition = new Vector3(190f, -28f, 0);
            }
		}


        



		// With tutorial text, tutorialMessage takes over and this coroutine ends here, so input is
		// reenabled by tutorialMessage rather than below.
		if(tutorialMessages.Count > 0){
			timer = -1;
			clickable = true;
			tutorialMess = true;
			
			yield return new WaitForSeconds(0.5f);
			// The list is fetched again after the 0.5 s wait, and that fresh list is the one
			// shown.
			tutorialMessages = TutorialManager.getMessage_BeginTurn (gameState);
			StartCoroutine(tutorialMessage(tutorialMessages));
			yield break;
		}


		// 0.8 s is longer than the 0.3 s and 0.6 s fades started above, so they have finished when
		// input returns.
		yield return new WaitForSeconds (0.8f);

		if (clickable) {
            //Reenable player input if the transition effect is done 
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled =true;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;

		}

		// -1 ends here, with input reenabled only if clickable.
		if (timer == -1)
			yield break;

        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
        {
            // startTime is the deadline, timer seconds from now; endTime follows the current time
            // each frame until it reaches the deadline.
            float startTime = Time.time + timer;
            float endTime = Time.time;
            while (startTime > endTime)
            {
                endTime = Time.time;
                yield return new WaitForEndOfFrame();
            }

            // tapped is set by currentPlayerNotification, and its AI path does not clear it
            // afterwards; if that ran during the wait, the automatic trigger is skipped so the
            // move is not started twice.
            if (tapped)
            {
                tapped = false;
                yield break;
            }

            // Input goes off again before the release handlers run, so nothing can be clicked
            // while the AI moves.
            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
            GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
            EventDelegate.Execute(GameObject.Find("TurnPhaseNotification").GetComponent<UIEventTrigger>().onRelease);
        }
		else  // Is a human player
		{
			//--Enable Button
			GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled =true;
			GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
			TweenAlpha.Begin (GameObject.Find ("UI Root/Btns"), 0.3f, 1.0f);

			if(GameObject.Find("FinishTurn") != null)
				GameObject.Find("FinishTurn").GetComponent<UIButton>().enabled = true;
		}
		//--it comes to the human
		tapped = false;
		

	}

    /// <summary>
    /// Handles a dismiss of the pop-up this component sits on. The tapped check makes repeat calls
    /// do nothing until something clears the flag, and while tutorialMess is set the call only
    /// records the tap for tutorialMessage.
    /// </summary>
    public void currentPlayerNotification()
    {
        if (tapped)
            return;

        tapped = true;
		if(tutorialMess)
			return;
		
        GameState gameState = GameStateSingleton.getInstance();

       
        // Arrows are handled only in the BuildTrack and MoveGoods phases of a tutorial game,
        // chosen by phase, turn number and whether the player is human.
        if ((gameState.isTutorial && gameState.gamePhase == GameState.GamePhase.BuildTrack) ||
           (gameState.isTutorial && gameState.gamePhase == GameState.GamePhase.MoveGoods))
        {
            // BuildTrack turn 1 places and rotates three arrows and runs animation case 1; turn 2
            // uses other positions and case 2. Later turns start nothing and leave the arrows as
            // they are.
            if (gameState.gamePhase == GameState.GamePhase.BuildTrack && gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            {
                if (gameState.currentGameTurn == 1)
                {
                    animateArrows = true;
                    
                    GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localPosition = new Vector3(-27.97f, -5.22f, 0);
                    GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localPosition = new Vector3(-20.59f, 7.23f, 0);
                    GameObject.Find("TutorialArrow3").GetComponent<RectTransform>().localPosition = new Vector3(-17.09f, 13.54f, 0);

                    GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 157.12f);
                    GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 157.12f);
                    GameObject.Find("TutorialArrow3").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 157.12f);

                    StartCoroutine(animateTutorialArrows(1));
                }
                else if (gameState.currentGameTurn == 2)
                {
                    animateArrows = true;

                    GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localPosition = new Vector3(-29.45f, 13.84f, 0f);
                    GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localPosition = new Vector3(-6.75f, 13.77f, 0f);
                    GameObject.Find("TutorialArrow3").GetComponent<RectTransform>().localPosition = new Vector3(-3.05f, 7.41f, 0f);

                    GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -340f);
                    GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 211f);
                    GameObject.Find("TutorialArrow3").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 211f);

                    StartCoroutine(animateTutorialArrows(2));
                }
               
             }
            else if (gameState.gamePhase == GameState.GamePhase.MoveGoods && gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            {
                // MoveGoods turn 1: with more than 3 in unMovedGoogsPlayerLeft two arrows run case
                // 3, with 3 or fewer gamePlay.tutorialArrow is shown and runs case 4. Example: 4
                // takes the first branch, 3 the second.
                if (gameState.currentGameTurn == 1 && gameState.unMovedGoogsPlayerLeft > 3)
                {
                    animateArrows = true;
                    
                    GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localPosition = new Vector3(-27.97f, -5.22f,0);
                    GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localPosition = new Vector3(-20.59f, 7.23f,0);
                    GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 157.12f);
                    GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, 157.12f);
                    StartCoroutine(animateTutorialArrows(3));
                }
                else if (gameState.currentGameTurn == 1 && gameState.unMovedGoogsPlayerLeft <= 3)
                {
                    animateArrows = true;
                    gamePlay.tutorialArrow.SetActive(true);
                    StartCoroutine(animateTutorialArrows(4));
                }
                
            }
            else
            {
                // Reached in these tutorial phases when the current player is not human: stops
                // every arrow loop, hides tutorialArrow and parks the three arrows at x = -100.
                animateArrows = false;
                gamePlay.tutorialArrow.SetActive(false);
                GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localPosition = new Vector3(-100.0f,0, 0);
                GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localPosition = new Vector3(-100.0f, 0, 0);
                GameObject.Find("TutorialArrow3").GetComponent<RectTransform>().localPosition = new Vector3(-100.0f, 0, 0);
            }
            
            // Cleared in the tutorial phases so the next tap is accepted, before the code below
            // runs.
            tapped = false;
        }
		

		// Which pop-up fades depends on the object this sits on: TurnPhaseNotification fades
		// itself and, on an AI turn, blocks input and asks aiHelp to move; any other object fades
		// InvlaidTurnNotification.
		if (gameObject.name == "TurnPhaseNotification") {
			
			TweenAlpha.Begin(GameObject.Find("TurnPhaseNotification"), 0.6f, 0f);
			GameObject.Find ("TurnPhaseNotification").GetComponent<BoxCollider> ().enabled = false;


            if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            {
                GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
                GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
				gamePlay.aiHelp.makeMove();
			}
			else
			{
				tapped = false;
			}


			
		
		} else {

			TweenAlpha.Begin (GameObject.Find ("InvlaidTurnNotification"), 0.6f, 0f);
			GameObject.Find ("InvlaidTurnNotification").GetComponent<BoxCollider> ().enabled = false;
		}




		// Here only InvlaidTurnNotification clears tapped; TurnPhaseNotification clears it above
		// only on human turns.
		if (gameObject.name == "InvlaidTurnNotification")
			tapped = false;
		
	}


    /// <summary>
    /// Bobs tutorial arrows between two positions, 0.4 s each way, until animateArrows goes false;
    /// state picks the set (1 and 2: three arrows, 3: two, 4: gamePlay.tutorialArrow). The flag is
    /// checked only at the top of each 0.8 s cycle, and an unknown state goes straight to parking.
    /// Afterwards the three named arrows are parked at x = -100, while gamePlay.tutorialArrow stays
    /// where it is.
    /// </summary>
    private IEnumerator animateTutorialArrows(int state)
    {
        switch (state)
        {
            case 1:
                while (animateArrows)
                {
                    // Example: arrow 1 starts at (-27.97, -5.22), set in
                    // currentPlayerNotification, moves to (-30.68, -4.07) and back, about 2.7
                    // units in x.
                    TweenPosition.Begin(GameObject.Find("TutorialArrow1"), 0.4f, new Vector3(-30.68f, -4.07f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow2"), 0.4f, new Vector3(-23.44f, 8.44f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow3"), 0.4f, new Vector3(-19.81f, 14.7f, 0f));

                    yield return new WaitForSeconds(0.4f);
                    TweenPosition.Begin(GameObject.Find("TutorialArrow1"), 0.4f, new Vector3(-27.97f, -5.22f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow2"), 0.4f, new Vector3(-20.59f, 7.23f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow3"), 0.4f, new Vector3(-17.09f, 13.54f, 0f));
                    
                    yield return new WaitForSeconds(0.4f);



                } //end while
                break;
            case 2:
                while (animateArrows)
                {
                    TweenPosition.Begin(GameObject.Find("TutorialArrow1"), 0.4f, new Vector3(-29.45f, 13.84f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow2"), 0.4f, new Vector3(-6.75f, 13.77f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow3"), 0.4f, new Vector3(-3.05f, 7.41f, 0f));
                    yield return new WaitForSeconds(0.4f);
                    TweenPosition.Begin(GameObject.Find("TutorialArrow1"), 0.4f, new Vector3(-27.09f, 14.7f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow2"), 0.4f, new Vector3(-9.03f, 12.4f, 0f));
                    TweenPosition.Begin(GameObject.Find("TutorialArrow3"), 0.4f, new Vector3(-5.39f, 6f, 0f));
                    yield return new WaitForSeconds(0.4f);
                    

                } //end while
                break;
            case 3:
                while (animateArrows)
                {
                        TweenPosition.Begin(GameObject.Find("TutorialArrow1"), 0.4f, new Vector3(-30.68f, -4.07f, 0f));
                        TweenPosition.Begin(GameObject.Find("TutorialArrow2"), 0.4f, new Vector3(-23.44f, 8.44f, 0f));
                   
                        yield return new WaitForSeconds(0.4f);
                        TweenPosition.Begin(GameObject.Find("TutorialArrow1"), 0.4f, new Vector3(-27.97f, -5.22f, 0f));
                        TweenPosition.Begin(GameObject.Find("TutorialArrow2"), 0.4f, new Vector3(-20.59f, 7.23f, 0f));
                      
                        yield return new WaitForSeconds(0.4f);

                    

                } //end while
                break;
            case 4:
                while (animateArrows)
                {
                    
                    TweenPosition.Begin(gamePlay.tutorialArrow, 0.4f, new Vector3(-49f,244f,0));
                    yield return new WaitForSeconds(0.4f);
                    TweenPosition.Begin(gamePlay.tutorialArrow, 0.4f, new Vector3(-49f,288f,0));
                    yield return new WaitForSeconds(0.4f);
                    

                } //end while
                break;

        }

        GameObject.Find("TutorialArrow1").GetComponent<RectTransform>().localPosition = new Vector3(-100.0f,0, 0);
        GameObject.Find("TutorialArrow2").GetComponent<RectTransform>().localPosition = new Vector3(-100.0f, 0, 0);
        GameObject.Find("TutorialArrow3").GetComponent<RectTransform>().localPosition = new Vector3(-100.0f, 0, 0);
    }

    

	//--saveGame
	private IEnumerator saveGame()
	{
		
		// threadedSave runs on its own thread; the coroutine yields one frame at a time until that
		// thread ends, so a caller yielding on saveGame waits for the save without stalling
		// frames.
		System.Threading.Thread m_Thread = new System.Threading.Thread (threadedSave);
		m_Thread.Start ();
		
		
		while(m_Thread.IsAlive){
			yield return new WaitForEndOfFrame();
		}
		
	}
	
	/// <summary>
	/// Passes the shared game state to GameStateSingleton.autoSaveGame; when started by saveGame
	/// this runs off the main thread.
	/// </summary>
	public void threadedSave(){
		
        GameState gameState = GameStateSingleton.getInstance();
		
        GameStateSingleton.autoSaveGame(gameState);
		
	}
	//--

	public void onCancelTown()
	{
		// Undoes a town selection in progress: clears the chosen tracks and selection state,
		// refreshes buttons and track labels, moves the direction markers away, then finishes the
		// turn in cancel mode.
		GameState gameState = GameStateSingleton.getInstance();
		
		// Every slot of the 6 by 1 tracksUsed grid becomes -1, and currentTrackPos restarts at 1.
		for (int i = 0; i < 6; ++i) {
			for(int j = 0 ; j < 1; ++j){
				GoodsSelected.tracksUsed[i,j] = -1;
			}
		}
		
		GoodsSelected.currentTrackPos = 1;
		
		
		GamePlay.onGui = false;
		//--it is place on address not the labelled city
		GameObject.Find ("Map").GetComponent<GoodsPlaceOnClick> ().canceled = true;
		GoodsSelected.newTown = false;

        // Upgrading stays off at locomotive level 6 or once this player's upgrade flag is set;
        // otherwise it is turned back on.
        if (gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6 || gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer])
        {
            GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = true;
        }

        GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled = true;

        // Runs Player0 through Player{startNumberOfPlayers} inclusive; with 3 players that is four
        // objects, each set to 0 and hidden.
        for (int i = 0; i < gameState.startNumberOfPlayers + 1; ++i)
        {
            GameObject.Find("Player" + i + "TracksMoved").transform.Find("TracksMovedTxt").GetComponent<UILabel>().text = "0";
            GameObject.Find("Player" + i + "TracksMoved").GetComponent<UIWidget>().alpha = 0;
        }


        // The bound is inclusive: directionMax 5 touches TrackDirection0 to TrackDirection5, each
        // moved to x = -100 with sorting order -1.
        for (int i = 0; i <= GoodsSelected.directionMax; i++)
        {
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().sortingOrder = -1;
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().transform.position = new Vector3(-100f, 0f, -5);
        }
        
        // Both statics are set before finishTurn is called, so that call sees the cancel and
        // turnPhase -1.
        FinishTurn.townCancel = true;
        FinishTurn.turnPhase = -1;
        GameObject.Find("FinishTurn").GetComponent<FinishTurn>().finishTurn();
       
		
	}
	
	
	
	//--disable to move
	public void moveGoodsDisable()
	{
        GameState gameState = GameStateSingleton.getInstance();
		// In any other phase guiClick is left unchanged.
		if(gameState.gamePhase == GameState.GamePhase.MoveGoods)
		{
            guiClick = true;
		}
	}

	public void onPress()
	{
		// The bottom scroll view is frozen while this is pressed and unfrozen by onRelease, so a
		// press here does not also scroll it.
		GameObject.Find ("BottomCanvas").GetComponent<UIScrollView> ().enabled = false;

	}

	public void onRelease()
	{
		GameObject.Find ("BottomCanvas").GetComponent<UIScrollView> ().enabled = true;

	}




}
