/*
 * Checks that a game can be picked up again after saving. playIntoTurn2 plays a fixed game into
 * turn 2. snapshot flattens the state a continued game must reproduce into one string.
 * standsWhereSavedAndPlaysOn compares two snapshots, then makes one more build and end of build on
 * the read game. One test continues through the autosave with no save call, one saves, resets and
 * loads the binary file, and two check that a finished game offers nothing and that a delivery
 * reaches the log file.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;
using Key = GameState.ActionKeyType;
using Color = BoardFieldHex.CityColor;

//the autosave log, the binary save and the game log file, in the temporary persistentDataPath
public class SaveTests {
	//turn 1 with links and deliveries, then turn 2 up to the second builder's end of build
	private static GameState playIntoTurn2() {
		// Starts from TestGame's turn 1, so the saved state already holds links, graph edges and
		// goods that were moved.
		GameState gs = TestGame.firstTurnWithLinks();
		// Buying 0 shares and all passing reverses the order, as passAll does.
		TestGame.buyAll(gs, 0);
		TestGame.passAll(gs);
		TestGame.selectKeys(gs, Key.CityGrowth, Key.Urbanization, Key.Engineer);
		// The first builder adds goods and finishes, then the second builds a city and a track and
		// finishes. Nothing ends the build phase, so the save is taken mid-phase.
		gs.addGoods(0, 1, 12, 0);
		gs.finishBuildTrack(0);
		gs.buildCity(1, 5, 12, Color.colorC2, 0);
		TestGame.build(gs, 6, 12, 0, true, 0);
		gs.finishBuildTrack(1);
		return gs;
	}

	//everything a continued game must agree on
	private static string snapshot(GameState gs) {
		StringBuilder text = new StringBuilder();
		// First line: phase, turn, current player, builders left and tracks the current player may
		// still build.
		text.Append(gs.gamePhase + " " + gs.currentGameTurn + " " + gs.currentPlayer + " " + gs.unbuildPlayerLeft + " " + gs.tracksLeftToBuildForPlayer() + "\n");
		foreach (PlayerInfo p in gs.playersOrderInfo) {
			text.Append(string.Join(" ", p.name, p.color, p.moneyCount, p.incomeLevel, p.victoryPoint, p.locomotiveLevel, p.actionKeyType, p.actionKeyTypeUsed, p.numberOfLinks, p.isHuman) + "\n");
		}
		Board board = gs.board;
		for (int x = 0; x < board.sizeX; x++) {
			for (int y = 0; y < board.sizeY; y++) {
				BoardFieldHex hex = board.getBoardFieldHex(x, y);
				text.Append(string.Join(",", hex.connections) + string.Join(",", hex.connectionsColors) + hex.cityType + hex.cityColor + string.Join(",", hex.goods) + ";");
			}
		}
		// Each vertex writes all six sides in order, so links sit at fixed places in the string.
		foreach (ConnectionsGraphVertex vertex in board.connectionsGraph.vertexes) {
			for (int i = 0; i < 6; i++) {
				// An empty side writes '-', so the remaining sides keep their places. A link
				// writes the other end's townID followed by its colour.
				text.Append(vertex.connections[i] == null ? "-" : vertex.connections[i].hex.townID + "" + vertex.connectionsColors[i]);
			}
		}
		foreach (List<Color> space in board.goodsSupplySpaces) {
			text.Append(string.Join(",", space) + ";");
		}
		return text.Append(string.Join(",", board.citiesToBuild)).ToString();
	}

	[Fact]
	public void continuedGameStandsWhereTheSavedOneStood() {
		GameState played = playIntoTurn2();
		// No save call comes before this: playing the moves is expected to leave a game that can
		// be continued.
		Assert.True(GameStateSingleton.isAnyGameToContinue());
		GameState continued = GameStateSingleton.loadAutoSavedGameContinue();

		standsWhereSavedAndPlaysOn(played, continued);
	}

	private static void standsWhereSavedAndPlaysOn(GameState played, GameState read) {
		// NotSame rules out getting the played object back, which would make the snapshot match
		// trivially.
		Assert.NotSame(played, read);
		Assert.Equal(snapshot(played), snapshot(read));
		// A legal track and an empty error list on finishing show the read game takes new moves
		// for its current player.
		Assert.True(TestGame.build(read, 6, 9, 0, true, 0).isLegal);
		Assert.Empty(read.finishBuildTrack(read.currentPlayer));
	}

	[Fact]
	public void finishedGameIsNotToContinue() {
		GameState gs = TestGame.humans(5);
		// Each quietTurn plays a full turn through payout, so looping while the turn is within
		// maxGameTurn plays to the end.
		while (gs.currentGameTurn <= gs.maxGameTurn) {
			TestGame.quietTurn(gs, Key.Engineer, Key.Urbanization, Key.FirstBuild, Key.FirstMove, Key.CityGrowth);
		}
		Assert.False(GameStateSingleton.isAnyGameToContinue());
	}

	[Fact]
	public void binarySaveIsReadBack() {
		GameState played = playIntoTurn2();
		GameStateSingleton.saveGame();
		// reset empties the singleton, so getInstance afterwards can only return what loadGame
		// read.
		GameStateSingleton.reset();
		GameStateSingleton.loadGame();

		standsWhereSavedAndPlaysOn(played, GameStateSingleton.getInstance());
	}

	[Fact]
	public void deliveryIsWrittenToTheGameLog() {
		GameState gs = TestGame.toBuild(Key.Engineer, Key.Locomotive, Key.CityGrowth);
		TestGame.build(gs, 2, 12, 0, true, 0);
		TestGame.setGoods(gs, 1, 12, Color.colorC4);
		// Every remaining builder must finish before endPhaseBuild can move on to delivering
		// goods.
		while (gs.unbuildPlayerLeft > 0) {
			gs.finishBuildTrack(gs.currentPlayer);
		}
		gs.endPhaseBuild();
		TestGame.deliver(gs, 1, 12, 0, false, 3);
		// The log is expected under the directory from TestGame's module initializer, joined to
		// logFileName with '/'.
		Assert.Equal(Path.Combine(Path.GetTempPath(), "rails-tests-" + System.Environment.ProcessId) + "/" + gs.logFileName, gs.fullPath);
		// The build header, the track at (2,12), the move header and the delivery from (1,12) must
		// appear in this order.
		Assert.Contains("PHASE: BUILD\nplayer-3 buildTrack: (2,12)  railTail: (21/22)  top = True rotation= 0\nPHASE: MOVE GOODS\n"
			+ "player-3 moveGoodsPath:  start: (1,12) goodIndex= 0 moveGoodsPath: 3\n", File.ReadAllText(gs.fullPath));
	}
}
