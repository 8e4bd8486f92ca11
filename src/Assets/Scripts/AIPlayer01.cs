/*
 * Makes each of the computer player's decisions from the shared GameState. Capital, bids and
 * action keys follow fixed rules on money, income and locomotive level. Building lists links from
 * the player's cities to other towns and routes each over empty hexes with an A* search that also
 * picks rail tiles from the limited stock. It keeps the link whose temporary addition to the
 * connections graph raises NetValueInfo's heuristic most. Moving goods reads the path tables
 * AIManager fills after each build phase, and hands the choice to MinMaxAlgorythmer when the
 * player can act. The virtual isLeftToHuman and isKeyAllowed let a subclass block towns, hexes and
 * keys.
 */
using System;
using System.Collections.Generic;

//the computer player of every kind; the kinds differ in NetValueInfo's weights, in borrowing and in bidding
[Serializable]
public class AIPlayer01 : AIPlayer {
	protected GameState gameState;

	public AIPlayer01(GameState gameState) {
		this.gameState = gameState;
	}

	/// <summary>
	/// The player at index currentPlayer of playersOrderInfo, that is, by position in turn order.
	/// </summary>
	protected PlayerInfo currentPlayerInfo() {
		return gameState.playersOrderInfo[gameState.currentPlayer];
	}

	//true where the tutorial's plan keeps a town or hex for the human
	protected virtual bool isLeftToHuman(BoardFieldHex hex) {
		return false;
	}

	public override int buyCapital() {
		PlayerInfo player = currentPlayerInfo();
		// Target money: 12, plus the locomotive level, minus the income level. Aggressive kinds
		// add 5 and easy kinds take off 4.
		int wanted = 12 + player.locomotiveLevel - player.incomeLevel;
		if (aiPlayerKind == AIPlayerKind.Agressive) {
			wanted += 5;
		}
		if (aiPlayerKind == AIPlayerKind.Easy1 || aiPlayerKind == AIPlayerKind.Easy2) {
			wanted -= 4;
		}
		// Shares needed, rounded up. Example: target 14 and money 3 give (14 - 3 + 4) / 5 = 3.
		// With money 20, (14 - 20 + 4) / 5 truncates to 0. The result is then clamped between 0
		// and what GameState allows.
		int shares = (wanted - player.moneyCount + 4) / 5;
		return Math.Max(0, Math.Min(shares, gameState.maxCapitalToBuy(gameState.currentPlayer)));
	}

	public override int bid() {
		PlayerInfo player = currentPlayerInfo();
		int limit = 2;
		if (aiPlayerKind == AIPlayerKind.Agressive) {
			limit = 4;
		}
		if (aiPlayerKind == AIPlayerKind.Easy1 || aiPlayerKind == AIPlayerKind.Easy2) {
			limit = 1;
		}
		int bidValue = gameState.currentBidMinimumLevel;
		// Bids only the current minimum, and only while it stays within the kind's limit and
		// leaves at least 6 money. Example: a Regular kind with money 7 facing a minimum of 2
		// passes, since 7 - 2 = 5.
		if (bidValue > limit || player.moneyCount - bidValue < 6) {
			return -1;
		}
		return bidValue;
	}

	/// <summary>
	/// Order of preference. The first key in this order that is open and allowed is taken.
	/// </summary>
	private static readonly GameState.ActionKeyType[] keyPreference = {
		GameState.ActionKeyType.Engineer,
		GameState.ActionKeyType.Locomotive,
		GameState.ActionKeyType.FirstBuild,
		GameState.ActionKeyType.CityGrowth,
		GameState.ActionKeyType.Urbanization,
		GameState.ActionKeyType.FirstMove,
		GameState.ActionKeyType.TurnOrder
	};

	/// <summary>
	/// The first pass also asks isKeyWanted. The second drops that test, so an unwanted key is
	/// still taken rather than none, and None comes only when no key is open and allowed.
	/// </summary>
	public override GameState.ActionKeyType selectActionKey() {
		bool[] avalible = gameState.getAvalibleActionKeys();
		foreach (GameState.ActionKeyType key in keyPreference) {
			if (avalible[(int)key] && gameState.isActionAvalible[(int)key] && isKeyAllowed(key) && isKeyWanted(key)) {
				return key;
			}
		}
		foreach (GameState.ActionKeyType key in keyPreference) {
			if (avalible[(int)key] && gameState.isActionAvalible[(int)key] && isKeyAllowed(key)) {
				return key;
			}
		}
		return GameState.ActionKeyType.None;
	}

