/*
 * Steps values shown on a UILabel in the loan and bid dialogs and keeps their arrow and bid
 * buttons enabled to match. The label shows either a localized pass word, a localized bid word or
 * a number; each handler checks which before parsing. Loans run from 0 to maxCapitalToBuy for the
 * current player and show 5 coins per step in CoinTxt. Bids run from currentBidMinimumLevel up to
 * the player's money.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCounter : MonoBehaviour
{
	private const int minLoan = 0;
	private GameObject loanCanvas;
	private string passedValue;
    private string bidedValue;
	
	/// <summary>
	/// The localized words are fetched once and later compared by text. LoanCanvas is cached here
	/// because GameObject.Find returns only active objects, so it could not be found again after
	/// showMap deactivates it.
	/// </summary>
	void Start(){
		passedValue = Localization.Get ("PassTxt");
        bidedValue = Localization.Get("BidTxt");
		loanCanvas = GameObject.Find ("LoanCanvas");
	}
	
	/// <summary>
	/// Sets the label to the pass word unless it already shows it and the player can afford the
	/// minimum bid. Bid stays enabled and decrease goes off; increase comes on only if the player
	/// has at least the minimum.
	/// </summary>
	public void passValue(){
		GameState gameState = GameStateSingleton.getInstance();
		
        if (gameObject.GetComponent<UILabel>().text != passedValue || gameState.playersOrderInfo[gameState.currentPlayer].moneyCount < gameState.currentBidMinimumLevel)
        {
            GameObject.Find("BidCanvas/BidBtn").GetComponent<UIButton>().isEnabled = true;
            GameObject.Find("BidCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
            if (gameState.playersOrderInfo[gameState.currentPlayer].moneyCount >= gameState.currentBidMinimumLevel)
            {
                GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
            }
            gameObject.GetComponent<UILabel>().text = passedValue;
        }
	}

    public void bidValue()
    {

        GameState gameState = GameStateSingleton.getInstance();
        // Jumps to the minimum bid when affordable, turning increase off if that uses all the
        // player's money; if not affordable nothing changes.
        if (gameState.playersOrderInfo[gameState.currentPlayer].moneyCount >= gameState.currentBidMinimumLevel)
        {
            gameObject.GetComponent<UILabel>().text = gameState.currentBidMinimumLevel.ToString();

            if (gameState.currentBidMinimumLevel == gameState.playersOrderInfo[gameState.currentPlayer].moneyCount)
            {
                GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
            }
        }
      
    }
	
	public void IncLoanNum(){
		
		GameState gameState = GameStateSingleton.getInstance();
		
		string s = gameObject.GetComponent<UILabel>().text;
		// int.Parse throws if the label does not hold a number.
		int i = int.Parse(s);
		
		// Example: max 4, label 3 becomes 4, increase is disabled and CoinTxt shows 20. At the max
		// the value stays, but CoinTxt is still rewritten.
		if (i < gameState.maxCapitalToBuy(gameState.currentPlayer)) {
			i += 1;
			
			if(i == gameState.maxCapitalToBuy(gameState.currentPlayer))
			{
				GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			//--reenable when button is higher than 0
			GameObject.Find("LoanCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = true;
			
		}
		
		GameObject.Find ("CoinTxt").GetComponent<UILabel> ().text = (i * 5).ToString ();
		gameObject.GetComponent<UILabel> ().text = i.ToString ();
		
	}

    /// <summary>
    /// From the pass word it jumps to the minimum via bidValue, and from the bid word to the
    /// minimum if affordable. A number gains 1 up to the player's money. Example: minimum 10, money
    /// 12: label 10 becomes 11 with decrease enabled, then 12 with increase disabled.
    /// </summary>
    public void IncBidNum()
	{
        GameState gameState = GameStateSingleton.getInstance();
        GameObject.Find("BidCanvas/BidBtn").GetComponent<UIButton>().isEnabled = true;
        if (gameObject.GetComponent<UILabel>().text == passedValue)
        {
            bidValue();
		}
        else if (gameObject.GetComponent<UILabel>().text == bidedValue)
        {
            if (gameState.currentBidMinimumLevel <= gameState.playersOrderInfo[gameState.currentPlayer].moneyCount)
            {
                gameObject.GetComponent<UILabel>().text = gameState.currentBidMinimumLevel.ToString();

                if (gameState.currentBidMinimumLevel == gameState.playersOrderInfo[gameState.currentPlayer].moneyCount)
                {
                    GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
                }
            }
        }
		else
		{
        string s = gameObject.GetComponent<UILabel>().text;
        int i = int.Parse(s);
        if (i < gameState.playersOrderInfo[gameState.currentPlayer].moneyCount)
        {
            i += 1;

        }
        if (i == gameState.playersOrderInfo[gameState.currentPlayer].moneyCount)
        {
            GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = false;
        }

        if (i > gameState.currentBidMinimumLevel)
        {
            GameObject.Find("BidCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = true;
        }
        gameObject.GetComponent<UILabel>().text = i.ToString();
	}

	}

    /// <summary>
    /// Mirrors IncBidNum downward: the word labels jump to the minimum bid, and a number drops by 1
    /// but not below the minimum. Decrease turns off on reaching it, and increase is reenabled
    /// first.
    /// </summary>
    public void DecBidNum()
	{
        GameState gameState = GameStateSingleton.getInstance();
        GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;

        if (gameObject.GetComponent<UILabel>().text == passedValue)
        {
            bidValue();
		}
        else if (gameObject.GetComponent<UILabel>().text == bidedValue)
        {
            if (gameState.currentBidMinimumLevel <= gameState.playersOrderInfo[gameState.currentPlayer].moneyCount)
            {
                gameObject.GetComponent<UILabel>().text = gameState.currentBidMinimumLevel.ToString();
            }
        }
		else
		{
        string s = gameObject.GetComponent<UILabel>().text;

		if(!s.Equals(passedValue))
		{
			int i = int.Parse(s);
			if (i > gameState.currentBidMinimumLevel)
			{
				i -= 1;
				
			}
			if (i == gameState.currentBidMinimumLevel)
			{
				GameObject.Find("BidCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			

			gameObject.GetComponent<UILabel>().text = i.ToString();
			}
		}
		

	}
	
	public void DecLoanNum(){
		string s = gameObject.GetComponent<UILabel>().text;
		int i = int.Parse(s);
		
		// Stops at minLoan; example: label 1 becomes 0, decrease is disabled, increase enabled and
		// CoinTxt shows 0.
		if (i > minLoan) {
			i -=1;
			
			if(i == minLoan)
			{
				GameObject.Find("LoanCanvas/DecreaseArrow").GetComponent<UIButton>().isEnabled = false;
			}
			GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().isEnabled = true;
		}
		
		GameObject.Find ("CoinTxt").GetComponent<UILabel> ().text = (i * 5).ToString ();
		gameObject.GetComponent<UILabel>().text = i.ToString();
	}
	
	/// <summary>
	/// showMap deactivates LoanCanvas and hideMap reactivates it, both through the reference cached
	/// in Start.
	/// </summary>
	public void showMap(){
		loanCanvas.gameObject.SetActive (false);
		
	}
	
	public void hideMap(){
		loanCanvas.gameObject.SetActive (true);
		
	}
	
}
