/*
 * Writes the game's logs. The autosave file holds one XML InfoGameState snapshot followed by
 * InfoMove records, each with a '#' in front, and GameStateSingleton.loadGameFromLog splits and
 * replays them. A separate plain-text log at gameState.fullPath gets readable lines. Some moves
 * are written at once through writeMove, while track builds, city growth and urbanization wait in
 * the static movesToSave list until writeMoveToListToSaveAndSaveList flushes it. Writers skip work
 * when gameState.saveToLog is false, except saveGameStateToLog and the buffering methods.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;


[System.Serializable]
public class LogFilesManager {

	/// <summary>
	/// Name of the BIS log: the game's log name with "BIS" appended. It is null until setLogFile or
	/// generateNewFileName runs.
	/// </summary>
	static string logFileName2 = null;

	/// <summary>
	/// Null until cleanMovesToSave first runs, so buffering methods need that call first;
	/// GameStateSingleton's init and load paths make it.
	/// </summary>
	static List<InfoMove> movesToSave;


	public LogFilesManager()
	{
		
	}
	public static string pathForAutosave()
	{
		return GameStateSingleton.getPath () + "/AUTOSAVE_TEST.txt";
	}

	public static string pathForLogBis()
	{
		return GameStateSingleton.getPath () + "/" + logFileName2;
	}

	public static void setLogFile(string logFile)
	{
		logFileName2 = logFile + "BIS";
	}

	/// <summary>
	/// Builds a log name from the current short date and long time. Slashes, spaces, dots, commas
	/// and colons are turned into '_', so the culture's format leaves no path or separator
	/// characters. The BIS name is set as a side effect, and the returned name has no extension.
	/// </summary>
	public static string generateNewFileName()
	{
		string name;
		
		System.DateTime date = System.DateTime.Now;
		
		name = date.ToShortDateString();
		
		name = name.Replace("/", "_");
		name = name.Replace(" ", "_");
		name = name.Replace(".", "_");
		name = name.Replace(",", "_");
		name = name.Replace(":", "_");
		
		string name1 = date.ToLongTimeString();
		
		name1 = name1.Replace("/", "_");
		name1 = name1.Replace(" ", "_");
		name1 = name1.Replace(".", "_");
		name1 = name1.Replace(",", "_");
		name1 = name1.Replace(":", "_");
		
		name = "steamlogfile" + name + "__" + name1;
		
		logFileName2 = name + "BIS";

		return name;

	}

	/// <summary>
	/// FileMode.Create truncates the autosave, so this snapshot starts a new log and later moves
	/// are appended after it.
	/// </summary>
	public static void saveGameStateToLog(GameState gameState)
	{
		InfoGameState info = new InfoGameState (gameState);

		XmlSerializer gameStateSerializer = new XmlSerializer(typeof(InfoGameState));

		using (Stream file = File.Open(pathForAutosave(), FileMode.Create))
		{
			gameStateSerializer.Serialize(file, info);
		}
	}

	/// <summary>
	/// Appends one line to the readable log; does nothing while replaying or with logging off.
	/// </summary>
	public static void writeToLogFile(string text, GameState gameState)
	{
		if(!gameState.saveToLog)
			return;

		File.AppendAllText(gameState.fullPath, text + Environment.NewLine);
	}

	private static string goodsToString(List<BoardFieldHex.CityColor> goods)
	{
		
		string stringGoods = "(";

		for (int i=0; i<goods.Count; i++) {
			stringGoods+=goods[i].ToString();
			if(i!=goods.Count-1)
			{
				stringGoods+=",";
			}
			else
			{
				stringGoods+=")";
			}
		}

		return stringGoods;
	}

	/// <summary>
	/// Same output as writeMoveGoodsToLogFile, with a fixed AI prefix in place of the player label.
	/// </summary>
	public static void writeMoveGoodsToLogFileAI(PathForMoveGoods path, GameState gameState)
	{
		
		if(!gameState.saveToLog)
			return;

		string whichPlayer = "AI wants to move - ";


		File.AppendAllText(gameState.fullPath, whichPlayer +" moveGoodsPath: ");
		writeMoveGoodsPathToLogs (path, gameState);

	}

	public static void writeMoveGoodsToLogFile(PathForMoveGoods path, GameState gameState)
	{
		
		if(!gameState.saveToLog)
			return;
		
		string whichPlayer = "player-" + gameState.playersOrderInfo[gameState.currentPlayer].playerNumber.ToString();


		File.AppendAllText(gameState.fullPath, whichPlayer +" moveGoodsPath: ");
		writeMoveGoodsPathToLogs (path, gameState);
		
	}
	
	/// <summary>
	/// Writes the start hex coordinates and goods index, then the directions run together as
	/// digits. A newline is always written, even for an empty path.
	/// </summary>
	public static void writeMoveGoodsPathToLogs(PathForMoveGoods path, GameState gameState)
	{
		
		if (path.vertexes.Count > 0) {
				
			string startPos = " start: (" + path.vertexes [0].hex.indX.ToString () + "," + path.vertexes [0].hex.indY.ToString () + ") goodIndex= "+path.goodInd;
			File.AppendAllText(gameState.fullPath, startPos  +" moveGoodsPath: ");

			for(int i=0;i<path.directions.Count;i++)
			{
				File.AppendAllText(gameState.fullPath, path.directions[i].ToString());
			}
		}
		File.AppendAllText(gameState.fullPath, Environment.NewLine);
	}

	/// <summary>
	/// Records a goods move with the goods index in val, the start hex in x and y, and the
	/// direction list. specialBool false tells makeMove this is a path, not a locomotive upgrade.
	/// </summary>
	public static void writeMoveMoveGoodsToLogFile(InfoMove.MooveType mooveType,int x,int y,GameState gameState,List<int> directions, int goodIndex)
	{
		InfoMove move = new InfoMove (InfoMove.MooveType.MooveGoods, goodIndex, x, y);
		move.specialBool = false;
		move.directions = directions;

		writeMove (move, gameState);
	}

	/// <summary>
	/// Adds this move to the buffer, then writes the whole buffer out and empties it.
	/// </summary>
	public static void writeMoveToListToSaveAndSaveList(InfoMove.MooveType mooveType,int val, GameState gameState)
	{
		InfoMove move = new InfoMove (mooveType, val);

		movesToSave.Add (move);

		saveWholeList (gameState);
	}

	public static void writeMoveToLogFile(InfoMove.MooveType mooveType,int val, GameState gameState)
	{
		InfoMove move = new InfoMove (mooveType, val);
		
		writeMove (move, gameState);
	}

	/// <summary>
	/// Only buffered; nothing reaches the file until the next saveWholeList.
	/// </summary>
	public static void writeMoveUrbanizationToLogFile(int x,int y,int whichGoods, GameState gameState,BoardFieldHex.CityColor cityColor)
	{
		InfoMove move = new InfoMove (InfoMove.MooveType.BuildUrbanization, whichGoods, x, y);
		move.specialVal1 = (int)cityColor;
		movesToSave.Add (move);

	}

	public static void writeMoveUpgradeLocoToLogFile(GameState gameState)
	{
		InfoMove move = new InfoMove (InfoMove.MooveType.MooveGoods,0);
		move.specialBool = true;

		writeMove (move, gameState);
	}

	/// <summary>
	/// Stores the rail as its dictionary index so makeMove can find it again in railTiles. The
	/// rotation goes in specialVal1 and the top-part flag in specialBool.
	/// </summary>
	public static void writeMoveBuildTrackToLogFile(int x,int y,GameState gameState, RailTail railTail,bool topPart,int rotation)
	{
		int railIndex = gameState.railsDictionary.indOfRailAtDictionary (railTail);

		InfoMove move = new InfoMove (InfoMove.MooveType.Build, railIndex, x, y);

		move.specialVal1 = rotation;
		move.specialBool = topPart;

		movesToSave.Add (move);
	}
	
	public static void writeMoveEndPhase(GameState gameState)
	{

		InfoMove move = new InfoMove (InfoMove.MooveType.EndPhase,0);
		

		writeMove (move, gameState);
	}

	public static void writeMoveAddGoodsToLogFile(int x, int y,int whichGoods, GameState gameState)
	{
		InfoMove move = new InfoMove (InfoMove.MooveType.BuildCityGrowth, whichGoods, x, y);

		movesToSave.Add (move);
	}

	public static void writeMoveVPOrIncome(int playerInd, int points,bool increaseVP,GameState gameState)
	{
		InfoMove move = new InfoMove (InfoMove.MooveType.VPOrIncome, points);

		move.specialVal1 = playerInd;
		move.specialBool = increaseVP;

		writeMove (move, gameState);
	}

	//save whole list in order
	private static void saveWholeList(GameState gameState)
	{
		int indOfBuild = -1;
		for (int i=0; i<movesToSave.Count; i++) {
			if(movesToSave[i].mooveType == InfoMove.MooveType.BuildUrbanization)
			{
				indOfBuild = i;
			}
		}
		if (indOfBuild !=-1) {
			writeMove (movesToSave[indOfBuild],gameState);
			movesToSave.RemoveAt(indOfBuild);
		}

		for(int i=0;i<movesToSave.Count;i++)
		{
			writeMove(movesToSave[i],gameState);
		}

		cleanMovesToSave ();
	}	

	/// <summary>
	/// The '#' is appended as its own write before the XML. Replay depends on it to split records,
	/// since loadGameFromLog cuts on '#'.
	/// </summary>
	private static void writeMove(InfoMove toWrite,GameState gameState)
	{
		if (!gameState.saveToLog) {return;}

		System.IO.File.AppendAllText(pathForAutosave(), "#");
		
		XmlSerializer infoMoveSerializer = new XmlSerializer(typeof(InfoMove));
		
		using (Stream file = File.Open(pathForAutosave(), FileMode.Append))
		{
			infoMoveSerializer.Serialize(file, toWrite);
		}
	}

	/// <summary>
	/// Replaces the buffer with an empty list, dropping any moves not yet flushed.
	/// </summary>
	public static void cleanMovesToSave()
	{
		movesToSave = new List<InfoMove>();

	}

	void Start () {

	}
	
	void Update () {
		
	}
}