	protected virtual bool isKeyAllowed(GameState.ActionKeyType key) {
		return true;
	}

	private bool isKeyWanted(GameState.ActionKeyType key) {
		if (key == GameState.ActionKeyType.Locomotive) {
			// Example: in turn 4 the limit is 3 + 4 / 3 = 4, so a Locomotive key is wanted only at
			// levels 0 to 3.
			return currentPlayerInfo().locomotiveLevel < 3 + gameState.currentGameTurn / 3;
		}
		return true;
	}

	public override BuildPhaseMove buildTrack() {
		int playerIndex = gameState.currentPlayer;
		PlayerInfo player = currentPlayerInfo();
		ConnectionsGraph graph = gameState.aimanager.connectionsGraph;
		NetValueInfo netValue = new NetValueInfo(graph, player.color, gameState.currentGameTurn, aiPlayerKind, gameState);
		double baseline = netValue.getNetHeuristic();

		BuildPhaseMove.SpecialAction specialAction = BuildPhaseMove.SpecialAction.NoSpecialAction;
		ConnectionToBuild special = null;
		if (player.actionKeyType == GameState.ActionKeyType.CityGrowth) {
			special = chooseCityGrowth(netValue);
			specialAction = BuildPhaseMove.SpecialAction.CityGrowth;
		}
		else if (player.actionKeyType == GameState.ActionKeyType.Urbanization) {
			special = chooseUrbanization();
			specialAction = BuildPhaseMove.SpecialAction.Urbanization;
		}
		// A village chosen for urbanization is treated as a city goal in findConnections. The
		// value is -1 when there is none.
		int urbanizedTown = special != null && specialAction == BuildPhaseMove.SpecialAction.Urbanization ? special.extraInfoTownId : -1;

		ConnectionToBuild best = null;
		double bestGain = 0;
		int bestCost = 0;
		foreach (ConnectionToBuild move in findConnections(playerIndex, player, urbanizedTown)) {
			int cost = move.calculateBuildCost(gameState, player.actionKeyType, true);
			// Skips links the player can't pay for, links that already exist, and links that
			// ConnectionToBuild rejects for this key.
			if (cost > player.moneyCount || ConnectionToBuild.checkIfMoveAlreadyExist(move, player.color, graph)
			    || !ConnectionToBuild.checkIfBuildMoveProper(move, player.color, player.actionKeyType, gameState, false)) {
				continue;
			}
			ConnectionsGraphVertex v1 = move.startCity.connectionsGraphVertex;
			ConnectionsGraphVertex v2 = move.goalCity.connectionsGraphVertex;
			// Each link is scored by adding it to the graph as potential, refreshing the
			// heuristic, and undoing it before the next candidate, so candidates are scored one at
			// a time against the same baseline.
			graph.addPotentialConnectionToWhereCanGo(v1, v2, player.color);
			netValue.refresh();
			double gain = netValue.getNetHeuristic() - baseline;
			graph.addPotentialConnectionToWhereCanGo_undo(v1, v2, player.color);
			// Only a strictly positive gain can be chosen, since bestGain starts at 0 and ties
			// count only once a link is held. Among equal gains the cheaper link wins.
			if (gain > bestGain || (gain == bestGain && best != null && cost < bestCost)) {
				best = move;
				bestGain = gain;
				bestCost = cost;
			}
		}

		// With no profitable link, the special action alone is played on its empty track list, or
		// the player builds nothing.
		if (best == null) {
			if (special == null) {
				return new BuildPhaseMove(BuildPhaseMove.SpecialAction.NoSpecialAction);
			}
			best = special;
		}
		else {
			best.arrangeTracksToBuild(player.color);
			if (special != null) {
				// The special action's choices ride on the chosen link.
				best.extraInfoTownId = special.extraInfoTownId;
				best.extraInfoGoodsIndex = special.extraInfoGoodsIndex;
				best.extraInfo_townToAdd = special.extraInfo_townToAdd;
			}
		}
		return new BuildPhaseMove(special == null ? BuildPhaseMove.SpecialAction.NoSpecialAction : specialAction, best);
	}

	private ConnectionToBuild noTracks() {
		// A link with no tracks and no towns, which carries only the town and goods choices of a
		// special action.
		ConnectionToBuild connection = Factory.newConnectionToBuild(new List<RailToBuildInfo>(), null, null);
		connection.buildPhaseMoveTracks = new List<RailToBuildInfo>();
		return connection;
	}

