/*
 * Checks boards made through a new game: the shape, neighbour links, town numbering and starting
 * goods on each map, the same goods for the same seed, a hex made with its land type, and game
 * length by player count.
 */
using System.Collections.Generic;
using Xunit;

public class BoardTests {
	[Theory]
	[InlineData(Board.MapType.MAP_TUTORIAL)]
	[InlineData(Board.MapType.MAP_000_USA)]
	[InlineData(Board.MapType.MAP_001_GERMANY)]
	[InlineData(Board.MapType.MAP_003_FRANCE)]
	[InlineData(Board.MapType.MAP_004_CARCASSONNE)]
	public void newGameGetsAWholeBoard(Board.MapType map) {
		Board board = TestGame.humans(3, map).board;

		Assert.Equal(map, board.mapTypeID);
		if (map == Board.MapType.MAP_000_USA || map == Board.MapType.MAP_001_GERMANY) {
			Assert.Equal(12, board.sizeX);
			Assert.Equal(16, board.sizeY);
		}
		ConnectionsGraphVertex[] vertexes = board.connectionsGraph.vertexes;
		int towns = 0;
		for (int x = 0; x < board.sizeX; x++) {
			for (int y = 0; y < board.sizeY; y++) {
				BoardFieldHex hex = board.getBoardFieldHex(x, y);
				// Each neighbour must point back through the opposite side, (d+3)%6. Sides off the
				// board are allowed only on '#' hexes and towns, except in the tutorial, whose
				// border also holds plain hexes.
				for (int d = 0; d < 6; d++) {
					if (hex.neighbours[d] != null) {
						Assert.Same(hex, hex.neighbours[d].neighbours[(d + 3) % 6]);
					}
					else if (map != Board.MapType.MAP_TUTORIAL) {
						Assert.True(hex.landType == BoardFieldHex.LandType.NoAxcess || hex.cityType != BoardFieldHex.CityType.Empty);
					}
				}
				if (hex.cityType == BoardFieldHex.CityType.Empty) {
					continue;
				}
				// Town IDs run 0, 1, 2, … in reading order and match the vertex index; cities
				// start with 2 goods and villages with none.
				Assert.Equal(towns++, hex.townID);
				Assert.Same(vertexes[hex.townID], hex.connectionsGraphVertex);
				Assert.Equal(hex.cityType == BoardFieldHex.CityType.City ? 2 : 0, hex.goods.Count);
			}
		}
		Assert.Equal(towns, vertexes.Length);
		Assert.Equal(12, board.goodsSupplySpaces.Count);
		Assert.All(board.goodsSupplySpaces, space => Assert.Equal(3, space.Count));
		Assert.Equal(new[] { 2, 2, 2, 2, 2 }, board.citiesToBuild);
		Assert.Equal(10, board.numberOfCities());
	}

	[Fact]
	public void theSameSeedGivesTheSameBoard() {
		// The same seed gives equal goods strings; seeds 5 and 6 are expected to differ on this
		// map.
		Assert.Equal(goods(new GameState(3, Board.MapType.MAP_001_GERMANY, 5)), goods(new GameState(3, Board.MapType.MAP_001_GERMANY, 5)));
		Assert.NotEqual(goods(new GameState(3, Board.MapType.MAP_001_GERMANY, 5)), goods(new GameState(3, Board.MapType.MAP_001_GERMANY, 6)));
	}

	private static string goods(GameState gameState) {
		string result = "";
		foreach (ConnectionsGraphVertex vertex in gameState.board.connectionsGraph.vertexes) {
			result += string.Join(",", vertex.hex.goods) + ";";
		}
		foreach (List<BoardFieldHex.CityColor> space in gameState.board.goodsSupplySpaces) {
			result += string.Join(",", space) + ";";
		}
		return result;
	}

	[Fact]
	public void fieldMadeWithItsLandTypeHasNoTracksYet() {
		BoardFieldHex hex = new BoardFieldHex(2, 3, BoardFieldHex.LandType.Mountain, BoardFieldHex.CityType.Village, 0, BoardFieldHex.CityColor.None, false);
		Assert.Equal(0, hex.numberOfConnections());
		// A mountain costs 3, and a new hex has no track and is not active.
		Assert.Equal(3, hex.landCost());
		Assert.False(hex.isActive);
	}

	[Theory]
	[InlineData(3, 10)]
	[InlineData(4, 8)]
	[InlineData(5, 7)]
	public void gameLengthDependsOnPlayers(int players, int turns) {
		Assert.Equal(turns, TestGame.humans(players).maxGameTurn);
	}
}
