/*
 * Holds one player's serializable state: identity, colour, AI kind, economy counters, chosen
 * action key and UI panel choices, plus the economic rules that act on them. buyCapital trades
 * income level for money. collectIncomeAndPayExpenses settles a turn and can mark bankruptcy. The
 * two scoring methods turn the counters into a final score and a tie-breaking ranking value.
 */
using System;

[System.Serializable]
public class PlayerInfo{
	
	public enum QuickOptionCanvas
	{
		None,
		Points,
		Lovomotive,
		Goods,
		InclomeLevel
	}
	
	public enum BottomTrackCanvas
	{
		None,
		Cities,
		Rails
	}

	
	//members
	public enum PlayerColor
	{	
		None,
		colorP1,
		colorP2,
		colorP3,
		colorP4,
		colorP5,
		colorP6,
		unOwned
	}
	
	public int playerNumber;
	
	public PlayerInfo.PlayerColor color;
	
	public PlayerInfo.PlayerColor playerPawnColor;
	
	public int locomotiveLevel;
	public int victoryPoint;
	public int incomeLevel;
	public int moneyCount;
	
	public GameState.ActionKeyType actionKeyType;
	public GameState.ActionKeyType actionKeyTypeUsed;
		
	public int numberOfLinks;
	public int bidedValue;
	
	
	public bool isBankrupt;
	
	public string name;
	
	public bool isHuman;
	
	public AIPlayer.AIPlayerKind aiPlayerKind;
	
	public bool hasBided;
	
	public PlayerInfo.BottomTrackCanvas bottomTrackCanvas;
	public PlayerInfo.QuickOptionCanvas quickOptionCanvas;

	public int moneyNeededToBuild;
	public int param4;

	public PlayerInfo()
	{
		initElements();
	}

	/// <summary>
	/// The number is cast straight to PlayerColor, so 1 gives colorP1 and 6 gives colorP6; above 6
	/// throws. Player 1 is the only human. Every player starts with the Hard2 AI kind, and players
	/// 1 to 3 get fixed names.
	/// </summary>
	public PlayerInfo (int playerNumber)
	{
		
		this.playerNumber = playerNumber;
		
		bottomTrackCanvas = BottomTrackCanvas.None;
		quickOptionCanvas = QuickOptionCanvas.None;
		if(playerNumber <=6)
		{
			color = (PlayerColor) playerNumber;
		}
		else
		{
			throw new System.ApplicationException("gracz nei moze miec numeru wyzszego niz 6");
		}
		this.name = "player" + playerNumber.ToString();
		
		initElements ();
		
		if (playerNumber == 1) {
			this.isHuman = true;

			this.aiPlayerKind = AIPlayer.AIPlayerKind.Hard2;
		} else {
			this.isHuman = false;

			this.aiPlayerKind = AIPlayer.AIPlayerKind.Hard2;
		}
		
		playerPawnColor = color;
		
		if (playerNumber == 2) {
			name = "Harold";
		}
		if (playerNumber == 1) {
			name = Localization.Get("HumanName");
		}
		if (playerNumber == 3) {
			name = "Edmund";
		}
	}
	private void initElements()
	{
		locomotiveLevel = 1;
		moneyCount = 0;
		incomeLevel = 0;
		numberOfLinks = 0;
		actionKeyType = GameState.ActionKeyType.None;
		actionKeyTypeUsed = GameState.ActionKeyType.None;
		isBankrupt = false;
		
	}
	
	/// <summary>
	/// Example: incomeLevel 3 allows at most 13 units.
	/// </summary>
	public int maxCapitalToBuy()
	{
		return 10+incomeLevel;
	}
	
	/// <summary>
	/// Each unit lowers income by 1 and adds 5 money, so buying 3 gives income -3 and money +15.
	/// Amounts above maxCapitalToBuy are rejected and nothing changes.
	/// </summary>
	public ErrorBuildTrack buyCapital(int howMuchLowerIncomeLevel)
	{
		if (howMuchLowerIncomeLevel >maxCapitalToBuy()) {
			return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, SteamLocalizationManager.get("NotEnoughIncomeTrackTXT")); 
		}
		
		incomeLevel -= howMuchLowerIncomeLevel;
		moneyCount +=5*howMuchLowerIncomeLevel;

		return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, "");
	}
	
	//return false if player loses
	public bool collectIncomeAndPayExpenses()
	{
		
		moneyCount+=incomeLevel;
		
		moneyCount-=locomotiveLevel;
		
		//LOSE VICTORY POINTS IF NEGATIVE INCOME OR RETURN FALSE IF NO VICTORY POINTS
		while(moneyCount<0)
		{
			moneyCount+=2;
			victoryPoint--;
		}

		while (victoryPoint<0 ) {

			incomeLevel-=1;
			victoryPoint++;
		}
		
		if (incomeLevel<-10) {
			
			int loseVictoryPoints = -10-incomeLevel;

			isBankrupt = true;
			
			moneyCount=-2*loseVictoryPoints;
			incomeLevel=-10;
			numberOfLinks=0;

			return false;
		} else {
			
			return true;
		}
	}

	/// <summary>
	/// Example: VP 10, links 4, income 5 gives 14 + 2 = 16. Income -3 instead gives 14 - 6 = 8,
	/// since negative income counts double and positive income counts half, rounded down.
	/// </summary>
	public int calculateModyfiedVictoryPoint()
	{
		int vp = victoryPoint + numberOfLinks;
		
		if (incomeLevel < 0) {
			vp+=2*incomeLevel;
		} else {
			vp+=incomeLevel/2;
		}

		return vp;
	}

	/// <summary>
	/// Weights the score by 1000 and income by 10, then adds the ordinal of the used action key.
	/// Score ranks first, then income, then action key.
	/// </summary>
	public int calculateModyfiedVictoryPointExtra()
	{
		int vp = 1000 * calculateModyfiedVictoryPoint ();

		vp+= 10* incomeLevel;

		vp += (int) actionKeyTypeUsed; //if tie first will be who had action key
		
		return vp;
	}

	void Start () {

	}
	
	void Update () {
		
	}
}
