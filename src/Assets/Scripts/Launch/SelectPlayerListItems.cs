/*
 * Builds and maintains the NGUI player-setup list on the launch screen, keeping each row in step
 * with the SaveGam players list and the shared SaveGam.colors slots. createPlayerList is the entry
 * point. It restores rows saved in PlayerPrefs for the chosen board map, or builds the minimum
 * count with a human first and default bots after it. addPlayer and removePlayer then grow or
 * shrink the list one row at a time at its end, switching the Add and Remove buttons on or off at
 * the minimum and maximum. Rows are found by the name "PlayerListItem" plus a 1-based number, so
 * row n pairs with players[n-1], and getPlayerNames and removePlayerList depend on that pairing.
 */
using UnityEngine;

public class SelectPlayerListItems : MonoBehaviour
{
		public GameObject playerListitem;
		public GameObject AddRemovePlayerListItem;
		public GameObject brownStar;
		/// <summary>
		/// Scratch references to the row and star most recently created; they are overwritten on
		/// every creation and not read across calls.
		/// </summary>
		private GameObject tempClone, starClone;
		private bool loadedPrefs;
		
		/// <summary>
		/// Count of rows currently shown, which is also the 1-based number of the last row;
		/// addPlayer and removePlayer use it to name, find and index that row.
		/// </summary>
		public int totalPlayers;
		/// <summary>
		/// Bounds set by createPlayerList; addPlayer does nothing at the maximum and removePlayer
		/// does nothing at the minimum.
		/// </summary>
		private int minPlayerList, maxPlayerList;
		/// <summary>
		/// Localization keys appended to bot names, picked by 0-based row index; with six entries,
		/// a bot row index must stay below 6.
		/// </summary>
		public static string[] nutralNames = new string[]{"CaseyName","DakotaName","HarleyName","JordanName","JusticeName","PeytonName"};
	
		/// <summary>
		/// Sets both totalPlayers and the minimum to minPlayer first, because the saved-list path
		/// below may overwrite totalPlayers with the number of rows it actually restores.
		/// </summary>
		public void createPlayerList (int minPlayer, int maxPlayer, int boardMap)
		{
			minPlayerList = totalPlayers = minPlayer;
			maxPlayerList = maxPlayer;
			
			// Whether a "Map"+boardMap key exists decides between restoring saved rows and
			// building the default list.
			if (PlayerPrefs.HasKey ("Map" + boardMap)) {
				createPrefsPlayerList (boardMap);
				return;
			}

			string nameP = null;
			int y = 0, z = 0, x = 0;
			
			for (int i = 0; i < minPlayer; i++) {
				tempClone = NGUITools.AddChild (GameObject.Find ("PlayerList"), playerListitem);
				string playerName = Localization.Get("PlayerName") + (i + 1); 
				tempClone.transform.Find ("PlayerName/PlayerNameTxt").GetComponent <UILabel> ().text = playerName;
				nameP = playerName;
				tempClone.transform.Find ("PlayerColor").GetComponent <PlayerPawnClickedd> ().pos = i;
				tempClone.transform.Find ("AIChar").GetComponent <OnPlayerAISelect> ().pos = i;
				tempClone.name = "PlayerListItem" + (i + 1);
				tempClone.transform.Find ("PlayerName/PlayerPlace").GetComponent <UILabel> ().text = (i + 1) + ".";

				// Row 0 becomes a human with colorP1 and marks colors[0]; every later row is a bot
				// added with PlayerColor.None, so no color slot is marked for it.
				if (i == 0) {
						// setting default player list
					tempClone.transform.Find ("PlayerType/AiImg").GetComponent <UISprite> ().alpha = 0.4f;
					GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players.Add (new PlayerSetupList (Localization.Get("PlayerName") + (i + 1), false /*isBot*/,
					                                                                                             PlayerInfo.PlayerColor.colorP1));
					tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().playerBot = false;
					tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().pos = i;
					SaveGam.colors[i] = 1;
				} else {
					tempClone.transform.Find ("AIChar").GetComponent<BoxCollider>().enabled = true;
					// Bot defaults come from the map's default AI info; its first three feature
					// values become the star counts x, y and z.
					AI_Info aiInfo = GameStateSingleton.getAIPlayerDefault((Board.MapType)boardMap);
					string botName = aiInfo.name + " " + Localization.Get(nutralNames[i]); 
					tempClone.transform.Find ("PlayerName/PlayerNameTxt").GetComponent <UILabel> ().text = botName;
					nameP = botName;
					AIPlayer.AIPlayerKind kind = aiInfo.aiPlayerKind;
					x = aiInfo.aifeatures[0].val;
					y = aiInfo.aifeatures[1].val;
					z = aiInfo.aifeatures[2].val;
					// A star is added to a grid while j < value, so each grid gets min(value, 5)
					// stars; for example, x = 3 adds stars at j = 0, 1 and 2 in StarGrid0, and 0
					// adds none. The grids are found through the row's name, which is why
					// tempClone.name is set earlier.
					for (int j = 0; j < 5; j++) {
						if (j <= x - 1) {
							starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid0"), brownStar);
						}
						if (j <= y - 1) {
							starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid1"), brownStar);
						}
						if (j <= z - 1) {
							starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid2"), brownStar);
						}
					}
					GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players.Add ( 
					                                                                         new PlayerSetupList (nameP, true, PlayerInfo.PlayerColor.None, x, y, z, kind));
				
					tempClone.transform.Find ("PlayerType/PlayerImg").GetComponent <UISprite> ().alpha = 0.4f;
					tempClone.transform.Find ("PlayerColor/BackGroundColorImg").GetComponent <UISprite> ().spriteName = "gfx_pawn_place_02";
					tempClone.transform.Find ("PlayerColor/BackGroundColorImg/PlayerColorImg").GetComponent <UISprite> ().spriteName = "gfx_pawn_place_02";
					// Moves the type toggle to the EndPos marker, the position every builder in
					// this class uses for bot rows.
					tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").transform.localPosition = tempClone.transform.Find ("PlayerType/PlayerImg/EndPos").transform.localPosition;
					tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().playerBot = true;
					tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().pos = i;
				}
			}

			// The default path leaves exactly minPlayer rows, so Remove starts disabled; Add is
			// left as it is.
			GameObject.Find ("Remove").GetComponent <UIButton> ().isEnabled = false;
			
			// Reposition lays out the rows added above inside the grid.
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().Reposition ();
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().enabled = true;
		}
		
