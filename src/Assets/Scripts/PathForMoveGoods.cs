/*
 * Represents one candidate action in the goods-moving phase: a route given as a start vertex plus
 * one direction per leg, a cube to move, or a locomotive upgrade or pass with no route. Routes are
 * filled with addVertexAndDir, and analyseWhichPlayerCanMove then tallies rail owners per leg.
 * comparePaths ranks candidates using those tallies and a static per-color points table. That
 * table is read by comparePaths' final tie-break and must be set by refreshPlayerPoints first. The
 * class also converts a route into per-leg lists of RailDirectionController for display.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PathForMoveGoods
{
	public List<ConnectionsGraphVertex> vertexes;
	public List<int> directions;
	public int numberOfPlayers;
	public List<PlayerInfo.PlayerColor> railColors;

	/// <summary>
	/// Highest per-color rail count on the route; unowned legs are not counted.
	/// </summary>
	public int maxConnectionOwnedByOnePlayer;
	/// <summary>
	/// Indexed by color value, with slot 0 for unowned legs; length is numberOfPlayers + 1.
	/// </summary>
	public int[] connectionOwnedByPlayer;

	public bool pathIsAvalible;
	public bool upgradeLocomotive;
	public BoardFieldHex.CityColor goodColor;

	/// <summary>
	/// Position of the cube in the start hex's goods list.
	/// </summary>
	public int goodInd;
	public bool notTakenMinMax;
	private static int[] playersPoints;

	/// <summary>
	/// Allocates nothing, so the lists and arrays stay null until assigned.
	/// </summary>
	public PathForMoveGoods() {
	}
	public PathForMoveGoods(int size, int numberOfPlayers) {
		reload ();
		initElements (size, numberOfPlayers);

	}
	public PathForMoveGoods(int numberOfPlayers, ConnectionsGraphVertex vertex_start) {
		reload ();
		initElements (AIManager.MAX_PATH_LINKS, numberOfPlayers);
		vertexes.Add (vertex_start);
	}

	/// <summary>
	/// Stores victoryPoint + incomeLevel per color value. Colors whose value is past
	/// numberOfPlayers are skipped.
	/// </summary>
	public static void refreshPlayerPoints(GameState gs) {
		playersPoints = new int[gs.numberOfPlayers + 1];
		for (int a = 0; a < gs.numberOfPlayers + 1; a++) {
			playersPoints [a] = 0;
		}
		for (int a = 0; a < gs.playersOrderInfo.Length; a++) {
			int col = (int)gs.playersOrderInfo [a].color;
			if (col < playersPoints.Length) {
				playersPoints [col] = gs.playersOrderInfo [a].victoryPoint  + gs.playersOrderInfo [a].incomeLevel;
			}
		}
	}
	private void initElements(int size, int numberOfPlayers) {
		// Reserves one more vertex than directions, since each leg joins two vertices.
		vertexes = new List<ConnectionsGraphVertex> (size + 1);
		directions = new List<int> (size);
		this.numberOfPlayers = numberOfPlayers;
		connectionOwnedByPlayer = new int[numberOfPlayers + 1];
		notTakenMinMax = true;
	}
	public void reload() {
		maxConnectionOwnedByOnePlayer = 0;
		pathIsAvalible = true;
		upgradeLocomotive = false;
	}
	/// <summary>
	/// Copies route, ownership counts, maximum and good color. It keeps this object's
	/// upgradeLocomotive, goodInd and numberOfPlayers. The vertex objects themselves are shared,
	/// not duplicated.
	/// </summary>
	public void clonePath(PathForMoveGoods path) {
		maxConnectionOwnedByOnePlayer = path.maxConnectionOwnedByOnePlayer;
		vertexes.RemoveRange (0, vertexes.Count);
		for (int a = 0; a < path.vertexes.Count; a++) {
			vertexes.Add (path.vertexes [a]);
		}
			
		directions.RemoveRange (0, directions.Count);
		for (int a = 0; a  < path.directions.Count; a++) {
			directions.Add (path.directions [a]);
		}

		connectionOwnedByPlayer = new int[path.connectionOwnedByPlayer.Length];
		path.connectionOwnedByPlayer.CopyTo (connectionOwnedByPlayer, 0);
		goodColor = path.goodColor;
	}
	public void addVertex(ConnectionsGraphVertex vertex) {
		vertexes.Add (vertex);
	}
	public void addVertexAndDir(ConnectionsGraphVertex vertex, int direction) {
		vertexes.Add (vertex);
		directions.Add (direction);
	}
	public void removeLastVertexAndDir() {
		vertexes.RemoveAt (vertexes.Count - 1);
		directions.RemoveAt (directions.Count - 1);
	}
	public bool checkIfPathExist() {
		return true;
	}
	/// <summary>
	/// Counts leg owners by color. For legs owned by 2, 2, 3 and one unowned leg, counts are
	/// [1,0,2,1] and the maximum is 2. Counts rise by one at a time, so the maximum only ever needs
	/// a step of one.
	/// </summary>
	public void analyseWhichPlayerCanMove() {
		for (int a = 0; a < numberOfPlayers + 1; a++) {
			connectionOwnedByPlayer [a] = 0;
		}

		maxConnectionOwnedByOnePlayer = 0;
		for (int a = 0; a < directions.Count; a++) {
			PlayerInfo.PlayerColor railOwner = vertexes [a].connectionsColors [directions [a]];
			if (railOwner != PlayerInfo.PlayerColor.unOwned) {
				connectionOwnedByPlayer [(int)railOwner] += 1;
				if (connectionOwnedByPlayer [(int)railOwner] > maxConnectionOwnedByOnePlayer) {
					maxConnectionOwnedByOnePlayer += 1;
				}
			} else {
				connectionOwnedByPlayer [0] += 1;
			}
		}
	}
	/// <summary>
	/// Returns the first matching cube on the start hex, or 0 when there is no vertex or no match.
	/// </summary>
	public int giveExamplaryGoodIndex() {

		if (vertexes.Count > 0) {
			BoardFieldHex hex = vertexes [0].hex;
			for (int a = 0; a < hex.goods.Count; a++) {
				if (hex.goods [a] == goodColor) {
					return a;
				}
			}
		}
		return 0;
	}

	public List<List<RailDirectionController>> getRailDirectionControllersList(GameState gameSt) {
		List<List<RailDirectionController>> railsDirContList = new List<List<RailDirectionController>>();
		if (directions.Count == 0) {
			return railsDirContList;
		}
		for (int a = 0; a < directions.Count; a++) {
			
			HexWithDirection hexDirStart = new HexWithDirection (vertexes[a].hex, directions[a]);
			List<RailDirectionController> railsDirCont = new List<RailDirectionController>();
			addRailDirectionControllersToList (railsDirCont, hexDirStart, gameSt);
			railsDirContList.Add (railsDirCont);
		}
		return railsDirContList;
	}
	/// <summary>
	/// Walks from the start hex along its exit direction, entering each neighbour from the opposite
	/// side and leaving by that hex's connection, until the end hex from findEndOfDirection. The
	/// first controller has 6 in its entry slot and the last has 6 in its exit slot, outside the
	/// 0–5 direction range.
	/// </summary>
	public static void addRailDirectionControllersToList(List<RailDirectionController> railsDirCont, HexWithDirection hexDirStart, GameState gameSt) {
		RailDirectionController railDirConInit = new RailDirectionController(6, hexDirStart.direction, hexDirStart.hex.indX, hexDirStart.hex.indY);
		HexWithDirection end = gameSt.findEndOfDirection(hexDirStart);
		railsDirCont.Add(railDirConInit);
		bool isRunning = true;
		BoardFieldHex tempHex = hexDirStart.hex;
		int dir = hexDirStart.direction;
		while(isRunning) {
			BoardFieldHex neibhour = tempHex.neighbours[dir];
			// Direction (dir + 3) % 6 is the side of the neighbour facing the hex just left.
			int angle = neibhour.connections[(dir + 3) % 6];
			if (neibhour.indX == end.hex.indX && neibhour.indY == end.hex.indY) {
				isRunning = false;
			} else {
				RailDirectionController railDirCon = new RailDirectionController ((dir + 3) % 6, angle, neibhour.indX, neibhour.indY);
				railsDirCont.Add(railDirCon);
				tempHex = neibhour;
				dir = angle;
			}
		}

		RailDirectionController railDirConEnd = new RailDirectionController(end.direction, 6, end.hex.indX, end.hex.indY);
		railsDirCont.Add(railDirConEnd);

	}
	public static PathForMoveGoods updateLocomotive(int startNumberOfPlayers) {
		PathForMoveGoods path = new PathForMoveGoods (6, startNumberOfPlayers);
		path.upgradeLocomotive = true;
		return path;
	}
	/// <summary>
	/// Same as updateLocomotive except for the flag. Having no vertices, it never clashes with
	/// another move.
	/// </summary>
	public static PathForMoveGoods pass(int startNumberOfPlayers) {
		PathForMoveGoods path = new PathForMoveGoods (6, startNumberOfPlayers);
		path.upgradeLocomotive = false;
		return path;
	}
	/// <summary>
	/// Negative puts pathA first. Order: higher maxConnectionOwnedByOnePlayer first, then fewer
	/// vertices, then the lower sum of rails times their owner's points. A null pathB sorts last.
	/// </summary>
	public static int comparePaths (PathForMoveGoods pathA, PathForMoveGoods pathB) {
		if (pathB == null) {
			return -1;
		} else if (pathA.maxConnectionOwnedByOnePlayer > pathB.maxConnectionOwnedByOnePlayer) {
			return -1;
		} else if (pathA.maxConnectionOwnedByOnePlayer < pathB.maxConnectionOwnedByOnePlayer) {
			return 1;
		} else {
			if (pathA.vertexes.Count < pathB.vertexes.Count) {
				return -1;
			} else if (pathA.vertexes.Count > pathB.vertexes.Count) {
				return 1;
			} else {
				// Only colors within the playersPoints table contribute to the tie-break sum.
				int ptA = 0;
				int ptB = 0;
				for (int a = 1; a < pathA.connectionOwnedByPlayer.Length; a++) {
					if (a < pathA.connectionOwnedByPlayer.Length && a < playersPoints.Length) {
						ptA += pathA.connectionOwnedByPlayer [a] * playersPoints [a];
						ptB += pathB.connectionOwnedByPlayer [a] * playersPoints [a];
					}
				}
				if (ptA > ptB) {
					return 1;
				} else if (ptA < ptB) {
					return -1;
				} else {
					return 0;
				}
			}
		}
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
