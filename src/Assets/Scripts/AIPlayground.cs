/*
 * Plays a complete game between computer players only, and logs every decision and the scores. The
 * constructor picks a random seed and, from it, 3 to 5 players. play builds a GameState with that
 * seed, gives each player a kind drawn by a generator seeded the same way, and calls playTurn
 * until the last turn is over or no player is left. playTurn repeats playMove until the turn
 * number changes. playMove asks GameState's ai_ method for the phase's decision, applies it,
 * throws on any illegal result, and then lets endPhaseWhenOver close the phase.
 */
using UnityEngine;
using System.Collections.Generic;

//plays a whole seeded game between AI players, phase by phase with the calls the game screen makes, and logs it
public class AIPlayground {
	public int seed;
	public int numberOfPlayers;
	public Board.MapType mapType = Board.MapType.MAP_000_USA;
	public GameState gameState;

	public AIPlayground() {
		seed = new System.Random().Next(1000000);
		// Example: seed 7 gives 3 + 7 % 3 = 4 players.
		numberOfPlayers = 3 + seed % 3;
	}

	public void play() {
		Debug.Log("AI game on " + mapType + ", seed " + seed);
		gameState = new GameState(numberOfPlayers, mapType, seed);
		gameState.saveToLog = false;
		List<AI_Info> kinds = GameStateSingleton.getAIPlayersList(mapType);
		// Seeded with the same seed, so a given seed and list of kinds always give the same
		// line-up. Kinds may repeat.
		System.Random random = new System.Random(seed);
		foreach (PlayerInfo player in gameState.playersOrderInfo) {
			AI_Info ai = kinds[random.Next(kinds.Count)];
			player.isHuman = false;
			player.aiPlayerKind = ai.aiPlayerKind;
			player.name = ai.name + " " + player.playerNumber;
			Debug.Log("player " + player.playerNumber + ": " + player.name + " (" + player.aiPlayerKind + ")");
		}

		// Stops after maxGameTurn has been played, or as soon as numberOfPlayers reaches 0.
		while (gameState.currentGameTurn <= gameState.maxGameTurn && gameState.numberOfPlayers > 0) {
			playTurn();
		}
		Debug.Log("FINAL SCORES");
		foreach (PlayerInfo player in gameState.playersOrderInfo) {
			Debug.Log(player.name + ": " + player.calculateModyfiedVictoryPoint());
		}
		foreach (PlayerInfo player in gameState.bankruptPlayers) {
			Debug.Log(player.name + ": " + player.calculateModyfiedVictoryPoint() + ", bankrupt");
		}
	}

	public void playTurn() {
		int turn = gameState.currentGameTurn;
		Debug.Log("TURN " + turn);
		while (gameState.currentGameTurn == turn && gameState.numberOfPlayers > 0) {
			playMove();
		}
		foreach (PlayerInfo player in gameState.playersOrderInfo) {
			Debug.Log("  " + player.name + ": money " + player.moneyCount + ", income " + player.incomeLevel + ", points " + player.victoryPoint
			          + ", locomotive " + player.locomotiveLevel + ", links " + player.numberOfLinks);
		}
	}