	//the city and supply space whose goods add most to the player's net
	private ConnectionToBuild chooseCityGrowth(NetValueInfo netValue) {
		ConnectionToBuild result = null;
		// Starts at -1, so any value above -1 is taken. Ties keep the first city and supply space
		// met, and the result is null only when every value is -1 or below.
		double bestValue = -1;
		foreach (ConnectionsGraphVertex vertex in gameState.aimanager.connectionsGraph.vertexes) {
			BoardFieldHex hex = vertex.hex;
			if (hex.cityType != BoardFieldHex.CityType.City || !hex.canAddResources || isLeftToHuman(hex)) {
				continue;
			}
			for (int w = 0; w < gameState.board.goodsSupplySpaces.Count; w++) {
				double value = netValue.getExtraNetHeuristic(gameState.board.goodsSupplySpaces[w], hex.townID);
				if (value > bestValue) {
					bestValue = value;
					result = noTracks();
					result.extraInfoTownId = hex.townID;
					result.extraInfoGoodsIndex = w;
				}
			}
		}
		return result;
	}

	//the village nearest to a city, as a city of the first colour still left
	private ConnectionToBuild chooseUrbanization() {
		// The first colour index in citiesToBuild with a city still left. With none left there is
		// nothing to urbanize.
		int color = Array.FindIndex(gameState.board.citiesToBuild, count => count > 0);
		if (color < 0) {
			return null;
		}
		ConnectionToBuild result = null;
		int bestDistance = int.MaxValue;
		foreach (ConnectionsGraphVertex village in gameState.aimanager.connectionsGraph.vertexes) {
			if (village.hex.cityType != BoardFieldHex.CityType.Village || isLeftToHuman(village.hex)) {
				continue;
			}
			foreach (ConnectionsGraphVertex city in gameState.aimanager.connectionsGraph.vertexes) {
				int distance = village.hex.distanceToHex(city.hex);
				// Villages next to a city (distance 1) are skipped. Example: a village 2 hexes
				// from a city beats one 3 hexes away, and ties keep the first found.
				if (city.hex.cityType == BoardFieldHex.CityType.City && distance > 1 && distance < bestDistance) {
					bestDistance = distance;
					result = noTracks();
					result.extraInfoTownId = village.hex.townID;
					result.extraInfoGoodsIndex = 0;
					result.extraInfo_townToAdd = color;
				}
			}
		}
		return result;
	}

	//links from a city to another town within the tracks left, each found by an A* search over empty hexes
	private List<ConnectionToBuild> findConnections(int playerIndex, PlayerInfo player, int urbanizedTown) {
		List<ConnectionToBuild> moves = new List<ConnectionToBuild>();
		int tracksLeft = gameState.tracksLeftToBuildForPlayer();
		foreach (ConnectionsGraphVertex start in gameState.aimanager.connectionsGraph.vertexes) {
			if (start.hex.cityType != BoardFieldHex.CityType.City || isLeftToHuman(start.hex)
			    || !ConnectionToBuild.checkIfVertexIsProperStartForPlayer(start.hex, player.color)) {
				continue;
			}
			foreach (ConnectionsGraphVertex goal in gameState.aimanager.connectionsGraph.vertexes) {
				int distance = start.hex.distanceToHex(goal.hex);
				// Distance d needs d - 1 tile hexes between the towns, so goals from 2 up to
				// tracksLeft + 1 away are tried.
				if (goal == start || distance < 2 || distance > tracksLeft + 1 || isLeftToHuman(goal.hex)) {
					continue;
				}
				// Cities (and any town that is not a village) are reached by a track ending at
				// their edge. A village, unless it is being urbanized, also needs a tile on its
				// own hex.
				bool goalIsCity = goal.hex.cityType != BoardFieldHex.CityType.Village || goal.hex.townID == urbanizedTown;
				List<RailToBuildInfo> rails = aStar(start.hex, goal.hex, goalIsCity, tracksLeft);
				if (rails == null) {
					continue;
				}
				RailToBuildInfo first = rails[0];
				RailTail firstTile = gameState.railsDictionary.railTiles[first.indAtRailTailArray];
				// Only the first tile is checked against the board here. The whole link is checked
				// again in buildTrack.
				if (!gameState.buildTrack_check(playerIndex, first.whereX, first.whereY, firstTile, first.side == RailTail.Side.top, first.rotation).isLegal) {
					continue;
				}
				if (start.hex.townID > goal.hex.townID) {
					// Tiles run from the start outward, so with a higher start townID they end up
					// listed from the goal's end. The start and goal arguments stay as they are.
					rails.Reverse();
				}
				moves.Add(Factory.newConnectionToBuild(rails, start.hex, goal.hex));
			}
		}
		return moves;
	}