		/// <summary>
		/// Reads keys of the form "Player{n}…{boardMap}" for n from 1 up to the maximum, and stops
		/// at the first n whose saved name is empty.
		/// </summary>
		private void createPrefsPlayerList (int boardMap)
		{
			int x = 0, y = 0, z = 0;
			string nameP = null;
			AIPlayer.AIPlayerKind kind = AIPlayer.AIPlayerKind.Regular;;
			// Accepts "True" as well as "true", since bool.ToString writes "True"; a missing key
			// defaults to "false".
			string swapSetting = PlayerPrefs.GetString ("SetSwapPlayer" + boardMap, "false");
			if (swapSetting.Equals ("True") || swapSetting.Equals ("true")) {
				GameObject.Find ("SwapPlayerCheck").GetComponent <UISprite> ().spriteName = "checkbox_on";
				SaveGam.checkSwap = true;
			} else {
				GameObject.Find ("SwapPlayerCheck").GetComponent <UISprite> ().spriteName = "checkbox_off";
				SaveGam.checkSwap = false;
			}

			for (int i = 0; i < maxPlayerList; i++) {
				// Star counts are reset for each row, so human rows pass zeros; kind is not reset
				// here.
				x = y = z = 0;
				if (PlayerPrefs.GetString ("Player" + (i + 1) + "Name" + boardMap) != string.Empty) {
					tempClone = NGUITools.AddChild (GameObject.Find ("PlayerList"), playerListitem);
					string playerName = PlayerPrefs.GetString ("Player" + (i + 1) + "Name" + boardMap);
					tempClone.transform.Find ("PlayerName/PlayerNameTxt").GetComponent <UILabel> ().text = playerName;
					nameP = playerName;
					tempClone.transform.Find ("PlayerColor").GetComponent <PlayerPawnClickedd> ().pos = i;
					tempClone.transform.Find ("AIChar").GetComponent <OnPlayerAISelect> ().pos = i;
					tempClone.name = "PlayerListItem" + (i + 1);
					tempClone.transform.Find ("PlayerName/PlayerPlace").GetComponent <UILabel> ().text = (i + 1) + ".";
					// A stored value of 1 takes the human branch; any other value, including the 0
					// returned for a missing key, builds a bot row.
					int isHuman = PlayerPrefs.GetInt ("Player" + (i + 1) + "Bot" + boardMap);
					bool isBotF = false;
					if (isHuman == 1) {
						tempClone.transform.Find ("PlayerType/AiImg").GetComponent <UISprite> ().alpha = 0.4f;
						tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().playerBot = false;
						tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().pos = i;
						isBotF = false;
					} else {
						x = PlayerPrefs.GetInt ("Player" + (i + 1) + "star0" + boardMap);
						y = PlayerPrefs.GetInt ("Player" + (i + 1) + "star1" + boardMap);
						z = PlayerPrefs.GetInt ("Player" + (i + 1) + "star2" + boardMap);
						// The AI kind is stored as an int and cast back to the enum.
						kind = (AIPlayer.AIPlayerKind)PlayerPrefs.GetInt ("Player" + (i + 1) + "PlayerKind" + boardMap);
						tempClone.transform.Find ("AIChar").GetComponent<BoxCollider>().enabled = true;
						for (int j = 0; j < 5; j++) {
							if (j <= x - 1) {
								starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid0"), brownStar);
							}
							if (j <= y - 1) {
								starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid1"), brownStar);
							}
							if (j <= z - 1) {
								starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid2"), brownStar);
							}
						}

						tempClone.transform.Find ("PlayerType/PlayerImg").GetComponent <UISprite> ().alpha = 0.4f;
						tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().playerBot = true;
						tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().pos = i;
						tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").transform.localPosition = tempClone.transform.Find ("PlayerType/PlayerImg/EndPos").transform.localPosition;
						isBotF = true;
					}

					// Colors are stored 1-based and colors is indexed from 0, so a stored 3 marks
					// colors[2]; the stored value must be at least 1.
					int colorIndex = PlayerPrefs.GetInt ("Player" + (i + 1) + "Color" + boardMap);
					SaveGam.colors[colorIndex-1] = 1;
					GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players.Add (new PlayerSetupList (nameP, isBotF, (PlayerInfo.PlayerColor)colorIndex, x, y, z, kind));

					string newSpriteName = ChoosePawnColor.getSpriteName((PlayerInfo.PlayerColor)colorIndex);
					tempClone.transform.Find ("PlayerColor/BackGroundColorImg/PlayerColorImg").GetComponent <UISprite> ().spriteName = newSpriteName;

				} else {
					// The first empty name ends the list after i restored rows, so totalPlayers
					// becomes i. Remove is disabled only when that equals the minimum, and the
					// early return leaves Add enabled.
					totalPlayers = i;
					if (i == minPlayerList) {
						GameObject.Find ("Remove").GetComponent <UIButton> ().isEnabled = false;
					}
					GameObject.Find ("PlayerList").GetComponent <UIGrid> ().Reposition ();
					GameObject.Find ("PlayerList").GetComponent <UIGrid> ().enabled = true;
					
					return;
				}
			}
			
			// Reached only when every slot up to the maximum had a saved name, so no more rows can
			// be added.
			totalPlayers = maxPlayerList;
			GameObject.Find ("Add").GetComponent <UIButton> ().isEnabled = false;
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().Reposition ();
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().enabled = true;
		}
	
