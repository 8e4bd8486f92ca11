/*
 * Sets up the title menu. On Start it gives the four menu labels the width of the widest one,
 * fades the menu in, and records the buttons' resting positions in SaveGam. Start does nothing
 * until a language is stored in PlayerPrefs. hideNumPlayerCanvas reads the chosen player count,
 * rebuilds the game state and hides surplus player panels, and initPlayerTempDetails relies on the
 * playerNumber it sets. The start and load methods set static GamePlay flags and then load the
 * CameraStaging scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

	
	public class DisableStartCanavs : MonoBehaviour {
		public GameObject selectPlayerCanvas;
		private int NumOfPlayers;
		private int playerNumber;
		private const int numOfBtns = 4;
		
		void Start(){
			string language = PlayerPrefs.GetString("Language");
			
			// With no language saved, the menu setup is skipped for this load.
			if(language == string.Empty){
				return;
			}
			
			if (selectPlayerCanvas != null) {
				selectPlayerCanvas.SetActive (false);
			}
			
			// Highest player panel index; hideUnusedPlayers counts down from it.
			NumOfPlayers = 5;
			

			
			
			// Keeps the largest of the four label widths. Example: widths 120, 150, 90 and 110
			// give 150.
			float longest = GameObject.Find ("NewLabelTxt/Label").GetComponent<UIWidget> ().width;
			float length =  GameObject.Find ("LoadLabelTxt/Label").GetComponent<UIWidget> ().width;
			
			if(length > longest){
				longest = length;
			}
			
			length =  GameObject.Find ("HelpLabelTxt/Label").GetComponent<UIWidget> ().width;
			
			if(length > longest){
				longest = length;
			}
			
			length =  GameObject.Find ("OptionsLabelTxt/Label").GetComponent<UIWidget> ().width;
			
			
			
			if(length > longest){
				longest = length;
			}
			
			// ClampContent keeps each label at its assigned size, so the shared width set below
			// holds.
			GameObject.Find ("NewLabelTxt/Label").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ClampContent;
			GameObject.Find("LoadLabelTxt/Label").GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ClampContent;
			GameObject.Find("HelpLabelTxt/Label").GetComponent<UILabel>().overflowMethod= UILabel.Overflow.ClampContent;
			GameObject.Find("OptionsLabelTxt/Label").GetComponent<UILabel>().overflowMethod= UILabel.Overflow.ClampContent;
			
			GameObject.Find ("NewLabelTxt/Label").GetComponent<UILabel>().width = (int)longest;
			GameObject.Find ("LoadLabelTxt/Label").GetComponent<UILabel>().width = (int)longest;
			GameObject.Find ("HelpLabelTxt/Label").GetComponent<UILabel>().width = (int)longest;
			GameObject.Find ("OptionsLabelTxt/Label").GetComponent<UILabel>().width = (int)longest;

            StartCoroutine (tweenAlpha ());
		}
		
		IEnumerator tweenAlpha() {
			
			// Hides buttons and labels almost at once, so the resize is not seen.
			TweenAlpha.Begin (GameObject.Find("NewGame/NewLabelTxt"), 0.01f, 0);
			TweenAlpha.Begin (GameObject.Find("LoadSave/LoadLabelTxt"), 0.01f, 0);
			TweenAlpha.Begin (GameObject.Find("Help/HelpLabelTxt"), 0.01f, 0);
			TweenAlpha.Begin (GameObject.Find("Options/OptionsLabelTxt"), 0.01f,0);
			TweenAlpha.Begin (GameObject.Find("NewGame"), 0.01f, 0);
			TweenAlpha.Begin (GameObject.Find("LoadSave"), 0.01f, 0);
			TweenAlpha.Begin (GameObject.Find("Help"), 0.01f, 0);
			TweenAlpha.Begin (GameObject.Find("Options"), 0.01f,0);
			
			// Polls every 0.1 s until the New and Help labels report the same width, taken as the
			// sign that the width change has applied.
			while(GameObject.Find ("NewLabelTxt/Label").GetComponent<UIWidget> ().width != GameObject.Find ("HelpLabelTxt/Label").GetComponent<UIWidget> ().width){
				yield return new WaitForSeconds(0.1f);
			}

            TweenAlpha.Begin(GameObject.Find("MainPage"), 0.6f, 1f);
			
			// wait for animation to set starting position for items
			yield return new WaitForSeconds(0.2f);
			
			// Positions are read only after the wait, and the stored values become the resting
			// spots kept in SaveGam.
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().newGamePos = GameObject.Find("NewGame").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().loadGamePos = GameObject.Find("LoadSave").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().helpPos = GameObject.Find("Help").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().optionsPos = GameObject.Find("Options").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().newGamePosTxt = GameObject.Find ("NewGame/NewLabelTxt").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().loadGamePosTxt = GameObject.Find("LoadSave/LoadLabelTxt").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().helpPosTxt = GameObject.Find("Help/HelpLabelTxt").transform.localPosition;
			GameObject.Find("BackgroundImg").GetComponent<SaveGam>().optionsPosTxt = GameObject.Find("Options/OptionsLabelTxt").transform.localPosition;
			
			bool continueGame = GameStateSingleton.isAnyGameToContinue ();
			
			// The load button and its label are enabled only when a saved game exists.
			if(!continueGame){
				GameObject.Find("LoadSave").GetComponent<UIButton>().isEnabled = false;
				GameObject.Find("LoadLabelTxt").GetComponent<UIButton>().isEnabled = false;
			}else{
				GameObject.Find("LoadSave").GetComponent<UIButton>().isEnabled = true;
				GameObject.Find("LoadLabelTxt").GetComponent<UIButton>().isEnabled = true;
			}
			
			GameObject.Find("NewGame").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("NewLabelTxt").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("Help").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("HelpLabelTxt").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("Options").GetComponent<UIButton>().isEnabled = true;
			GameObject.Find ("OptionsLabelTxt").GetComponent<UIButton>().isEnabled = true;
			TweenAlpha.Begin (GameObject.Find("NewGame/NewLabelTxt"), 0.6f, 1);
			TweenAlpha.Begin (GameObject.Find("LoadSave/LoadLabelTxt"), 0.6f, 1);
			TweenAlpha.Begin (GameObject.Find("Help/HelpLabelTxt"), 0.6f, 1);
			TweenAlpha.Begin (GameObject.Find("Options/OptionsLabelTxt"), 0.6f,1);
			TweenAlpha.Begin (GameObject.Find("NewGame"), 0.6f, 1);
			TweenAlpha.Begin (GameObject.Find("LoadSave"), 0.6f, 1);
			TweenAlpha.Begin (GameObject.Find("Help"), 0.6f, 1);
			TweenAlpha.Begin (GameObject.Find("Options"), 0.6f,1);
			yield return new WaitForSeconds(0.6f);
			
		}
		public void hideNumPlayerCanvas(){
			
			// The state is reset before initInstance so the new game starts from a fresh state.
			GameStateSingleton.resetGameState ();
			// The Text must hold a plain integer; any other text makes int.Parse throw a
			// FormatException.
			playerNumber = int.Parse(GameObject.Find ("NumofPlayers").GetComponent<Text> ().text);


			GameStateSingleton.initInstance (playerNumber);
			
			GameObject.Find("NumberOfPlayersCanvas").SetActive(false);
			selectPlayerCanvas.SetActive(true);
			hideUnusedPlayers();
			
		}
		
		void hideUnusedPlayers(){
			// Example: playerNumber 3 with NumOfPlayers 5 deactivates Player5 and then Player4,
			// leaving the count at 3. Hidden panels are not reactivated by later calls.
			while(playerNumber < NumOfPlayers){
				GameObject.Find ("Player"+NumOfPlayers).SetActive(false);
				NumOfPlayers--;
			}
			
		}
		
		public void startGame(){
			Application.LoadLevel("CameraStaging");
		}

        public void loadGame()
		{
			// Static flags keep their values across Application.LoadLevel, so the flag is set
			// before the load.
			GamePlay.loadGame = true;
			Application.LoadLevel("CameraStaging");
		}
		
		public void loadAutoGame()
		{
			GamePlay.loadAutoGame = true;
			Application.LoadLevel("CameraStaging");
		}
		
		public void initPlayerTempDetails(){
			GameState gameState = GameStateSingleton.getInstance();
			
			string[] players = new string[playerNumber];
			// Indexes are one-based here and written to i-1. An empty input field gets the name
			// "Player " followed by the number.
			for(int i = 1; i <= gameState.numberOfPlayers; i++){
				
				InputField tempInputField = GameObject.Find ("Player"+i).GetComponentInChildren<InputField>();
				
				if(tempInputField.text == string.Empty){
					
					gameState.playersOrderInfo[i-1].name = "Player "+i; 
					
					
				}else{
					
					gameState.playersOrderInfo[i-1].name = GameObject.Find ("Player"+i).GetComponentInChildren<InputField>().text; 
				}
				
			}
			
		}
		
		
	}