	private bool isEmptyHex(BoardFieldHex hex) {
		// A hex can carry new track only on accessible land, with no town, no track yet and
		// nothing kept for the human.
		if (hex.landType == BoardFieldHex.LandType.NoAxcess || hex.cityType != BoardFieldHex.CityType.Empty || isLeftToHuman(hex)) {
			return false;
		}
		return hex.numberOfConnections() == 0;
	}

	//the cheapest shortest row of rail tiles from start to goal, in that order; a village goal gets a tile of its own
	private List<RailToBuildInfo> aStar(BoardFieldHex start, BoardFieldHex goal, bool goalIsCity, int tracksLeft) {
		int tileCount = gameState.railsDictionary.railTiles.Length;
		AStarNode startNode = new AStarNode(start, tileCount);
		List<AStarNode> open = new List<AStarNode> { startNode };
		HashSet<BoardFieldHex> closed = new HashSet<BoardFieldHex>();
		while (open.Count > 0) {
			// A linear scan for the lowest f_score. Ties keep the node that entered the open list
			// first.
			AStarNode node = open[0];
			foreach (AStarNode other in open) {
				if (other.f_score < node.f_score) {
					node = other;
				}
			}
			open.Remove(node);
			// A hex can sit in the open list several times. Only its first removal expands it.
			if (!closed.Add(node.hex)) {
				continue;
			}
			for (int d = 0; d < 6; d++) {
				BoardFieldHex next = node.hex.neighbours[d];
				// A goal beside the start can't be reached in one step, because a link needs at
				// least one tile hex.
				if (next == null || node == startNode && next == goal) {
					continue;
				}
				if (next != goal && (!isEmptyHex(next) || closed.Contains(next))) {
					continue;
				}
				AStarNode child = new AStarNode(next, tileCount);
				child.copyRailInfoFrom(node);
				// The tile for node.hex is laid only when leaving it, since only then are both its
				// sides known: the side it was entered from and side d. The start hex is a town
				// and gets no tile. A branch with no tile of that shape left is dropped.
				if (node != startNode && !addTile(child, node.hex, new int[] { node.cameFromDirection, d }, false)) {
					continue;
				}
				// Moving out through side d enters the next hex through the opposite side.
				// Example: d = 1 gives 4.
				child.cameFromDirection = (d + 3) % 6;
				if (next == goal) {
					if (!goalIsCity && !addTile(child, goal, new int[] { child.cameFromDirection }, true)) {
						continue;
					}
					if (child.railInfoPath.Count > tracksLeft) {
						continue;
					}
					// The first path to reach the goal is returned when it is created, before any
					// cheaper node still in the open list is looked at.
					return child.railInfoPath;
				}
				// Fewest tiles still needed after next: the hexes between next and the goal, plus
				// one for a village goal.
				int remaining = next.distanceToHex(goal) - 1 + (goalIsCity ? 0 : 1);
				// Counts the tile next itself will get. Example: with 3 tracks left, 1 tile laid
				// and next 2 hexes from a city, 1 + 1 + 1 = 3 is still allowed.
				if (child.railInfoPath.Count + 1 + remaining > tracksLeft) {
					continue;
				}
				// Each step costs 10, plus the hex's land cost, plus 2. The estimate counts 10 per
				// remaining tile and no land cost.
				child.g_score = node.g_score + 10 + next.landCost() + 2;
				child.h_score = 10 * remaining;
				child.f_score = child.g_score + child.h_score;
				open.Add(child);
			}
		}
		return null;
	}

