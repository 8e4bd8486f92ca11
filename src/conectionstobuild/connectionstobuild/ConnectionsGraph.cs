/*
 * Keeps a graph of towns indexed by townID. Each vertex has six link slots tagged with an owning
 * player colour. For each vertex, city colour (0 to 4) and player, it also keeps lists of townIDs
 * that reach the vertex over that player's links, starting at a city of that colour.
 * connectTwoHexes and addPotentialConnectionToWhereCanGo record a link and push paths across it in
 * both directions. The _undo and afterBuildCity methods prune or rebuild those paths. Propagation
 * uses each vertex's tmpPaths as scratch space, with lists taken from Factory.whereCanGo and
 * handed back through whereCanGo_release.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ConnectionsGraph : System.Object
{
	/// <summary>
	/// Indexed by townID, so every townID passed to addNewVertex must be below the cityCount given
	/// to the constructor.
	/// </summary>
	public ConnectionsGraphVertex[] vertexes;
	public GameState gameState;
	
	public ConnectionsGraph()
	{
	}
	public ConnectionsGraph(int cityCount, GameState gameState)
	{
		this.vertexes = new ConnectionsGraphVertex[cityCount];
		this.gameState=gameState;
	}
	
	/// <summary>
	/// Also stores the vertex on the hex, which the other methods use to get from a hex to its
	/// vertex.
	/// </summary>
	public void addNewVertex(BoardFieldHex hex)
	{
		ConnectionsGraphVertex c = new ConnectionsGraphVertex(hex,gameState);
		 hex.connectionsGraphVertex = c;
		 vertexes[hex.townID] = c;
	}
	
	/// <summary>
	/// Scans the six slots of point1's vertex for one with this colour that leads to point2's town.
	/// Potential links carry a colour too, so they also count as existing.
	/// </summary>
	public bool checkIfConnectionsAlreadyExist(BoardFieldHex point1, BoardFieldHex point2, PlayerInfo.PlayerColor color)
	{
		ConnectionsGraphVertex v = point1.connectionsGraphVertex;
		for(int i=0;i<6;i++)
		{
			if(v.connectionsColors[i] == color && v.connections[i].hex.townID == point2.townID)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// For this city colour and each player index below numberOfPlayers, it empties the town's own
	/// path lists. At every other vertex it removes each path that passes through the town,
	/// scanning backwards so RemoveAt does not skip entries.
	/// </summary>
	public void afterBuildCity_removeTownFromWhereCanGo(int townIndex, BoardFieldHex.CityColor cityColor)
	{
		for(int sv=0;sv<gameState.aimanager.connectionsGraph.vertexes.Length;sv++)
		{
			WhereCanGoViaOwnRailInfo[][] whereCanGoViaOwnRailInfoArray = gameState.aimanager.connectionsGraph.vertexes[sv].whereCanGoViaOwnRailInfo;
				for(int pColor=0;pColor<gameState.numberOfPlayers;pColor++)
				{
					List<List<int>> paths = whereCanGoViaOwnRailInfoArray[(int)cityColor][pColor].paths;
					
					if(sv == townIndex)
					{
						paths.Clear();
						continue;
					}
					
					for(int j=paths.Count-1;j>=0;j--)
					{
						if(pathContainTown(paths[j],townIndex))
						{
							paths.RemoveAt(j);
						}
					}
				}
		}
	}
	
	/// <summary>
	/// Rebuilds paths for this one city colour across each owned link of the town, in both
	/// directions. The player index is the slot colour minus one.
	/// </summary>
	public void afterBuildCity_readdTownToWhereCanGo(int townIndex, BoardFieldHex.CityColor cityColor)
	{
		ConnectionsGraphVertex v1 = gameState.aimanager.connectionsGraph.vertexes[townIndex];
		
		for(int i=0;i<6;i++)
		{
			if(v1.connections[i] != null && v1.connectionsColors[i] != PlayerInfo.PlayerColor.unOwned)
			{
				int pindInt = (int)v1.connectionsColors[i]-1;
				ConnectionsGraphVertex v2 = v1.connections[i];
				connectTwoVertexesAndUpdateWhereCanGoInfo(v1,v2,(int)cityColor,pindInt);
				connectTwoVertexesAndUpdateWhereCanGoInfo(v2,v1,(int)cityColor,pindInt);
				
			}
		}
	}
	
	/// <summary>
	/// Pushes paths across the proposed link for all five city colours first, and only then records
	/// the link. The slot search keeps the highest free index in each vertex. The link is added
	/// only when both vertices have a free slot, and it is marked potential so the _undo method can
	/// find it.
	/// </summary>
	public void addPotentialConnectionToWhereCanGo(ConnectionsGraphVertex v1, ConnectionsGraphVertex v2, PlayerInfo.PlayerColor color)
	{
		
		int pindInt = (int)color-1;
		for(int i=0;i<5;i++)
		{
			connectTwoVertexesAndUpdateWhereCanGoInfo(v1,v2,i,pindInt);
			connectTwoVertexesAndUpdateWhereCanGoInfo(v2,v1,i,pindInt);
		}
		
		{
        	int emptySlotV1 = -1;
        	int emptySlotV2 = -1;
        	for(int connectionInd = 0; connectionInd < 6; connectionInd++)
			{
				if(v1.connections[connectionInd] == null)
				{
					emptySlotV1 = connectionInd;
				}
				if(v2.connections[connectionInd] == null)
				{
					emptySlotV2 = connectionInd;
				}
			}
        	if(emptySlotV1 >= 0 && emptySlotV2 >= 0)
			{
				v1.connections[emptySlotV1] = v2;
				v1.connectionsColors[emptySlotV1] = color;
				v1.connectionIsOnlyPotential[emptySlotV1] = true;
				
				v2.connections[emptySlotV2] = v1;
				v2.connectionsColors[emptySlotV2] = color;
				v2.connectionIsOnlyPotential[emptySlotV2] = true;
			}
		}
	}
	
	/// <summary>
	/// Reverses addPotentialConnectionToWhereCanGo for this player. It drops every stored path at
	/// any vertex that uses the v1–v2 hop, then clears the potential slots on each side that point
	/// to the other.
	/// </summary>
	public void addPotentialConnectionToWhereCanGo_undo(ConnectionsGraphVertex v1, ConnectionsGraphVertex v2, PlayerInfo.PlayerColor color)
	{
		int pindInt = (int)color-1;
		//remove paths
		for(int sv=0;sv<gameState.aimanager.connectionsGraph.vertexes.Length;sv++)
		{
			WhereCanGoViaOwnRailInfo[][] whereCanGoViaOwnRailInfoArray = gameState.aimanager.connectionsGraph.vertexes[sv].whereCanGoViaOwnRailInfo;
			for(int c=0;c<5;c++)
			{
				List<List<int>> paths = whereCanGoViaOwnRailInfoArray[c][pindInt].paths;
				for(int j=paths.Count-1;j>=0;j--)
				{
					if(pathContainRemovedConnection(paths[j],gameState.aimanager.connectionsGraph.vertexes[sv].hex.townID, v1.hex.townID,v2.hex.townID))
					{
						paths.RemoveAt(j);
					}
				}
			}
		}
		
		//remove potential Connections
		for(int i=0;i<6;i++)
		{
			if(v1.connectionIsOnlyPotential[i] && v1.connections[i].hex.townID == v2.hex.townID)
			{
				v1.connectionIsOnlyPotential[i] = false;
				v1.connections[i] = null;
				v1.connectionsColors[i] = PlayerInfo.PlayerColor.None;
			}
			if(v2.connectionIsOnlyPotential[i] && v2.connections[i].hex.townID == v1.hex.townID)
			{
				v2.connectionIsOnlyPotential[i] = false;
				v2.connections[i] = null;
				v2.connectionsColors[i] = PlayerInfo.PlayerColor.None;
			}
		}
	}
	
	
	bool pathContainTown(List<int> path, int townID)
	{
		for(int i=0;i<path.Count;i++)
		{
			if(path[i] == townID)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Stored paths omit the vertex that holds them, so the last hop runs from the path's final
	/// town to vertex itself. For example, path [A,B] stored at C uses hop B–C, and removing B–C
	/// returns true through the lastInPath check.
	/// </summary>
	bool pathContainRemovedConnection(List<int> path, int vertex, int townID1, int townID2)
	{
		for(int i=0;i<path.Count-1;i++)
		{
			if(path[i] == townID1 && path[i+1] == townID2)
			{
				return true;
			}
			if(path[i] == townID2 && path[i+1] == townID1)
			{
				return true;
			}
		}
		
		if(path.Count > 0)
		{
			int lastInPath = path[path.Count-1];
			if(lastInPath == townID1 && vertex == townID2)
			{
				return true;
			}
			if(lastInPath == townID2 && vertex == townID1)
			{
				return true;
			}
		}
		return false;
	}
		

	/// <summary>
	/// Writes the link into both vertices and both hexes at each side's own direction. It then
	/// propagates for all five city colours, once from each side, so each endpoint's existing paths
	/// flow across the new link.
	/// </summary>
	public void connectTwoHexes(HexWithDirection hexD1, HexWithDirection hexD2, PlayerInfo.PlayerColor color)
	{
		hexD1.hex.connectionsGraphVertex.connections[hexD1.direction] = hexD2.hex.connectionsGraphVertex;;
		hexD1.hex.connectionsGraphVertex.connectionsColors[hexD1.direction] = color;
		
		hexD2.hex.connectionsGraphVertex.connections[hexD2.direction] = hexD1.hex.connectionsGraphVertex;;
		hexD2.hex.connectionsGraphVertex.connectionsColors[hexD2.direction] = color;
		
		
		//INFORMACJA O POLACZENIACH
		
		hexD1.hex.connectionsToCity[hexD1.direction] = hexD2.hex;
		hexD2.hex.connectionsToCity[hexD2.direction] = hexD1.hex;
		
		int pindInt = (int)color-1;
		for(int i=0;i<5;i++)
		{
			connectTwoVertexesAndUpdateWhereCanGoInfo(hexD1.hex.connectionsGraphVertex,hexD2.hex.connectionsGraphVertex,i,pindInt);
			connectTwoVertexesAndUpdateWhereCanGoInfo(hexD2.hex.connectionsGraphVertex,hexD1.hex.connectionsGraphVertex,i,pindInt);
		}
		
	}
	
	/// <summary>
	/// Builds the paths that arrive at v2 through v1, then spreads them onward. If v1 is itself a
	/// city of colour kolorInt, the only new path is [v1]. Otherwise each path stored at v1 is
	/// extended by v1's townID, and any path longer than MAX_PATH_LINKS is dropped. Example: red
	/// city A links to town B, so B stores [A]. When B then links to C, B's [A] becomes [A,B], and
	/// C stores [A,B].
	/// </summary>
	void connectTwoVertexesAndUpdateWhereCanGoInfo(ConnectionsGraphVertex v1, ConnectionsGraphVertex v2,int kolorInt,int playerColorInt)
	{
		
		WhereCanGoViaOwnRailInfo whereCanGoViaOwnRailInfo = v1.whereCanGoViaOwnRailInfo[kolorInt][playerColorInt];
		
		List<List<int>> newPaths = new List<List<int>>();
		if((int)v1.hex.cityColor != kolorInt)
		{
			for(int i=0;i<whereCanGoViaOwnRailInfo.paths.Count;i++)
			{
				List<int> pathTmp = Factory.whereCanGo(whereCanGoViaOwnRailInfo.paths[i]);
				
				pathTmp.Add(v1.hex.townID);
				if(pathTmp.Count <= AIManager.MAX_PATH_LINKS/*wiecej to nie warto i sie rekurencja i petle tworza*/)
				{
					newPaths.Add(pathTmp);
				}
			}
		}
		else
		{
			List<int> pathTmp = Factory.whereCanGo();
				
			pathTmp.Add(v1.hex.townID);
			if(pathTmp.Count <= AIManager.MAX_PATH_LINKS/*wiecej to nie warto i sie rekurencja i petle tworza*/)
			{
				newPaths.Add(pathTmp);
			}
		}
		// Starting the visited list with v1 stops the spread from coming back into v1.
		List<int> visitedCities = new List<int>();
		visitedCities.Add(v1.hex.townID);
		addWhereCanGoToVertex(visitedCities, newPaths, v2, kolorInt, playerColorInt);
		
		
	}
	
	
	
	
	//wrzuca wszystko do tempPaths i rozsyla rekurencja
	void addWhereCanGoToVertex(List<int> visitedCities,List<List<int>> newPaths, ConnectionsGraphVertex vertex, int kolorInt, int playerColorInt)
	{
		
		// Stops at towns already on the current chain, and at cities of the target colour, which
		// start paths rather than store them.
		if(visitedCities.Contains(vertex.hex.townID))
		{
			return;
		}
		if((int)vertex.hex.cityColor == kolorInt)
		{
			return;
		}
		
		
		//wrzucamy na stpos part paths
		copyNewPathsToTmpPaths_AndRemoveWrongPaths(newPaths,vertex);
		
		
		//to co trzeba zapisac, zapisujemy
		foreach(List<int> path in vertex.tmpPaths)
		{
			List<int> pathTmp = Factory.whereCanGo(path);
			// Drops the vertex's own id before storing, so stored paths end at the neighbour the
			// path came from.
			pathTmp.RemoveAt(pathTmp.Count-1);
			vertex.whereCanGoViaOwnRailInfo[kolorInt][playerColorInt].paths.Add(pathTmp);
		}
		
		//rozsylamy do tych co trzeba
		if(vertex.tmpPaths.Count > 0)
		for(int connectionInd = 0; connectionInd < 6; connectionInd++)
		{
			// Only links whose slot colour maps to this player index are followed.
			int connectionPColorInt = (int)(vertex.connectionsColors[connectionInd])-1;
			
			if(connectionPColorInt == playerColorInt)
			{
				// Pushing before the recursion and popping after it keeps only the current chain
				// in visitedCities, so other branches may still reach the same town by another
				// route.
				visitedCities.Add(vertex.hex.townID);
				// The child reads this vertex's tmpPaths as its new paths. A vertex's tmpPaths are
				// overwritten each time propagation reaches it, so they stay valid only until its
				// next visit.
				addWhereCanGoToVertex(visitedCities,vertex.tmpPaths,vertex.connections[connectionInd], kolorInt,playerColorInt);
				visitedCities.RemoveAt(visitedCities.Count-1);
			}
		}
	
	}
	void copyNewPathsToTmpPaths_AndRemoveWrongPaths(List<List<int>> newPaths, ConnectionsGraphVertex vertex)
	{
		
		// Hands back the previous scratch lists before clearing, since they are replaced below.
		foreach(List<int> oldPath in vertex.tmpPaths)
		{
			Factory.whereCanGo_release(oldPath);
		}
		
		vertex.tmpPaths.Clear();
		foreach(List<int> path in newPaths)
		{
			//sprawdzenie
			bool isPathProper = true;
			
			// Rejects a path that already passes through this vertex, which stops paths from
			// looping.
			for(int j=0;j<path.Count;j++)
			{
				if(vertex.hex.townID == path[j])
				{
					isPathProper = false;
				}
			}
			if(path.Count > AIManager.MAX_PATH_LINKS)
			{
				isPathProper = false;
			}
			
			if(isPathProper)
			{
				List<int> pathTmp = Factory.whereCanGo(path);
				pathTmp.Add(vertex.hex.townID);
				vertex.tmpPaths.Add(pathTmp);
			}
		}
	}
	
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
