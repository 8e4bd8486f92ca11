/*
 * Describes one candidate rail-building move. It has rails from startCity to goalCity, and
 * optionally a second branch railsToBuild2 from startCity to goalCity2 plus one extra rail,
 * railsToBuildOnStart. Static checks report whether the player already links the endpoints and
 * whether the move is legal: its rail count fits the action's limit and some endpoint lets the
 * player start. calculateBuildCost adds up rail costs. arrangeTracksToBuild copies the rails into
 * buildPhaseMoveTracks in the order they will be placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConnectionToBuild : System.Object 
{
	public List<RailToBuildInfo> buildPhaseMoveTracks;
	

	public List<RailToBuildInfo> railsToBuild;
	public List<RailToBuildInfo> railsToBuild2;
	public RailToBuildInfo railsToBuildOnStart;
	public BoardFieldHex startCity;
	public BoardFieldHex goalCity;
	public BoardFieldHex goalCity2;
	
	public int pathLength;
	
	/// <summary>
	/// -1 means unset. Otherwise it indexes connectionsGraph.vertexes, and that vertex's hex
	/// decides the urbanization rail limit and cost exemption.
	/// </summary>
	public int extraInfoTownId;
	public int extraInfoGoodsIndex;
	public int extraInfo_townToAdd;
	
	public double calculatedHeuristicValue;
	
	private ConnectionToBuild(){}
	public ConnectionToBuild(List<RailToBuildInfo> railsToBuild, BoardFieldHex startCity, BoardFieldHex goalCity)
	{
		this.railsToBuild = railsToBuild;
		this.startCity = startCity;
		this.goalCity = goalCity;
		this.goalCity2 = null;
		this.railsToBuild2 = null;
		this.railsToBuildOnStart = null;
		this.extraInfoTownId = -1;
		this.extraInfoGoodsIndex = -1;
		extraInfo_townToAdd = -1;
	}
	public ConnectionToBuild(List<RailToBuildInfo> railsToBuild,List<RailToBuildInfo> railsToBuild2,RailToBuildInfo railsToBuildOnStart, BoardFieldHex startCity, BoardFieldHex goalCity, BoardFieldHex goalCity2)
	{
		this.railsToBuild = railsToBuild;
		this.startCity = startCity;
		this.goalCity = goalCity;
		this.goalCity2 = goalCity2;
		this.railsToBuild2 = railsToBuild2;
		this.railsToBuildOnStart = railsToBuildOnStart;
		this.extraInfoTownId = -1;
		this.extraInfoGoodsIndex = -1;
		extraInfo_townToAdd = -1;
	}
	
	
	/// <summary>
	/// With one branch, the start S is the first endpoint where the player may start, and an
	/// exception is thrown if neither qualifies. The copied rails are reversed when S has the
	/// higher townID. For example, with start id 7 and goal id 3, the list is reversed. With two
	/// branches, the branch from the chosen start goes first.
	/// </summary>
	public void arrangeTracksToBuild(PlayerInfo.PlayerColor color)
	{
		if(this.goalCity2 == null)
		{
			this.buildPhaseMoveTracks = RailToBuildInfo.copyList(railsToBuild);
			BoardFieldHex S = null;
			BoardFieldHex D = null;
			if(checkIfVertexIsProperStartForPlayer(startCity, color))
			{
				S = startCity;
				D = goalCity;
			}else
			if(checkIfVertexIsProperStartForPlayer(goalCity, color))
			{
				S = goalCity;
				D = startCity;
			}else
			{
				throw new ApplicationException("ruch do uporzadkowania  jest niepoprawny - nie ma dobrego miejsca by zaczac budowac");
			}
			
			if(S.townID > D.townID)
			{
				buildPhaseMoveTracks.Reverse();
			}else
			{
			}
			
			return;
		}else
		{
			
			BoardFieldHex S1 = null;
			BoardFieldHex D1 = null;
			
			// The second branch is always laid from startCity toward whichever goal is not D1.
			BoardFieldHex S2 = startCity;
			BoardFieldHex D2 = null;
			
			this.buildPhaseMoveTracks = new List<RailToBuildInfo>();
			
			List<RailToBuildInfo> R1 = null;
			List<RailToBuildInfo> R2 = null;
			
			
			if(checkIfVertexIsProperStartForPlayer(startCity, color))
			{
				S1 = startCity;
				D1 = goalCity;
				D2 = goalCity2;
				R1 = RailToBuildInfo.copyList(railsToBuild);
				R2 = RailToBuildInfo.copyList(railsToBuild2);
				
			
			}
			else if(checkIfVertexIsProperStartForPlayer(goalCity, color))
			{
				S1 = goalCity;
				D1 = startCity;
				D2 = goalCity2;
				R1 = RailToBuildInfo.copyList(railsToBuild);
				R2 = RailToBuildInfo.copyList(railsToBuild2);
				
			}
			else if(checkIfVertexIsProperStartForPlayer(goalCity2, color))
			{
				S1 = goalCity2;
				D1 = startCity;
				D2 = goalCity;
				R1 = RailToBuildInfo.copyList(railsToBuild2);
				R2 = RailToBuildInfo.copyList(railsToBuild);
			}
			
			
			if(S1.townID > D1.townID)
			{
				R1.Reverse();
			}else
			{
			}
			
			if(S2.townID > D2.townID)
			{
				R2.Reverse();
			}else
			{
			}
			
			
			// The extra rail goes first when building starts at startCity. Otherwise it goes after
			// R1, which then ends at startCity, and before R2.
			if(S1 == this.startCity)
			{
				if(railsToBuildOnStart!=null)
				{
					this.buildPhaseMoveTracks.Add(new RailToBuildInfo(railsToBuildOnStart));
				}
			}
			
			
			
			RailToBuildInfo.copyList(R1,this.buildPhaseMoveTracks);
			
			if(S1 != this.startCity)
			{
				if(railsToBuildOnStart!=null)
				{
					this.buildPhaseMoveTracks.Add(new RailToBuildInfo(railsToBuildOnStart));
				}
			}
			
			
			
			RailToBuildInfo.copyList(R2,this.buildPhaseMoveTracks);
			
			return;
		}
		
		
		
	}
	
	/// <summary>
	/// Returns true if the player already links startCity to goalCity or to goalCity2, potential
	/// links included.
	/// </summary>
	public static bool checkIfMoveAlreadyExist(ConnectionToBuild move, PlayerInfo.PlayerColor color, ConnectionsGraph connectionsGraph)
	{
		if(connectionsGraph.checkIfConnectionsAlreadyExist(move.startCity, move.goalCity, color))
		{
			return true;
		}
		if(move.goalCity2 != null)
		{
			if(connectionsGraph.checkIfConnectionsAlreadyExist(move.startCity, move.goalCity2, color))
			{
				return true;
			}else
			{
				return false;
			}
		}else
		{
			return false;
		}
	}
	
	/// <summary>
	/// The rail count adds both branches and the extra rail. The limit is 3, or 4 for Engineer. For
	/// Urbanization, the non-final check allows 4. The final check allows 4 only when
	/// extraInfo_townToAdd is set and some rail lies on the hex of town extraInfoTownId. Example: a
	/// final Urbanization check with 4 rails, none on that hex, has a limit of 3 and returns false.
	/// </summary>
	public static bool checkIfBuildMoveProper(ConnectionToBuild move, PlayerInfo.PlayerColor color, GameState.ActionKeyType actionKeyType, GameState gameState, bool finalCheck)
	{
		int railCount = move.railsToBuild.Count;
		if(move.railsToBuild2 != null)
		{
			railCount += move.railsToBuild2.Count;
		}
		if(move.railsToBuildOnStart != null)
		{
			railCount += 1;
		}
		
		
		
		
		int buildLimitForThisAction = 3;
		if(actionKeyType == GameState.ActionKeyType.Engineer)
		{
			buildLimitForThisAction = 4;
		}
		if(actionKeyType == GameState.ActionKeyType.Urbanization)
		{
			if(!finalCheck)//urbanizacja
			{
				buildLimitForThisAction = 4;
			}else
			{
				if(move.extraInfo_townToAdd != -1)
				{
					bool extraIsAdded = false;
					BoardFieldHex extraTown = gameState.aimanager.connectionsGraph.vertexes[move.extraInfoTownId].hex;
					
					if(move.railsToBuild != null)
					for(int i=0;i<move.railsToBuild.Count;i++)
					{
						if(move.railsToBuild[i].whereX == extraTown.indX && move.railsToBuild[i].whereY == extraTown.indY)
						{
							extraIsAdded = true;
						}
					}
					if(move.railsToBuild2 != null)
					for(int i=0;i<move.railsToBuild2.Count;i++)
					{
						if(move.railsToBuild2[i].whereX == extraTown.indX && move.railsToBuild2[i].whereY == extraTown.indY)
						{
							extraIsAdded = true;
						}
					}
					
					
					
					if(extraIsAdded)
					{
						buildLimitForThisAction = 4;
					}else
					{
						buildLimitForThisAction = 3;
					}
				}else
				{
					buildLimitForThisAction = 3;
				}
			}
		}
		
		
		if(railCount > buildLimitForThisAction)
		{
			return false;
		}
		
		bool isMoveWith1HasCorrectStart = checkIfVertexIsProperStartForPlayer(move.startCity, color);
		bool isMoveWith2HasCorrectStart = checkIfVertexIsProperStartForPlayer(move.goalCity, color);
		bool isMoveWithGoal2HasCorrectStart;
		if(move.goalCity2 == null)
		{
			isMoveWithGoal2HasCorrectStart = false;
		}else
		{
			isMoveWithGoal2HasCorrectStart = checkIfVertexIsProperStartForPlayer(move.goalCity2, color);
		}
		
		
		// At least one endpoint must be a place where this player may start building.
		return isMoveWith1HasCorrectStart || isMoveWith2HasCorrectStart || isMoveWithGoal2HasCorrectStart;
	}
	
	
	
	
	/// <summary>
	/// Null gives false. A City qualifies only when active. Any other hex qualifies when one of its
	/// six slots holds a connection (not -1) coloured for this player.
	/// </summary>
	public static bool checkIfVertexIsProperStartForPlayer(BoardFieldHex hex, PlayerInfo.PlayerColor color)
	{
		if(hex == null)
			return false;

		if(hex.cityType == BoardFieldHex.CityType.City)
		{
			if(hex.isActive)
			{
				return true;
			}else
			{
				return false;
			}
		}
		
		for(int i=0;i<6;i++)
		{
			if(hex.connections[i] != -1 && hex.connectionsColors[i] == color)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// withVillages matters only for Urbanization. When it is false and extraInfoTownId is set,
	/// rails on that town's hex are left out of the sum. Otherwise both coordinates stay -1, and
	/// the filter excludes only a rail at (-1,-1).
	/// </summary>
	public int calculateBuildCost(GameState gameState, GameState.ActionKeyType actionKeyType, bool withVillages)/*zliczanie*/
	{
		int result = 0;
		
		int indForUrbX = -1;
		int indForUrbY = -1;
		if(actionKeyType != GameState.ActionKeyType.Urbanization)
		{
			withVillages = true;
		}
		
		
		
		if(!withVillages && actionKeyType == GameState.ActionKeyType.Urbanization && this.extraInfoTownId != -1)
		{
			
			indForUrbX = gameState.aimanager.connectionsGraph.vertexes[this.extraInfoTownId].hex.indX;
			indForUrbY = gameState.aimanager.connectionsGraph.vertexes[this.extraInfoTownId].hex.indY;
		}
		
		
		
		
		for(int i=0;i<railsToBuild.Count;i++)
		{
			if(railsToBuild[i].whereX != indForUrbX || railsToBuild[i].whereY != indForUrbY)
			{
				result += railsToBuild[i].calculateBuildCost(gameState);
			}
		}
		if(this.railsToBuild2 != null)
		{
			for(int i=0;i<railsToBuild2.Count;i++)
			{
				if(railsToBuild2[i].whereX != indForUrbX || railsToBuild2[i].whereY != indForUrbY)
				{
					result += railsToBuild2[i].calculateBuildCost(gameState);
				}
			}
		}
		
		if(this.railsToBuildOnStart != null)
		{
			if(railsToBuildOnStart.whereX != indForUrbX || railsToBuildOnStart.whereY != indForUrbY)
			{
				result += railsToBuildOnStart.calculateBuildCost(gameState);
			}
		}
		
		return result;
	}
	
	
	
	
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
