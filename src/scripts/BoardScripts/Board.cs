/*
 * Builds the playing board from a map picture: each character of a row becomes a hex with its land
 * or town, every hex is tied to its six neighbours, and towns are numbered in reading order. Goods
 * then come from one bag, first for each town in townID order, then three for each of the twelve
 * supply spaces, and every town becomes a vertex of the connections graph. The seeded constructor
 * gives the same goods for the same seed, and the tutorial ignores the random source and deals its
 * fixed goods in order.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Board {
    public enum MapType {
        MAP_TUTORIAL,
        MAP_000_USA,
        MAP_001_GERMANY,
        MAP_003_FRANCE,
        MAP_004_CARCASSONNE
    }

    // one string per row, one character per hex: '#' no access, '.' plain, '~' river, '^' mountain,
    // 'v' village, '0'-'4' a city of that CityColor
    private static readonly string[] usaMap = {
        "################",
        "#..3...v....1..#",
        "#.~....^^.v....#",
        "#v..0.~.^...4..#",
        "#......~.......#",
        "#.2....~.1..v..#",
        "#...^v..~.....3#",
        "#v....4.~.^....#",
        "#..1....v...0..#",
        "#....^^..~v....#",
        "#.v..2....~..4.#",
        "################",
    };
    private static readonly string[] germanyMap = {
        "################",
        "#.0...v..~..2..#",
        "#...^...1~.....#",
        "#v..3...^~...v.#",
        "#......v.~.4...#",
        "#.4..^.....~...#",
        "#...v..0...~.v.#",
        "#.1.......^~...#",
        "#....~.v.2.....#",
        "#..v.~.....^.3.#",
        "#.3..~..v......#",
        "################",
    };
    private static readonly string[] franceMap = {
        "##########",
        "#.1..v...#",
        "#....~.3.#",
        "#v.2.~...#",
        "#...v^...#",
        "#.4....0.#",
        "#...v....#",
        "##########",
    };
    private static readonly string[] carcassonneMap = {
        "#########",
        "#.0..v..#",
        "#...^.2.#",
        "#v.~....#",
        "#..3.v..#",
        "#.....1.#",
        "#########",
    };
    private static readonly string[] tutorialMap = {
        "##.0########3###",
        "#.1.v.2........#",
        "#..............#",
        "#...3..4.v.1.v.#",
        "2..............#",
        "#..............#",
        "#..0......4....#",
        "#..............#",
        "#.....v........#",
        "#.1.........3..#",
        "#.......v......#",
        "################",
    };

    // the tutorial's goods in the order they are drawn: two for each city by town ID, then the supply spaces
    private const string tutorialGoods = "320130031201241434230241" + "401234012340123401234012340123401234";

    // neighbour offsets for directions 0..5 (0 up, then clockwise); odd columns stand half a hex higher
    private static readonly int[] rowOffsetEvenColumn = { -1, 0, 1, 1, 1, 0 };
    /// <summary>
    /// Worked example: from (2,12), an even column, direction 1 leads to (2,13) and direction 3 to
    /// (3,12); from (2,13), an odd column, direction 4 leads back to (2,12). Each direction d and
    /// (d+3)%6 pair up this way inside the board.
    /// </summary>
    private static readonly int[] rowOffsetOddColumn = { -1, -1, 0, 1, 0, -1 };
    private static readonly int[] columnOffset = { 0, 1, 1, 0, -1, -1 };

    public MapType mapTypeID;
    public int sizeX; //rows
    public int sizeY; //columns
    /// <summary>
    /// Set true for the USA map alone.
    /// </summary>
    public bool isMapTypeEven;
    public int[] citiesToBuild; //new cities left to build, by CityColor
    /// <summary>
    /// Twelve lists of three goods each when the board is made.
    /// </summary>
    public List<List<BoardFieldHex.CityColor>> goodsSupplySpaces;
    public ConnectionsGraph connectionsGraph;
    /// <summary>
    /// Indexed [row, column], the same order as getBoardFieldHex(x, y) and the map strings.
    /// </summary>
    private BoardFieldHex[,] hexes;

    public Board(GameState gameState, MapType mapType, bool unused) : this(gameState, mapType, new Random()) {
    }

    /// <summary>
    /// The shuffle of the goods bag is the only use of the random source, so the same seed gives
    /// the same goods.
    /// </summary>
    public Board(GameState gameState, MapType mapType, int seed, bool unused) : this(gameState, mapType, new Random(seed)) {
    }

    private Board(GameState gameState, MapType mapType, Random random) {
        mapTypeID = mapType;
        isMapTypeEven = mapType == MapType.MAP_000_USA;
        string[] rows = mapRows(mapType);
        sizeX = rows.Length;
        // The width comes from the first row, so every row of a map must be as long as the first;
        // each shown map keeps to that.
        sizeY = rows[0].Length;
        hexes = new BoardFieldHex[sizeX, sizeY];
        List<BoardFieldHex> towns = new List<BoardFieldHex>();
        for (int x = 0; x < sizeX; x++) {
            for (int y = 0; y < sizeY; y++) {
                BoardFieldHex hex = new BoardFieldHex(x, y);
                // Every hex starts with townID -1; only towns get a number further down.
                hex.townID = -1;
                hexes[x, y] = hex;
                char c = rows[x][y];
                if (c == '#') {
                    hex.landType = BoardFieldHex.LandType.NoAxcess;
                } else if (c == '~') {
                    hex.landType = BoardFieldHex.LandType.River;
                } else if (c == '^') {
                    hex.landType = BoardFieldHex.LandType.Mountain;
                } else if (c == 'v') {
                    // The name uses the count of towns met so far, which is the townID this hex
                    // gets below: the third town read is named village2 or city2.
                    addCityOrVillage(x, y, "village" + towns.Count, BoardFieldHex.CityType.Village, BoardFieldHex.CityColor.None);
                } else if (c >= '0' && c <= '4') {
                    // The digit is cast straight to CityColor, so '2' becomes the colour whose
                    // value is 2.
                    addCityOrVillage(x, y, "city" + towns.Count, BoardFieldHex.CityType.City, (BoardFieldHex.CityColor)(c - '0'));
                    // Only cities start with goods, two each; they are dealt after the whole map
                    // is read.
                    hex.initGoodsCount = 2;
                    hex.canAddResources = true;
                }
                // Towns are numbered in reading order, row by row and left to right within a row.
                if (hex.cityType != BoardFieldHex.CityType.Empty) {
                    hex.townID = towns.Count;
                    towns.Add(hex);
                }
            }
        }
        // A second pass, because a neighbour must exist before it can be linked; a side that
        // points off the edge stays null. The other maps frame their land with '#', but the
        // tutorial has towns and plain hexes on its border.
        for (int x = 0; x < sizeX; x++) {
            for (int y = 0; y < sizeY; y++) {
                for (int d = 0; d < 6; d++) {
                    int nx = x + (y % 2 == 0 ? rowOffsetEvenColumn[d] : rowOffsetOddColumn[d]);
                    int ny = y + columnOffset[d];
                    if (nx >= 0 && ny >= 0 && nx < sizeX && ny < sizeY) {
                        hexes[x, y].neighbours[d] = hexes[nx, ny];
                    }
                }
            }
        }

        // Draw order matters for the tutorial: towns take their goods by townID first, then the
        // supply spaces, matching the fixed string.
        List<BoardFieldHex.CityColor> bag = goodsBag(mapType, random);
        foreach (BoardFieldHex town in towns) {
            for (int i = 0; i < town.initGoodsCount; i++) {
                town.goods.Add(draw(bag));
            }
        }
        goodsSupplySpaces = new List<List<BoardFieldHex.CityColor>>();
        // 12 spaces of 3 goods each take 36 draws after the towns' goods; if the bag runs out,
        // draw throws.
        for (int i = 0; i < 12; i++) {
            goodsSupplySpaces.Add(new List<BoardFieldHex.CityColor> { draw(bag), draw(bag), draw(bag) });
        }
        // Two new cities for each of the five colours, 10 in all.
        citiesToBuild = new int[] { 2, 2, 2, 2, 2 };

        // Vertices are added in townID order.
        connectionsGraph = new ConnectionsGraph(towns.Count, gameState);
        foreach (BoardFieldHex town in towns) {
            connectionsGraph.addNewVertex(town);
        }
    }

    private static string[] mapRows(MapType mapType) {
        // Any map type that is not listed falls through to Carcassonne.
        switch (mapType) {
            case MapType.MAP_TUTORIAL: return tutorialMap;
            case MapType.MAP_000_USA: return usaMap;
            case MapType.MAP_001_GERMANY: return germanyMap;
            case MapType.MAP_003_FRANCE: return franceMap;
            default: return carcassonneMap;
        }
    }

    //the tutorial draws its fixed goods in order; other maps shuffle a bag holding the five colours alike
    private static List<BoardFieldHex.CityColor> goodsBag(MapType mapType, Random random) {
        List<BoardFieldHex.CityColor> bag = new List<BoardFieldHex.CityColor>();
        if (mapType == MapType.MAP_TUTORIAL) {
            foreach (char c in tutorialGoods) {
                bag.Add((BoardFieldHex.CityColor)(c - '0'));
            }
            return bag;
        }
        // 100 goods; i % 5 gives 20 of each colour.
        for (int i = 0; i < 100; i++) {
            bag.Add((BoardFieldHex.CityColor)(i % 5));
        }
        // Fisher–Yates shuffle: each position swaps with a random one at or before it, so every
        // order is equally likely.
        for (int i = bag.Count - 1; i > 0; i--) {
            int j = random.Next(i + 1);
            BoardFieldHex.CityColor temp = bag[i];
            bag[i] = bag[j];
            bag[j] = temp;
        }
        return bag;
    }

    private static BoardFieldHex.CityColor draw(List<BoardFieldHex.CityColor> bag) {
        // Takes from the front of the list; on an empty bag the list indexer throws.
        BoardFieldHex.CityColor good = bag[0];
        bag.RemoveAt(0);
        return good;
    }

    public BoardFieldHex getBoardFieldHex(int x, int y) {
        // No bounds check: x must be below sizeX and y below sizeY.
        return hexes[x, y];
    }

    //new cities still left to build
    public int numberOfCities() {
        // Example: {2,2,2,2,2} gives 10; after one colour-2 city is built, citiesToBuild[2] is 1
        // and this gives 9.
        int result = 0;
        foreach (int count in citiesToBuild) {
            result += count;
        }
        return result;
    }

    public void addCityOrVillage(int x, int y, string name, BoardFieldHex.CityType cityType, BoardFieldHex.CityColor cityColor) {
        // The constructor calls this for every town read from the map; the colour is set after the
        // hex's own addCityOrVillage, and villages get None.
        BoardFieldHex hex = hexes[x, y];
        hex.addCityOrVillage(name, cityType);
        hex.cityColor = cityColor;
    }
}
