/*
 * Chooses the AI's goods-moving action by simulating one round of the move phase. Each player, in
 * turn order, picks from a ranked list of candidate deliveries, and the first player then gets one
 * follow-up move. The public minmax() builds the shared state first: turn position, locomotive
 * heuristic, player points for tie-breaks, the turn order, and two candidate lists per player. It
 * then starts the private recursion. The recursion appends one move per depth to a shared list,
 * branches on up to ten candidates for the player at that depth, scores each finished sequence by
 * rails owned, and keeps the best.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class MinMaxAlgorythmer {
	/// <summary>
	/// Limits how many of a player's sorted candidates are branched on at each depth. It is also
	/// the multiplier the scoring applies to the deciding player's own moves.
	/// </summary>
	public const int MINMAX_LIMIT = 10;
	/// <summary>
	/// Counts recursive calls and is reset to zero at the start of each search.
	/// </summary>
	private static int licznik;

	private GameState gameState;
	private AIPlayer01 aiplayer;
	/// <summary>
	/// Indexed by position in playersOrderInfo and sorted best-first by ComparePaths; may include a
	/// locomotive-upgrade entry.
	/// </summary>
	private List<PathForMoveGoods>[] possibilitiesForPlayers;
	/// <summary>
	/// Built from the upgraded path tables and never contains a locomotive-upgrade entry.
	/// </summary>
	private List<PathForMoveGoods>[] upgPossibilitiesForPlayers;

	private int whichRound;
	private int maxDepth;
	/// <summary>
	/// Holds 2 * numberOfPlayers entries: the turn order written twice, so whichRound + depth can
	/// reach past numberOfPlayers without wrapping.
	/// </summary>
	private int[] order;

	/// <summary>
	/// Static because the static ComparePaths reads it.
	/// </summary>
	private static double locoHeuristic;
	private MinMaxAlgorythmer() { }
	public MinMaxAlgorythmer(GameState gameState, AIPlayer01 aiplayer) {
		this.gameState = gameState;
		this.aiplayer = aiplayer;
	}

	public PathForMoveGoods minmax() {
		// Turn position within the move phase, e.g. 3 players with 1 still to move gives (6 - 1) %
		// 3 = 2.
		whichRound = (2 * gameState.numberOfPlayers - gameState.unMovedGoogsPlayerLeft) % gameState.numberOfPlayers;
		maxDepth = 1;
		locoHeuristic = HeuristicHelper_moveGoods.getHeuristicOfLocomotive (gameState, aiplayer);

		PathForMoveGoods.refreshPlayerPoints(gameState);
		generateOrderForMovePhase ();

		possibilitiesForPlayers = new List<PathForMoveGoods>[gameState.numberOfPlayers];
		for (int a = 0; a < gameState.numberOfPlayers; a++) {
			possibilitiesForPlayers [a] = getAvaliblePaths (a, false);
		}
		upgPossibilitiesForPlayers = new List<PathForMoveGoods> [gameState.numberOfPlayers];
		for (int a = 0; a < gameState.numberOfPlayers; a++) {
			upgPossibilitiesForPlayers [a] = getAvaliblePaths (a, true);
		}

		List<PathForMoveGoods> moves = new List<PathForMoveGoods> ();

		licznik = 0;
		// On return, moves holds numberOfPlayers + 1 entries: one per player in turn order, then
		// the first player's follow-up move.
		minmax (moves, 0);
		// When the chosen first move is a locomotive upgrade and the follow-up path is no longer
		// than the current locomotive level, the follow-up delivery is returned instead.
		if (moves [0].upgradeLocomotive && gameState.playersOrderInfo [gameState.getCurrentPlayer ()].locomotiveLevel >= moves [moves.Count - 1].directions.Count) {
			return moves [moves.Count - 1];
		}
		return moves [0];
	}
	/// <summary>
	/// Returns the first entry of a sorted list whose good cube is not already taken in moves.
	/// Upgrade entries are skipped unless takeLoco is set, and a pass is returned when nothing
	/// qualifies.
	/// </summary>
	private PathForMoveGoods getBestMoveOnTheList(List<PathForMoveGoods> list, List<PathForMoveGoods> moves, bool takeLoco) {
		for (int a = 0; a < list.Count; a++) {
			if (!isOnTheList (moves, list [a])) {
				if (takeLoco) {
					return list [a];
				}
				else if (!list [a].upgradeLocomotive) {
					return list [a];
				}
			}
		}
		return PathForMoveGoods.pass (gameState.startNumberOfPlayers);
	}
	/// <summary>
	/// Fills moves from index depth onward and leaves one entry per remaining depth up to
	/// numberOfPlayers. Entries before depth must already be set.
	/// </summary>
	private void minmax(List<PathForMoveGoods> moves, int depth) {
		int numberOfPlayers = gameState.numberOfPlayers;
		int playerColor = (int)gameState.playersOrderInfo [order [whichRound + depth]].color;

		licznik += 1;

		// At the last depth the player is the same as at depth 0 (order repeats). It takes a
		// greedy best move: the upgraded list is used only if its first move was a locomotive
		// upgrade, and a second upgrade is allowed only if it was not.
		if (depth == numberOfPlayers) {
			PathForMoveGoods path = getBestMoveOnTheList (possibilitiesForPlayers [order [whichRound + depth]], moves, !moves [0].upgradeLocomotive);
			PathForMoveGoods upgPath =  PathForMoveGoods.pass(gameState.startNumberOfPlayers);
			if (moves [0].upgradeLocomotive) {
				upgPath = getBestMoveOnTheList (upgPossibilitiesForPlayers [order [whichRound + depth]], moves, false);
			}
			// A result of 1 means upgPath sorts ahead of path.
			if (ComparePaths (path, upgPath) == 1) {
				moves.Add (upgPath);
			} else {
				moves.Add (path);
			}
			return;
		}

		double maxHeuristic = -10000;
		PathForMoveGoods returnerPath = null;
		for (int a = 0; a < possibilitiesForPlayers[order [whichRound + depth]].Count; a++) {
			PathForMoveGoods path = possibilitiesForPlayers [order [whichRound + depth]] [a];
			// Candidates past the first MINMAX_LIMIT, and those moving a cube an earlier move
			// already uses, are not explored.
			if (a < MINMAX_LIMIT && !isOnTheList (moves, path)) {
				moves.Add (path);

				// Completes the rest of the round for this trial move before it is scored.
				minmax (moves, depth + 1);

				double mojeOwn = 0;
				double nieMoje = 0;
				for (int b = 0; b < moves.Count; b++) {
					for (int c = 1; c < moves [b].connectionOwnedByPlayer.Length; c++) {
						if (c == playerColor) {
							// Rails gained on the deciding player's own moves count ten times.
							// Index depth + numberOfPlayers exists only at depth 0, where it is
							// the follow-up move.
							if (b == depth || b == depth + gameState.numberOfPlayers) {
								mojeOwn += MINMAX_LIMIT * moves [b].connectionOwnedByPlayer [c];
							} else {
								mojeOwn += moves [b].connectionOwnedByPlayer [c];
							}
						} else {
							nieMoje += moves [b].connectionOwnedByPlayer [c];
						}
					}
					if (b == depth || b == depth + gameState.numberOfPlayers) {
						if (moves [b].upgradeLocomotive) {
							mojeOwn += MINMAX_LIMIT * locoHeuristic;
						}
					}
				}
				// The large factor lets own rail points outrank any difference in rivals' points.
				// For example, mojeOwn 2 with nieMoje 5 gives 199995, which beats mojeOwn 1 with
				// nieMoje 0 at 100000.
				double netHeuristic = 100000 * mojeOwn - nieMoje;
				if (netHeuristic > maxHeuristic) {
					returnerPath = path;
					maxHeuristic = netHeuristic;
				}

				// Drops the trial move and everything after it so the next candidate starts from
				// the same prefix.
				moves.RemoveRange (depth, moves.Count - depth);
			}
		}

		if (returnerPath == null) {
			returnerPath = PathForMoveGoods.pass (gameState.startNumberOfPlayers);
		}
		// The subtree is rebuilt for the best candidate, because the loop left moves truncated at
		// depth.
		moves.Add (returnerPath);
		minmax (moves, depth + 1);
	}
	/// <summary>
	/// Two moves clash when both have vertices, share the cube index and start in the same town.
	/// Passes and locomotive upgrades have no vertices, so they never clash.
	/// </summary>
	private bool isOnTheList(List<PathForMoveGoods> moves, PathForMoveGoods move) {
		if (moves.Count == 0) {
			return false;
		}
		for (int a = 0; a < moves.Count; a++) {
			if (moves [a].vertexes.Count > 0 && move.vertexes.Count > 0 && moves [a].goodInd == move.goodInd && moves [a].vertexes [0].hex.townID == move.vertexes [0].hex.townID) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Puts the FirstMove player in front and keeps the others in their relative order. For 4
	/// players with FirstMove at index 2, [0,1,2,3] becomes [0,0,1,3] and then [2,0,1,3]. With no
	/// FirstMove the order stays unchanged; with several, the last one found wins.
	/// </summary>
	private void generateOrderForMovePhase() {
		order = new int[2*gameState.numberOfPlayers];
		int startPlayer = -1;
		for (int a = 0; a < gameState.numberOfPlayers; a++) {
			order [a] = a;
			order [gameState.numberOfPlayers + a] = a;
			if (gameState.playersOrderInfo [a].actionKeyType == GameState.ActionKeyType.FirstMove) {
				startPlayer = a;
			}
		}
		if (startPlayer >= 0) {
			for (int a = 1; a <= startPlayer; a++) {
				order [a]--;
				order [a + gameState.numberOfPlayers]--;
			}
			order [0] = startPlayer;
			order[gameState.numberOfPlayers] = startPlayer;
		}
	}
	/// <summary>
	/// Lists every deliverable cube for one player from the chosen path table, plus an optional
	/// locomotive upgrade, sorted best-first.
	/// </summary>
	private List<PathForMoveGoods> getAvaliblePaths(int playerInt, bool takeUpg) {
		List<PathForMoveGoods> paths = new List<PathForMoveGoods> ();
		

		int colorID = (int)gameState.playersOrderInfo [playerInt].color - 1;
		// The upgrade option is offered only to the current player, only below level 6, and only
		// if not yet upgraded this round.
		if (gameState.playersOrderInfo [playerInt].locomotiveLevel < 6 && !gameState.wasLocomotiveLevelUpgraded [playerInt] && !takeUpg && playerInt == gameState.currentPlayer) {
			paths.Add (PathForMoveGoods.updateLocomotive (gameState.startNumberOfPlayers));
		}

		ConnectionsGraph connGraph = gameState.board.connectionsGraph;
		for (int v = 0; v < connGraph.vertexes.Length; v++) {
			PathForMoveGoods[][] pathsForGoods = takeUpg ? connGraph.vertexes [v].pathsForGoodsUpdated : connGraph.vertexes [v].pathsForGoods;
			for (int w = 0; w < pathsForGoods.Length; w++) {
				// The inner table is indexed by color minus one.
				PathForMoveGoods path = pathsForGoods[w][colorID];
				if (path.directions.Count > 0) {
					BoardFieldHex hex = path.vertexes [0].hex;
					// Adds one copy per matching cube on the start hex, each with its own goodInd,
					// so isOnTheList can tell the cubes apart.
					for (int i = 0; i < hex.goods.Count; i++) {
						if (hex.goods [i] == path.goodColor) {
							PathForMoveGoods pathCopy = PathForMoveGoods.pass(gameState.startNumberOfPlayers);
							pathCopy.clonePath (path);
							pathCopy.goodInd = i;
							paths.Add (pathCopy);
						}
					}
				}
			}
		}
		paths.Sort (ComparePaths);
		return paths;
	}


	/// <summary>
	/// Sort comparer where a negative result puts a first. An upgrade ranks ahead of a delivery
	/// only when locoHeuristic exceeds the delivery's maxConnectionOwnedByOnePlayer. Two upgrades
	/// tie, and two deliveries use PathForMoveGoods.comparePaths.
	/// </summary>
	private static int ComparePaths (PathForMoveGoods a, PathForMoveGoods b) {
		if (b.upgradeLocomotive && !a.upgradeLocomotive) {
			if (locoHeuristic > a.maxConnectionOwnedByOnePlayer) {
				return 1;
			} else {
				return -1;
			}
		} else if (a.upgradeLocomotive && !b.upgradeLocomotive) {
			if (locoHeuristic > b.maxConnectionOwnedByOnePlayer) {
				return -1;
			} else {
				return 1;
			}
		} else if (a.upgradeLocomotive && b.upgradeLocomotive) {
			return 0;
		} else {
			return PathForMoveGoods.comparePaths (a, b);
		}
	}



	void Start () {
	}

	void Update () {
	}
}
