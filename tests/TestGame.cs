using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

//starts games as the title screen does, in a temporary persistentDataPath
public static class TestGame {
	/// <summary>
	/// runs before any test touches the singleton, so persistentDataPath is a per-process temporary
	/// folder and runs never share saves
	/// </summary>
	[ModuleInitializer]
	internal static void useTemporaryDataPath() {
		string path = Path.Combine(Path.GetTempPath(), "rails-tests-" + Environment.ProcessId);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
	}

	//GameStateSingleton.initInstance then, per player, human or AI kind and pawn colour, as SaveGam.playGame does
	public static GameState start(Board.MapType map, params AIPlayer.AIPlayerKind?[] kinds) {
		// reset first, so nothing is left from an earlier fact
		GameStateSingleton.reset();
		GameState gameState = GameStateSingleton.initInstance(kinds.Length, map);
		for (int i = 0; i < kinds.Length; i++) {
			PlayerInfo player = gameState.playersOrderInfo[i];
			// a null kind makes a human, who still gets an AI kind of Hard2
			player.isHuman = kinds[i] == null;
			player.aiPlayerKind = kinds[i] ?? AIPlayer.AIPlayerKind.Hard2;
			// pawn colours start at 1: player 0 gets colour 1, player 2 colour 3
			player.playerPawnColor = (PlayerInfo.PlayerColor)(i + 1);
			player.name = "P" + (i + 1);
		}
		// writes the starting state to the autosave log, which continuing a game reads
		gameState.saveGameStateToLog();
		return gameState;
	}

	public static GameState humans(int count, Board.MapType map = Board.MapType.MAP_000_USA) {
		// an array of nulls, so every player is human
		return start(map, new AIPlayer.AIPlayerKind?[count]);
	}

	public static void buyAll(GameState gameState, int shares) {
		while (gameState.unBuyCapitalPlayerLeft > 0) {
			gameState.buyCapital(gameState.currentPlayer, shares);
		}
		gameState.endPhaseBuyCapital();
	}

	//everyone passes, so the new order is the old one reversed
	public static void passAll(GameState gameState) {
		while (gameState.unpassedPlayerLeft > 0) {
			// a bid of -1 is a pass
			gameState.bid(gameState.currentPlayer, -1);
		}
		gameState.endPhaseBid();
	}

	public static void selectKeys(GameState gameState, params GameState.ActionKeyType[] keys) {
		foreach (GameState.ActionKeyType key in keys) {
			gameState.selectActionKey(gameState.currentPlayer, key);
		}
		gameState.endPhaseSelectActionKey();
	}

	//three human players on the USA map with 25 money each, in the build phase with the keys taken in order
	public static GameState toBuild(params GameState.ActionKeyType[] keys) {
		// one player per key, so the number of keys sets the number of players
		GameState gameState = humans(keys.Length);
		buyAll(gameState, 5);
		passAll(gameState);
		selectKeys(gameState, keys);
		return gameState;
	}

	public static RailTail tile(GameState gameState, int index) {
		return gameState.railsDictionary.railTiles[index];
	}

	//lays a tile (0: "21" straight on top, "22" gentle curve below; 2: "23" sharp curve on top; 3: "T11" village) for the current player
	public static ErrorBuildTrack build(GameState gameState, int x, int y, int tileIndex, bool top, int rotation) {
		return gameState.buildTrack(gameState.currentPlayer, x, y, tile(gameState, tileIndex), top, rotation);
	}

	public static bool linked(GameState gameState, int town1, int town2, PlayerInfo.PlayerColor color) {
		ConnectionsGraphVertex vertex = gameState.board.connectionsGraph.vertexes[town1];
		for (int i = 0; i < 6; i++) {
			// a link counts only in the given player's colour
			if (vertex.connections[i] != null && vertex.connections[i].hex.townID == town2 && vertex.connectionsColors[i] == color) {
				return true;
			}
		}
		return false;
	}

	public static void setGoods(GameState gameState, int x, int y, params BoardFieldHex.CityColor[] goods) {
		BoardFieldHex hex = gameState.board.getBoardFieldHex(x, y);
		hex.goods = new System.Collections.Generic.List<BoardFieldHex.CityColor>(goods);
		// the vertex's goods paths must be rebuilt after the goods change, or moves would still
		// use the old goods
		hex.connectionsGraphVertex.initPathsForGoods(hex.goods);
	}

