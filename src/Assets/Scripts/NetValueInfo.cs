/*
 * Scores a player's rail network for moving goods. The parameterised refresh picks two weights
 * from the AI kind, the turn and the game state. The parameterless refresh then tallies, from each
 * town's own-rail routes, deliverable cubes and cube-less routes by route length, and counts rival
 * rails meeting the player's rails. getNetHeuristic turns these cached tallies into one score, and
 * getExtraNetHeuristic scores routes that extra goods in one town would add. The tallies change
 * only when refresh runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetValueInfo {

	/// <summary>
	/// Slot a counts deliverable cubes on routes with a + 1 entries, for lengths 1 to 7.
	/// </summary>
	public int[] possibleMovesCount;
	/// <summary>
	/// Same slots, counting routes from towns that hold no cube of the route's color.
	/// </summary>
	public int[] possiblePotentialmovesCount;

	private ConnectionsGraph connectionsGraph;
	private int playerColorInt;
	private int turnIndex;
	/// <summary>
	/// Rival-owned rail ends at vertices the player's rails also reach.
	/// </summary>
	private int howManyCommonVertexes;

	/// <summary>
	/// Fraction of a potential route's value that is counted.
	/// </summary>
	private double possibleWeight;
	/// <summary>
	/// Subtracted once per shared vertex connection. A negative value turns sharing into a bonus.
	/// </summary>
	private double enemyWeightVertex;

	private AIPlayer.AIPlayerKind aiplayerKind;

	private NetValueInfo () {
	}

	public NetValueInfo (ConnectionsGraph connectionsGraph, PlayerInfo.PlayerColor color, int turn, AIPlayer.AIPlayerKind aiplayerKind, GameState gameState) {
		refresh (connectionsGraph, color, turn, aiplayerKind, gameState);
	}

	public void refresh(ConnectionsGraph connectionsGraph, PlayerInfo.PlayerColor color, int turn, AIPlayer.AIPlayerKind aiplayerKind, GameState gameState) {
		
		turnIndex = turn;
		this.aiplayerKind = aiplayerKind;
		if (aiplayerKind == AIPlayer.AIPlayerKind.Hard2 || aiplayerKind == AIPlayer.AIPlayerKind.Hard || aiplayerKind == AIPlayer.AIPlayerKind.Testing || aiplayerKind == AIPlayer.AIPlayerKind.Medium || aiplayerKind == AIPlayer.AIPlayerKind.Easy2 || aiplayerKind == AIPlayer.AIPlayerKind.Medium2) {
			if (turn == 1)
			{
				possibleWeight = 0.2;
				// With 5 players and one still to build the weight is 3, with another count of
				// players it is 5, with 5 players and two left it is 10, and otherwise 50.
				if (gameState.unbuildPlayerLeft == 1) {
					if (gameState.numberOfPlayers == 5) {
						enemyWeightVertex = 3;
					} else {
						enemyWeightVertex = 5;
					}
				} else if (gameState.numberOfPlayers == 5 && gameState.unbuildPlayerLeft == 2) {
					enemyWeightVertex = 10;
				} else {
					enemyWeightVertex = 50;
				}
			} else if (turn < 5) {
				possibleWeight = 0.15;
				enemyWeightVertex = 0;
			} else {
				possibleWeight = 0.05;
				enemyWeightVertex = 0;
			}
		} else if (aiplayerKind == AIPlayer.AIPlayerKind.Easy1) {
			if (turn < 5) {
				possibleWeight = 0;
				enemyWeightVertex = 0;
			} else {
				possibleWeight = 0;
				enemyWeightVertex = 0;
			}
		} else
		{
			// On turns 1 and 2 the weight of -300 makes each shared connection add 300 to the
			// score.
			if (turn == 1 || turn == 2)
			{
				possibleWeight = 0.2;
				enemyWeightVertex = -300;
			}
			else if (turn < 5)
			{
				possibleWeight = 0.15;
				enemyWeightVertex = 0.03;
			}
			else
			{
				possibleWeight = 0.05;
				enemyWeightVertex = 0.01;
			}
		}
		// Zero-based player index used as the second index of whereCanGoViaOwnRailInfo.
		playerColorInt = (int)color - 1;

		this.connectionsGraph = connectionsGraph;
		possibleMovesCount = new int[7];
		possiblePotentialmovesCount =new int[7];

		refresh ();
	}

	public void refresh() {
		for (int a = 0; a < 7; a++) {
			possibleMovesCount [a] = 0;
			possiblePotentialmovesCount [a] = 0;
		}
		for (int a = 0; a < connectionsGraph.vertexes.Length; a++) {
			List<BoardFieldHex.CityColor> goods = connectionsGraph.vertexes [a].hex.goods;
			WhereCanGoViaOwnRailInfo[][] whereCanGoArray = connectionsGraph.vertexes [a].whereCanGoViaOwnRailInfo;
			for (int b = 0; b < 5; b++) {
				BoardFieldHex.CityColor goodCol = (BoardFieldHex.CityColor)b;
				List<List<int>> whereCanGo = whereCanGoArray [b] [playerColorInt].paths;
				foreach (List<int> path in whereCanGo) {
					// Routes of 8 or more entries are ignored, since only seven length slots
					// exist.
					if (path.Count < 8) {
						if (goods.Contains (goodCol)) {
							// Counts every cube of this color in the town, so two matching cubes
							// add 2.
							int goodContainsColor = 0;
							for (int tt = 0; tt < goods.Count; tt++) {
								if (goods [tt] == goodCol) {
									goodContainsColor++;
								}
							}
							
							if (path.Count > 0) {
								possibleMovesCount [path.Count - 1] += goodContainsColor;
							}
							
						} else {
							possiblePotentialmovesCount [path.Count - 1]++;

						}
					}
				}
			}
		}

		howManyCommonVertexes = 0;
		PlayerInfo.PlayerColor playerColor = (PlayerInfo.PlayerColor)(playerColorInt + 1);
		for (int a = 0; a < connectionsGraph.vertexes.Length; a++) {
			bool isIn = false;
			// Examines all six directions of the vertex for a rail of the player's color.
			for (int c = 0; c < 6; c++) {
				if (connectionsGraph.vertexes [a].connectionsColors [c] == playerColor) {
					isIn = true;
				}
			}
			if (isIn) {
				for (int c = 0; c < 6; c++) {
					// Counts each rival-colored direction. A vertex with the player's rail and two
					// rival rails adds 2.
					if (connectionsGraph.vertexes [a].connectionsColors [c] != playerColor && connectionsGraph.vertexes [a].connectionsColors [c] != PlayerInfo.PlayerColor.None) {
						howManyCommonVertexes += 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sums route lengths from town extraTownId for each added good. Full weight applies if the
	/// town already holds that color, otherwise 1 - possibleWeight. On turn 1 lengths are cubed, so
	/// with weight 0.2 a 3-long route gives 27 or 21.6.
	/// </summary>
	public double getExtraNetHeuristic(List<BoardFieldHex.CityColor> extraGoodsToAdd, int extraTownId) {
		double netHeuristic = 0;
		List<BoardFieldHex.CityColor> goods = connectionsGraph.vertexes [extraTownId].hex.goods;
		WhereCanGoViaOwnRailInfo[][] whereCanGoArray = connectionsGraph.vertexes [extraTownId].whereCanGoViaOwnRailInfo;

		for (int a = 0; a < extraGoodsToAdd.Count; a++) {
			int goodColor = (int)extraGoodsToAdd [a];
			List<List<int>> whereCanGo = whereCanGoArray [goodColor][playerColorInt].paths;
			foreach (List<int> path in whereCanGo) {
				if (turnIndex != 1) {
					if (goods.Contains((BoardFieldHex.CityColor)goodColor)){
						netHeuristic += path.Count;
					} else {
						netHeuristic += (1 - possibleWeight) * path.Count;
					}
				} else {
					if (goods.Contains((BoardFieldHex.CityColor)goodColor)){
						netHeuristic +=  path.Count * path.Count * path.Count;

					} else {
						netHeuristic += (1 - possibleWeight) * path.Count * path.Count * path.Count;
					}

				} 
			}
		}
		return netHeuristic;
	}

	public double getNetHeuristic() {
		return getNetHeuristic (true);
	}
	/// <summary>
	/// Weights each length slot by its length, or by its cube on turn 1. For example, on turn 3 two
	/// cubes at length 2 and four potential routes at length 1 with weight 0.15 give 4 + 0.6 = 4.6.
	/// </summary>
	public double getNetHeuristic(bool calculatePotential) {
		double netHeuristic = 0;
		for (int a = 0; a < 7; a++) {
			if (turnIndex != 1) {
				netHeuristic += (a + 1) * (possibleMovesCount[a]);
				if (calculatePotential) {
					netHeuristic += (a + 1) * (possiblePotentialmovesCount [a]) * possibleWeight;
				}
			} else {

				netHeuristic += (a + 1) * (a + 1) * (a + 1) * (possibleMovesCount [a]);
				if (calculatePotential) {
					netHeuristic += (a + 1) * (a + 1) * (a + 1) * (possiblePotentialmovesCount [a]) * possibleWeight;
				
				}
			}
		}

		// The floor at zero applies before the shared-vertex term, so the result can still go
		// negative or exceed the raw sum.
		if (netHeuristic < 0) {
			netHeuristic = 0;
		}

		netHeuristic -= howManyCommonVertexes * enemyWeightVertex;
		return netHeuristic;
	}

	void Start () {
	}

	void Update () {
	}
}
