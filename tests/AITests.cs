/*
 * Checks the computer players from end to end. Whole games run through AIPlayground, with console
 * output captured as the log, and a bid round is driven by ai_bid. The move tables the AI reads
 * are built from links made by hand or by a build phase. The log strings asserted are what the
 * game writes while it plays.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Key = GameState.ActionKeyType;
using Kind = AIPlayer.AIPlayerKind;

public class AITests {
	[Fact]
	public void seededAIGamePlaysToTheEnd() {
		AIPlayground playground = new AIPlayground();
		playground.seed = 17;
		playground.numberOfPlayers = 5;
		string log = captureLog(playground.play);

		Assert.Contains("seed 17", log);
		Assert.True(playground.gameState.currentGameTurn > playground.gameState.maxGameTurn);
		Assert.Contains("FINAL SCORES", log);
		Assert.Contains(playground.gameState.bankruptPlayers[0].name + ": -20, bankrupt", log);
	}

	//every player of one kind, on a seeded board, played turn by turn as the start plays them
	[Theory]
	[InlineData(Kind.Hard2)]
	[InlineData(Kind.Medium)]
	[InlineData(Kind.Medium2)]
	[InlineData(Kind.Easy1)]
	[InlineData(Kind.Easy2)]
	[InlineData(Kind.Agressive)]
	public void eachKindBuildsAndDelivers(Kind kind) {
		AIPlayground playground = new AIPlayground();
		// Seed 3 fixes the board, so every kind meets the same map; log saving is off, so only
		// console output is captured.
		playground.gameState = new GameState(3, Board.MapType.MAP_001_GERMANY, 3);
		playground.gameState.saveToLog = false;
		foreach (PlayerInfo player in playground.gameState.playersOrderInfo) {
			player.isHuman = false;
			player.aiPlayerKind = kind;
			player.name = kind + "-" + player.playerNumber;
		}
		string log = captureLog(() => {
			// Runs turns until the counter passes the last turn, as the game loop does.
			while (playground.gameState.currentGameTurn <= playground.gameState.maxGameTurn) {
				playground.playTurn();
			}
		});
		Assert.Contains(playground.gameState.playersOrderInfo, player => player.numberOfLinks > 0);
		Assert.Contains(" moves a good ", log);
	}

	/// <summary>
	/// Console.Out is global: the finally puts the old writer back even when the action throws, so
	/// later output is not swallowed.
	/// </summary>
	private static string captureLog(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		}
		finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void bidIsNeverAboveTheMoney() {
		GameState gs = TestGame.start(Board.MapType.MAP_000_USA, Kind.Agressive, Kind.Hard2, Kind.Easy1);
		TestGame.buyAll(gs, 2);
		// Only the current player's money changes here and no bid is placed, so the minimum stays
		// the same for each of the 12 checks.
		for (int money = 0; money < 12; money++) {
			gs.playersOrderInfo[gs.currentPlayer].moneyCount = money;
			int bid = gs.ai_bid();
			Assert.True(bid == -1 || (bid >= gs.currentBidMinimumLevel && bid <= money));
		}
		// Then the round is played out with each AI bid applied, and every one must be legal.
		while (gs.unpassedPlayerLeft > 0) {
			int player = gs.currentPlayer;
			int bid = gs.ai_bid();
			Assert.True(bid <= gs.playersOrderInfo[player].moneyCount);
			Assert.True(gs.bid(player, bid).isLegal);
		}
	}

	//a city's goods reach the last town over own links by nine ways: city-B0..B2-M-N0..N2-P-Q
	[Fact]
	public void ownLinksReachATownByManyWays() {
		GameState gs = TestGame.humans(3);
		ConnectionsGraph graph = gs.board.connectionsGraph;
		BoardFieldHex city = Array.Find(graph.vertexes, v => v.hex.cityType == BoardFieldHex.CityType.City).hex;
		BoardFieldHex[] towns = Array.FindAll(graph.vertexes, v => v.hex.cityColor != city.cityColor).Select(v => v.hex).ToArray();
		PlayerInfo.PlayerColor color = gs.playersOrderInfo[0].color;
		Action<BoardFieldHex, int, BoardFieldHex, int> link = (hex1, d1, hex2, d2) =>
			graph.connectTwoHexes(new HexWithDirection(hex1, d1), new HexWithDirection(hex2, d2), color);
		// Three parallel links city→towns[i]→towns[3], then three towns[3]→towns[4+i]→towns[7],
		// then towns[7]→towns[8]: 3 × 3 = 9 routes. Each end uses its own direction, so no two
		// links share a side.
		for (int i = 0; i < 3; i++) {
			link(city, i, towns[i], 0);
			link(towns[i], 1, towns[3], i);
		}
		for (int i = 0; i < 3; i++) {
			link(towns[3], 3 + i, towns[4 + i], 0);
			link(towns[4 + i], 1, towns[7], i);
		}
		link(towns[7], 3, towns[8], 0);

		// Indexed by good colour, then by player colour minus one.
		List<List<int>> paths = towns[8].connectionsGraphVertex.whereCanGoViaOwnRailInfo[(int)city.cityColor][(int)color - 1].paths;
		Assert.Equal(9, paths.Count);
		Assert.All(paths, path => Assert.Equal(city.townID, path[0]));
	}

	[Fact]
	public void moveGoodsTablesHoldAPathAfterTheBuildPhase() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		// Player 0 links town 2 at (1,12) with town 6 at (3,12); town 2 then holds one grey good.
		TestGame.build(gs, 2, 12, 0, true, 0);
		TestGame.setGoods(gs, 1, 12, BoardFieldHex.CityColor.colorC4);
		while (gs.unbuildPlayerLeft > 0) {
			gs.finishBuildTrack(gs.currentPlayer);
		}
		gs.endPhaseBuild();

		int color = (int)gs.playersOrderInfo[0].color - 1;
		// The table entry for town 2: one step in direction 3 carries the grey good to town 6.
		PathForMoveGoods path = gs.board.connectionsGraph.vertexes[2].pathsForGoods[0][color];
		Assert.Equal(new[] { 3 }, path.directions);
		Assert.Equal(new[] { 2, 6 }, path.vertexes.ConvertAll(vertex => vertex.hex.townID));
		Assert.Equal(BoardFieldHex.CityColor.colorC4, path.goodColor);

		gs.playersOrderInfo[0].isHuman = false;
		PathForMoveGoods move = gs.ai_moveGoods();
		// The AI may upgrade its locomotive or make the one-step delivery, and either must be
		// legal.
		Assert.True(move.upgradeLocomotive || move.directions.Count == 1);
		Assert.True(gs.moveGoods(0, move).isLegal);
	}
}
