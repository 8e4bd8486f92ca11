using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BoardFieldHex {
    // on coordinates X, Y statr in 0 at upper left corner. x grow to the right while y grows to the bottom
    public int indX; //x coordinate
    public int indY; //y coordinate

    //the possibility that player could place parts of rail on a field
    public bool canAddResources;
    // there are three types of fields: usual land, river and mountain
    public LandType landType;
    // there are three types of city: no city, village or city (town)
    public CityType cityType;
    public CityColor cityColor;
    public string cityName;
    // goods are represented as CityColor
    public List<CityColor> goods;
    public int townID;
    public int initGoodsCount; //number of inital goods of a field

    //in some situations it is necessary to disable field
    //it applies to fiels near corners and endings of the board
    public bool isActive;
    public BoardFieldHex[] neighbours;
    // track connections at this field. For each neighbour keep -1, or index of ending connection
    // some field went be connected not only with neighbour, for exaple crydle of rle cathe
    // so there are also connectionsToCity
    public int[] connections;
    public PlayerInfo.PlayerColor[] connectionsColors;
    public BoardFieldHex[] connectionsToCity;
    public ConnectionsGraphVertex connectionsGraphVertex;

    // build pathes. For west block of rail, build it, collect gold and wait for some rounds, there is a risk, that someone may connect his track to yours
    // vector of build pathes validity is represented by array. playerIndex if -1 means empty, 0 means trial, 1 build, 2-4 taken by player my ind 3 taken by player not me
    public int[] validityTime;

    public int rotation; // rail may be rotated coccontcly
    public string railName; // name of rail image from unity editor
    public PlayerInfo.PlayerColor[] pawnsColors; // on field index of it's player

    public int railIndexAtDixtionary;

    /// <summary>
    /// This leaves neighbours, connections and the other arrays null, so they must be filled before
    /// numberOfConnections is used.
    /// </summary>
    public BoardFieldHex(){}


    //indX, indY - indexes of field (position on board)
    public BoardFieldHex(int x, int y) {
        // Every per-neighbour array has 6 entries, one per hex side. numberOfConnections and the
        // -1 initialisers rely on that length.
        neighbours = new BoardFieldHex[6];
        pawnsColors = new PlayerInfo.PlayerColor[6];
       
        indX = x;
        indY = y;
        landType = LandType.Plain;
        cityType = CityType.Empty;
        canAddResources = false;
        goods = new List<CityColor>();
        connections = new int[6] { -1, -1, -1, -1, -1, -1 };
        connectionsColors = new PlayerInfo.PlayerColor[6];
        connectionsToCity = new BoardFieldHex[6];
        cityColor = CityColor.None;
        validityTime = new int[6] { -1, -1, -1, -1, -1, -1 };
        isActive = true;
    }

    //indX, indY - indexes of field (position on board)
    //landType - field type (plain, mountain or river)
    //cityType - city type (empty, village or city)
    //initGoogsCount - initial number of goods on a field (non-entropy valuable ceramics, important for exporting - calculating profit)
    //cityColor - color of a city (for drawing purpose)
    public BoardFieldHex(int x, int y, LandType landType, CityType cityType, int initGoodsCount, CityColor cityColor) : this(x, y) {
        indX = x;
        indY = y;
        // The this(x, y) chain has already allocated the arrays. initElements only overwrites
        // type, colour and goods fields.
        initElements(landType, cityType, initGoodsCount, cityColor);
        isActive = true;
    }

    ////indX, indY - indexes of field (position on board)
    ////landType - field type (plain, mountain or river)
    ////cityType - city type (empty, village or city)
    ////initGoogsCount - initial number of goods on a field (non-entropy valuable ceramics, important for exporting - calculating profit)
    ////cityColor - color of a city (for drawing purpose)
    ////isActive - field is active
    public BoardFieldHex(int x, int y, LandType landType, CityType cityType, int initGoodsCount, CityColor cityColor, bool isActive) : this(x, y) {
        indX = x;
        indY = y;
        initElements(landType, cityType, initGoodsCount, cityColor);
        this.isActive = isActive;
    }

    private void Start() {
    }

    private void Update() {

    }

    public void initElements(LandType landType, CityType cityType, int initGoodsCount, CityColor cityColor) {
        this.landType = landType;
        this.cityType = cityType;
        // Goods and validityTime are replaced with fresh values, which drops any earlier goods and
        // build validity. Connections are not reset.
        goods = new List<CityColor>();
        this.initGoodsCount = initGoodsCount;
        this.cityColor = cityColor;
        validityTime = new int[6] { -1, -1, -1, -1, -1, -1 };
    }

    //retruns cost for land for building tracks at this field
    public int landCost()
    {
        // River adds 1 and mountain adds 2, with an extra 1 for a village. A mountain village
        // costs 3. Plain fields and cities add nothing.
        int result = 0;

        if (landType == LandType.River) {
            result++;
        }if (landType == LandType.Mountain) {
            result+=2;
        }if (cityType == CityType.Village) {
            result++;
        }

        return result;
    }

    //number of connections at the fiels (sum of not nulls
    public int numberOfConnections() {
        int result = 0;
        // A slot counts only when it is not -1, the empty marker set by the constructors. This
        // always scans all 6 slots.
        for(int i = 0; i < 6; i++) {
            if (connections[i] != -1) {
                result++;
            }  
        }

        return result;
    }

    //adds city or village to a field, name - name of a city, type - city type (city or village),
    public void addCityOrVillage(string name, CityType cityType)
    {
        // The name is stored for any type. Empty or TemporaryCity leave cityType unchanged.
        cityName = name;
        if (cityType == CityType.City || cityType == CityType.Village) {
            this.cityType = cityType;
        }
        if (cityType == CityType.City) {
            // This also drops any river or mountain cost, because landCost reads landType.
            landType = LandType.Plain; //town is always attached to the plain
        }
    }

    /// <summary>
    /// Offset coordinates are turned into cube coordinates, and the distance is the largest cube
    /// difference. indY / 2 uses integer division, so odd rows shift by half a field. Example:
    /// (0,0) to (1,2) gives xCube 0 and 2, z difference 2, y difference 0, so the distance is 2.
    /// </summary>
    public int distanceToHex(BoardFieldHex hex2) {
     
       // a1+a2/2
        int xCube1 = indX + indY / 2;
        int xCube2 = hex2.indX + hex2.indY / 2;
        //a2
        int  zCube1 = indY;
        int zCube2 = hex2.indY;

        int xCubeDiff = xCube2 - xCube1;
        int zCubeDiff = zCube2 - zCube1;
        int yCubeDiff = zCubeDiff - xCubeDiff;

        return Math.Max(Math.Abs(xCubeDiff), Math.Max(Math.Abs(zCubeDiff), Math.Abs(yCubeDiff)));
    }

    //field types
    public enum LandType {
        NoAxcess,
        Plain,
        River,
        Mountain
    }

    public enum CityType {
        Empty,
        Village,
        City,
        TemporaryCity //cyty def by railway station - the player can put railways as far from city as station power
    }

    public enum CityColor {
        colorC0, // 'C' because 0 cannot be first character cannot be acces via reflection (http://answers.unity3d.com/questions/741518/find-enum-by-string-name.html)
        colorC1,
        colorC2,
        colorC3,
        colorC4,
        None
    }
}