		/// <summary>
		/// Appends one default bot row at the end. For example, with 3 rows totalPlayers becomes 4,
		/// the row is named "PlayerListItem4", gets pos 3 and uses nutralNames[3]; the board type
		/// comes from SaveGam.boardType.
		/// </summary>
		public void addPlayer ()
		{
			if (totalPlayers == maxPlayerList) {
				return;
			}
			totalPlayers += 1;
			tempClone = NGUITools.AddChild (GameObject.Find ("PlayerList"), playerListitem);
			tempClone.transform.Find ("PlayerName/PlayerPlace").GetComponent <UILabel> ().text = totalPlayers + ".";
			tempClone.transform.Find ("PlayerColor").GetComponent <PlayerPawnClickedd> ().pos = totalPlayers - 1;
			tempClone.transform.Find ("AIChar").GetComponent <OnPlayerAISelect> ().pos = totalPlayers - 1;
			tempClone.name = "PlayerListItem" + totalPlayers;
			tempClone.transform.Find ("AIChar").GetComponent<BoxCollider>().enabled = true;
			AI_Info aiInfo = GameStateSingleton.getAIPlayerDefault(GameObject.Find("BackgroundImg").GetComponent <SaveGam>().boardType);
			string botName = aiInfo.name + " " + Localization.Get(nutralNames[totalPlayers - 1]); 
			tempClone.transform.Find ("PlayerName/PlayerNameTxt").GetComponent <UILabel> ().text = botName;
			string nameP = botName;
			AIPlayer.AIPlayerKind kind = aiInfo.aiPlayerKind;
			int x = aiInfo.aifeatures[0].val;
			int y = aiInfo.aifeatures[1].val;
			int z = aiInfo.aifeatures[2].val;
			for (int j = 0; j < 5; j++) {
				if (j <= x - 1) {
					starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid0"), brownStar);
				}
				if (j <= y - 1) {
					starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid1"), brownStar);
				}
				if (j <= z - 1) {
					starClone = NGUITools.AddChild (GameObject.Find (tempClone.name + "/AIChar/StarLayout/StarGrid2"), brownStar);
				}
			}
			GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players.Add ( 
			                                                                         new PlayerSetupList (nameP, true, PlayerInfo.PlayerColor.None, x, y, z, kind));
			tempClone.transform.Find ("PlayerType/PlayerImg").GetComponent <UISprite> ().alpha = 0.4f;
			tempClone.transform.Find ("PlayerColor/BackGroundColorImg").GetComponent <UISprite> ().spriteName = "gfx_pawn_place_02";
			tempClone.transform.Find ("PlayerColor/BackGroundColorImg/PlayerColorImg").GetComponent <UISprite> ().spriteName = "gfx_pawn_place_02";
			tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").transform.localPosition = tempClone.transform.Find ("PlayerType/PlayerImg/EndPos").transform.localPosition;
			tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().playerBot = true;
			tempClone.transform.Find ("PlayerType/PlayerImg/PlayerToggle").GetComponent <ChoosePlayerType> ().pos = totalPlayers - 1;
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().Reposition ();
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().enabled = true;
			
			// After adding, Remove is enabled once above the minimum, and Add is disabled on
			// reaching the maximum.
			if (totalPlayers != minPlayerList) {
				GameObject.Find ("ZAddRemovePlayerListItem/Remove").GetComponent <UIButton> ().isEnabled = true;
			}
			if (totalPlayers == maxPlayerList) {
				GameObject.Find ("ZAddRemovePlayerListItem/Add").GetComponent <UIButton> ().isEnabled = false;
			}
		}
	
