using System;

//the computer players of the tutorial's first two turns: they play as AIPlayer01 but leave TutorialManager's plan to the human
[Serializable]
public class AIPlayerTutorial : AIPlayer01 {
	//the plan: in turn 1 the human links town 2 with towns 0 and 10, in turn 2 village 3 (made a city) with towns 0 and 5;
	//the checks also count the goods of cities 4 and 6
	private static readonly int[] planTowns = { 0, 2, 3, 4, 5, 6, 10 };
	private static readonly int[,] planHexes = { { 0, 2 }, { 2, 1 }, { 3, 1 }, { 4, 1 }, { 1, 3 }, { 2, 4 } };

	public AIPlayerTutorial(GameState gameState) : base(gameState) {
	}

	protected override bool isLeftToHuman(BoardFieldHex hex) {
		if (Array.IndexOf(planTowns, hex.townID) >= 0) {
			return true;
		}
		for (int i = 0; i < planHexes.GetLength(0); i++) {
			if (hex.indX == planHexes[i, 0] && hex.indY == planHexes[i, 1]) {
				return true;
			}
		}
		return false;
	}

	//in the guided turns the first in turn order opens at 0 and raises by the minimum until the human has to pass (at 6),
	//the other passes: the human ends the bid second, as the tutorial's hints expect
	public override int bid() {
		int bidValue = gameState.currentBidMinimumLevel;
		if (gameState.currentGameTurn > 2) {
			return base.bid();
		}
		return gameState.currentPlayer == 0 && bidValue <= 6 && bidValue <= currentPlayerInfo().moneyCount ? bidValue : -1;
	}

	//never the key the human needs (Engineer in turn 1, Urbanization in turn 2), nor FirstBuild or FirstMove in the guided turns,
	//so the human builds and moves second
	protected override bool isKeyAllowed(GameState.ActionKeyType key) {
		return !(gameState.currentGameTurn == 1 && key == GameState.ActionKeyType.Engineer
		         || gameState.currentGameTurn == 2 && key == GameState.ActionKeyType.Urbanization
		         || gameState.currentGameTurn <= 2 && (key == GameState.ActionKeyType.FirstBuild || key == GameState.ActionKeyType.FirstMove));
	}

	//moves only goods that the plan does not need, along its own links
	public override PathForMoveGoods moveGoods() {
		PathForMoveGoods path = moveGoods_getBestAvaliblePathFromPaths(false, currentPlayerInfo().locomotiveLevel, null);
		return path.directions.Count == 0 ? null : path;
	}
}
