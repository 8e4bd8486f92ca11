/*
 * Keeps the AI's view of the board on top of the connections graph owned by GameState's board, and
 * rebuilds the tables of paths that goods can take from each town at the end of each build phase.
 * refreshPathsForGoods first clears every vertex's table. Then, for each town holding goods, it
 * runs addPathsFrom, a depth-first search that grows one PathForMoveGoods in place. Each time the
 * path reaches a city whose colour no town strictly inside the path has, the search passes it to
 * the start vertex's updateHashMoveGoodeTable. getHashSumOfGoods adds up the goods on towns and in
 * supply spaces into one number.
 */
using System.Collections.Generic;

//keeps what the AI players read of the board: the graph of links between towns and the tables of paths for goods
[System.Serializable]
public class AIManager {
	/// <summary>
	/// This is the depth limit of the search: a path is extended only while it has fewer than 6
	/// links, so no path given to a table has more than 6.
	/// </summary>
	public const int MAX_PATH_LINKS = 6;

	private GameState gameState;

	public AIManager(GameState gameState) {
		this.gameState = gameState;
	}

	public ConnectionsGraph connectionsGraph {
		get { return gameState.board.connectionsGraph; }
	}

	/// <summary>
	/// Sums the enum values of all goods on the graph's towns and in the supply spaces. Equal goods
	/// give equal sums, but moving a good from one town to another leaves the sum unchanged, so
	/// different layouts can match.
	/// </summary>
	public int getHashSumOfGoods() {
		int sum = 0;
		foreach (ConnectionsGraphVertex vertex in connectionsGraph.vertexes) {
			foreach (BoardFieldHex.CityColor good in vertex.hex.goods) {
				sum += (int)good;
			}
		}
		foreach (List<BoardFieldHex.CityColor> space in gameState.board.goodsSupplySpaces) {
			foreach (BoardFieldHex.CityColor good in space) {
				sum += (int)good;
			}
		}
		return sum;
	}

	public void connectTwoHexes(HexWithDirection hexD1, HexWithDirection hexD2, PlayerInfo.PlayerColor color) {
		connectionsGraph.connectTwoHexes(hexD1, hexD2, color);
	}

	public void finishSelectActionKeys() {
	}

	public void buildTrack(int playerIndex, int x, int y, RailTail railTail, bool topPart, int rotation) {
	}

	public void buildCity(int playerIndex, int x, int y, BoardFieldHex.CityColor cityColor, int whichGoods) {
	}

	public void finishBuildTrack() {
	}

	public void endPhaseBuild() {
		// The links built in this phase change which paths exist, so the tables are rebuilt here.
		refreshPathsForGoods();
	}

	//fills every town's pathsForGoods and pathsForGoodsUpdated with the best paths of links for its goods
	public void refreshPathsForGoods() {
		// Every table is reset before any search starts, so no entry from the previous graph
		// survives into this round.
		foreach (ConnectionsGraphVertex vertex in connectionsGraph.vertexes) {
			vertex.putZeroToHashMoveGoodeTable();
		}
		foreach (ConnectionsGraphVertex vertex in connectionsGraph.vertexes) {
			// Only towns with goods start a search, and each one starts with a path that holds
			// just that town.
			if (vertex.hex.goods.Count > 0) {
				addPathsFrom(vertex, new PathForMoveGoods(gameState.startNumberOfPlayers, vertex));
			}
		}
	}

	/// <summary>
	/// Follows only links that are built (not merely potential) and towns not yet on the path, so
	/// paths never loop. Each step is undone after its recursion, so the path is as it was on entry
	/// when this returns.
	/// </summary>
	private void addPathsFrom(ConnectionsGraphVertex start, PathForMoveGoods path) {
		ConnectionsGraphVertex last = path.vertexes[path.vertexes.Count - 1];
		for (int i = 0; i < 6; i++) {
			ConnectionsGraphVertex next = last.connections[i];
			if (next == null || last.connectionIsOnlyPotential[i] || path.vertexes.Contains(next)) {
				continue;
			}
			path.addVertexAndDir(next, i);
			// A city counts as a destination only when no town between the start and it has its
			// colour, that is, when it is the first city of that colour along the path. The search
			// still goes on past it.
			if (next.hex.cityType == BoardFieldHex.CityType.City && !passesCityOfColor(path, next.hex.cityColor)) {
				path.goodColor = next.hex.cityColor;
				path.analyseWhichPlayerCanMove();
				start.updateHashMoveGoodeTable(path);
			}
			if (path.directions.Count < MAX_PATH_LINKS) {
				addPathsFrom(start, path);
			}
			path.removeLastVertexAndDir();
		}
	}

	private static bool passesCityOfColor(PathForMoveGoods path, BoardFieldHex.CityColor color) {
		// Index 0 (the start) and the last vertex (the city just reached) are left out. Example:
		// for start A, red city B and red city C, reaching C finds B and returns true.
		for (int i = 1; i < path.vertexes.Count - 1; i++) {
			if (path.vertexes[i].hex.cityColor == color) {
				return true;
			}
		}
		return false;
	}
}
