//a computer player: answers each decision GameState asks of the current player
[System.Serializable]
public abstract class AIPlayer {
	public enum AIPlayerKind {
		Regular,
		Hard,
		Hard2,
		Agressive,
		Testing,
		Tutorial,
		Medium,
		Medium2,
		Easy1,
		Easy2
	}

	public AIPlayerKind aiPlayerKind;

	//how much capital (shares of 5 money) to take
	public abstract int buyCapital();

	//the bid, or -1 to pass
	public abstract int bid();

	public abstract GameState.ActionKeyType selectActionKey();

	public abstract BuildPhaseMove buildTrack();

	//the path to move a good along, a locomotive upgrade, or null when nothing can move
	public abstract PathForMoveGoods moveGoods();

	//true for victory points, false for income
	public abstract bool increaseVictoryPoints(int earnedPoints, int playerNumber);
}