	//the rest of the moves pass, then income and expenses
	public static void payout(GameState gs) {
		while (gs.unMovedGoogsPlayerLeft > 0) {
			gs.finishMoveSupplies(gs.currentPlayer);
		}
		gs.endPhaseMoveGoods();
		for (int i = 0; i < gs.numberOfPlayers; i++) {
			gs.collectIncomeAndPayExpenses(i);
		}
		gs.endPhaseSetUpIncomeAndPayExpense();
	}

	//one turn: everyone buys, bids, takes a key and passes the build and the moves; then the payout
	public static void quietTurn(GameState gs, params GameState.ActionKeyType[] keys) {
		buyAll(gs, 1);
		passAll(gs);
		selectKeys(gs, keys);
		while (gs.unbuildPlayerLeft > 0) {
			gs.finishBuildTrack(gs.currentPlayer);
		}
		gs.endPhaseBuild();
		payout(gs);
	}

	//the current player moves good which of the city at (x, y) over its links in the directions given, and takes points or income
	public static void deliver(GameState gs, int x, int y, int which, bool points, params int[] directions) {
		int player = gs.currentPlayer;
		Assert.True(gs.moveGoodes_selectGoodToMove(x, y, which));
		foreach (int direction in directions) {
			Assert.True(gs.moveGoodes_addDirectionToCurrentPath(direction));
		}
		Assert.True(gs.moveGoods(player, gs.currentPath).isLegal);
		gs.finishMoveSupplies(player);
		// every earning must be taken as points or income before the game goes on
		foreach (PlayerAndErnedPoints earned in gs.playerAndErnedPointsListCopy) {
			Assert.True(gs.upgradeIncomeLevelOrVP(earned, points).isLegal);
		}
	}

	//turn 1 of three human players on the USA map: P2 links towns 2 and 6, P3 towns 6 and 8, P1 town 6 and village 9;
	//P3 and P2 deliver a grey good to town 6, P1 upgrades his locomotive
	public static GameState firstTurnWithLinks() {
		GameState gs = humans(3);
		setGoods(gs, 1, 12, BoardFieldHex.CityColor.colorC4, BoardFieldHex.CityColor.colorC1);
		setGoods(gs, 5, 9, BoardFieldHex.CityColor.colorC4);
		// saved again so the log holds the changed goods
		gs.saveGameStateToLog();
		buyAll(gs, 5);
		// P1 bids 1, P2 passes, P3 raises to 2, P1 passes, so P3 wins the bid
		gs.bid(0, 1);
		gs.bid(1, -1);
		gs.bid(2, 2);
		gs.bid(0, -1);
		gs.endPhaseBid();
		selectKeys(gs, GameState.ActionKeyType.Engineer, GameState.ActionKeyType.Locomotive, GameState.ActionKeyType.FirstBuild);
		build(gs, 2, 12, 0, true, 0);
		gs.finishBuildTrack(gs.currentPlayer);
		build(gs, 4, 11, 0, true, 1);
		build(gs, 4, 10, 0, true, 1);
		gs.finishBuildTrack(gs.currentPlayer);
		build(gs, 4, 12, 0, true, 0);
		build(gs, 5, 12, 3, true, 3);
		gs.finishBuildTrack(gs.currentPlayer);
		gs.endPhaseBuild();
		// the grey good of (5,9) goes one link and is taken as income
		deliver(gs, 5, 9, 0, false, 1);
		// player 1 upgrades instead of delivering, then ends his moves
		Assert.True(gs.upgradeLocomotiveLevel(1).isLegal);
		gs.finishMoveSupplies(1);
		deliver(gs, 1, 12, 0, true, 3);
		payout(gs);
		return gs;
	}

	//a new T on the object at path
	public static T add<T>(string path) where T : Component, new() {
		return make(path).AddComponent<T>();
	}

	//the object at path, created with its parents when missing
	public static GameObject make(string path) {
		GameObject parent = null;
		// the first name is found anywhere in the scene, each later one only under its parent, so
		// a like-named object elsewhere is not reused
		foreach (string name in path.Split('/')) {
			Transform child = parent == null ? null : parent.transform.Find(name);
			GameObject go = parent == null ? GameObject.Find(name) : child == null ? null : child.gameObject;
			if (go == null) {
				go = new GameObject(name);
				if (parent != null) {
					go.transform.parent = parent.transform;
				}
			}
			parent = go;
		}
		return parent;
	}
}
