//a player's points, income (loan) and money before and after the payout, for the end of turn screen
public class EndTurnTempData {
	public string playerPawn;
	public string name;
	public int prevPoints;
	public int nowPoints;
	public int prevLoan;
	public int nowLoan;
	public int prevMoney;
	public int nowMoney;

	public EndTurnTempData(string playerPawn, string name, int prevPoints, int nowPoints, int prevLoan, int nowLoan, int prevMoney, int nowMoney) {
		this.playerPawn = playerPawn;
		this.name = name;
		this.prevPoints = prevPoints;
		this.nowPoints = nowPoints;
		this.prevLoan = prevLoan;
		this.nowLoan = nowLoan;
		this.prevMoney = prevMoney;
		this.nowMoney = nowMoney;
	}
}
