/*
 * Drives GameState through each phase in order (buy capital, bid, action keys, build track, move
 * goods, income and expenses) and checks both the legal results and the refusal message keys.
 * TestGame helpers set up the phase under test, and twoLinks gives the move-goods tests a shared
 * start. Most tests assert exact money, income and turn order, so they pin down the numbers of the
 * rules.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Key = GameState.ActionKeyType;
using Color = BoardFieldHex.CityColor;

//the rules of GameState through the calls the game screen makes, with human players on the USA map:
//towns 2 (1,12) yellow, 6 (3,12) grey, 8 (5,9) yellow, 9 (5,12) a village
public class RulesTests {
	[Fact]
	public void buyCapitalUpToTheLimit() {
		GameState gs = TestGame.humans(3);
		// Each share is 5 money and lowers income by one: 3 shares give 15 money and income -3.
		Assert.True(gs.buyCapital(0, 3).isLegal);
		Assert.Equal(15, gs.playersOrderInfo[0].moneyCount);
		Assert.Equal(-3, gs.playersOrderInfo[0].incomeLevel);

		// Player 1 may take at most 10 shares; asking for 11 is refused and leaves the money at 0.
		Assert.Equal(10, gs.maxCapitalToBuy(1));
		ErrorBuildTrack refused = gs.buyCapital(1, 11);
		Assert.False(refused.isLegal);
		Assert.Equal("NotEnoughIncomeTrackTXT", refused.message);
		Assert.Equal(0, gs.playersOrderInfo[1].moneyCount);

		// Taking 0 still counts as a turn; once no player is left, the phase can end and bidding
		// starts.
		gs.buyCapital(2, 0);
		Assert.Equal(0, gs.unBuyCapitalPlayerLeft);
		gs.endPhaseBuyCapital();
		Assert.Equal(GameState.GamePhase.Bid, gs.gamePhase);
	}

	[Fact]
	public void callsOutOfTheirPhaseThrow() {
		GameState gs = TestGame.humans(3);
		// Every phase end and every action outside its phase throws ApplicationException instead
		// of returning a refusal.
		Assert.Throws<ApplicationException>(() => gs.endPhaseBid());
		Assert.Throws<ApplicationException>(() => gs.endPhaseSelectActionKey());
		Assert.Throws<ApplicationException>(() => gs.endPhaseBuild());
		Assert.Throws<ApplicationException>(() => gs.endPhaseMoveGoods());
		Assert.Throws<ApplicationException>(() => gs.endPhaseSetUpIncomeAndPayExpense());
		Assert.Throws<ApplicationException>(() => gs.upgradeIncomeLevelOrVP(new PlayerAndErnedPoints(0, 1), true));
		TestGame.buyAll(gs, 5);
		Assert.Throws<ApplicationException>(() => gs.buyCapital(0, 1));
		Assert.Throws<ApplicationException>(() => gs.endPhaseBuyCapital());
		// A second bid of 2 straight after this bid of 2 also throws.
		gs.bid(0, 2);
		Assert.Throws<ApplicationException>(() => gs.bid(1, 2));
		TestGame.passAll(gs);
		// Taking the Engineer key a second time also throws.
		gs.selectActionKey(0, Key.Engineer);
		Assert.Throws<ApplicationException>(() => gs.selectActionKey(1, Key.Engineer));
	}

	//each player bids in turn, then all pass from the first on; paid[i] is what player i pays
	[Theory]
	[InlineData(new[] { 2, 3 }, new[] { 1, 3 })]
	[InlineData(new[] { 2, 3, 4 }, new[] { 0, 3, 4 })]
	[InlineData(new[] { 2, 3, 4, 5 }, new[] { 0, 2, 4, 5 })]
	[InlineData(new[] { 2, 3, 4, 5, 6 }, new[] { 0, 2, 2, 5, 6 })]
	public void bidsArePaidByPlaceOfDroppingOut(int[] bids, int[] paid) {
		// After buyAll with 5 shares each player holds 25 money, so paid[i] is 25 minus the final
		// money.
		GameState gs = TestGame.humans(bids.Length);
		TestGame.buyAll(gs, 5);
		PlayerInfo[] players = (PlayerInfo[])gs.playersOrderInfo.Clone();
		foreach (int bid in bids) {
			Assert.True(gs.bid(gs.currentPlayer, bid).isLegal);
		}
		// Passing starts with the player after the last bidder, which wraps round to player 0, so
		// players drop out in seat order.
		while (gs.unpassedPlayerLeft > 0) {
			gs.bid(gs.currentPlayer, -1);
		}
		gs.endPhaseBid();
		// Worked row for three players: with bids 2, 3, 4 the first out pays 0 and the last two
		// pay their whole bid. With four players the second out pays 2 of 3. With five, the middle
		// ones pay 2 of 3 and 2 of 4, half rounded up. With two, the first out pays 1 of 2.
		for (int i = 0; i < players.Length; i++) {
			Assert.Equal(25 - paid[i], players[i].moneyCount);
			// The new order is the reverse of dropping out: the first to drop out plays last.
			Assert.Same(players[i], gs.playersOrderInfo[players.Length - 1 - i]);
		}
	}

	[Fact]
	public void turnOrderKeyHolderPassesWithoutDroppingOut() {
		GameState gs = TestGame.humans(3);
		gs.playersOrderInfo[0].actionKeyType = Key.TurnOrder;
		TestGame.buyAll(gs, 5);
		// Passing with TurnOrder uses up the key but keeps the player in the bid, and the turn
		// moves on to player 1.
		gs.bid(0, -1);
		Assert.True(gs.playersInBid[0]);
		Assert.Equal(3, gs.unpassedPlayerLeft);
		Assert.Equal(Key.None, gs.playersOrderInfo[0].actionKeyType);
		Assert.Equal(1, gs.currentPlayer);
	}

	[Fact]
	public void actionKeysAreTakenOnceAndGiveTracks() {
		GameState gs = TestGame.humans(3);
		TestGame.buyAll(gs, 5);
		TestGame.passAll(gs);
		// After bidding, every key is still available.
		Assert.All(gs.getAvalibleActionKeys(), Assert.True);

		Assert.True(gs.selectActionKey(0, Key.Engineer).isLegal);
		Assert.False(gs.getAvalibleActionKeys()[(int)Key.Engineer]);
		// Locomotive is withheld from a player already at level 6; at level 1, taking it raises
		// the level to 2 and removes the key.
		gs.playersOrderInfo[1].locomotiveLevel = 6;
		Assert.False(gs.getAvalibleActionKeys()[(int)Key.Locomotive]);
		gs.playersOrderInfo[1].locomotiveLevel = 1;
		gs.selectActionKey(1, Key.Locomotive);
		Assert.Equal(2, gs.playersOrderInfo[1].locomotiveLevel);
		Assert.False(gs.getAvalibleActionKeys()[(int)Key.Locomotive]);
		gs.selectActionKey(2, Key.FirstBuild);
		gs.endPhaseSelectActionKey();

		// The FirstBuild holder, player 2, builds first with 3 tracks; then player 0, who holds
		// Engineer, gets 4.
		Assert.Equal(GameState.GamePhase.BuildTrack, gs.gamePhase);
		Assert.Equal(2, gs.currentPlayer);
		Assert.Equal(3, gs.tracksLeftToBuildForPlayer());
		Assert.Empty(gs.finishBuildTrack(2));
		Assert.Equal(0, gs.currentPlayer);
		Assert.Equal(4, gs.tracksLeftToBuildForPlayer());
	}

	[Fact]
	public void buildTrackLaysATileAndLinksTowns() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		PlayerInfo player = gs.playersOrderInfo[0];
		// Tile 0 between town 2 above and town 6 below fits at rotation 0.
		ErrorBuildTrack check = gs.buildTrack_check(0, 2, 12, TestGame.tile(gs, 0), true);
		Assert.Equal(0, check.bestRotation);

		Assert.True(TestGame.build(gs, 2, 12, 0, true, check.bestRotation).isLegal);
		// A plain hex costs 2, so 25 becomes 23, and one of the Engineer's 4 tracks is used.
		Assert.Equal(23, player.moneyCount);
		Assert.Equal(3, gs.tracksLeftToBuildForPlayer());
		Assert.Equal("21", gs.board.getBoardFieldHex(2, 12).railName);
		// The link is recorded both ways and counts once for its owner.
		Assert.True(TestGame.linked(gs, 2, 6, player.color));
		Assert.True(TestGame.linked(gs, 6, 2, player.color));
		Assert.Equal(1, player.numberOfLinks);

		Assert.Empty(gs.finishBuildTrack(0));
		Assert.Equal(1, gs.currentPlayer);
	}

	[Fact]
	public void buildTrackRefusals() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		// Tile 0 on village 9 at (5,12) is refused; then with 1 money the 2 for a plain hex can't
		// be paid.
		Assert.Equal("VillageCityMismatchTXT", TestGame.build(gs, 5, 12, 0, true, 0).message);
		gs.playersOrderInfo[0].moneyCount = 1;
		Assert.Equal("NoMoneyTXT", TestGame.build(gs, 2, 12, 0, true, 0).message);
		gs.playersOrderInfo[0].moneyCount = 25;

		//a track from town 6 round back to town 6
		Assert.True(TestGame.build(gs, 2, 12, 0, false, 1).isLegal);
		Assert.True(TestGame.build(gs, 2, 13, 2, true, 3).isLegal);
		// This third piece would bring the track back onto town 6, so it is refused, and the
		// refusal uses no track.
		Assert.Equal("IllegalCycleTXT", TestGame.build(gs, 3, 13, 0, false, 4).message);

		Assert.True(TestGame.build(gs, 4, 11, 0, true, 1).isLegal);
		Assert.True(TestGame.build(gs, 4, 10, 0, true, 1).isLegal);
		// The two tiles before and these two use all 4 Engineer tracks, so a fifth is refused.
		Assert.Equal(0, gs.tracksLeftToBuildForPlayer());
		Assert.Equal("AllHexesUsedToBuildTXT", TestGame.build(gs, 4, 12, 0, true, 0).message);
	}

	[Fact]
	public void unfinishedTrackIsRedirected() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		PlayerInfo.PlayerColor color = gs.playersOrderInfo[0].color;
		TestGame.build(gs, 2, 12, 0, false, 1);
		// Built unfinished, the tile links nothing yet.
		Assert.False(TestGame.linked(gs, 2, 6, color));

		List<ErrorBuildTrack> checks = gs.buildTrack_checkList(0, 2, 12, TestGame.tile(gs, 0), true, 0);
		Assert.Contains(checks, error => error.type == ErrorBuildTrack.ErrorBuildTrackType.LegalRedirect);
		Assert.True(TestGame.build(gs, 2, 12, 0, true, 0).isLegal);
		Assert.True(TestGame.linked(gs, 2, 6, color));
		// Side 0 (up, to town 2) now joins side 3 (down, to town 6); -1 marks the unused sides.
		Assert.Equal(new[] { 3, -1, -1, 0, -1, -1 }, gs.board.getBoardFieldHex(2, 12).connections);
	}

	[Fact]
	public void urbanizationAndCityGrowth() {
		GameState gs = TestGame.toBuild(Key.Urbanization, Key.CityGrowth, Key.Engineer);
		List<Color> space0 = gs.board.goodsSupplySpaces[0];
		// Only the Urbanization holder, player 0, may build a city.
		Assert.Equal("buildCity-youNeedUrbanizationActionKeyTXT", gs.buildCity(1, 5, 12, Color.colorC2, 0).message);

		// The new city takes the goods of supply space 0 and uses one colour-2 city (2 to 1). It
		// also removes the space (12 to 11) and uses up the key.
		Assert.True(gs.buildCity(0, 5, 12, Color.colorC2, 0).isLegal);
		BoardFieldHex city = gs.board.getBoardFieldHex(5, 12);
		Assert.Equal(BoardFieldHex.CityType.City, city.cityType);
		Assert.Equal(Color.colorC2, city.cityColor);
		Assert.Equal(space0, city.goods);
		Assert.Equal(1, gs.board.citiesToBuild[(int)Color.colorC2]);
		Assert.Equal(11, gs.board.goodsSupplySpaces.Count);
		Assert.Equal(Key.None, gs.playersOrderInfo[0].actionKeyType);

		// space1 is read after the removal, so it is the space that stood third at the start.
		List<Color> space1 = gs.board.goodsSupplySpaces[1];
		Assert.Equal("addGoods-youNeedCityGrowthActionKeyTXT", gs.addGoods(2, 1, 12, 1).message);
		// Index 1 puts that space's three goods after town 2's two: 5 goods, and 10 spaces left.
		Assert.True(gs.addGoods(1, 1, 12, 1).isLegal);
		Assert.Equal(5, gs.board.getBoardFieldHex(1, 12).goods.Count);
		Assert.Equal(space1, gs.board.getBoardFieldHex(1, 12).goods.GetRange(2, 3));
		Assert.Equal(10, gs.board.goodsSupplySpaces.Count);
	}

	[Fact]
	public void urbanizationRefusals() {
		GameState gs = TestGame.toBuild(Key.Urbanization, Key.CityGrowth, Key.Engineer);
		// (3,12) is grey town 6, which is already a city.
		Assert.Equal("buildCity-tryBuildCityOnVillageTXT", gs.buildCity(0, 3, 12, Color.colorC2, 0).message);
		gs.board.citiesToBuild[(int)Color.colorC3] = 0;
		// With no colour-3 city left, that colour is refused.
		Assert.Equal("buildCity-cityColorUnavalibleTXT", gs.buildCity(0, 5, 12, Color.colorC3, 0).message);
		// Goods go only to cities, so village 9 is refused; then a city with canAddResources false
		// is refused even for the CityGrowth holder.
		Assert.Equal("addGoods-goodsCanBeAddedOnlyToCityTXT", gs.addGoods(1, 5, 12, 0).message);
		gs.playersOrderInfo[1].actionKeyType = Key.CityGrowth;
		gs.board.getBoardFieldHex(1, 12).canAddResources = false;
		Assert.Equal("addGoods-alreadyAddedGoodsToThisCityTXT", gs.addGoods(1, 1, 12, 0).message);
	}

	//P1 leaves a track from town 6 toward village 9, P2 urbanizes the village and completes P1's link
	[Fact]
	public void linkCompletedByUrbanizationCountsForItsOwner() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Urbanization, Key.CityGrowth);
		// Player 0 builds toward village 9 and ends the turn before player 1's city completes the
		// link.
		TestGame.build(gs, 4, 12, 0, true, 0);
		gs.finishBuildTrack(0);
		Assert.True(gs.buildCity(1, 5, 12, Color.colorC2, 0).isLegal);
		Assert.True(TestGame.linked(gs, 6, 9, gs.playersOrderInfo[0].color));
		// The link counts for player 0, who owns the track, and not for the player who built the
		// city.
		Assert.Equal(1, gs.playersOrderInfo[0].numberOfLinks);
		Assert.Equal(0, gs.playersOrderInfo[1].numberOfLinks);
	}

	[Fact]
	public void temporaryCityIsRevertedWithTheBuildPhase() {
		GameState gs = TestGame.toBuild(Key.Urbanization, Key.CityGrowth, Key.Engineer);
		int[] cities = (int[])gs.board.citiesToBuild.Clone();
		// Without the supply-space argument the city is only temporary, and a second city in the
		// same phase is refused; reverting restores the village and the city counts.
		Assert.True(gs.buildCity(0, 5, 12, Color.colorC2).isLegal);
		Assert.Equal(BoardFieldHex.CityType.TemporaryCity, gs.board.getBoardFieldHex(5, 12).cityType);
		Assert.Equal("buildCity-alreadybuildCityTXT", gs.buildCity(0, 5, 12, Color.colorC1).message);
		gs.revertBuildPhase();
		Assert.Equal(BoardFieldHex.CityType.Village, gs.board.getBoardFieldHex(5, 12).cityType);
		Assert.Equal(cities, gs.board.citiesToBuild);
	}

	//player 0 links towns 2 and 6, player 1 towns 6 and 8; then the move phase starts with player 0
	private static GameState twoLinks() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		TestGame.build(gs, 2, 12, 0, true, 0);
		gs.finishBuildTrack(0);
		// Player 1's two tiles at (4,11) and (4,10) join town 6 to town 8 at (5,9); player 2
		// builds nothing.
		TestGame.build(gs, 4, 11, 0, true, 1);
		TestGame.build(gs, 4, 10, 0, true, 1);
		gs.finishBuildTrack(1);
		gs.finishBuildTrack(2);
		gs.endPhaseBuild();
		return gs;
	}

	[Fact]
	public void moveGoodsDeliversAndTheOwnerChooses() {
		GameState gs = twoLinks();
		// Town 2 holds a grey good and a colour-0 good.
		TestGame.setGoods(gs, 1, 12, Color.colorC4, Color.colorC0);
		Assert.Equal(GameState.GamePhase.MoveGoods, gs.gamePhase);
		Assert.Equal(0, gs.currentPlayer);

		// Picks good 0, the grey one; from town 2 only direction 3, down to grey town 6, is open.
		Assert.True(gs.moveGoodes_selectGoodToMove(1, 12, 0));
		Assert.Equal(new[] { false, false, false, true, false, false }, gs.moveGoodes_whereCanMove(gs.currentPath));
		Assert.True(gs.moveGoodes_addDirectionToCurrentPath(3));
		Assert.True(gs.moveGoods(0, gs.currentPath).isLegal);
		// The colour-0 good stays; player 0, who owns the one link used, earns 1 point.
		Assert.Equal(new List<Color> { Color.colorC0 }, gs.board.getBoardFieldHex(1, 12).goods);
		PlayerAndErnedPoints earned = Assert.Single(gs.playerAndErnedPointsList);
		Assert.Equal(0, earned.playerNumber);
		Assert.Equal(1, earned.ernedPoints);

		gs.finishMoveSupplies(0);
		// false takes the point as income, giving -4, and the next player moves.
		Assert.True(gs.upgradeIncomeLevelOrVP(earned, false).isLegal);
		Assert.Equal(-4, gs.playersOrderInfo[0].incomeLevel);
		Assert.Equal(1, gs.currentPlayer);
	}

	[Fact]
	public void deliveryIsSplitBetweenTheOwnersOfItsLinks() {
		GameState gs = twoLinks();
		TestGame.setGoods(gs, 1, 12, Color.colorC1);
		// Level 2 lets the good cross two links: down to town 6 on player 0's link, then direction
		// 4 to yellow town 8 on player 1's.
		gs.playersOrderInfo[0].locomotiveLevel = 2;
		gs.moveGoodes_selectGoodToMove(1, 12, 0);
		gs.moveGoodes_addDirectionToCurrentPath(3);
		Assert.Equal(new[] { false, false, false, false, true, false }, gs.moveGoodes_whereCanMove(gs.currentPath));
		gs.moveGoodes_addDirectionToCurrentPath(4);
		Assert.True(gs.moveGoods(0, gs.currentPath).isLegal);
		gs.finishMoveSupplies(0);

		// Each owner earns 1 for his link and chooses in turn: player 0 takes the victory point,
		// player 1 takes income.
		List<PlayerAndErnedPoints> earned = gs.playerAndErnedPointsListCopy;
		Assert.Equal(new[] { 0, 1 }, earned.ConvertAll(e => e.playerNumber));
		Assert.Equal(new[] { 1, 1 }, earned.ConvertAll(e => e.ernedPoints));
		gs.upgradeIncomeLevelOrVP(earned[0], true);
		Assert.Equal(1, gs.currentPlayer);
		gs.upgradeIncomeLevelOrVP(earned[1], false);
		Assert.Equal(1, gs.playersOrderInfo[0].victoryPoint);
		Assert.Equal(-4, gs.playersOrderInfo[1].incomeLevel);
		Assert.Equal(1, gs.currentPlayer);
	}

	[Fact]
	public void moveGoodsRefusals() {
		GameState gs = twoLinks();
		TestGame.setGoods(gs, 1, 12, Color.colorC1);
		// At the starting locomotive level, the same two-link path the previous test made legal
		// with level 2 is refused.
		gs.moveGoodes_selectGoodToMove(1, 12, 0);
		gs.moveGoodes_addDirectionToCurrentPath(3);
		gs.moveGoodes_addDirectionToCurrentPath(4);
		Assert.Equal("moveGoodsErrorMessageTXT", gs.moveGoods(0, gs.currentPath).message);


		//village 9 made a grey city: a grey good may not go on through grey town 6 to reach it
		gs = TestGame.toBuild(Key.Urbanization, Key.Locomotive, Key.CityGrowth);
		gs.buildCity(0, 5, 12, Color.colorC4, 0);
		TestGame.build(gs, 2, 12, 0, true, 0);
		TestGame.build(gs, 4, 12, 0, true, 0);
		while (gs.unbuildPlayerLeft > 0) {
			gs.finishBuildTrack(gs.currentPlayer);
		}
		gs.endPhaseBuild();
		gs.playersOrderInfo[0].locomotiveLevel = 2;
		TestGame.setGoods(gs, 1, 12, Color.colorC4);
		gs.moveGoodes_selectGoodToMove(1, 12, 0);
		gs.moveGoodes_addDirectionToCurrentPath(3);
		// A grey good may not pass through grey town 6, so no direction is open; forcing one
		// anyway is refused and the good stays.
		Assert.Equal(new bool[6], gs.moveGoodes_whereCanMove(gs.currentPath));
		gs.moveGoodes_addDirectionToCurrentPath(3);
		Assert.Equal("moveGoodsErrorMessageTXT", gs.moveGoods(0, gs.currentPath).message);
		Assert.Single(gs.board.getBoardFieldHex(1, 12).goods);
	}

	[Fact]
	public void locomotiveUpgradesOncePerTurnInsteadOfAMove() {
		GameState gs = twoLinks();
		// An upgrade takes the place of a move; a second upgrade in the same turn is refused.
		Assert.True(gs.upgradeLocomotiveLevel(0).isLegal);
		Assert.Equal(2, gs.playersOrderInfo[0].locomotiveLevel);
		gs.finishMoveSupplies(0);
		Assert.False(gs.upgradeLocomotiveLevel(0).isLegal);
		// Six finishes in all give each of the 3 players two move rounds; after that no move is
		// accepted.
		for (int i = 1; i < 6; i++) {
			gs.finishMoveSupplies(gs.currentPlayer);
		}
		Assert.Equal(0, gs.unMovedGoogsPlayerLeft);
		Assert.False(gs.moveGoods(gs.currentPlayer, gs.currentPath).isLegal);
		gs.endPhaseMoveGoods();
		Assert.Equal(GameState.GamePhase.SetUpIncomeAndPayExpense, gs.gamePhase);
	}

	[Fact]
	public void incomeAndExpenses() {
		PlayerInfo player = new PlayerInfo(1) { incomeLevel = 3, locomotiveLevel = 2, moneyCount = 5 };
		// Income 3 minus the expense of locomotive level 2: 5 + 3 - 2 = 6.
		Assert.True(player.collectIncomeAndPayExpenses());
		Assert.Equal(6, player.moneyCount);

		player = new PlayerInfo(1) { incomeLevel = -2, locomotiveLevel = 1, victoryPoint = 0 };
		// Income -2 with level 1 at 0 money: the player stays in (true) and ends with 1 money and
		// income -4, while the 0 victory points are left untouched.
		Assert.True(player.collectIncomeAndPayExpenses());
		Assert.Equal(1, player.moneyCount);
		Assert.Equal(0, player.victoryPoint);
		Assert.Equal(-4, player.incomeLevel);
	}

	[Fact]
	public void bankruptPlayerLeavesAndHisTracksBecomeUnowned() {
		GameState gs = twoLinks();
		for (int i = 0; i < 6; i++) {
			gs.finishMoveSupplies(gs.currentPlayer);
		}
		gs.endPhaseMoveGoods();
		PlayerInfo bankrupt = gs.playersOrderInfo[0];
		bankrupt.incomeLevel = -9;
		bankrupt.moneyCount = 0;
		bankrupt.locomotiveLevel = 3;
		// Income -9 and locomotive 3 can't be paid from 0 money: false marks bankruptcy.
		Assert.False(gs.collectIncomeAndPayExpenses(0));
		Assert.True(gs.collectIncomeAndPayExpenses(1));
		// At the phase end the bankrupt player leaves, his tracks and link become unOwned, and
		// turn 2 begins with buying capital.
		gs.endPhaseSetUpIncomeAndPayExpense();

		Assert.Equal(2, gs.numberOfPlayers);
		Assert.DoesNotContain(bankrupt, gs.playersOrderInfo);
		Assert.Contains(bankrupt, gs.bankruptPlayers);
		Assert.Equal(PlayerInfo.PlayerColor.unOwned, gs.board.getBoardFieldHex(2, 12).connectionsColors[0]);
		Assert.True(TestGame.linked(gs, 2, 6, PlayerInfo.PlayerColor.unOwned));
		Assert.Equal(GameState.GamePhase.BuyCapital, gs.gamePhase);
		Assert.Equal(2, gs.currentGameTurn);
	}

	[Fact]
	public void gameEndsAfterTheLastTurnWithTheScores() {
		GameState gs = TestGame.humans(5);
		// Player 3 starts with 20 points, so he should finish with the best score.
		gs.playersOrderInfo[3].victoryPoint = 20;
		while (gs.currentGameTurn <= gs.maxGameTurn) {
			TestGame.quietTurn(gs, Key.Engineer, Key.Urbanization, Key.FirstBuild, Key.FirstMove, Key.CityGrowth);
		}
		// Five players play 7 turns, so the counter ends at 8.
		Assert.Equal(8, gs.currentGameTurn);
		Assert.Equal(5, gs.numberOfPlayers);
		int best = 0;
		for (int i = 0; i < 5; i++) {
			Assert.Equal(gs.playersOrderInfo[i].calculateModyfiedVictoryPoint(), gs.calculateModyfiedVictoryPoint(i));
			if (gs.calculateModyfiedVictoryPoint(i) > gs.calculateModyfiedVictoryPoint(best)) {
				best = i;
			}
		}
		Assert.Equal(20, gs.playersOrderInfo[best].victoryPoint);
		// getBestPlayerNotCurrent skips the current player, so the current player is set to
		// someone other than the best.
		gs.currentPlayer = best == 0 ? 1 : 0;
		Assert.Same(gs.playersOrderInfo[best], gs.getBestPlayerNotCurrent());
		Assert.Equal(gs.playerPointsForColor(gs.playersOrderInfo[best].color), gs.calculateModyfiedVictoryPoint(best));
	}

	[Fact]
	public void twoWholeTurnsWithBuildsAndDeliveries() {
		// firstTurnWithLinks leaves the order P3, P1, P2 with links 2–6 for P2, 6–8 for P3 and 6–9
		// for P1.
		GameState gs = TestGame.firstTurnWithLinks();
		PlayerInfo c = gs.playersOrderInfo[0], a = gs.playersOrderInfo[1], b = gs.playersOrderInfo[2];
		Assert.Equal(new[] { "P3", "P1", "P2" }, new[] { c.name, a.name, b.name });
		Assert.True(TestGame.linked(gs, 2, 6, b.color) && TestGame.linked(gs, 6, 8, c.color) && TestGame.linked(gs, 6, 9, a.color));
		Assert.Equal(new[] { 12, 17, 14 }, new[] { a.moneyCount, b.moneyCount, c.moneyCount });
		Assert.Equal(new[] { -5, -5, -4 }, new[] { a.incomeLevel, b.incomeLevel, c.incomeLevel });
		Assert.Equal(1, b.victoryPoint);
		Assert.Equal(3, a.locomotiveLevel);

		// No shares and everyone passing make the order b, a, c.
		TestGame.buyAll(gs, 0);
		TestGame.passAll(gs);
		Assert.Equal(new[] { b, a, c }, gs.playersOrderInfo);
		TestGame.selectKeys(gs, Key.CityGrowth, Key.Urbanization, Key.Engineer);
		Assert.True(gs.addGoods(0, 1, 12, 0).isLegal);
		gs.finishBuildTrack(0);
		// a turns village 9 into a city; after b's pass, a ships a grey good from it along his own
		// link to grey town 6 and takes the point as income, -5 to -4.
		Assert.True(gs.buildCity(1, 5, 12, Color.colorC2, 0).isLegal);
		gs.finishBuildTrack(1);
		gs.finishBuildTrack(2);
		gs.endPhaseBuild();
		Assert.Equal(4, gs.board.getBoardFieldHex(1, 12).goods.Count);
		// Two supply spaces were used this turn, one for the city and one for growth: 12 to 10.
		Assert.Equal(10, gs.board.goodsSupplySpaces.Count);

		gs.finishMoveSupplies(0);
		TestGame.setGoods(gs, 5, 12, Color.colorC4);
		TestGame.deliver(gs, 5, 12, 0, false, 0);
		TestGame.payout(gs);

		Assert.Equal(3, gs.currentGameTurn);
		Assert.Equal(GameState.GamePhase.BuyCapital, gs.gamePhase);
		Assert.Equal(-4, a.incomeLevel);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { a.numberOfLinks, b.numberOfLinks, c.numberOfLinks });
		// For a: 12 money, income -4 and locomotive 3 give 12 - 4 - 3 = 5, the same rule as in
		// incomeAndExpenses.
		Assert.Equal(new[] { 5, 11, 9 }, new[] { a.moneyCount, b.moneyCount, c.moneyCount });
	}
}