	//the current player's decision in the current phase, played as the game screen plays it
	public void playMove() {
		GameState gs = gameState;
		int player = gs.currentPlayer;
		switch (gs.gamePhase) {
		case GameState.GamePhase.BuyCapital:
			int capital = gs.ai_buyCapital();
			Debug.Log(name(player) + " buys capital " + capital);
			check(gs.buyCapital(player, capital));
			break;
		case GameState.GamePhase.Bid:
			int bidValue = gs.ai_bid();
			Debug.Log(name(player) + (bidValue == -1 ? " passes" : " bids " + bidValue));
			check(gs.bid(player, bidValue));
			break;
		case GameState.GamePhase.SelectActionTiles:
			GameState.ActionKeyType key = gs.ai_selectActionKey();
			Debug.Log(name(player) + " takes " + key);
			check(gs.selectActionKey(player, key));
			break;
		case GameState.GamePhase.BuildTrack:
			BuildPhaseMove move = gs.ai_buildTrack();
			Debug.Log(name(player) + " builds " + move.connectionToBuild.buildPhaseMoveTracks.Count + " tracks" + (move.specialAction == BuildPhaseMove.SpecialAction.NoSpecialAction ? "" : " with " + move.specialAction));
			// A refused build throws at once. finishBuildTrack then checks the whole build, and
			// the first of its errors is reported.
			if (!gs.build(player, move)) {
				throw new System.ApplicationException("illegal build of " + name(player));
			}
			List<ErrorBuildTrack> errors = gs.finishBuildTrack(player);
			if (errors.Count > 0) {
				throw new System.ApplicationException("illegal end of build: " + errors[0].message);
			}
			break;
		default:
			// Every phase not named above is treated as the goods moving phase.
			PathForMoveGoods path = gs.ai_moveGoods();
			// An upgrade is this player's whole move, so the move is finished right after it.
			if (path.upgradeLocomotive) {
				Debug.Log(name(player) + " upgrades the locomotive");
				check(gs.upgradeLocomotiveLevel(player));
				gs.finishMoveSupplies(player);
			}
			else if (path.vertexes.Count <= 1) {
				Debug.Log(name(player) + " moves no goods");
				gs.finishMoveSupplies(player);
			}
			else {
				Debug.Log(name(player) + " moves a good " + path.goodColor + " over " + path.directions.Count + " links");
				check(gs.moveGoods(player, path));
				gs.finishMoveSupplies(player);
				// Each player listed as earning points for this delivery, read after
				// finishMoveSupplies, chooses between income and victory points through the AI.
				foreach (PlayerAndErnedPoints earned in gs.playerAndErnedPointsListCopy) {
					check(gs.upgradeIncomeLevelOrVP(earned, gs.ai_increaseVictoryPoints(earned.ernedPoints, earned.playerNumber)));
				}
			}
			break;
		}
		endPhaseWhenOver();
	}

	//ends the phase once every player has played it, as the game screen does; after the moves, income and expenses
	public void endPhaseWhenOver() {
		GameState gs = gameState;
		// Each call ends at most one phase, and only when no player is left to act in it.
		if (gs.gamePhase == GameState.GamePhase.BuyCapital && gs.unBuyCapitalPlayerLeft == 0) {
			gs.endPhaseBuyCapital();
		}
		else if (gs.gamePhase == GameState.GamePhase.Bid && gs.unpassedPlayerLeft == 0) {
			gs.endPhaseBid();
		}
		else if (gs.gamePhase == GameState.GamePhase.SelectActionTiles && gs.unSelectActionTypePlayerLeft == 0) {
			gs.endPhaseSelectActionKey();
		}
		else if (gs.gamePhase == GameState.GamePhase.BuildTrack && gs.unbuildPlayerLeft == 0) {
			gs.endPhaseBuild();
		}
		else if (gs.gamePhase == GameState.GamePhase.MoveGoods && gs.unMovedGoogsPlayerLeft == 0) {
			gs.endPhaseMoveGoods();
			// Income and expenses are settled for every player index before
			// endPhaseSetUpIncomeAndPayExpense.
			for (int i = 0; i < gs.numberOfPlayers; i++) {
				gs.collectIncomeAndPayExpenses(i);
			}
			gs.endPhaseSetUpIncomeAndPayExpense();
		}
	}

	private string name(int player) {
		return gameState.playersOrderInfo[player].name;
	}

	/// <summary>
	/// Turns a rejected move into an ApplicationException, so the game stops at the first illegal
	/// AI decision instead of going on.
	/// </summary>
	private static void check(ErrorBuildTrack error) {
		if (!error.isLegal) {
			throw new System.ApplicationException("illegal move: " + error.message);
		}
	}
}
