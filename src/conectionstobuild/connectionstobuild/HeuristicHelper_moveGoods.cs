using UnityEngine;
using System.Collections.Generic;

public class HeuristicHelper_moveGoods
{
	public List<PathForMoveGoods> moves;
	GameState gameState;
	
	
	
	AIPlayer.AIPlayerKind aiPlayerKind;
	
	
	AIPlayer01 aiplayer;
	private HeuristicHelper_moveGoods()
	{
	}
	public HeuristicHelper_moveGoods(GameState gameState, AIPlayer.AIPlayerKind aiplayerKind, AIPlayer01 aiplayer)
	{
		this.moves = new List<PathForMoveGoods>();
		this.gameState = gameState;
		aiPlayerKind = aiplayerKind;
		this.aiplayer = aiplayer;
	}
	
	/// <summary>
	/// Returns 2 × factor × turns left. Example: factor 0.8 and income -3 give 0.8 + 0.8·0.8·(-0.3)
	/// = 0.608; with 5 turns left the value is 6.08.
	/// </summary>
	public static double getHeuristicOfLocomotive(GameState gameState, AIPlayer01 aiplayer)
	{
		//znacznie oblkiwany wspolczynnik. Im bardziej zalezy mi na moim mozliwym czasie gry, tym jest on wyzszy.
		double oblkiwanyWspolczynnik = 0.80;
		
		//1.  nie mozesz sie poprawic bo przegrasz (gameTurnsLeft < validMovesCount)
		//		-> zostale nam dwa rundy lecz mamy loko 1
		//		-> zostaly zarobki na loko 3, a masz dochody -1
		int gameTurnsLeft = 0;
		int ileMiescMogeMiecWLaczonych = gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel;
		
		PathForMoveGoods path1 = aiplayer.moveGoods_getBestAvaliblePathFromPaths(false, 100, null);
		PathForMoveGoods path2 = aiplayer.moveGoods_getBestAvaliblePathFromPaths(true, 100, null);
		
		
		int colorInt = (int)gameState.playersOrderInfo[gameState.currentPlayer].color;
		
		
		// Both best paths fit with at least one link to spare, so an upgrade is worth less.
		if(path2.directions.Count <= (ileMiescMogeMiecWLaczonych-1) && path1.directions.Count <= (ileMiescMogeMiecWLaczonych-1))
		{
			oblkiwanyWspolczynnik *= 0.7;
		}
		
		//2. dochody na max
		int incomeLevel = gameState.playersOrderInfo[gameState.currentPlayer].incomeLevel;
		if(incomeLevel < 0)//jesli dochody ringowe spadaja coraz bardziej
		{
			oblkiwanyWspolczynnik = oblkiwanyWspolczynnik + 0.80 * oblkiwanyWspolczynnik * (0.10 * incomeLevel);
		}
		
		
		// The floor keeps the value positive however negative income gets.
		if(oblkiwanyWspolczynnik < 0.05)
		{
			oblkiwanyWspolczynnik = 0.05;
		}
		
		return 2*oblkiwanyWspolczynnik*(gameState.maxGameTurn-gameState.currentGameTurn);
		
	}
	
	/// <summary>
	/// Locomotive upgrades score through getHeuristicOfLocomotive; other moves score their
	/// most-owned link count.
	/// </summary>
	public double calculateHeuristic()
	{
		double result = 0;
		for(int i=0;i<moves.Count;i++)
		{
			if(moves[i].upgradeLocomotive)
			{
				result += HeuristicHelper_moveGoods.getHeuristicOfLocomotive(gameState,aiplayer);
			}else
			{
				result += moves[i].maxConnectionOwnedByOnePlayer;
			}
		}
		
		
		
		return result;
	}
	
	void Start () {
		
	}
	
	void Update () {
		
	}
}
