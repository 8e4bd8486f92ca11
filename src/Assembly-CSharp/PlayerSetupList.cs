/*
 * Setup record for one player: name, bot flag, color, three star counts and an AI kind.
 */
using System;
using UnityEngine;

public class PlayerSetupList {

	public PlayerSetupList(){}

	/// <summary>
	/// For a bot, this constructor fills both botName and playerName; star counts and type keep
	/// their defaults.
	/// </summary>
	public PlayerSetupList(string name, bool bot, PlayerInfo.PlayerColor color){
		if(bot){
			this.botName = name;
		}
		this.playerName = name;
		this.playerBot = bot; 
		this.playerColor = color;
	}

	/// <summary>
	/// Here only one name is set: botName for a bot, otherwise playerName; the other stays null.
	/// </summary>
	public PlayerSetupList(string name, bool bot, PlayerInfo.PlayerColor color, int star0, int star1, int star2, AIPlayer.AIPlayerKind kind){
		if(bot){
			this.botName = name;
		} else {
			this.playerName = name;
		}
		this.playerBot = bot; 
		this.playerColor = color;
		this.star0 = star0;
		this.star1 = star1;
		this.star2 = star2;
		this.type = kind;
	}

	public String playerName {get;set;}
	public String botName {get;set;}
	public bool playerBot {get;set;}
	public PlayerInfo.PlayerColor playerColor {get;set;}
	public int star0;
	public int star1;
	public int star2;
	public AIPlayer.AIPlayerKind type;
}
