/*
 * Plays the tutorial map with three players. AIPlayground plays the AI moves until the human's
 * turn, and the tests check which human moves the tutorial refuses, with which message key, and
 * which hint keys TutorialManager gives. xUnit creates a new instance for each test, so the
 * constructor resets the singleton and starts the tutorial map each time. legal asserts an
 * accepted move and lets the AI end the phase; refused asserts a rejection's key. The bid,
 * delivery and upgrade helpers chain these. playTurn1 plays turn 1, and the main test goes on
 * through turn 2 into the first buy of turn 3.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Key = GameState.ActionKeyType;
using Color = BoardFieldHex.CityColor;

//the tutorial's plan: turn 1 the human links town 2 (1,2) with towns 0 (0,3) and 10 (4,0) and delivers the yellow good of 10;
//turn 2 he makes village 3 (1,4) a grey city, links it with towns 0 and 5 (3,4) and delivers the grey good of 10 over three links
public class TutorialTests {
	private GameState gs;
	/// <summary>
	/// Plays the AI moves on gs; its gameState is set in the constructor before any playMove.
	/// </summary>
	private AIPlayground ai = new AIPlayground();
	private PlayerInfo human;

	public TutorialTests() {
		GameStateSingleton.reset();
		gs = GameStateSingleton.initInstance(3, Board.MapType.MAP_TUTORIAL);
		ai.gameState = gs;
		// The human is kept by reference because the order can change between phases. humanIndex
		// finds his place again each time.
		human = gs.playersOrderInfo[1];
	}

	private int humanIndex() {
		return System.Array.IndexOf(gs.playersOrderInfo, human);
	}

	//the AI players play until it is the human's turn in the given phase; he is second in the order, and the hint for his step comes
	private void untilHuman(GameState.GamePhase phase, string hint) {
		while (gs.gamePhase != phase || !gs.playersOrderInfo[gs.currentPlayer].isHuman) {
			ai.playMove();
		}
		Assert.Equal(1, humanIndex());
		if (hint != null) {
			// The given hint needs only to be among this turn's opening messages; null skips the
			// check.
			Assert.Contains(hint, TutorialManager.getMessage_BeginTurn(gs));
		}
	}

	//the human raises by the minimum while the AI outbids him, until he has to pass at 6
	private void humanBidsUntilHeHasToPass(string hint) {
		untilHuman(GameState.GamePhase.Bid, hint);
		// Each round the human bids exactly the minimum and the AI plays until his turn again.
		// Once the minimum reaches 6, a bid at it is refused and only passing (-1) is accepted.
		while (gs.currentBidMinimumLevel < 6) {
			legal(gs.bid(gs.currentPlayer, gs.currentBidMinimumLevel));
			untilHuman(GameState.GamePhase.Bid, hint);
		}
		refused("tutorial_bid_you_should_pass", gs.bid(gs.currentPlayer, gs.currentBidMinimumLevel));
		legal(gs.bid(gs.currentPlayer, -1));
	}

	private void legal(ErrorBuildTrack error) {
		Assert.True(error.isLegal, error.message);
		// Every accepted move is followed by endPhaseWhenOver, so a phase the move completes is
		// closed before the next step.
		ai.endPhaseWhenOver();
	}

	private void refused(string key, ErrorBuildTrack error) {
		Assert.False(error.isLegal);
		Assert.Equal(key, error.message);
	}

	//the bid screen's confirm while its label still shows the placeholder makes no bid
	private void confirmBidOnPlaceholder() {
		// The label shows the localized BidTxt placeholder rather than a number, so confirmBid has
		// no amount. The human still being current shows that no bid was made.
		TestGame.add<UILabel>("ScrollNum").text = Localization.Get("BidTxt");
		Setloan screen = new GameObject("BidScreen").AddComponent<Setloan>();
		typeof(Setloan).GetMethod("confirmBid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
		Assert.True(gs.playersOrderInfo[gs.currentPlayer].isHuman);
	}

	private void humanDelivers(int x, int y, params int[] directions) {
		Assert.True(gs.moveGoodes_selectGoodToMove(x, y, 0));
		foreach (int direction in directions) {
			Assert.True(gs.moveGoodes_addDirectionToCurrentPath(direction));
		}
		legal(gs.moveGoods(humanIndex(), gs.currentPath));
		Assert.True(gs.finishMoveSupplies(humanIndex()).isLegal);
		// The delivery must yield exactly one earner. For that earner the tutorial refuses points
		// (true) and accepts income (false).
		PlayerAndErnedPoints earned = Assert.Single(gs.playerAndErnedPointsListCopy);
		refused("tutorial_VPOrIncome_select_income_level", gs.upgradeIncomeLevelOrVP(earned, true));
		legal(gs.upgradeIncomeLevelOrVP(earned, false));
	}

	private void humanUpgradesLocomotive() {
		legal(gs.upgradeLocomotiveLevel(humanIndex()));
		legal(gs.finishMoveSupplies(humanIndex()));
	}

	private void playTurn1() {
		Assert.True(gs.playersOrderInfo[0].aiPlayerKind == AIPlayer.AIPlayerKind.Tutorial && gs.playersOrderInfo[2].aiPlayerKind == AIPlayer.AIPlayerKind.Tutorial);
		untilHuman(GameState.GamePhase.BuyCapital, "Tutorial_T1_P1_U2_M1");
		// Only 4 is accepted here: 3 is refused as too little and 5 as too much.
		refused("tutorial_buy_not_enough_money", gs.buyCapital(1, 3));
		refused("tutorial_buy_too_much_money", gs.buyCapital(1, 5));
		legal(gs.buyCapital(1, 4));

		untilHuman(GameState.GamePhase.Bid, "Tutorial_T1_P2_U2_M1");
		confirmBidOnPlaceholder();
		// The placeholder confirm left the minimum at 1. Passing and a raise to 3 are refused, and
		// only 1 goes through.
		Assert.Equal(1, gs.currentBidMinimumLevel);
		refused("tutorial_bid_do_not_pass", gs.bid(gs.currentPlayer, -1));
		refused("tutorial_bid_do_not_increase_level_so_much", gs.bid(gs.currentPlayer, 3));
		legal(gs.bid(gs.currentPlayer, 1));
		humanBidsUntilHeHasToPass(null);

		untilHuman(GameState.GamePhase.SelectActionTiles, "Tutorial_T1_P3_U2_M1");
		Assert.True(gs.isActionAvalible[(int)Key.Engineer]);
		refused("tutorial_selectAvtion_try_to_select_engineer", gs.selectActionKey(gs.currentPlayer, Key.FirstMove));
		legal(gs.selectActionKey(gs.currentPlayer, Key.Engineer));

		untilHuman(GameState.GamePhase.BuildTrack, "Tutorial_T1_P4_U2_M4");
		int player = gs.currentPlayer;
		// After one tile, finishing gives a single refusal. After all four tiles it gives no
		// errors.
		Assert.Equal(4, gs.tracksLeftToBuildForPlayer());
		Assert.True(TestGame.build(gs, 0, 2, 0, false, 1).isLegal);
		refused("tutorial_build_Turn1", Assert.Single(gs.finishBuildTrack(player)));
		Assert.True(TestGame.build(gs, 2, 1, 0, false, 1).isLegal);
		Assert.True(TestGame.build(gs, 3, 1, 0, true, 0).isLegal);
		Assert.True(TestGame.build(gs, 4, 1, 0, false, 4).isLegal);
		Assert.Empty(gs.finishBuildTrack(player));
		ai.endPhaseWhenOver();

		untilHuman(GameState.GamePhase.MoveGoods, "Tutorial_T1_P5_U2_M1");
		Assert.Equal(new List<Color> { Color.colorC1, Color.colorC4 }, gs.board.getBoardFieldHex(4, 0).goods);
		// A hand-made path from vertex 10 over 2 to 0 must be refused, while the delivery below
		// takes one step in direction 1.
		PathForMoveGoods longer = new PathForMoveGoods(3, gs.board.connectionsGraph.vertexes[10]);
		longer.addVertexAndDir(gs.board.connectionsGraph.vertexes[2], 1);
		longer.addVertexAndDir(gs.board.connectionsGraph.vertexes[0], 0);
		refused("tutorial_move_yellow_from_10", TutorialManager.moveGoodsTutorialCheck(longer, gs));
		humanDelivers(4, 0, 1);
		untilHuman(GameState.GamePhase.MoveGoods, "Tutorial_T1_P5_U5_M1");
		// Finishing without the upgrade is refused. The upgrade is what turn 2 sees as locomotive
		// level 2.
		refused("tutorial_move_you_should_upgrade_loco", gs.finishMoveSupplies(humanIndex()));
		humanUpgradesLocomotive();
	}

	[Fact]
	public void tutorialPlaysThroughItsTwoTurns() {
		playTurn1();
		untilHuman(GameState.GamePhase.BuyCapital, "Tutorial_T2_P1_U2_M1");
		Assert.Equal(2, gs.currentGameTurn);
		Assert.Equal(2, human.locomotiveLevel);
		// After turn 1 only the colorC4 good is left at (4,0).
		Assert.Equal(new List<Color> { Color.colorC4 }, gs.board.getBoardFieldHex(4, 0).goods);

		legal(gs.buyCapital(humanIndex(), 4));
		untilHuman(GameState.GamePhase.Bid, "Tutorial_T2_P2_U2_M1");
		legal(gs.bid(gs.currentPlayer, 1));
		humanBidsUntilHeHasToPass("Tutorial_T2_P2_U5_M1");

		untilHuman(GameState.GamePhase.SelectActionTiles, null);
		// The first key still on offer is expected to be refused, and only Urbanization is
		// accepted.
		Key other = (Key)System.Array.FindIndex(gs.isActionAvalible, avalible => avalible);
		refused("tutorial_selectAvtion_try_to_select_Urbanization", gs.selectActionKey(gs.currentPlayer, other));
		legal(gs.selectActionKey(gs.currentPlayer, Key.Urbanization));

		untilHuman(GameState.GamePhase.BuildTrack, null);
		int player = gs.currentPlayer;
		// The village at (1,4) becomes a colorC4 city, then one track. Finishing is refused until
		// the second track at (2,4) is laid.
		Assert.True(gs.buildCity(player, 1, 4, Color.colorC4, 0).isLegal);
		Assert.True(TestGame.build(gs, 1, 3, 0, false, 0).isLegal);
		refused("tutorial_build_Turn2", Assert.Single(gs.finishBuildTrack(player)));
		Assert.True(TestGame.build(gs, 2, 4, 0, true, 0).isLegal);
		Assert.Empty(gs.finishBuildTrack(player));
		ai.endPhaseWhenOver();

		untilHuman(GameState.GamePhase.MoveGoods, null);
		humanUpgradesLocomotive();
		untilHuman(GameState.GamePhase.MoveGoods, "Tutorial_T2_P5_U5_M1");
		// The delivery from (4,0) takes three steps, in directions 1, 0 and 3.
		humanDelivers(4, 0, 1, 0, 3);
		Assert.Equal(-4 - 4 + 1 + 3, human.incomeLevel);
		Assert.True(gs.isTutorial);

		untilHuman(GameState.GamePhase.BuyCapital, null);
		Assert.Equal(3, gs.currentGameTurn);
		// The first buy of turn 3 ends the tutorial: isTutorial is still true before it and false
		// after it.
		Assert.True(gs.buyCapital(humanIndex(), 1).isLegal);
		Assert.False(gs.isTutorial);
	}

	[Fact]
	public void hintsAtTheStepsOfThePlan() {
		Assert.Equal(new List<string> { "Tutorial_T1_P1_U1_M1", "Tutorial_T1_P1_U1_M2" }, TutorialManager.getMessage_BeginTurn(gs));
		ai.playMove();
		// After one AI move the next pair of hints appears. Passing 1 as a second argument gives a
		// different pair for the same game.
		Assert.Equal(new List<string> { "Tutorial_T1_P1_U2_M1", "Tutorial_T1_P1_U2_M2" }, TutorialManager.getMessage_BeginTurn(gs));
		Assert.Equal(new List<string> { "Tutorial_T1_P5_U2_M2", "Tutorial_T1_P5_U2_M3" }, TutorialManager.getMessage_BeginTurn(gs, 1));
		gs.isTutorial = false;
		// With isTutorial cleared, no hints come back.
		Assert.Empty(TutorialManager.getMessage_BeginTurn(gs));
	}
}
