/*
 * A town node of ConnectionsGraph. It holds six neighbour slots with an owning colour and a
 * potential flag, a WhereCanGoViaOwnRailInfo for each city colour and player, and two tables of
 * the best known PathForMoveGoods for each good on the hex and each player. Candidate paths reach
 * the tables through updateHashMoveGoodeTable, and putZeroToHashMoveGoodeTable resets both tables
 * first. removeGood keeps both tables in step with hex.goods.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ConnectionsGraphVertex
{
	public BoardFieldHex hex;
	public ConnectionsGraphVertex[] connections;
	public PlayerInfo.PlayerColor[] connectionsColors;
	public bool[] connectionIsOnlyPotential;
	
	
	public PathForMoveGoods[][] pathsForGoods;
	
	//zastapione przez pathsForGoods. WhereForGoods przechowuje to tylko dla ilosci sztuk wyzszej od poziomu lokomotywy
	public PathForMoveGoods[][] pathsForGoodsUpdated;
	
	public GameState gameState;

	public WhereCanGoViaOwnRailInfo[][] whereCanGoViaOwnRailInfo;
	/// <summary>
	/// Each vertex owns its own tmpPaths, which ConnectionsGraph overwrites as scratch space during
	/// propagation.
	/// </summary>
	public WhereCanGoViaOwnRailInfo savedWhereCanGoViaOwnRailInfo;
	
	public List<List<int>> tmpPaths;
	
	public ConnectionsGraphVertex()
	{
		this.tmpPaths = new List<List<int>>();
		
	}
	
	/// <summary>
	/// gameState must be set before initWhereCanGoViaOwnRailInfo runs, because that method reads
	/// startNumberOfPlayers. The six slot colours are copied from the hex, while every neighbour
	/// slot starts null.
	/// </summary>
	public ConnectionsGraphVertex(BoardFieldHex initHex, GameState gameState)
	{
		this.tmpPaths = new List<List<int>>();
		
		hex = initHex;
		this.gameState = gameState;
		initWhereCanGoViaOwnRailInfo();
		
		connectionsColors = new PlayerInfo.PlayerColor[6];
		for(int i=0;i<6;i++)
		{
			connectionsColors[i] = hex.connectionsColors[i];
		}
		connectionIsOnlyPotential = new bool[6];
		for(int i=0;i<6;i++)
		{
			connectionIsOnlyPotential[i] = false;
		}
		connections = new ConnectionsGraphVertex[6];
		initPathsForGoods(initHex.goods);
	}
	
	void initWhereCanGoViaOwnRailInfo()
	{
		whereCanGoViaOwnRailInfo = new WhereCanGoViaOwnRailInfo[5][];
		for(int cColor=0;cColor<5;cColor++)
		{
			whereCanGoViaOwnRailInfo[cColor] = new WhereCanGoViaOwnRailInfo[gameState.startNumberOfPlayers];
			for(int pColor=0;pColor<gameState.startNumberOfPlayers;pColor++)
			{
				whereCanGoViaOwnRailInfo[cColor][pColor] = new WhereCanGoViaOwnRailInfo(cColor,pColor,this);
			}
		}
	}
	
	public void initPathsForGoods(List<BoardFieldHex.CityColor> goods)
	{
		pathsForGoods = new PathForMoveGoods[goods.Count][];
		for(int i=0;i<goods.Count;i++)
		{
			pathsForGoods[i] = new PathForMoveGoods[gameState.startNumberOfPlayers];
			for(int j=0;j<gameState.startNumberOfPlayers;j++)
			{
				pathsForGoods[i][j] = new PathForMoveGoods(AIManager.MAX_PATH_LINKS,gameState.startNumberOfPlayers);
				
				pathsForGoods[i][j].goodColor = goods[i];
			}
		}
		
		
		pathsForGoodsUpdated = new PathForMoveGoods[goods.Count][];
		for(int i=0;i<goods.Count;i++)
		{
			pathsForGoodsUpdated[i] = new PathForMoveGoods[gameState.startNumberOfPlayers];
			for(int j=0;j<gameState.startNumberOfPlayers;j++)
			{
				pathsForGoodsUpdated[i][j] = new PathForMoveGoods(AIManager.MAX_PATH_LINKS,gameState.startNumberOfPlayers);
				
				pathsForGoodsUpdated[i][j].goodColor = goods[i];
			}
		}
		
	}
	
	public bool isVertexOwnByPlayer(PlayerInfo.PlayerColor color)
	{
		for(int i=0;i<6;i++)
		{
			if(connectionsColors[i] == color)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Considers only goods whose colour matches the city at the path's last vertex. Only players
	/// whose link count on the path equals the path's maximum are updated, so tied players are all
	/// updated. Player index j maps to colour j+1. Example: with locomotive level 2, a 2-step path
	/// competes in pathsForGoods, a 3-step path competes in pathsForGoodsUpdated, and a 4-step path
	/// is ignored.
	/// </summary>
	public void updateHashMoveGoodeTable(PathForMoveGoods path)
	{
		for(int i=0;i<this.hex.goods.Count;i++)
		{
			if(this.hex.goods[i] == path.vertexes[path.vertexes.Count-1].hex.cityColor)
			{
				for(int j=0;j<gameState.startNumberOfPlayers;j++)
				{
					if(path.maxConnectionOwnedByOnePlayer == path.connectionOwnedByPlayer[j+1])
					{
						int locomotiveLevel1 = gameState.playerLocomoticLevelForColor((PlayerInfo.PlayerColor)(j+1));
						if(path.directions.Count <= locomotiveLevel1)
						{
							if(checkIfPathIsBetter(this.pathsForGoods[i][j],path,j))
							{
								this.pathsForGoods[i][j].clonePath(path);
							}
						}else if(path.directions.Count == (locomotiveLevel1+1))
						{
							if(checkIfPathIsBetter(this.pathsForGoodsUpdated[i][j],path,j))
							{
								this.pathsForGoodsUpdated[i][j].clonePath(path);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Orders paths by more links owned by one player, then by fewer vertexes, then by fewer enemy
	/// points. A tie on all three keeps the old path.
	/// </summary>
	bool checkIfPathIsBetter(PathForMoveGoods oldPath, PathForMoveGoods newPath, int playerInd)
	{
		if(newPath.maxConnectionOwnedByOnePlayer > oldPath.maxConnectionOwnedByOnePlayer)
		{
			return true;
		}
		if(newPath.maxConnectionOwnedByOnePlayer == oldPath.maxConnectionOwnedByOnePlayer && newPath.vertexes.Count < oldPath.vertexes.Count)
		{
			return true;
		}
		if(newPath.maxConnectionOwnedByOnePlayer == oldPath.maxConnectionOwnedByOnePlayer && newPath.vertexes.Count == oldPath.vertexes.Count && enemyPointsForPath(newPath,playerInd) < enemyPointsForPath(oldPath,playerInd))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds up each other player's links on the path times that player's points. For example, an
	/// opponent with 2 links and 5 points adds 10.
	/// </summary>
	int enemyPointsForPath(PathForMoveGoods path, int playerInd)
	{
		int enemyPoints = 0;
		for(int i=0;i<gameState.startNumberOfPlayers;i++)
		{
			if(i != playerInd)
			{
				 enemyPoints += path.connectionOwnedByPlayer[i+1] * gameState.playerPointsForColor((PlayerInfo.PlayerColor)(i+1));
			}
		}
		return enemyPoints;
	}
	
	/// <summary>
	/// Rebuilds both tables when the number of goods has changed, then reloads every entry.
	/// </summary>
	public void putZeroToHashMoveGoodeTable()
	{
		if(pathsForGoods.Length != hex.goods.Count)
			initPathsForGoods(hex.goods);
		
		
		for(int i=0;i<hex.goods.Count;i++)
		{
			for(int j=0;j<gameState.startNumberOfPlayers;j++)
			{
				{
					
					pathsForGoods[i][j].reload();
					
					pathsForGoodsUpdated[i][j].reload();
					
				}
			}
		}
		
	}
	
	/// <summary>
	/// Removes row which from both tables and from hex.goods; a which past the end is ignored. New
	/// row i takes old row i, or old row i+1 from which onward. For example, with 3 goods and which
	/// = 1, the rows kept are old 0 and old 2.
	/// </summary>
	public void removeGood(int which)
	{
		if(which >= this.hex.goods.Count)
		{
			return;
		}
		
		PathForMoveGoods[][] newPathsForGoods = new PathForMoveGoods[pathsForGoods.Length-1][];
		PathForMoveGoods[][] newPathsForGoodsUpdated = new PathForMoveGoods[pathsForGoodsUpdated.Length-1][];
		
		for(int i=0;i<newPathsForGoods.Length;i++)
		{
			int j = i >= which ? i+1 : i;
			
			newPathsForGoods[i] = pathsForGoods[j];
			newPathsForGoodsUpdated[i] = pathsForGoodsUpdated[j];
		}
		
		pathsForGoods = newPathsForGoods;
		pathsForGoodsUpdated = newPathsForGoodsUpdated;
		
		this.hex.goods.RemoveAt(which);
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