	//adds to the node's path the tile joining the given directions on hex (with the village's own tracks), if one is left
	private bool addTile(AStarNode node, BoardFieldHex hex, int[] directions, bool isVillage) {
		int[] connections = new int[6];
		for (int i = 0; i < 6; i++) {
			// On a village hex, sides already joined to the village are marked 6. Other sides get
			// -1, meaning no track.
			connections[i] = isVillage && hex.connections[i] != -1 ? 6 : -1;
		}
		if (isVillage) {
			connections[directions[0]] = 6;
		}
		else {
			// A track joins the two sides to each other. Example: directions {1, 4} set
			// connections[1] = 4 and connections[4] = 1.
			connections[directions[0]] = directions[1];
			connections[directions[1]] = directions[0];
		}
		foreach (int index in gameState.railsDictionary.getIndexAtRailTailArray(connections)) {
			RailTail tile = gameState.railsDictionary.railTiles[index];
			// The tile must still have copies beyond those this path uses. A village hex needs a
			// tile with a village, and a track needs a tile with at least one face without one.
			if (gameState.railsDictionary.railTilesCounts[index] > node.usedTailArray[index] && (isVillage ? tile.isVillage1 || tile.isVillage2 : !tile.isVillage1 || !tile.isVillage2)) {
				RailToBuildInfo info = new RailToBuildInfo(hex.indX, hex.indY, index, connections);
				info.setRotationAndSide(tile);
				// setRotationAndSide picks the face that is used. That face must have a village
				// exactly when the hex needs one, or the next matching tile is tried.
				if ((info.side == RailTail.Side.top ? tile.isVillage1 : tile.isVillage2) != isVillage) {
					continue;
				}
				// Usage is counted per path, so one path never lays more copies of a tile than
				// railTilesCounts holds.
				node.usedTailArray[index]++;
				node.railInfoPath.Add(info);
				return true;
			}
		}
		return false;
	}

	public override PathForMoveGoods moveGoods() {
		PlayerInfo player = currentPlayerInfo();
		// An upgrade is possible below level 6 and once per turn. When it isn't possible and no
		// path fits the locomotive, there is nothing to do.
		bool canUpgrade = player.locomotiveLevel < 6 && !gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer];
		if (!canUpgrade && moveGoods_getBestAvaliblePathFromPaths(false, player.locomotiveLevel, null).directions.Count == 0) {
			return null;
		}
		return new MinMaxAlgorythmer(gameState, this).minmax();
	}

	//the best path of the current player's colour in the tables (those one link longer than the locomotive when updatedLocomotive),
	//of at most limit links and not among leaveOut; an empty path when there is none
	public PathForMoveGoods moveGoods_getBestAvaliblePathFromPaths(bool updatedLocomotive, int limit, List<PathForMoveGoods> leaveOut) {
		PathForMoveGoods.refreshPlayerPoints(gameState);
		// Player colours are numbered from 1 and the tables' columns from 0.
		int colorID = (int)currentPlayerInfo().color - 1;
		PathForMoveGoods best = PathForMoveGoods.pass(gameState.startNumberOfPlayers);
		foreach (ConnectionsGraphVertex vertex in gameState.aimanager.connectionsGraph.vertexes) {
			if (isLeftToHuman(vertex.hex)) {
				continue;
			}
			PathForMoveGoods[][] paths = updatedLocomotive ? vertex.pathsForGoodsUpdated : vertex.pathsForGoods;
			foreach (PathForMoveGoods[] pathsForGood in paths) {
				PathForMoveGoods path = pathsForGood[colorID];
				// Skips empty paths, paths longer than limit, paths whose good this town no longer
				// holds, and paths in leaveOut.
				if (path.directions.Count == 0 || path.directions.Count > limit || !vertex.hex.goods.Contains(path.goodColor)
				    || (leaveOut != null && leaveOut.Contains(path))) {
					continue;
				}
				if (best.directions.Count == 0 || PathForMoveGoods.comparePaths(path, best) < 0) {
					best = PathForMoveGoods.pass(gameState.startNumberOfPlayers);
					// A new path object is filled, so best never refers to a table's own entry.
					best.clonePath(path);
					best.goodInd = best.giveExamplaryGoodIndex();
				}
			}
		}
		return best;
	}

	//income while it still pays back, victory points later
	public override bool increaseVictoryPoints(int earnedPoints, int playerNumber) {
		PlayerInfo player = gameState.playersOrderInfo[playerNumber];
		// Income 10 or more always takes points. Negative income always takes income.
		if (player.incomeLevel >= 10) {
			return true;
		}
		if (player.incomeLevel < 0) {
			return false;
		}
		int turnsLeft = gameState.maxGameTurn - gameState.currentGameTurn;
		// Otherwise points are taken only near the end, judged by the earning player's kind.
		// Example: in turn 6 of 8, 2 turns are left, so a Regular player takes points and an
		// aggressive one takes income.
		return turnsLeft < (player.aiPlayerKind == AIPlayerKind.Agressive ? 2 : 3);
	}
}
