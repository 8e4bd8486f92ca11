/*
 * Holds, for one vertex, one good color and one player, the routes reachable over that player's
 * own rails, each route a list of ints. It also keeps a six-slot length count array. The copy
 * constructor duplicates each route list and the count array but shares the owner vertex.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WhereCanGoViaOwnRailInfo {
	public int colorInt;
	public int playerInt;
	public ConnectionsGraphVertex owner;
	public List<List<int>> paths;
	public int[] pathsLengthCounts;

	private WhereCanGoViaOwnRailInfo() {
	}
	public WhereCanGoViaOwnRailInfo(int colorInt, int playerInt, ConnectionsGraphVertex owner) {
		this.playerInt = playerInt;
		this.colorInt = colorInt;
		this.owner = owner;
		paths = new List<List<int>> ();
		pathsLengthCounts = new int[6];
	}
	public WhereCanGoViaOwnRailInfo(WhereCanGoViaOwnRailInfo model) {
		this.playerInt = model.playerInt;
		this.colorInt = model.colorInt;
		this.owner = model.owner;
		this.paths = new List<List<int>> ();
		for (int i = 0; i < model.paths.Count; i++) {
			this.paths.Add (new List<int> (model.paths [i]));
		}
		this.pathsLengthCounts = new int[6];
		for (int i = 0; i < 6; i++) {
			this.pathsLengthCounts [i] = model.pathsLengthCounts [i];
		}
	}
	void Start () {
	}
	
	void Update () {
	}

}
