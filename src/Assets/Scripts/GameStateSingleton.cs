/*
 * Holds the one shared GameState in a static field and controls how it is created, cleared, saved
 * and rebuilt. initInstance, initTutorial and getInstance create the state when needed, and reset
 * clears it along with LogFilesManager's pending move list. Save and Load write and read binary
 * copies under the directory from getPath. loadGameFromLog rebuilds a game from the XML autosave:
 * the first '#'-separated chunk is an InfoGameState snapshot, and each later chunk is an InfoMove
 * replayed through makeMove. Replay runs with saveToLog off, so LogFilesManager's write methods,
 * which return early on that flag, add nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateSingleton{

	public GameStateSingleton(){

	}
	/// <summary>
	/// Cached storage directory. Save and Load join this field with the file name directly instead
	/// of calling getPath, so an init, getInstance or loadGameFromLog call must have set it first.
	/// </summary>
	private static string path = null;
	/// <summary>
	/// Set at the start of loadGameFromLog and cleared at its end.
	/// </summary>
	private static bool isLoading = false;

	/// <summary>
	/// The shared instance; null means no game exists yet, and the next initInstance or getInstance
	/// call builds one.
	/// </summary>
	private static GameState gameState = null;
	/// <summary>
	/// Clears the shared state and the buffered log moves, so the next initInstance or getInstance
	/// starts a fresh game.
	/// </summary>
	public static void resetGameState()
	{
		gameState = null;
		LogFilesManager.cleanMovesToSave ();
	}

	public static void reset()
	{
		gameState = null;
		LogFilesManager.cleanMovesToSave ();
	}

	/// <summary>
	/// Builds a game only when none exists. The tutorial map goes through initTutorial, which
	/// always uses 3 players whatever numberOfPlayers says. A later call with the same player count
	/// returns the existing game even if mapType differs. A different count throws: after a
	/// 3-player game, initInstance(4, ...) fails.
	/// </summary>
	public static GameState initInstance(int numberOfPlayers,Board.MapType mapType) {
		
		LogFilesManager.cleanMovesToSave ();

		if (gameState == null) {
			path = getPath ();
			if(mapType == Board.MapType.MAP_TUTORIAL)
			{
				initTutorial();
			}
			else
			{
				gameState = new GameState (numberOfPlayers,mapType);
			}
				
		} else {
			if(gameState.numberOfPlayers != numberOfPlayers)
			{
				throw new ApplicationException("you have already used initInstance with different numberOfPlayers");
			}
		}
		return gameState;
	}

	/// <summary>
	/// Same rules as the overload above, always using the USA map for a new game.
	/// </summary>
	public static GameState initInstance(int numberOfPlayers) {
		
		LogFilesManager.cleanMovesToSave ();

		if (gameState == null) {
			path = getPath ();
			gameState = new GameState (numberOfPlayers,Board.MapType.MAP_000_USA);
		} else {
			if(gameState.numberOfPlayers != numberOfPlayers)
			{
				throw new ApplicationException("you have already used initInstance with different numberOfPlayers");
			}
		}
		return gameState;
	}

	/// <summary>
	/// Always replaces any existing game and does not set path. It swaps player order entries 0 and
	/// 1, then gives entries 0 and 2 the Tutorial AI kind. The entry left at index 1 is the one
	/// that started at index 0.
	/// </summary>
	public static GameState initTutorial()
	{
		LogFilesManager.cleanMovesToSave ();
		
		gameState = new GameState (3,Board.MapType.MAP_TUTORIAL);
		
		PlayerInfo tmpFor0and1 = gameState.playersOrderInfo [1];
		
		gameState.playersOrderInfo [1] = gameState.playersOrderInfo [0];
		gameState.playersOrderInfo [0] = tmpFor0and1;
		
		gameState.playersOrderInfo [0].aiPlayerKind = AIPlayer.AIPlayerKind.Tutorial;
		gameState.playersOrderInfo [2].aiPlayerKind = AIPlayer.AIPlayerKind.Tutorial;
		return gameState;
	}

	/// <summary>
	/// Has a side effect: it replaces the shared state with whatever the autosave rebuilds. Any
	/// failure while reading or replaying, such as a missing autosave file, is caught and reported
	/// as false.
	/// </summary>
	public static bool isAnyGameToContinue()
	{
		try
		{

			loadGameFromLog();

			// A game whose turn counter has passed the last turn counts as finished, not
			// continuable.
			if(gameState.currentGameTurn>gameState.maxGameTurn)
			{
				return false;
			}

			if(gameState.numberOfPlayers == 0)
			{
				return false;
			}

			return true;
		}
		catch(Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Builds a default 3-player USA game if none exists, so callers never get null.
	/// </summary>
	public static GameState getInstance()
	{
		if (gameState == null) {
			path = getPath ();
			gameState = new GameState (3,Board.MapType.MAP_000_USA);
		} 
		return gameState;
	}

	/// <summary>
	/// Does nothing when no game exists.
	/// </summary>
	public static void saveGame(){
		if (gameState != null) {
			Save<GameState>(gameState,"/savedRailTest_T.txt");
		}
	}

	public static void autoSaveGame(GameState gameToSave){
		if (gameToSave != null) {

			Save<GameState> (gameToSave, "/autosave_steam.txt");
		}
	}

	/// <summary>
	/// Rebuilds the shared game from the autosave log and returns it.
	/// </summary>
	public static GameState loadAutoSavedGameContinue()
	{
		LogFilesManager.cleanMovesToSave ();

		loadGameFromLog ();
		return gameState;
	}

	/// <summary>
	/// Appends a REVERT line to the current game's text log before replacing the game. gameState
	/// must already be non-null, because writeToLogFile reads its saveToLog flag.
	/// </summary>
	public static void loadAutoSavedGame()
	{
		LogFilesManager.writeToLogFile ("REVERT",gameState);
		LogFilesManager.cleanMovesToSave ();
		
		loadGameFromLog ();
	}
	
	/// <summary>
	/// File.Open with FileMode.Open throws if the binary save file does not exist.
	/// </summary>
	public static void loadGame(){
		gameState = Load<GameState> ("/savedRailTest_T.txt");
	}

	/// <summary>
	/// Reads the whole autosave, restores the snapshot into a new GameState, then replays every
	/// recorded move in file order. Throws if the file is missing or a chunk is not valid XML for
	/// its type.
	/// </summary>
	public static void loadGameFromLog()
	{
		LogFilesManager.cleanMovesToSave ();

		isLoading = true;
		
		path = getPath ();
		string path1 = GameStateSingleton.getPath ()+"/AUTOSAVE_TEST.txt";
		StreamReader theReader = new StreamReader(path1);
		
		string completeAllFile = theReader.ReadToEnd ();
		theReader.Close ();
		
		// writeMove puts a '#' before each InfoMove. Chunk 0 is therefore the snapshot written by
		// saveGameStateToLog, and every later chunk is one move.
		string[] allMoves = completeAllFile.Split ('#');
		
		XmlSerializer gameStateSerializer = new XmlSerializer(typeof(InfoGameState));
		XmlSerializer infoMoveSerializer = new XmlSerializer(typeof(InfoMove));

		using (StringReader textReader = new StringReader(allMoves[0]))
		{
			InfoGameState deser = (InfoGameState)gameStateSerializer.Deserialize(textReader);

			// The new state takes its map and player count from the snapshot. Its players and
			// goods are then overwritten with the saved values.
			gameState	= new GameState(deser.playersOrderInfo.Length,deser.mapTypeID);

			gameState.saveToLog = false;
			gameState.playersOrderInfo = deser.playersOrderInfo;
			gameState.board.goodsSupplySpaces = deser.goodsSupplySpaces;
			
			// goodsAtCities was written in connectionsGraph vertex order by InfoGameState's
			// constructor, so index i maps back to the same vertex.
			for(int i=0;i<deser.goodsAtCities.Count;i++)
			{
				gameState.aimanager.connectionsGraph.vertexes[i].hex.goods = deser.goodsAtCities[i];
			}

			// Snapshots without a log name fall back to a fixed default.
			if(deser.logFilePath == null)
			{
				deser.logFilePath = "test.txt";
			}
			gameState.logFileName = deser.logFilePath;
			gameState.fullPath = getPath() + "/"+gameState.logFileName;
			// Points the BIS log name at this game's log, which gives logFileName + "BIS".
			LogFilesManager.setLogFile(gameState.logFileName);
		}

		// Moves must be replayed in their recorded order, because each one acts on the
		// currentPlayer and phase left by the one before.
		for (int i=1; i<allMoves.Length; i++) {

			string stringWithMove = allMoves[i];

			using (StringReader textReader = new StringReader(stringWithMove))
			{
				InfoMove deser = (InfoMove)infoMoveSerializer.Deserialize(textReader);

				makeMove(deser);
			}
		}
		// Logging is switched back on only after every move has been replayed.
		gameState.saveToLog = true;
		gameState.saveGameStateToLogFired = true;

		
		isLoading = false;
	}

	/// <summary>
	/// Applies one logged move to the shared game as the current player and returns the game's
	/// isLegal verdict. For counter-driven phases it also ends the phase once the counter reaches
	/// zero. loadGameFromLog ignores the returned value.
	/// </summary>
	private static bool makeMove(InfoMove move)
	{
		switch(move.mooveType)
		{
		case InfoMove.MooveType.Buy:
			ErrorBuildTrack buyError = gameState.buyCapital(gameState.currentPlayer,move.val);
			if(gameState.unBuyCapitalPlayerLeft==0)
			{
				gameState.endPhaseBuyCapital();
			}
			return buyError.isLegal;
		case InfoMove.MooveType.Bid:

			// A Bid record met outside the Bid phase is skipped and counted as legal.
			if(gameState.gamePhase == GameState.GamePhase.Bid)
			{
				ErrorBuildTrack e = gameState.bid(gameState.currentPlayer,move.val);
				
				if(gameState.unpassedPlayerLeft ==0)
				{
					gameState.endPhaseBid();
				}
				return e.isLegal;
			}
			return true;
		case InfoMove.MooveType.SelectAction:
			
			ErrorBuildTrack error = gameState.selectActionKey(gameState.currentPlayer,(GameState.ActionKeyType) move.val);
			
			if(gameState.unSelectActionTypePlayerLeft ==0)
			{
				gameState.endPhaseSelectActionKey();
			}
			return error.isLegal;
		case InfoMove.MooveType.Build:

			// val is the railsDictionary index stored by writeMoveBuildTrackToLogFile. specialBool
			// holds the top-part flag and specialVal1 the rotation, both passed on to buildTrack.
			RailTail tail = gameState.railsDictionary.railTiles[move.val];

			bool isBuildLegal = gameState.buildTrack(gameState.currentPlayer,move.x,move.y,tail,move.specialBool,move.specialVal1).isLegal;

			return isBuildLegal;
		case InfoMove.MooveType.BuildCityGrowth:

			bool addGoods = gameState.addGoods(gameState.currentPlayer,move.x,move.y,move.val).isLegal;
			
			return addGoods;
		case InfoMove.MooveType.BuildUrbanization:
			
			// specialVal1 carries the city colour as an int and val carries the goods index, as
			// written by writeMoveUrbanizationToLogFile.
			bool buildCity = gameState.buildCity(gameState.currentPlayer,move.x,move.y,(BoardFieldHex.CityColor)move.specialVal1,move.val).isLegal;
			
			return buildCity;
		case InfoMove.MooveType.EndPhase:

			bool endPhaseBuildTrack = true;

			// An EndPhase record only does something during BuildTrack; in any other phase it
			// counts as legal.
			if(gameState.gamePhase == GameState.GamePhase.BuildTrack)
			{
				endPhaseBuildTrack = gameState.endPhaseBuild();
			}
			return endPhaseBuildTrack;
		case InfoMove.MooveType.EndTurnBuild:

			gameState.finishBuildTrack(gameState.currentPlayer);
			
			return true;
		case InfoMove.MooveType.MooveGoods:

			//upgrade locomotives
			if(move.specialBool)
			{
				gameState.upgradeLocomotiveLevel(gameState.currentPlayer);
			}
			else
			{
				gameState.moveGoodes_selectGoodToMove(move.x,move.y,move.val);
				
				for(int i=0;i<move.directions.Count;i++)
				{
					gameState.moveGoodes_addDirectionToCurrentPath(move.directions[i]);
				}
				
				PathForMoveGoods path = gameState.currentPath;

				ErrorBuildTrack error1 = gameState.moveGoods(gameState.currentPlayer,path);

				return error1.isLegal;
			}
			return true;
		case InfoMove.MooveType.VPOrIncome:
			
			// specialVal1 is the player index and val the points. specialBool selects between
			// raising VP and raising income.
			PlayerAndErnedPoints playerAndErnedPoints = new PlayerAndErnedPoints(move.specialVal1,move.val);

			ErrorBuildTrack error2 = gameState.upgradeIncomeLevelOrVP(playerAndErnedPoints,move.specialBool);
			
			return error2.isLegal;
		case InfoMove.MooveType.EndTurnMove:

			gameState.finishMoveSupplies(gameState.currentPlayer);
			
			return true;
		case InfoMove.MooveType.EndPhaseMoveGoods:

			// Income and expenses are settled for each player in index order before the income
			// phase is closed.
			gameState.endPhaseMoveGoods();

			for(int i=0;i<gameState.numberOfPlayers;i++)
			{
				gameState.collectIncomeAndPayExpenses(i);
			}
			gameState.endPhaseSetUpIncomeAndPayExpense();
			
			break;
		default:
			break;


		}
		return true;
	}

	/// <summary>
	/// Creates or overwrites path + fileName and writes a BinaryFormatter image of the object.
	/// </summary>
	private static void Save<T>(T objectToSave, string fileName)
	{
		
		Debug.Log ("SAVING FILE: ");
		
		BinaryFormatter bf = new BinaryFormatter();
		
		Debug.Log ("kuku1");
		FileStream file = File.Create (path+fileName);
		Debug.Log ("file = "  + path+fileName);
		bf.Serialize(file, objectToSave);
		
	   Debug.Log ("kuku2");

		file.Close();
		Debug.Log ("kuku3");
	}

	/// <summary>
	/// Returns the cached path when set. Otherwise it returns Application.persistentDataPath on
	/// every platform, without storing it; callers assign it to path themselves.
	/// </summary>
	public static string getPath()
	{
		if (path != null) {
			return path;
		}
		Debug.Log ("get path ");
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log ("Dev debug: iPhone path = " + Application.dataPath);
			
			string path = Application.dataPath;
			path = path.Replace("Bundle", "Data");
			path = path.Replace("/private", string.Empty);
			Debug.Log ("Dev debug: iPhone newPath = " + path);
			
			return Application.persistentDataPath;
		} else {
			return Application.persistentDataPath;
		}
	}

	/// <summary>
	/// Opens an existing file, so it throws if the file is missing. The stream is closed even when
	/// deserialization fails.
	/// </summary>
	private static T Load<T>(string fileName){
		
		Debug.Log ("LOAD FILE: ");
		
		BinaryFormatter bf = new BinaryFormatter();
		Debug.Log ("file = "  + path+fileName);
		FileStream file = File.Open (path+fileName, FileMode.Open);
		Debug.Log ("kuku1");
		T save;
		try {
			save = (T)bf.Deserialize(file);
			Debug.Log ("kuku2");
		} finally {
			file.Close();
		}
		Debug.Log ("kuku3");
		return save;
	}

	/// <summary>
	/// Returns the same six AI kinds in a fixed order whatever mapType is passed.
	/// </summary>
	public static List<AI_Info> getAIPlayersList(Board.MapType mapType)
	{
		List<AI_Info> aiList = new List<AI_Info> ();

		aiList.Add (new AI_Info (AIPlayer.AIPlayerKind.Hard2));

		aiList.Add (new AI_Info (AIPlayer.AIPlayerKind.Medium));
		aiList.Add (new AI_Info (AIPlayer.AIPlayerKind.Easy1));
		aiList.Add (new AI_Info (AIPlayer.AIPlayerKind.Agressive));
		
		aiList.Add (new AI_Info (AIPlayer.AIPlayerKind.Easy2));
		aiList.Add (new AI_Info (AIPlayer.AIPlayerKind.Medium2));

		return aiList;
	}

	/// <summary>
	/// Always Easy1, whatever the map.
	/// </summary>
	public static AI_Info getAIPlayerDefault(Board.MapType mapType)
	{
		return new AI_Info (AIPlayer.AIPlayerKind.Easy1);
	}

	void Start () {

	}

	void Update () {

	}
}
