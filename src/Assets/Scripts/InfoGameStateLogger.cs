/*
 * Defines the two XML record types of the autosave log. InfoGameState is a snapshot of map type,
 * player order and goods, taken from a live GameState. InfoMove is one move: a type plus generic
 * int, coordinate, flag and direction-list fields whose meaning depends on the type.
 * LogFilesManager writes these records and GameStateSingleton.loadGameFromLog reads them back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;


[System.Serializable]
public class InfoGameState
{

	public Board.MapType mapTypeID;

	public PlayerInfo[] playersOrderInfo;

	public List<List<BoardFieldHex.CityColor>> goodsSupplySpaces;
	public List<List<BoardFieldHex.CityColor>> goodsAtCities;
	public string logFilePath;

	public InfoGameState()
	{

	}

	/// <summary>
	/// Copies references, not contents: the player array and goods lists are the game's own
	/// objects. goodsAtCities follows connectionsGraph vertex order, and loading depends on that
	/// order.
	/// </summary>
	public InfoGameState(GameState gs)
	{

		mapTypeID = gs.board.mapTypeID;
		playersOrderInfo = gs.playersOrderInfo;
		goodsSupplySpaces = gs.board.goodsSupplySpaces;

		goodsAtCities = new List<List<BoardFieldHex.CityColor>> ();

		for(int i=0;i<gs.aimanager.connectionsGraph.vertexes.Length;i++)
		{
			goodsAtCities.Add(gs.aimanager.connectionsGraph.vertexes[i].hex.goods);
		}

		logFilePath = gs.logFileName;
	}

	void Start () {

	}
	
	void Update () {

	}
}

[System.Serializable]
public class InfoMove
{
	
	public MooveType mooveType;
	public int val;
	public int x;
	public int y;
	public int specialVal1;
	public int specialVal2;
	public bool specialBool;
	public List<int> directions;


	public InfoMove(MooveType mooveType,int val)
	{
		directions = new List<int> ();
		this.val = val;
		this.mooveType = mooveType;
	}

	public InfoMove(MooveType mooveType,int val,int x,int y)
	{
		directions = new List<int> ();
		this.val = val;
		this.mooveType = mooveType;
		this.x =x;
		this.y =y;
	}
	
	/// <summary>
	/// Leaves directions null; XmlSerializer needs a public parameterless constructor to rebuild
	/// records.
	/// </summary>
	public InfoMove()
	{
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}

	/// <summary>
	/// XmlSerializer writes enum values by name, so renaming a member stops older logs from
	/// loading.
	/// </summary>
	public enum MooveType
	{
		Buy,Bid,SelectAction,Build,BuildCityGrowth,BuildUrbanization,MooveGoods,VPOrIncome,EndPhase,EndTurnBuild,EndTurnMove,EndPhaseBuild,EndPhaseMoveGoods

	};
}