		/// <summary>
		/// Removes only the last row. The color is freed and RemoveAt runs before the decrement,
		/// because both use index totalPlayers - 1 of the old count.
		/// </summary>
		public void removePlayer ()
		{
			if (totalPlayers == minPlayerList) {
				return;
			}
			Destroy (GameObject.Find ("PlayerListItem" + totalPlayers));
			int colorSPriteIndex = getSpriteIndex (GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players [totalPlayers - 1].playerColor.ToString ());
			// getSpriteIndex returns -1 for PlayerColor.None, the color bots are created with, so
			// no slot in colors is cleared for them.
			if (colorSPriteIndex != -1) {
				SaveGam.colors [colorSPriteIndex - 1] = 0;
			}
			GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players.RemoveAt (totalPlayers - 1);
			totalPlayers -= 1;
			
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().Reposition ();
			GameObject.Find ("PlayerList").GetComponent <UIGrid> ().enabled = true;
			
			if (totalPlayers != maxPlayerList) {
				GameObject.Find ("ZAddRemovePlayerListItem/Add").GetComponent <UIButton> ().isEnabled = true;
			}

			if (totalPlayers == minPlayerList) {
				GameObject.Find ("ZAddRemovePlayerListItem/Remove").GetComponent <UIButton> ().isEnabled = false;
			}
		}
	
		/// <summary>
		/// Destroys every row by its name; the players list and totalPlayers are left unchanged.
		/// </summary>
		public void  removePlayerList ()
		{
			for (int i = 1; i <= totalPlayers; i++) {
				Destroy (GameObject.Find ("PlayerListItem" + i));
			}
		}
		
		/// <summary>
		/// Maps the enum names "colorP1" to "colorP6" to 1 to 6 and anything else to -1, matching
		/// the 1-based color numbers used with colors.
		/// </summary>
		private int getSpriteIndex (string colorName)
		{
			switch (colorName) {
			case "colorP1":
				return 1;
		
			case "colorP2":
				return 2;
		
			case "colorP3":
				return 3;
		
			case "colorP4":
				return 4;
		
			case "colorP5":
				return 5;
		
			case "colorP6":
				return 6;
		
			default:
				return -1;
			}
		}
		
		/// <summary>
		/// Copies each row's current label text into the players entry at the same position, row n
		/// to players[n-1].
		/// </summary>
		public void  getPlayerNames ()
		{
			for (int i = 1; i <= totalPlayers; i++) {
				GameObject.Find ("BackgroundImg").GetComponent <SaveGam> ().players [i - 1].playerName = GameObject.Find ("PlayerListItem" + i + "/PlayerName/PlayerNameTxt").GetComponent <UILabel> ().text;
			}
		}
}
