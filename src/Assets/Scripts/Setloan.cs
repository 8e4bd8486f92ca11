/*
 * Handles the confirm step of each turn phase in a board-game UI built on NGUI. confirmState is
 * the entry point: it locks input, then dispatches on GameState.gamePhase to the capital (loan),
 * bid, action-card, build or points handlers, and later re-enables input for human players. Each
 * handler writes the player's choice into the GameStateSingleton, refreshes labels and sprites it
 * looks up by name, and starts playerCanavsAnimate to pulse the affected player's money, loan,
 * points or locomotive widgets. When no player is left to act in a phase, threadCoroutine runs
 * finishTurn on a worker thread to call the matching GameState end-phase method, and the UI waits
 * for it before moving on. The flags animating, waitAnimate, bidWaiting, waitEndTurn and the
 * static threadedCo are shared by these coroutines so that later steps wait for earlier
 * animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Setloan : MonoBehaviour {

	public GameObject currentTurnNotification;
	private GameCounter scrollGameCounter;
	/// <summary>
	/// Set by checkPass from the ScrollNum label text and read by confirmBid, which clears it after
	/// handling a pass by a player who does not hold the TurnOrder key.
	/// </summary>
	private bool playerPass;

	/// <summary>
	/// 1-based number of the chosen action card. actionCardWait acts only on values 1 to 7, maps
	/// them to ActionKeyType by subtracting one, and resets the value to 0 after a selection that
	/// does not end the phase.
	/// </summary>
	public static int actionCardSelected;
	/// <summary>
	/// Number of the lowest free bid slot widget ("Place" + lastPlayer). Each pass fills that slot
	/// and then decrements it, so with 4 players the first pass goes to Place4 and the next to
	/// Place3. It is reset to numberOfPlayers when the capital phase ends and when bidding ends.
	/// </summary>
	int lastPlayer;
	public GameObject PassActionCard;

	/// <summary>
	/// Targets that a taken action card flies to, indexed by GameState.currentPlayer in
	/// actionCardWait, so that index must be below the array length of 5.
	/// </summary>
	public GameObject [] cardPosition = new GameObject[5];

	/// <summary>
	/// When no earlier phase branch in confirmState matches and this is true, a confirm goes to the
	/// income-or-victory-points choice. pointCanvasAnimation clears it when the points round ends
	/// outside the MoveGoods phase.
	/// </summary>
	public static bool phasePoints;
	/// <summary>
	/// Loaded from GameState by resetPoints. Each entry is one player with earned points, and the
	/// entries are processed in order, using the static currentPlayer as the position.
	/// </summary>
	private List<PlayerAndErnedPoints> playerAndErnedPointsList;
	private PlayerAndErnedPoints playerAndErnedPoints;
	/// <summary>
	/// Choice passed to upgradeIncomeLevelOrVP. true animates VPBtn and then the player's points
	/// widget; false animates ITBtn and then the player's loan widget.
	/// </summary>
	public bool pointType;

	/// <summary>
	/// Highlight frame that updateCurrentPlayerFrame moves onto the current player's panel. It is
	/// looked up again by name if it is null.
	/// </summary>
	public static GameObject playerSelectedFrame;

	private int currentMaxBid;
	/// <summary>
	/// Player numbers copied from playerAndErnedPointsList in resetPoints. They are used to look up
	/// the name shown in the points prompt.
	/// </summary>
	private int[] playerPointsList;

	/// <summary>
	/// In the points round this is the position within playerAndErnedPointsList, not
	/// GameState.currentPlayer. Several methods declare a local or parameter with the same name
	/// that hides this field.
	/// </summary>
	public static int currentPlayer;

	private GamePlay gamePlay;

	/// <summary>
	/// Bid ladder with one row per slot, where row 0 is the top bid. Column 0 holds the player
	/// index and column 1 holds the bid, and -1 marks an empty slot. confirmBid creates it when
	/// needed and sets it back to null when bidding ends.
	/// </summary>
	private float[,] playerBids;
	/// <summary>
	/// The next three flags choose the sounds for the COINS animation. bidSounds enables the
	/// hammer. tripleSound false means one hammer and no coin sounds. tripleBid adds two more
	/// hammers. playerCanavsAnimate resets all three when a COINS animation finishes.
	/// </summary>
	private bool bidSounds;
	private bool tripleSound = true;
	private bool tripleBid;
	public static bool picked = true;
	/// <summary>
	/// True from the moment the last bid closes bidding until bidWait finishes. While it is set,
	/// updatePlayerFrameAnmat waits and confirmBid skips its GamePlay refresh.
	/// </summary>
	private bool bidWaiting;
	/// <summary>
	/// Handshake flag. A caller sets it true, and the end of playerCanavsAnimate or
	/// selectPointsAnimtation clears it. DEBT and POINTS animations play their coin sound only
	/// while it is true.
	/// </summary>
	public bool waitAnimate;
	/// <summary>
	/// Busy flag for the bid, loan and points animations. updatePlayerFrameAnmat will not move the
	/// highlight frame until it is false.
	/// </summary>
	private bool animating;
	/// <summary>
	/// True while actionCardWait runs. When waitForCurrentPlayer sees it, it stops without
	/// re-enabling input and leaves that to actionCardWait.
	/// </summary>
	private bool waitEndTurn;

	/// <summary>
	/// Selects which widget group of a player panel playerCanavsAnimate pulses.
	/// </summary>
	public enum PlayerAnimateType{LOCO,POINTS,COINS,DEBT};

	static int currentFrame;
	/// <summary>
	/// True while threadCoroutine's worker thread is running. Other coroutines poll it to wait
	/// until the end-phase logic has finished.
	/// </summary>
	public static bool threadedCo;
	
	// Use this for initialization

	void Start () {
		// The ScrollNum lookup is wrapped in try/catch. If no object has that name, Find returns
		// null and the GetComponent call throws, the empty catch swallows the exception, and
		// scrollGameCounter stays null.
		gamePlay = Camera.main.GetComponent<GamePlay>();
		playerSelectedFrame = GameObject.Find("SelectedFrame");
		picked = true;
		try{
			scrollGameCounter = GameObject.Find("ScrollNum").GetComponent<GameCounter>();
			playerPass = false;
		}
		catch{}
	}

	/// <summary>
	/// confirmBid calls this with numberOfPlayers when bidding ends, so that the next pass fills
	/// the bottom slot again.
	/// </summary>
	public void setLastPlayer(int player){
		lastPlayer = player;
	}

	public void updateBuildSound(GameState gameState){
		// The +1 turns the 0-based GameState player index into the 1-based number used in widget
		// names such as "Player1Money".
		StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.COINS, gameState.currentPlayer + 1));
	}
	
	/// <summary>
	/// Disables track-build buttons in tiers based on the current player's money. Because the ifs
	/// are nested, each lower amount also disables every higher tier. With 3 coins, the RailT4x,
	/// Rail4x and RailT3x buttons are disabled and RailT2x stays on; with 1 coin, every listed
	/// button is disabled. This method only disables buttons and never re-enables them.
	/// </summary>
	void checkBuildCash(){
		GameState gameState = GameStateSingleton.getInstance();
		int moneyCount = gameState.playersOrderInfo[gameState.currentPlayer].moneyCount;
		if (moneyCount < 5){
			GameObject.Find("RailT41").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("RailT42").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("RailT43").GetComponent<UIButton>().isEnabled = false;
			if(moneyCount < 4){
				GameObject.Find("Rail41").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("Rail42").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("Rail43").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("Rail44").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("Rail45").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("Rail46").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("Rail47").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("RailT31").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("RailT32").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("RailT33").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("RailT34").GetComponent<UIButton>().isEnabled = false;
				if(moneyCount < 3){
					GameObject.Find("RailT21").GetComponent<UIButton>().isEnabled = false;
					GameObject.Find("RailT22").GetComponent<UIButton>().isEnabled = false;
					GameObject.Find("RailT23").GetComponent<UIButton>().isEnabled = false;
					if(moneyCount < 2){
						GameObject.Find("RailT11").GetComponent<UIButton>().isEnabled = false;
						GameObject.Find("Rail21").GetComponent<UIButton>().isEnabled = false;
						GameObject.Find("Rail22").GetComponent<UIButton>().isEnabled = false;
						GameObject.Find("Rail23").GetComponent<UIButton>().isEnabled = false;
					}
				}
			}
		}
	}

	public void checkPass(){
		// A pass is signalled by the label showing the localized PassTxt string, not by a number.
		// confirmState calls this before confirmBid so that playerPass is current.
		string bid = GameObject.Find("ScrollNum").GetComponent<UILabel>().text;
		if (bid.Equals(Localization.Get("PassTxt"))){
			playerPass = true;
		}
		else{
			playerPass = false;
		}
	}

	public void setPlayerBidList(float[,] playerBids){
		this.playerBids = playerBids;
	}

	void confirmBid(){
		GameState gameState = GameStateSingleton.getInstance();
		int currentPlayer = gameState.currentPlayer;
		int player = 0;
		bidSounds = true;
		// In tutorial mode the bid is checked before anything changes. A pass is checked as -1, a
		// label still showing the BidTxt placeholder means no amount was picked and the method
		// returns, and an illegal amount shows the error message and returns.
		if(gameState.isTutorial){
			ErrorBuildTrack error;
			string bidAmount = GameObject.Find("ScrollNum").GetComponent<UILabel>().text;
			if (playerPass){
				error = gameState.bid_ckeck(currentPlayer, -1);
			}
			else if (bidAmount == Localization.Get("BidTxt")){
				return;
			}
			else{
				error = gameState.bid_ckeck(currentPlayer, int.Parse(bidAmount));
			}
			if (!error.isLegal){
				StartCoroutine(animateErrorMessageTutorial(error.message));
				return;
			}
		}
		
		// Picks the highest player index, other than the current player, that is still in the bid.
		// It stays 0 if there is none. bidWait receives it and plays the closing hammer animation
		// on that player's money widget.
		for (int i = 0; i < gameState.playersInBid.Length; i++){
			if (gameState.playersInBid[i]){
				if (i != currentPlayer){
					player = i;
				}
			}
		} 

		
		// Pass by a player without the TurnOrder key. The passing player is placed in the slot at
		// lastPlayer with their pawn and current bidedValue, and lastPlayer then moves up one
		// slot. The label is filled before gameState.bid records the pass. If the player bid
		// nothing, tripleSound is cleared so the animation plays a single hammer and no coins.
		if((playerPass) && (gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType != GameState.ActionKeyType.TurnOrder)){
					GameObject.Find("Place" + lastPlayer).GetComponent<UISprite>().color = new Color(1,1,1,1);
					GameObject.Find("Place" + lastPlayer + "Img").GetComponent<UISprite>().alpha = 0.5f;
					string playerPawn = getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
					GameObject.Find("Place" + lastPlayer).GetComponent<UISprite>().spriteName = playerPawn;
					GameObject.Find("Place" + lastPlayer).transform.Find("moneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].bidedValue.ToString();
					if(gameState.playersOrderInfo[gameState.currentPlayer].bidedValue == 0){
						tripleSound = false;
					}
					gameState.bid(currentPlayer, -1);    
					animating = true;
					StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.COINS, currentPlayer+1));
					playerPass = false;
					lastPlayer --;
			
		}
		
		
		else {
			// Covers a real bid, and also a pass by the TurnOrder holder, which is handled through
			// the ladder like a bid.
			tripleSound = false;
			StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.COINS, currentPlayer+1));

			// Creates the ladder on first use with every slot empty: player 0 and bid -1.
			if(playerBids == null){
				playerBids = new float[gameState.numberOfPlayers,2];
				for(int i = 0; i < gameState.numberOfPlayers; i++){
					playerBids[i,0] = 0;
					playerBids[i,1] = -1;
				}
			}
			float currentBid = 0;
			string scrollNumTxt = GameObject.Find("ScrollNum").GetComponent<UILabel>().text;
			if(scrollNumTxt == Localization.Get("BidTxt")){
				return;
			}
			// A pass by the TurnOrder holder becomes half a coin above the top bid, for example 3
			// becomes 3.5. That value always passes the >= test below and takes slot 1, while
			// GameState still records -1 for the pass.
			if(scrollNumTxt == Localization.Get("PassTxt") && gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.TurnOrder){
				currentBid = playerBids[0,1] + 0.5f;
			}
			else {
				currentBid = int.Parse(scrollNumTxt);
			}
			// A bid at or above the top bid shifts rows down one slot. Only slots below lastPlayer
			// are shifted, so passed players keep their places. For example, with 4 players and
			// lastPlayer 4, rows 3, 2 and 1 copy from rows 2, 1 and 0. Shifted slots that hold a
			// bid are redrawn as Place(i+1), because rows are 0-based and widgets are 1-based.
			if(currentBid >= playerBids[0,1]){
				for(int i = gameState.numberOfPlayers - 1; i > 0; i --){
					if(i < lastPlayer){
						playerBids[i,0] = playerBids[i-1,0];
						playerBids[i,1] = playerBids[i-1,1];
						if(playerBids[i,1] != -1){
							GameObject.Find("Place" + (i+1)).GetComponent<UISprite>().color = new Color(1,1,1,1);
							string playerPawn = getPawn(gameState.playersOrderInfo[(int)playerBids[i,0]].playerPawnColor);
							GameObject.Find("Place" + (i+1)).GetComponent<UISprite>().spriteName = playerPawn;
							GameObject.Find("Place" + (i+1)).transform.Find("moneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[(int)playerBids[i,0]].bidedValue.ToString();

						}
					}
				}
				// The current player goes into the top row, and the amount is also stored under
				// the PlayerPrefs key "NumberBid" plus the player index.
				playerBids[0,0] = gameState.currentPlayer;
				playerBids[0,1] = currentBid;
				PlayerPrefs.SetFloat("NumberBid" + gameState.currentPlayer ,currentBid);
			}
			// Place1 is always redrawn with the bidder's pawn. Its money text is filled after
			// gameState.bid, so it shows the value GameState recorded.
			GameObject.Find("Place1").GetComponent<UISprite>().color = new Color(1,1,1,1);
			string playerPawn2 = getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			GameObject.Find("Place1").GetComponent<UISprite>().spriteName = playerPawn2;
			if(scrollNumTxt == Localization.Get("PassTxt") && gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.TurnOrder){
				gameState.bid(currentPlayer, -1);    
			}
			else{
				// The cast truncates the float. Only the TurnOrder pass produces a fractional bid,
				// and that case takes the -1 branch above.
				gameState.bid(currentPlayer, (int)currentBid);    
			}
			GameObject.Find("Place1").transform.Find("moneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentPlayer].bidedValue.ToString();
			
		}
		// This reads gameState.currentPlayer after the bid call, so the pass card's visibility
		// follows whoever GameState now reports as current.
		if(gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.TurnOrder){
			PassActionCard.SetActive(true);
		}
			else{
			PassActionCard.SetActive(false);
		}
		GameObject.Find("ScrollNum").GetComponent<UILabel>().text = Localization.Get("BidTxt");
		// When unpassedPlayerLeft reaches 0, bidding is over. Input is locked, the saved NumberBid
		// values are zeroed, the ladder and slot pointer are reset, and bidWait finishes the
		// phase. Otherwise the banner shows the new current player's pawn and name, and the turn
		// text appears only for humans.
		if(gameState.unpassedPlayerLeft == 0){
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled  = false;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
			for(int i = 0; i < gameState.numberOfPlayers; i++){
				PlayerPrefs.SetFloat("NumberBid"+i,0);
			}
			bidWaiting = true;
			setLastPlayer(gameState.numberOfPlayers);
			currentMaxBid = 0;
			playerBids = null;
			StartCoroutine(bidWait(player));
		}
		else{
			Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
			string playerPawn = getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
			
			GameObject.Find("BidCanvas/Banner/CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
			GameObject.Find("BidCanvas/Banner/CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name;
			if(gameState.playersOrderInfo[gameState.currentPlayer].isHuman){
				GameObject.Find("BidCanvas/Banner/TurnTxt").GetComponent<UILabel>().enabled = true;
			}
			else{
				GameObject.Find("BidCanvas/Banner/TurnTxt").GetComponent<UILabel>().enabled = false;
			}

		}

		// These GamePlay refreshes are skipped while bidWait is running, because bidWait calls
		// updatePlayerPosition and playerSetup itself after the phase has ended.
		if(!bidWaiting){
			Camera.main.GetComponent<GamePlay>().checkPlayer();	
			Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
			Camera.main.GetComponent<GamePlay>().playerSetup();

		}
	}

	void confirmActionCard(){
		GameState gameState = GameStateSingleton.getInstance();
		// Puts PlayersCanvas at depth 4 while the card flies. actionCardWait sets it back to 6 at
		// its end.
		GameObject.Find("PlayersCanvas").GetComponent<UIPanel>().depth = 4;
		StartCoroutine(actionCardWait());

	}

	/// <summary>
	/// Locks both input systems and shows the message. The wait is 0.5 + 2 × SliderValue + 1.5
	/// seconds, so a slider of 0.5 gives 3 s; then the message fades out and input is restored.
	/// </summary>
	IEnumerator animateErrorMessageTutorial(string message){
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		GameObject.Find("InvalidTurnTxt").GetComponent<UILabel>().text = message;
		float waitTime = 0.5f + 2 * PlayerPrefs.GetFloat("SliderValue");
		TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), .8f, 1);
		yield return new WaitForSeconds(waitTime + 1.5f);
		TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), .8f, 0);
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
	}
	
	void confirmLoan(){
		GameState gameState = GameStateSingleton.getInstance();
		
		//Confirm loan code
		int buyCapital = 0;
		// The requested amount comes from the loan scroll label, which int.Parse expects to hold a
		// plain number.
		buyCapital = int.Parse(GameObject.Find("LoanCanvas/ScrollNumCanvas/ScrollNum").GetComponent<UILabel>().text);
		
		int currentPlayer = gameState.currentPlayer;

		// buyCapital is applied first, and its result is checked afterwards. In tutorial mode an
		// illegal request resets the scroll, the coin label and the increase arrow, and then shows
		// the message.
		ErrorBuildTrack error = gameState.buyCapital(currentPlayer, buyCapital);
		
		if (gameState.isTutorial && !error.isLegal) {
			GameObject.Find("LoanCanvas/ScrollNumCanvas/ScrollNum").GetComponent<UILabel>().text = "0";
			GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find("LoanCanvas/CoinTxt").GetComponent<UILabel>().text = "0";
			StartCoroutine(animateErrorMessageTutorial(error.message));
			return;
		}
		// The LoanTxt label shows the player's incomeLevel, and MoneyTxt shows their money after
		// the purchase.
		GameObject.Find("Player" + (currentPlayer + 1) + "LoanTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentPlayer].incomeLevel.ToString();
		GameObject.Find("Player" + (currentPlayer + 1) + "MoneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentPlayer].moneyCount.ToString();
		
		GameObject.Find("LoanCanvas/ScrollNumCanvas/ScrollNum").GetComponent<UILabel>().text = "0";
		GameObject.Find("CoinTxt").GetComponent<UILabel>().text = "0";
		GamePlay.quickOptionLoanPawns();
		
		// When every player has bought capital, the loan canvas is swapped for the bid canvas. The
		// pass card is shown for the TurnOrder holder, and the bid slot pointer is reset so the
		// first pass fills the bottom slot. Otherwise the increase arrow is enabled only if the
		// next player can still buy capital.
		if(gameState.unBuyCapitalPlayerLeft == 0){
			StartCoroutine(gamePlay.animateCanvasCoRoutine(gamePlay.loanCanvas, gamePlay.bidCanvas));
			if(gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.TurnOrder){
				PassActionCard.SetActive(true);
			}
			lastPlayer = gameState.numberOfPlayers;
			
		}
		else{
			Camera.main.GetComponent<GamePlay>().checkPlayer();
			if(gameState.maxCapitalToBuy(gameState.currentPlayer) == 0){
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			else{
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
			}
		}

		// Money and loan widgets pulse together for the player who just confirmed, using the saved
		// index rather than the new current player.
		animating = true;
		StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.COINS, currentPlayer+1));
		StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.DEBT, currentPlayer+1));
		
		Camera.main.GetComponent<GamePlay>().playerSetup();
		
		string playerPawn = getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
		GameObject.Find("LoanCanvas/Banner/CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
		GameObject.Find("LoanCanvas/Banner/CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name;
		if(gameState.playersOrderInfo[gameState.currentPlayer].isHuman){
			GameObject.Find("LoanCanvas/Banner/TurnTxt").GetComponent<UILabel>().enabled = true;
		}
		else{
			GameObject.Find("LoanCanvas/Banner/TurnTxt").GetComponent<UILabel>().enabled = false;
		}
		// The end-phase work starts last, after the banner and player setup have been updated for
		// the new current player.
		if(gameState.unBuyCapitalPlayerLeft == 0){
			StartCoroutine(threadCoroutine());
		}
	}

	public void startThreadedCoroutine(){
		StartCoroutine(threadCoroutine());
	}

	/// <summary>
	/// Pulses the loan, money and points widgets of every player at the same time. Player numbers 1
	/// to numberOfPlayers match the widget names.
	/// </summary>
	public void animateFinishTurn(){
		GameState gameState = GameStateSingleton.getInstance();
		for(int i = 0; i < gameState.numberOfPlayers; i++){
			StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.DEBT, i+1));
			StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.COINS, i+1));
			StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.POINTS, i+1));
		}
	}

	/// <summary>
	/// Polls waitAnimate once per frame, then refreshes player positions once the flag has cleared.
	/// </summary>
	IEnumerator waitForAnimationToEnd(){
		while(waitAnimate){
			yield return new WaitForEndOfFrame();
		}
		Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
	}

	/// <summary>
	/// Turns a player colour into its pawn sprite name. Any colour outside the six cases falls back
	/// to the first pawn.
	/// </summary>
	public static string getPawn(PlayerInfo.PlayerColor player){
		switch(player){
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
			default:
				return "pawn_player_1";
		}
	}
	
	void confirmPointUpdate(){
		GameState gameState = GameStateSingleton.getInstance();
		// animating is set before the coroutine starts, so updatePlayerFrameAnmat, started right
		// after this by confirmState, waits for the whole points sequence.
		animating = true;
		StartCoroutine(pointCanvasAnimation(gameState));
	}

	/// <summary>
	/// Takes about 1.1 s in total (0.1 + 0.1 + 0.3 + 0.6). It pulses the point image and the chosen
	/// button, then the coin, and fades the popup. It then flies a copy of the total label to the
	/// player's container, where thisPlayer + 1 gives the 1-based widget name. Finally it destroys
	/// the copy and clears waitAnimate for pointCanvasAnimation.
	/// </summary>
	IEnumerator selectPointsAnimtation(bool pointType, int thisPlayer){
		TweenScale.Begin(GameObject.Find("TotalPointsCanvas/PointImg"), 0.1f, new Vector3(1.1f,1.1f,1.0f));
		if(pointType)
			TweenScale.Begin(GameObject.Find("VPBtn"), 0.1f, new Vector3(1.1f,1.1f,1.0f));
		else
			TweenScale.Begin(GameObject.Find("ITBtn"), 0.1f, new Vector3(1.1f,1.1f,1.0f));
		yield return new WaitForSeconds(0.1f);
		TweenScale.Begin(GameObject.Find("TotalPointsCanvas/CoinImg"), 0.1f, new Vector3(1.1f,1.1f,1.0f));
		TweenScale.Begin(GameObject.Find("TotalPointsCanvas/PointImg"), 0.1f, new Vector3(1.0f,1.0f,1.0f));
		TweenAlpha.Begin(GameObject.Find("TotalPointsCanvas/PointImg"), 0.3f, 0);
		if(pointType)
			TweenScale.Begin(GameObject.Find("VPBtn"), 0.1f, new Vector3(1f,1f,1.0f));
		else
			TweenScale.Begin(GameObject.Find("ITBtn"), 0.1f, new Vector3(1f,1f,1.0f));
		yield return new WaitForSeconds(0.1f);
		TweenAlpha.Begin(GameObject.Find("VPBtn"), 0.3f, 0);
		TweenAlpha.Begin(GameObject.Find("ITBtn"), 0.3f, 0);
		TweenScale.Begin(GameObject.Find("TotalPointsCanvas/CoinImg"), 0.1f, new Vector3(1f,1f,1.0f));
		TweenAlpha.Begin(GameObject.Find("TotalPointsCanvas/CoinImg"), 0.3f, 0);
		TweenAlpha.Begin(GameObject.Find("ITVPCanvas/PopupWindow"), 0.3f, 0);
		yield return new WaitForSeconds(0.3f);
		// A copy flies so the original label can simply be hidden. pointCanvasAnimation restores
		// its alpha for the next player.
		GameObject obj = NGUITools.AddChild(GameObject.Find("ITVPCanvas/TotalPointsCanvas"),GameObject.Find("ITVPCanvas/TotalPointsCanvas/TotalPointsTxt"));
		obj.transform.localPosition = GameObject.Find("ITVPCanvas/TotalPointsCanvas/TotalPointsTxt").transform.localPosition;			
		TweenAlpha.Begin(GameObject.Find("ITVPCanvas/TotalPointsCanvas/TotalPointsTxt"), 0.01f, 0);
		TweenPosition.Begin(obj, 0.5f, GameObject.Find("ITVPCanvas/TotalPointsCanvas/Player" + (thisPlayer + 1) + "Container").transform.localPosition);
		yield return new WaitForSeconds(0.6f);
		Destroy(obj);
		waitAnimate = false;
	}

	IEnumerator pointCanvasAnimation(GameState gameState){
		waitAnimate = true;
		// The static currentPlayer is the position in the points list. The GameState player number
		// is taken from the entry.
		playerAndErnedPoints = playerAndErnedPointsList[currentPlayer];
		int thisPlayer = playerAndErnedPoints.playerNumber;
		// The choice is applied first. If it is illegal, a message box titled with GameState's
		// current player waits for a mouse press, checked every 0.1 s, and the coroutine ends
		// without advancing, so the same entry is chosen again.
		ErrorBuildTrack error = gameState.upgradeIncomeLevelOrVP(playerAndErnedPoints, pointType);
		Vector3 itPos = GameObject.Find("ITBtn").transform.localPosition;
		Vector3 vpPos = GameObject.Find("VPBtn").transform.localPosition;
		if(!error.isLegal){
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
			TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"),0.6f,1);
			GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = error.message;
			GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name;
			yield return new WaitForSeconds(0.6f);
			bool clicked = false;
			while (!clicked){
				if (Input.GetMouseButton(0)){
					clicked = true;
				}
				yield return new WaitForSeconds(0.1f);
			}
			TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"),0.6f,0);
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
			
			yield break;
		}
		// Both branches run the same selection animation and then pulse the reward widget: points
		// for a victory-point choice, the loan widget for income. waitAnimate is set again before
		// the pulse so its coin sound plays and the loop below waits for it.
		if(pointType){
			StartCoroutine(selectPointsAnimtation(pointType,thisPlayer));
			while(waitAnimate){
				yield return new WaitForEndOfFrame();
			}
			waitAnimate = true;
			animating = true;
			StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.POINTS, thisPlayer+1));

		}
		else{
			StartCoroutine(selectPointsAnimtation(pointType,thisPlayer));
			while(waitAnimate){
				yield return new WaitForEndOfFrame();
			}
			waitAnimate = true;
			animating = true;
			StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.DEBT, thisPlayer+1));

		}

		while(waitAnimate){
			yield return new WaitForEndOfFrame();
		}
		// Moves to the next entry. When the position equals the list count, the points round is
		// over.
		currentPlayer ++;
		GamePlay.quickOptionLoanPawns();
		bool finished = false;
		if(playerAndErnedPointsList.Count == currentPlayer){
			
			
			// Clears the tracks-moved indicators for indices 0 to startNumberOfPlayers inclusive,
			// and resets column 0 of GoodsSelected.tracksUsed to -1.
			for (int i = 0; i < gameState.startNumberOfPlayers + 1; i++){
				
				GameObject.Find("Player"+i+"TracksMoved").GetComponent<UIWidget>().alpha = 0;
				GameObject.Find("Player"+i+"TracksMoved").transform.Find("TracksMovedTxt").GetComponent<UILabel>().text = "0";
				
				for (int k = 0; k < 1; k++){
					GoodsSelected.tracksUsed[i,k] = -1;
				}
			}
			
			GoodsSelected.currentTrackPos = 1;
			
			TweenAlpha.Begin(GameObject.Find("ITVPCanvas"), 0.001f, 0);
			GamePlay.onGui = false;
			GameObject.Find("VPBtn").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("ITBtn").GetComponent<UISprite>().alpha = 1;
			// Restores the positions saved at the start and the alphas faded by
			// selectPointsAnimtation, so the popup is ready the next time it opens.
			GameObject.Find("VPBtn").transform.localPosition = vpPos;
			GameObject.Find("ITBtn").transform.localPosition = itPos;
			GameObject.Find("ITVPCanvas/PopupWindow").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("TotalPointsCanvas/CoinImg").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("TotalPointsCanvas/PointImg").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("ITVPCanvas/TotalPointsCanvas/TotalPointsTxt").GetComponent<UILabel>().alpha = 1;
			// If no player has goods left to move, the end-phase work runs on the worker thread,
			// the game continues, and finished suppresses checkPlayer below. Otherwise, outside
			// the MoveGoods phase, phasePoints is cleared and the game continues.
			if(gameState.unMovedGoogsPlayerLeft == 0){
				StartCoroutine(threadCoroutine());
				finished = true;
				if(GameObject.Find("UpgradeLoco") != null){
					GameObject.Find("UpgradeLoco").SetActive(false);
					GameObject.Find("FinishTurn").SetActive(false);
				}
				Camera.main.GetComponent<GamePlay>().continueGame();
				Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
			}
			else{
                if (gameState.gamePhase != GameState.GamePhase.MoveGoods) {
					phasePoints = false;
                    Camera.main.GetComponent<GamePlay>().continueGame();
                   
                }
			}
		}
		else{
			// More entries remain: the widgets are reset, and the next entry's points and name are
			// loaded into the popup. The IT button test uses GameState.currentPlayer's
			// incomeLevel, enabling it below 10.
			GameObject.Find("VPBtn").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("ITBtn").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("VPBtn").transform.localPosition = vpPos;
			GameObject.Find("ITBtn").transform.localPosition = itPos;
			GameObject.Find("ITVPCanvas/PopupWindow").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("TotalPointsCanvas/CoinImg").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("TotalPointsCanvas/PointImg").GetComponent<UISprite>().alpha = 1;
			GameObject.Find("ITVPCanvas/TotalPointsCanvas/TotalPointsTxt").GetComponent<UILabel>().alpha = 1;
			GameObject.Find("TotalPointsTxt").GetComponent<UILabel>().text = playerAndErnedPointsList[currentPlayer].ernedPoints.ToString();
			GameObject.Find("ITVPText").GetComponent<UILabel>().text = string.Format(Localization.Get("UpgradeVictoryIncomeTxt") ,gameState.playersOrderInfo[playerPointsList[currentPlayer]].name);
			if(gameState.playersOrderInfo[gameState.currentPlayer].incomeLevel < 10)
				GameObject.Find("ITVPCanvas/ITBtn").GetComponent<UIButton>().isEnabled = true;
			else
				GameObject.Find("ITVPCanvas/ITBtn").GetComponent<UIButton>().isEnabled = false;
		}
		if(!finished){
			Camera.main.GetComponent<GamePlay>().checkPlayer();
		}
		
		
		// animating is cleared one frame after everything else is done.
		yield return new WaitForEndOfFrame();
		animating = false;
		
	}
	
	/// <summary>
	/// Here currentPlayer is the 1-based widget number and hides the static field. Each case scales
	/// its widgets to 1.4 over 0.2 s and back. At the end, waitAnimate clears after one frame and
	/// animating 0.3 s later. When several of these run at once, the first one to finish clears the
	/// shared flags.
	/// </summary>
	public IEnumerator playerCanavsAnimate(GameState gameState, PlayerAnimateType animateType, int currentPlayer){
		Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
		float scale = 1.4f;
		switch(animateType){
			case PlayerAnimateType.COINS:
				// Sound choice for COINS. With bidSounds and tripleSound, a hammer plays and waits
				// 0.3 s, with two more when tripleBid is set. bidWait's call therefore gives three
				// hammers and about 0.9 s before the pulse. With bidSounds and no tripleSound, a
				// single hammer plays. The coin clip plays three times only when tripleSound is
				// true. All clips share the UI Root AudioSource, so each new clip replaces the
				// previous one.
				if(bidSounds && tripleSound){
					if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
						GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/hammer bid") as AudioClip;
						GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
					}
					yield return new WaitForSeconds(.3f);
					if(tripleBid){
						if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
							GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/hammer bid") as AudioClip;
							GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
						}
						yield return new WaitForSeconds(.3f);
						if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
							GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/hammer bid") as AudioClip;
							GameObject.Find("UI Root").GetComponent<AudioSource>().Play();						
						}
						yield return new WaitForSeconds(.3f);
					}
				}
				if(bidSounds && !tripleSound){
					if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
						GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/hammer bid") as AudioClip;
						GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
					}
				}
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && tripleSound){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/coin") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/MoneyImg"), 0.2f, new Vector3(scale,scale,scale));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/Player" + currentPlayer + "MoneyTxt"), 0.2f, new Vector3(scale,scale,scale));
				yield return new WaitForSeconds(.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && tripleSound){
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/MoneyImg"), 0.2f, new Vector3(1f,1f,1f));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/Player" + currentPlayer + "MoneyTxt"), 0.2f, new Vector3(1f,1f,1f));
				yield return new WaitForSeconds(.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && tripleSound){
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				yield return new WaitForSeconds(.2f);
				// Resets the sound flags so the next COINS pulse is silent unless a caller sets
				// bidSounds again.
				tripleSound = true;
				tripleBid = bidSounds = false;
				break;
			case PlayerAnimateType.DEBT:
				// The coin sound plays only while waitAnimate is true, which the points flow sets
				// before starting this animation.
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && waitAnimate){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/coin") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/BankImg"), 0.2f, new Vector3(scale,scale,scale));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/Player" + currentPlayer + "LoanTxt"), 0.2f, new Vector3(scale,scale,scale));
				yield return new WaitForSeconds(.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && waitAnimate){
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/BankImg"), 0.2f, new Vector3(1f,1f,1f));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Money/Player" + currentPlayer + "LoanTxt"), 0.2f, new Vector3(1f,1f,1f));
				yield return new WaitForSeconds(.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && waitAnimate){
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				break;
			// The locomotive pulse has no sound.
			case PlayerAnimateType.LOCO:
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "loco/PlayerLocoImg"), 0.2f, new Vector3(scale,scale,scale));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "loco/Player" + currentPlayer + "LocoTxt"), 0.2f, new Vector3(scale,scale,scale));
				yield return new WaitForSeconds(.2f);
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "loco/PlayerLocoImg"), 0.2f, new Vector3(1f,1f,1f));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "loco/Player" + currentPlayer + "LocoTxt"), 0.2f, new Vector3(1f,1f,1f));
				yield return new WaitForSeconds(.2f);
				break;
			case PlayerAnimateType.POINTS:
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && waitAnimate){
					GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/coin") as AudioClip;
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Points/PlayerPointsImg"), 0.2f, new Vector3(scale,scale,scale));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Points/Player" + currentPlayer + "PointsTxt"), 0.2f, new Vector3(scale,scale,scale));
				yield return new WaitForSeconds(.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && waitAnimate){
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}			
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Points/PlayerPointsImg"), 0.2f, new Vector3(1f,1f,1f));
				TweenScale.Begin(GameObject.Find("Player" + currentPlayer + "Points/Player" + currentPlayer + "PointsTxt"), 0.2f, new Vector3(1f,1f,1f));
				yield return new WaitForSeconds(.2f);
				if(Camera.main.GetComponent<AudioPlaySource>().isEffects() && waitAnimate){
					GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
				}
				break;
		}

		yield return new WaitForEndOfFrame();
		waitAnimate = false;
		yield return new WaitForSeconds(.3f);
		animating = false;
	}

	/// <summary>
	/// Reloads the points list from GameState; if it is null, nothing changes. The list must have
	/// at least one entry, because element 0 is read for the prompt. The IT button test uses
	/// GameState.currentPlayer, not the list entry.
	/// </summary>
	public void resetPoints(){
		GameState gameState = GameStateSingleton.getInstance();
		playerAndErnedPointsList = gameState.playerAndErnedPointsList;
		if(playerAndErnedPointsList != null){
			playerPointsList = new int[playerAndErnedPointsList.Count];
			for(int i = 0; i < playerAndErnedPointsList.Count; i++){
				playerPointsList[i] = playerAndErnedPointsList[i].playerNumber;
			}
			currentPlayer = 0;
			GameObject.Find("ITVPText").GetComponent<UILabel>().text = string.Format(Localization.Get("UpgradeVictoryIncomeTxt") ,gameState.playersOrderInfo[playerPointsList[currentPlayer]].name);
			if(gameState.playersOrderInfo[gameState.currentPlayer].incomeLevel < 10)
				GameObject.Find("ITVPCanvas/ITBtn").GetComponent<UIButton>().isEnabled = true;
			else
				GameObject.Find("ITVPCanvas/ITBtn").GetComponent<UIButton>().isEnabled = false;
		}
	}

	public void confirmState(){
		GameState gameState = GameStateSingleton.getInstance();
		// Confirms are ignored while GamePlay is animating. Otherwise input is disabled, and
		// waitForCurrentPlayer re-enables it after 2 s if the current player is human.
		if(gamePlay.animating){
			return;
		}
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		// Only the first matching branch runs. phasePoints is checked only when the phase is none
		// of the four listed.
		if(gameState.gamePhase == GameState.GamePhase.BuyCapital){
			GameObject.Find("LoanCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
			confirmLoan();
			StartCoroutine(updatePlayerFrameAnmat());
		}
		else if(gameState.gamePhase == GameState.GamePhase.Bid){
			GameObject.Find("BidCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
			GameObject.Find("BidCanvas/BidBtn").GetComponent<UIButton>().isEnabled = false;
			// checkPass must run before confirmBid so that playerPass reflects the label.
			checkPass();
			confirmBid();
			// Runs after confirmBid, so it tests the money of whoever is now current against the
			// minimum bid.
			if(gameState.playersOrderInfo[gameState.currentPlayer].moneyCount >= gameState.currentBidMinimumLevel){
				GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
			}
			else{
				GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			// The phase is read again after confirmBid, which calls GameState.bid before the label
			// is reset to its placeholder.
			if(gameState.gamePhase == GameState.GamePhase.Bid){
				GameObject.Find("ScrollNum").GetComponent<UILabel>().text = Localization.Get("BidTxt");
				int moneyCount = int.Parse(GameObject.Find("Player" + (gameState.currentPlayer+1) + "MoneyTxt").GetComponent<UILabel>().text);
			}
			StartCoroutine(updatePlayerFrameAnmat());
		}
		else if(gameState.gamePhase == GameState.GamePhase.SelectActionTiles){
			confirmActionCard();

		}
		else if(gameState.gamePhase == GameState.GamePhase.BuildTrack){
			StartCoroutine(updatePlayerFrameAnmat());
		}
		else if(phasePoints){
			confirmPointUpdate();
			StartCoroutine(updatePlayerFrameAnmat());
		}
		StartCoroutine(waitForCurrentPlayer(2f));
	}
	
	/// <summary>
	/// Waits waitTime seconds by Time.time, checking once per frame. If waitEndTurn is set, it
	/// stops and leaves input alone. Otherwise it re-enables input only when the current player is
	/// human; for other players input stays disabled.
	/// </summary>
	IEnumerator waitForCurrentPlayer(float waitTime){
		GameState gameState = GameStateSingleton.getInstance();
		float startTime = Time.time + waitTime;
		float endTime = Time.time;
		while(startTime > endTime || waitEndTurn){
			if(waitEndTurn){
				yield break;
			}
			endTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		if(gameState.playersOrderInfo[gameState.currentPlayer].isHuman){
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
		}
	}
	
	/// <summary>
	/// Moves the highlight frame to the "Player" + (index + 1) widget over 0.3 s. The frame is
	/// looked up again if the static reference is null.
	/// </summary>
	public static void updateCurrentPlayerFrame() {
		GameState gameState = GameStateSingleton.getInstance();
		int currentPlayer = gameState.currentPlayer;
		if(Setloan.playerSelectedFrame == null){
			Setloan.playerSelectedFrame = GameObject.Find("SelectedFrame");
		}
		TweenPosition.Begin(Setloan.playerSelectedFrame, 0.3f, GameObject.Find("Player"+ (currentPlayer+1)).transform.localPosition);
	}

	IEnumerator updatePlayerFrameAnmat(){
		// Waits until no animation is running and no bid wrap-up is in progress, so the frame
		// moves only after the panels have settled.
		while(animating || bidWaiting){
			yield return new WaitForEndOfFrame();
		}
		updateCurrentPlayerFrame();
	}

	
	IEnumerator actionCardWait(){
		GameState gameState = GameStateSingleton.getInstance();
		Vector3 cardPos = cardPosition[gameState.currentPlayer].transform.localPosition;
		waitEndTurn = true;
		ErrorBuildTrack error = null;
		// Tween duration runs from 0.08 s at SliderValue 0 to 0.5 s at SliderValue 1.
		float deltaTime = 0.08f + 0.42000002f * PlayerPrefs.GetFloat("SliderValue");
		float elapsedTime= 0;
		float pauseTime = 2;
		// Only cards 1 to 7 are handled; the card is locked and raised, and its zero-based key is
		// sent to GameState. Card 6 also refreshes the locomotive pawns.
		if(actionCardSelected > 0 && actionCardSelected < 8){
			GameObject.Find("ActionCard" + actionCardSelected).GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCard" + actionCardSelected).GetComponent<UISprite>().depth = 5;
			error = gameState.selectActionKey(gameState.currentPlayer, (GameState.ActionKeyType)(actionCardSelected - 1));
			if(actionCardSelected == 6){
				GamePlay.quickOptionLocoPawns();
			}
		}
		// In tutorial mode an illegal pick restores the card's scale and collider, shows the
		// error, and stops.
		if(gameState.isTutorial && !error.isLegal){
			TweenScale.Begin(GameObject.Find("ActionCard" + actionCardSelected), deltaTime, new Vector3(1f,1f,1f));
			TweenScale.Begin(GameObject.Find("ActionCardDragImg" + actionCardSelected), deltaTime, new Vector3(1f,1f,1f));
			GameObject.Find("ActionCard" + actionCardSelected).GetComponent<Collider>().enabled = true;
			StartCoroutine(animateErrorMessageTutorial(error.message));
			yield break;
		}
		// A copy of the drag image is the flying card. The original image is hidden, and the tile
		// switches to its inactive sprite.
		GameObject card = NGUITools.AddChild(GameObject.Find("ActionCardCanvas"), GameObject.Find("ActionCardDragImg" + actionCardSelected));
		GameObject.Find("ActionCardDragImg" + actionCardSelected).GetComponent<UISprite>().alpha = 0;
		GameObject.Find("ActionCard" + actionCardSelected).GetComponent<UISprite>().spriteName = "tiles_big"+actionCardSelected+"inactive";
		card.GetComponent<UISprite>().color = new Color(1,1,1,1);
		card.transform.localPosition = GameObject.Find("ActionCard"+actionCardSelected).transform.localPosition;

		// ratio turns screen pixels into NGUI virtual units. tempPause is the horizontal distance
		// as a fraction of the virtual width. Flight time goes from tempPause/2 at slider 0 to 2 ×
		// tempPause at slider 1. For example, half the width gives 0.25 s to 1 s.
		UIRoot mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		float ratio = (float)(mRoot.activeHeight) / Screen.height;
		float width = Mathf.Ceil(Screen.width * ratio);
		float tempPause = (cardPos.x - card.transform.localPosition.x) / width;
		pauseTime = (tempPause/ 2) + (( ( (tempPause *2)) - (tempPause/2)) * PlayerPrefs.GetFloat("SliderValue")) ;
		float startTime = Time.time + pauseTime;
		TweenPosition.Begin(card, pauseTime, cardPos);
		TweenScale.Begin(card, pauseTime, new Vector3(3f,3f,1f));

		TweenScale.Begin(GameObject.Find("ActionCard" + actionCardSelected), deltaTime, new Vector3(1,1,1f));

		string playerPawn = getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
		// Second stage: after the flight the card shrinks from scale 3 to 2 over 0.08 to 0.25 s.
		// Each wait polls Time.time once per frame.
		pauseTime = 0.08f + 0.17f * PlayerPrefs.GetFloat("SliderValue");
		float currentTime = Time.time;
		while(currentTime < startTime){
			currentTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		startTime = Time.time + pauseTime;
		TweenScale.Begin(card, pauseTime, new Vector3(2f,2f,1.0f));

		
		currentTime = Time.time;
		while(currentTime < startTime){
			currentTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		Destroy(card);
		GameObject.Find("ActionCardCanvas/TakeBtn").GetComponent<UIButton>().isEnabled = false;

		// The last player has picked. The card canvas fades out and hides, all seven tiles are
		// restored, and the finish and revert buttons appear. The end-phase work runs on the
		// worker thread; after it finishes, the phase icon and the tracks-to-build count are
		// refreshed.
		if(gameState.unSelectActionTypePlayerLeft == 0){
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
			Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
			TweenAlpha.Begin(gamePlay.actionCardCanvas, 0.5f, 0);
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(gamePlay.animateCanvasCoRoutine(gamePlay.actionCardCanvas, new GameObject()));
			for(int i = 1; i < 8; i++){
				GameObject.Find("ActionCard" + i).GetComponent<UISprite>().spriteName = "action_tiles"+i;
				GameObject.Find("ActionCard" + i).GetComponent<Collider>().enabled = true;
				GameObject.Find("ActionCardDragImg" + i).GetComponent<UISprite>().alpha = 1;
				GameObject.Find("ActionCardDragImg" + i).transform.localScale = new Vector3(1f,1f,1f);
			}
			
			GamePlay.continued = false;	
			gamePlay.finishBtn.SetActive(true);
			gamePlay.revertBtn.SetActive(true);
			GamePlay.onGui = false;
			StartCoroutine(threadCoroutine());
			while(threadedCo){
				yield return new WaitForEndOfFrame();
			}
			gamePlay.updateGamePhaseIcon();

            GameObject.Find("TracktoBuild").GetComponent<UIWidget>().alpha = 1;
			GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = gameState.tracksLeftToBuildForPlayer().ToString();
			yield return new WaitForSeconds(.6f);
		}

		else{
			// Another player still has to pick. The Locomotive tile stays blocked if any player
			// holds the Locomotive key or the current player's locomotive level is 6. Otherwise
			// card 6 is re-enabled.
			bool active = false;
			for(int i = 0; i < gameState.numberOfPlayers; i ++){
				if(gameState.playersOrderInfo[i].actionKeyType == GameState.ActionKeyType.Locomotive){
					active = true;
					gamePlay.blockChoosenActionCards(GameState.ActionKeyType.Locomotive);
				}
			}

			if(gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6){
				active = true;
				gamePlay.blockChoosenActionCards(GameState.ActionKeyType.Locomotive);
			}

			if(!active){
				GameObject.Find("ActionCard" + 6).GetComponent<UISprite>().spriteName = "action_tiles" + 6;
				GameObject.Find("ActionCard" + 6).GetComponent<Collider>().enabled = true;
				GameObject.Find("ActionCardDragImg" + 6).GetComponent<UISprite>().alpha = 1;
			}

			Camera.main.GetComponent<GamePlay>().checkPlayer();
			Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
			

			// The selection is cleared, and the banner shows the next player's pawn and name, with
			// the turn text only for humans.
			actionCardSelected = 0;
				GameObject.Find("ActionCardCanvas/Banner/CurrentPlayerPawn").GetComponent<UISprite>().spriteName = playerPawn;
				GameObject.Find("ActionCardCanvas/Banner/CurrentPlayerTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name;		
				
				if(gameState.playersOrderInfo[gameState.currentPlayer].isHuman){
					GameObject.Find("ActionCardCanvas/Banner/TurnTxt").GetComponent<UILabel>().enabled = true;
				}
				else{
					GameObject.Find("ActionCardCanvas/Banner/TurnTxt").GetComponent<UILabel>().enabled = false;
				}
		}
		// Brings PlayersCanvas back to depth 6. After 0.3 s, waitEndTurn is cleared so the new
		// waitForCurrentPlayer can restore input, and the frame update is started.
		GameObject.Find("PlayersCanvas").GetComponent<UIPanel>().depth = 6;
		startTime = Time.time + 0.3f;
		currentTime = Time.time;
		while(currentTime < startTime){
			currentTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		Camera.main.GetComponent<GamePlay>().playerSetup();
		waitEndTurn = false;
		StartCoroutine(waitForCurrentPlayer(0.3f));
		StartCoroutine(updatePlayerFrameAnmat());

	}

	/// <summary>
	/// Runs finishTurn on a new System.Threading.Thread while this coroutine polls IsAlive once per
	/// frame, so the main thread keeps rendering. finishTurn calls only GameState methods. The
	/// frame update is skipped in the SetUpIncomeAndPayExpense phase.
	/// </summary>
	public IEnumerator threadCoroutine(){
		threadedCo = true;
		System.Threading.Thread m_Thread = new System.Threading.Thread(finishTurn);
		m_Thread.Start();
		while(m_Thread.IsAlive){
			yield return new WaitForEndOfFrame();
		}
		GameState gameState = GameStateSingleton.getInstance();
		if(gameState.gamePhase != GameState.GamePhase.SetUpIncomeAndPayExpense){
			Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
			StartCoroutine(updatePlayerFrameAnmat());
		}
		
		threadedCo = false;
		yield break;
	}
	
	/// <summary>
	/// Calls the end-phase method that matches the current phase. Phases not listed do nothing.
	/// </summary>
	public void finishTurn(){
		GameState gameState = GameStateSingleton.getInstance();
		if(gameState.gamePhase == GameState.GamePhase.BuyCapital)//Buy Capital
			gameState.endPhaseBuyCapital();
		else if(gameState.gamePhase == GameState.GamePhase.Bid){//Bid
			gameState.endPhaseBid();
		}

		else if(gameState.gamePhase == GameState.GamePhase.SelectActionTiles){
			gameState.endPhaseSelectActionKey();
		}
		else if(gameState.gamePhase == GameState.GamePhase.BuildTrack){
			gameState.endPhaseBuild();
        }
		else if(gameState.gamePhase == GameState.GamePhase.MoveGoods){
			gameState.endPhaseMoveGoods();
		}
		else if(gameState.gamePhase == GameState.GamePhase.SetUpIncomeAndPayExpense){
			
			gameState.endPhaseSetUpIncomeAndPayExpense();
		}

	}

	/// <summary>
	/// For about 1 s it disables input and the pass, bid and increase controls again every 0.1 s.
	/// It then plays a triple hammer on latestPlayer's money, and after 1 s swaps the bid canvas
	/// for the action-card canvas, waiting until that canvas is active.
	/// </summary>
	IEnumerator bidWait(int latestPlayer){
		float startTime = Time.time;
		float endTime = startTime + 1;
		while(startTime < endTime){
			GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
			GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
			GameObject.Find("BidCanvas/PassBtn").GetComponent<Collider>().enabled = false;
			GameObject.Find("BidCanvas/BidBtn").GetComponent<Collider>().enabled = false;
			GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<Collider>().enabled = false;
			startTime = Time.time;
			yield return new WaitForSeconds(0.1f);
		}
		GameState gameState = GameStateSingleton.getInstance();
		animating = true;
		bidSounds = true;
		tripleBid = true;
		StartCoroutine(playerCanavsAnimate(gameState, PlayerAnimateType.COINS, latestPlayer+1));
		yield return new WaitForSeconds(1f);
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		StartCoroutine(gamePlay.animateCanvasCoRoutine(gamePlay.bidCanvas, gamePlay.actionCardCanvas));
		yield return new WaitForSeconds(1.1f);
		while(!gamePlay.actionCardCanvas.activeInHierarchy){
			yield return new WaitForEndOfFrame();
		}
		// Availability indices are 0-based and card names are 1-based: index 6 greys out card 7,
		// index 4 greys out card 5, and index 5 blocks the Locomotive card.
		if(!gameState.getAvalibleActionKeys()[6]){
			GameObject.Find("ActionCard" + 7).GetComponent<UISprite>().spriteName = "tiles_big"+(7)+"inactive";
			GameObject.Find("ActionCard" + 7).GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg" + 7).GetComponent<UISprite>().alpha = 0;
		}
		if(!gameState.getAvalibleActionKeys()[4]){
			GameObject.Find("ActionCard" + 5).GetComponent<UISprite>().spriteName = "tiles_big"+(5)+"inactive";
			GameObject.Find("ActionCard" + 5).GetComponent<Collider>().enabled = false;
			GameObject.Find("ActionCardDragImg" + 5).GetComponent<UISprite>().alpha = 0;
		}
		if(!gameState.getAvalibleActionKeys()[5]){
			
			gamePlay.blockChoosenActionCards(GameState.ActionKeyType.Locomotive);
			
		}
		
		// The bid end-phase runs on the worker thread, and bidWaiting is cleared only after it
		// finishes. Input is left disabled when this ends.
		StartCoroutine(threadCoroutine());
		while(threadedCo){
			yield return new WaitForEndOfFrame();
		}
		bidWaiting = false;
		if(gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6){
			gamePlay.blockChoosenActionCards(GameState.ActionKeyType.Locomotive);
		}
		Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
		Camera.main.GetComponent<GamePlay>().playerSetup();
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		string playerPawn = getPawn(gameState.playersOrderInfo[gameState.currentPlayer].playerPawnColor);
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		yield return new WaitForSeconds(.4f);
	}
}
