/*
 * Describes one rail tile placement: the hex coordinates, an index into the rail tile dictionary,
 * and either a rotation and side or a raw connections array. setRotationAndSide converts the
 * connections form into rotation and side, which calculateBuildCost needs to price the tile.
 * Copies made through the copy constructor or copyList get their own connections array.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RailToBuildInfo {
	public string txt;
	public int whereX;
	public int whereY;
	public int indAtRailTailArray;
	public int rotation;
	public RailTail.Side side;
	public int[] connections;

	public RailToBuildInfo() {
	}

	public RailToBuildInfo(int whereX, int whereY, int indAtRailTailArray,  int rotation, RailTail.Side side) {
		this.whereX = whereX;
		this.whereY = whereY;
		this.indAtRailTailArray = indAtRailTailArray;
		this.rotation = rotation;
		this.side = side;
	}

	public RailToBuildInfo(int whereX, int whereY, int indAtRailTailArray,  int[] connections) {
		this.whereX = whereX;
		this.whereY = whereY;
		this.indAtRailTailArray = indAtRailTailArray;
		this.connections = connections;
	}

	/// <summary>
	/// Duplicates the connections array so edits to the copy leave the source intact.
	/// </summary>
	public RailToBuildInfo(RailToBuildInfo that) {
		this.whereX = that.whereX;
		this.whereY = that.whereY;
		this.indAtRailTailArray = that.indAtRailTailArray;
		this.rotation = that.rotation;
		this.side = that.side;
		this.connections = that.connections == null ? null : (int[])that.connections.Clone ();
	}
	public static List<RailToBuildInfo> copyList(List<RailToBuildInfo> list0) {
		List<RailToBuildInfo> list1 = new List<RailToBuildInfo>();
		for (int a = 0; a < list0.Count; a++) {
			list1.Add (new RailToBuildInfo (list0 [a]));
		}
		return list1;
	}
	/// <summary>
	/// Appends copies to an existing list instead of creating a new one.
	/// </summary>
	public static void copyList(List<RailToBuildInfo> from, List<RailToBuildInfo> to) {
		for (int a = 0; a < from.Count; a++) {
			to.Add (new RailToBuildInfo (from [a]));
		}
	}

	/// <summary>
	/// Tries the top connection set, then the bottom one, at rotations 0 to 5, and keeps the first
	/// match. With no match, side and rotation are left unchanged.
	/// </summary>
	public void setRotationAndSide(RailTail railTail) {
		for (int a = 0; a < 2; a++) {
			int[] checkConnections = a == 0 ? railTail.conections1 : railTail.conections2;
			for (int b = 0; b < 6; b++) {
				int[] rotatedConnections = RailTail.rotateConnections (checkConnections, b);
				if (RailTail.compareConnections (connections, rotatedConnections)) {
					side = a == 0 ? RailTail.Side.top : RailTail.Side.bottom;
					rotation = b;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Matches on hex coordinates only; tile, rotation and side are ignored.
	/// </summary>
	public bool compare(RailToBuildInfo those) {
		if (this.whereX == those.whereX && this.whereY == those.whereY) {
			return true;
		} else {
			return false;
		}
	}
	/// <summary>
	/// Cost is the hex's land cost plus the tile's cost for the chosen side.
	/// </summary>
	public int calculateBuildCost(GameState gameState) {
		BoardFieldHex field = gameState.board.getBoardFieldHex (whereX, whereY);
		RailTail railToBuild = gameState.railsDictionary.railTiles [this.indAtRailTailArray];
		return field.landCost() + railToBuild.buildCost (side);
	}

	void Start () {

	}

	void Update () {

	}
}
