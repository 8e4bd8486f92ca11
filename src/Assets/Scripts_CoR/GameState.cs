/*
 * Holds the full mutable state of a turn-based rail game: players, board, turn counter and current
 * phase. Each phase has its own moves, which validate, write to the log and then change state:
 * buyCapital, bid, selectActionKey, build/buildTrack/buildCity/addGoods, then
 * moveGoods/upgradeIncomeLevelOrVP. The matching endPhase* method must be called to switch phase
 * and reset that phase's counters. All moves share currentPlayer, playersOrderInfo, the board
 * hexes, the AI manager's connections graph and hexesToUpdate, which lists the hexes to redraw.
 * Track placement is checked by buildTrack_checkList, applied by addNewRailsAndPawns, and uses
 * findEndOfDirection to follow rails hex by hex. AI decisions come from one AIPlayer instance per
 * kind, chosen by currentAIPlayer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class GameState {


    /// <summary>
    /// The first seven values (0..6) are the selectable keys; the arrays of size 7 in this class
    /// are indexed by these numbers, while None (7) marks a player without a key.
    /// </summary>
    public enum ActionKeyType {
        TurnOrder,
        FirstMove,
        Engineer,
        FirstBuild,
        CityGrowth,
        Locomotive,
        Urbanization,
        None
    }



    /// <summary>
    /// The endPhase* methods move through these values in declared order, and
    /// SetUpIncomeAndPayExpense wraps back to BuyCapital with the turn counter raised.
    /// </summary>
    public enum GamePhase {
        BuyCapital,  //gracze wykupuj¹ kapita³y 
        Bid,    //gracze licytuj¹ pierwszeñstwo zabierania ¿etonów
        SelectActionTiles,  //gracze w kolejnoœci wybieraj¹ swoj¹ rolê
        BuildTrack,         //podczas tej fazy wybudowuj¹ szlaki 
        MoveGoods,       //podczas tej fazy transportuj¹ towary.
        SetUpIncomeAndPayExpense //w tej fazie nastêpuje wyp³ata dla wszystkich graczy
    }


    /// <summary>
    /// Leaves every field at its default: initGameStateElements is not run, so the player array,
    /// lists, board and AI instances stay null here.
    /// </summary>
    public GameState() {

    }

    /// <summary>
    /// numberOfPlayers is set before initGameStateElements because it reads the field to pick
    /// maxGameTurn. The board is created first because refreshIsActionAvalibleArray, called during
    /// init, reads board.goodsSupplySpaces and board.numberOfCities().
    /// </summary>
    public GameState(int numberOfPlayers, Board.MapType mapType) {
        this.numberOfPlayers = numberOfPlayers;
        startNumberOfPlayers = numberOfPlayers;
        board = new Board(this, mapType, false);
        initGameStateElements(numberOfPlayers);

        isTutorial = mapType == Board.MapType.MAP_TUTORIAL;
    }

    /// <summary>
    /// Same sequence as the two-argument constructor, but the seed is passed on to Board.
    /// </summary>
    public GameState(int numberOfPlayers, Board.MapType mapType, int seed) {
        this.numberOfPlayers = numberOfPlayers;
        startNumberOfPlayers = numberOfPlayers;
        board = new Board(this, mapType, seed, false);
        initGameStateElements(numberOfPlayers);

        isTutorial = mapType == Board.MapType.MAP_TUTORIAL;
    }

    /// <summary>
    /// Shrinks by one each time removeBankrupt drops a player, while startNumberOfPlayers keeps the
    /// count from construction; PathForMoveGoods objects are sized with the start count.
    /// </summary>
    public int numberOfPlayers;
    public int startNumberOfPlayers;
    public Board board;
    public PlayerInfo[] playersOrderInfo;  //zawiera informaje o kolejnoœci graczy oraz o zebranych przez nich za darmo ¿etonach
    public RailsDictionary railsDictionary; //zawiera informajcê o s³owniku: indOfRail - informacje o szlaku
    public AIManager aimanager;

    public int currentGameTurn; //pocz¹tkowa wartoœæ to 1
    /// <summary>
    /// Set in initGameStateElements: 10 turns for up to 3 players, 8 for 4, 7 for 5 or more.
    /// maxGameTurn + 1 also serves as a validity stamp on track that never expires.
    /// </summary>
    public int maxGameTurn;

    public GamePhase gamePhase;
    /// <summary>
    /// An index into playersOrderInfo, not a playerNumber, so it points at a different player after
    /// endPhaseBid reorders the array or removeBankrupt compacts it.
    /// </summary>
    public int currentPlayer;


    //zmienne do WhichCapitalsToBuild
    public int currentBidMinimumLevel { get; private set; }
    /// <summary>
    /// Decremented by each buyCapital call and reset to numberOfPlayers by
    /// endPhaseSetUpIncomeAndPayExpense and removeBankrupt.
    /// </summary>
    public int unBuyCapitalPlayerLeft;

    //zmienne do Bid
    public PlayerInfo[] newPlayerOrderInfo;
    /// <summary>
    /// Counts players still in the auction, and is also the slot in newPlayerOrderInfo where the
    /// next passing player is placed, so the array fills from the back.
    /// </summary>
    public int unpassedPlayerLeft;
    /// <summary>
    /// One flag per player index; it is cleared only when a player really leaves the auction, not
    /// when the TurnOrder holder uses its free pass.
    /// </summary>
    public bool[] playersInBid;

    //zmienne do SelectActionKey
    public ActionKeyType[] actionKeyTypeArray;  //przechowuje informacje o kolejnoœci ActionTiles. Pocz¹tkowo jest w takiej kolejnoœci jak enum 
    /// <summary>
    /// Reset to numberOfPlayers at the start of the Bid and SelectActionTiles phases and
    /// decremented once per successful selectActionKey.
    /// </summary>
    public int unSelectActionTypePlayerLeft;
    public bool[] isActionAvalible;   //jesli isAvalible = false, to znaczy ze taki ActonKey ju¿ zosta³ wybrany i nie mo¿na ju¿ go wybraæ.

    //zmienne do BuildTrackPhase
    private int[] hexesAvalibleTobuild; //przechowuje informacje o liczbie jeszcze mo¿liwych do wybudowania hexów
    /// <summary>
    /// Reset to numberOfPlayers when the BuildTrack phase starts and decremented by
    /// finishBuildTrack.
    /// </summary>
    public int unbuildPlayerLeft;
    /// <summary>
    /// Overwritten by every buildTrack_checkList call, including checks that fail, so it reflects
    /// the last tile checked, not the last tile built.
    /// </summary>
    public RailTail currentRailTail { get; private set; }
    public bool currentRailTailIsTop { get; private set; }
    /// <summary>
    /// Hex sides where a redirected unowned track now points at empty ground. While any remain,
    /// only a tile continuing them may be placed, and finishBuildTrack refuses to end the turn.
    /// </summary>
    private List<HexWithDirection> listOfUnownedRedirections; 
    public List<BoardFieldHex> hexesToUpdate { get; private set; } //u¿ywane do graficznej reprezentacji - zawiera liste hexów do zaktualizowania
    public int currentCityIndex { get; private set; }    //u¿ywane do temporaryCity
    public BoardFieldHex.CityColor temporaryCityColor { get; private set; }  //u¿ywane do temporaryCity
    /// <summary>
    /// Rebuilt on each moveGoodes_addDirectionToCurrentPath call, so it only holds controllers for
    /// the most recent step.
    /// </summary>
    public List<RailDirectionController> railsDirCont;

    //zmienne do MoveSuppliesPhase
    public bool[] wasLocomotiveLevelUpgraded;
    /// <summary>
    /// Set to twice the player count when MoveGoods begins, which gives each player two move
    /// actions; finishMoveSupplies decrements it.
    /// </summary>
    public int unMovedGoogsPlayerLeft;
    /// <summary>
    /// The path being built step by step by the moveGoodes_* methods; null until
    /// moveGoodes_selectGoodToMove and after finishMoveSupplies or moveGoodes_startAgain.
    /// </summary>
    public PathForMoveGoods currentPath { get; private set; }
    public List<PlayerAndErnedPoints> playerAndErnedPointsList;
    /// <summary>
    /// Assigned the same list reference as playerAndErnedPointsList rather than a duplicate, so it
    /// still holds the earners after finishMoveSupplies nulls the main field.
    /// </summary>
    public List<PlayerAndErnedPoints> playerAndErnedPointsListCopy;
    private int ernedPointsPlayerIndex; //u¿ywana przy funkcji upgradeIncomeLevelOrVP

    //zmienne do SetUpIncomeAndPayExpenses
    public List<PlayerInfo> bankruptPlayers;


    //zaimplementowanie mo¿liwoœci komputera
    private AIPlayer aiplayerRegular;
    /// <summary>
    /// One AI object per difficulty kind, each built around this same GameState; currentAIPlayer
    /// picks among them by the current player's aiPlayerKind.
    /// </summary>
    private AIPlayer aiplayerHard2;
    private AIPlayer aiplayerAgressive;
    private AIPlayer aiplayerTesting;
    private AIPlayer aiplayerTutorial;
    private AIPlayer aiplayerMedium;
    private AIPlayer aiplayerEasy1;
    private AIPlayer aiplayerEasy2;
    private AIPlayer aiplayerMedium2;

    //log files
    public string logFileName;
    /// <summary>
    /// Built in initGameStateElements from GameStateSingleton.getPath() and the generated log file
    /// name.
    /// </summary>
    public string fullPath;
    public string logPath { get; private set; }
    public bool saveToLog; //jeœli jest true, to gra zapisuje log file. Jeœli false tak nie robi.
    /// <summary>
    /// Ensures the full-state snapshot is written only once, on the first buyCapital call of the
    /// game.
    /// </summary>
    public bool saveGameStateToLogFired; 

    public bool isTutorial { get; set; }
    private bool isTrialExpired() {
        return false;  //if false, then there is no time limit
    }

    /// <summary>
    /// Order matters here: the action key array is filled before refreshIsActionAvalibleArray reads
    /// it, and the player array exists before param4 is assigned.
    /// </summary>
    private void initGameStateElements(int numberOfPlayers) {
        if (isTrialExpired())
        {
            board = null;
        }
        saveGameStateToLogFired = false;

        this.listOfUnownedRedirections = new List<HexWithDirection>();

        // Players get playerNumber 1..n while their array index is 0..n-1; log lines show the
        // number, moves take the index.
        playersOrderInfo = new PlayerInfo[numberOfPlayers];
        bankruptPlayers = new List<PlayerInfo>();
        for(int i=0; i<numberOfPlayers; i++) { 
            playersOrderInfo[i] = new PlayerInfo(i+1);
        }

        gamePhase = GamePhase.BuyCapital;

        currentGameTurn = 1; 
        maxGameTurn = 10;
        // Example: 4 players passes the first test only, giving 8 turns; 5 players passes both,
        // giving 7.
        if (this.numberOfPlayers > 3) {
            maxGameTurn = 8;
        }
        if (this.numberOfPlayers > 4) {
            maxGameTurn = 7;
        }
        currentPlayer = 0;
        ernedPointsPlayerIndex = 0;

        actionKeyTypeArray = new ActionKeyType[7];
        // The keys start in enum order, so actionKeyTypeArray[i] equals (ActionKeyType)i and
        // isActionAvalible can be indexed with either.
        for(int i=0; i<7; i++) {
            actionKeyTypeArray[i] = (ActionKeyType)i;
        }

        this.unBuyCapitalPlayerLeft = numberOfPlayers;
        railsDictionary = new RailsDictionary();

        aimanager = new AIManager(this);

        // Every AI kind except Tutorial is an AIPlayer01 object; they differ only in the
        // aiPlayerKind set after construction.
        aiplayerRegular = new AIPlayer01(this);
        aiplayerRegular.aiPlayerKind = AIPlayer.AIPlayerKind.Regular;

        aiplayerHard2 = new AIPlayer01(this);
        aiplayerHard2.aiPlayerKind = AIPlayer.AIPlayerKind.Hard2;

        aiplayerAgressive = new AIPlayer01(this);
        aiplayerAgressive.aiPlayerKind = AIPlayer.AIPlayerKind.Agressive;

        aiplayerTesting = new AIPlayer01(this);
        aiplayerTesting.aiPlayerKind = AIPlayer.AIPlayerKind.Testing;

        aiplayerTutorial = new AIPlayerTutorial(this);
        aiplayerTutorial.aiPlayerKind = AIPlayer.AIPlayerKind.Tutorial;

        aiplayerMedium = new AIPlayer01(this);
        aiplayerMedium.aiPlayerKind = AIPlayer.AIPlayerKind.Medium;

        aiplayerEasy1 = new AIPlayer01(this);
        aiplayerEasy1.aiPlayerKind = AIPlayer.AIPlayerKind.Easy1;

        aiplayerEasy2 = new AIPlayer01(this);
        aiplayerEasy2.aiPlayerKind = AIPlayer.AIPlayerKind.Easy2;

        aiplayerMedium2 = new AIPlayer01(this);
        aiplayerMedium2.aiPlayerKind = AIPlayer.AIPlayerKind.Medium2;



        temporaryCityColor = BoardFieldHex.CityColor.None;
        refreshIsActionAvalibleArray();

        // 2*(val % 3) yields 0, 2 or 4. Example: if getHashSumOfGoods() returns 7, players 0, 1
        // and 2 get val 7, 8 and 9, so param4 is 2, 4 and 0.
        for(int i=0; i<numberOfPlayers; i++) {
            int val = aimanager.getHashSumOfGoods() + i;
            playersOrderInfo[i].param4 = 2*(val % 3);
        }
        logFileName = LogFilesManager.generateNewFileName();  //generowanie nazwy pliku
        fullPath = GameStateSingleton.getPath() + "/" + logFileName;
        saveToLog = true;
    }

    /// <summary>
    /// Raises the flag before writing, so buyCapital won't write the snapshot a second time.
    /// </summary>
    public void saveGameStateToLog() {
        saveGameStateToLogFired = true;
        LogFilesManager.saveGameStateToLog(this);
    }

    private void writeToLogFile(String text) {
        LogFilesManager.writeToLogFile(text, this);

    }

    /// <summary>
    /// Scans every other player for the highest modified victory points. A strict greater-than
    /// keeps the lowest index on ties, and the result is null when there is no other player or
    /// every other player scores -100 or less.
    /// </summary>
    public PlayerInfo getBestPlayerNotCurrent() {
        int BestVictoryPoints = -100;
        PlayerInfo bestPlayerInfo = null;
        for(int i=0; i<playersOrderInfo.Length; i++) {
            if(i != currentPlayer) {
                if (playersOrderInfo[i].calculateModyfiedVictoryPoint() > BestVictoryPoints) {
                    BestVictoryPoints = playersOrderInfo[i].calculateModyfiedVictoryPoint();
                    bestPlayerInfo = playersOrderInfo[i];
                }
            }
        }
        return bestPlayerInfo;
    }

    /// <summary>
    /// Falls back to unOwned when no player has the given colour, for example when that player was
    /// removed as bankrupt.
    /// </summary>
    public PlayerInfo.PlayerColor pawnColorFromPlayerColor(PlayerInfo.PlayerColor playerColor) {
        PlayerInfo.PlayerColor defaultPlayerPawnColor = PlayerInfo.PlayerColor.unOwned;
        for(int i=0; i<playersOrderInfo.Length; i++) {
            if(playersOrderInfo[i].color == playerColor) {
                return playersOrderInfo[i].playerPawnColor;
            }
        }
        return defaultPlayerPawnColor;
    }

    public int getCurrentPlayer() {
        return currentPlayer;
    }
    /// <summary>
    /// Wraps by a single subtraction, which is enough because it only ever adds one. Example with 3
    /// players: index 2 becomes 3, then 0.
    /// </summary>
    private void currentPlayerPlusOne() {
        currentPlayer++;
        if(currentPlayer>=numberOfPlayers) {
            currentPlayer = currentPlayer - numberOfPlayers;
        }
    }

    public string getDebugString() {
        return "txt debug string";
    }

    /// <summary>
    /// Returns 0 when no remaining player has the colour, the same as a real score of 0.
    /// </summary>
    public int playerPointsForColor(PlayerInfo.PlayerColor color) {
        for(int i=0; i<numberOfPlayers; i++) {
            if(playersOrderInfo[i].color == color) {
                return playersOrderInfo[i].calculateModyfiedVictoryPoint();
            }
        }
        return 0;
    }

    public int playerLocomoticLevelForColor(PlayerInfo.PlayerColor color) {
        for(int i=0; i<numberOfPlayers; i++) {
            if(playersOrderInfo[i].color == color) {
                return playersOrderInfo[i].locomotiveLevel;
            }
        }
        return 0;
    }

    /// <summary>
    /// Starts from 0, so it returns 0 if there are no players or every level is 0.
    /// </summary>
    public int maxlocomotiveLevel() {
        int max = 0;
        for(int i=0; i<numberOfPlayers; i++) {
            if(playersOrderInfo[i].locomotiveLevel > max) {
                max = playersOrderInfo[i].locomotiveLevel;
            }
        }
        return max;
    }

    private void autosave() {
        GameStateSingleton.autoSaveGame(this);
    }


    public bool anyHumanPlayerLeft() {
        for(int i=0; i<playersOrderInfo.Length; i++) {
            if(playersOrderInfo[i].isHuman)
                return true;
        }
        return false;
    }

    public int maxCapitalToBuy(int playerIndex) {
        return playersOrderInfo[playerIndex].maxCapitalToBuy();
    }

    /// <summary>
    /// Throws outside the BuyCapital phase. A failing tutorial check returns before any state
    /// changes. The turn passes and the counter drops before PlayerInfo.buyCapital runs, whatever
    /// that call returns.
    /// </summary>
    public ErrorBuildTrack buyCapital(int playerIndex, int howMuchLowerIncomeLevel) {
        if (gamePhase != GamePhase.BuyCapital) {
            throw new ApplicationException("niedozwolony ruch: buyCapital run when game was not in GamePhase.BuyCapital");
        }
        ErrorBuildTrack tutorialError = TutorialManager.buyCapitalTutorialCheck(howMuchLowerIncomeLevel, this);
        if (!tutorialError.isLegal) {
            return tutorialError;
        }



        if (!saveGameStateToLogFired && saveToLog) {
            saveGameStateToLog();
        }

        // The turn moves on by one seat no matter which playerIndex was passed in.
        currentPlayerPlusOne();
       
        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " buy:" + howMuchLowerIncomeLevel);
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.Buy, howMuchLowerIncomeLevel, this);

        unBuyCapitalPlayerLeft--;

        return playersOrderInfo[playerIndex].buyCapital(howMuchLowerIncomeLevel);
    }

    


    /// <summary>
    /// Lists the players whose playersInBid flag is still set, in current order.
    /// </summary>
    public List<PlayerInfo> bidPhasePlayersInBid() {
        List<PlayerInfo> playerInfo = new List<PlayerInfo>();
        for(int i=0; i<numberOfPlayers; i++) {
            if (playersInBid[i]) {
                playerInfo.Add(playersOrderInfo[i]);
            }
        }
        return playerInfo;
    }

    /// <summary>
    /// newPlayerOrderInfo fills from the last slot as players pass, so the non-null entries are the
    /// players already out, listed from the best place reached so far.
    /// </summary>
    public List<PlayerInfo> bidPhasePlayersOutOfBid() {
        List<PlayerInfo> playerInfo = new List<PlayerInfo>();
        for (int i = 0; i < numberOfPlayers; i++) {
            if (newPlayerOrderInfo[i] != null) {
                playerInfo.Add(newPlayerOrderInfo[i]);
            }
        }
        return playerInfo;
    }

    /// <summary>
    /// Returns a display string per final bid place, index 0 being first. For 3 to 5 players these
    /// match the charges in bidPass; for example, with 4 players the place at index 2 pays about
    /// half.
    /// </summary>
    public string[] percentageToPay() {
        string[] percentage = new string[numberOfPlayers];
        if(numberOfPlayers == 1) {
            return new string[] { "100%"};
        }
        if (numberOfPlayers == 2) {
            return new string[] { "100%", "100%" };
        }
        if (numberOfPlayers == 3) {
            return new string[] { "100%", "100%", "0%" };
        }
        if (numberOfPlayers == 4) {
            return new string[] { "100%", "100%", "~50%", "0%" };
        }
        if (numberOfPlayers == 5) {
            return new string[] { "100%", "100%", "~50%", "~50%", "0%" };
        }
        for (int i = 0; i < numberOfPlayers; i++) {
            percentage[i] = "100%";
        }
        return percentage;
    }

    /// <summary>
    /// The TurnOrder holder's pass is free: only the key is cleared and the player stays in the
    /// auction. Any other pass removes the player and seats them at slot unpassedPlayerLeft, so the
    /// first to pass gets the last place. Payment by place: last place pays nothing (half with 2
    /// players), places at index 2 or more pay half rounded up, and the top two pay the full bid.
    /// </summary>
    private void bidPass(int playerIndex) {
        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " bid: PASS");

        if(playersOrderInfo[playerIndex].actionKeyType == ActionKeyType.TurnOrder) {
            playersOrderInfo[playerIndex].actionKeyType = ActionKeyType.None;
            if (numberOfPlayers > 2) {
                this.currentPlayer = nextPlayerToBid();
            }

        }
        else {
            playersInBid[playerIndex] = false;
            unpassedPlayerLeft--;
            newPlayerOrderInfo[unpassedPlayerLeft] = playersOrderInfo[playerIndex];

            if (unpassedPlayerLeft >= numberOfPlayers-1) {
                if (numberOfPlayers == 2) {
                    int money = playersOrderInfo[playerIndex].bidedValue;
                    // money / 2 + money % 2 is half rounded up; for example, a bid of 5 costs 2 +
                    // 1 = 3.
                    playersOrderInfo[playerIndex].moneyCount -= money / 2 + (money % 2);
                }
            }
            else if (unpassedPlayerLeft >= 2) {
                int money = playersOrderInfo[playerIndex].bidedValue;
                playersOrderInfo[playerIndex].moneyCount -= money / 2 + (money % 2);
            }
            else {
                playersOrderInfo[playerIndex].moneyCount -= playersOrderInfo[playerIndex].bidedValue;
            }
            // Checked before the recursion below; once every player is out, there is no one left
            // to move the turn to.
            if (unpassedPlayerLeft > 0) {
                this.currentPlayer = nextPlayerToBid();
            }
            // When one bidder remains, they are passed automatically, which seats them at index 0
            // with the full bid charged. The early return skips
            // makePassCardUnavalibleWhenTwoPlayers, which already ran on an earlier pass.
            if(unpassedPlayerLeft == 1) {
                bidPass(currentPlayer);
                return;
            }
        }
        makePassCardUnavalibleWhenTwoPlayers();
    }

    /// <summary>
    /// Once two or fewer players remain in the auction, the TurnOrder key is moved to used, so its
    /// free pass can no longer be taken. It is also called when the Bid phase opens, which removes
    /// the free pass from the start in a 2-player game.
    /// </summary>
    private void makePassCardUnavalibleWhenTwoPlayers() {
        if (unpassedPlayerLeft <= 2) {
            for (int i = 0; i < playersOrderInfo.Length; i++) {
                if (playersOrderInfo[i].actionKeyType == ActionKeyType.TurnOrder) {
                    playersOrderInfo[i].actionKeyType = ActionKeyType.None;
                    playersOrderInfo[i].actionKeyTypeUsed = ActionKeyType.TurnOrder;
                }
            }
        }
    }

    /// <summary>
    /// A pass (-1) skips the minimum-level rule and only faces the tutorial check. A bid below
    /// currentBidMinimumLevel throws instead of returning an error object.
    /// </summary>
    public ErrorBuildTrack bid_ckeck(int playerIndex, int bidValue) {

        if (bidValue == -1) { //pass
            ErrorBuildTrack tutorialError = TutorialManager.bidTutorialCheck(bidValue, this);
            if (!tutorialError.isLegal) {
                return tutorialError;
            }
            return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }

        if (currentBidMinimumLevel > bidValue) {
            throw new ApplicationException("niedozwolony ruch: zalicytowano mniej niz aktualny poziom licytacji");
        }

        ErrorBuildTrack tutorialError2 = TutorialManager.bidTutorialCheck(bidValue, this);
        if (!tutorialError2.isLegal) {
            return tutorialError2;
        }

        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }


    //jeœli bidValue = -1, to playerPass
    public ErrorBuildTrack bid(int playerIndex, int bidValue) {
        ErrorBuildTrack error = bid_ckeck(playerIndex, bidValue);
        if (!error.isLegal) {
            return error;
        }

        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " bid:" + bidValue);
        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.Bid, bidValue, this);

        if (bidValue == -1) {
            bidPass(playerIndex);
        }
        else {
            currentBidMinimumLevel = bidValue + 1;
            playersOrderInfo[playerIndex].bidedValue = bidValue;
            playersOrderInfo[playerIndex].hasBided = true;
            this.currentPlayer = nextPlayerToBid();
        }
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }

    /// <summary>
    /// Advances at least one seat, then skips players out of the auction. After a bid the bidder is
    /// still in, so the search ends at latest back at them; bidPass only calls it while
    /// unpassedPlayerLeft is above zero.
    /// </summary>
    private int nextPlayerToBid() {
        currentPlayerPlusOne();
        while (!playersInBid[currentPlayer]) {
            currentPlayerPlusOne();
        }
        return currentPlayer;
    }

    /// <summary>
    /// Throws if the key was already taken. Locomotive raises the level at once; if that pushes it
    /// past 6 the level goes back to 6 and an illegal result returns before the key is marked
    /// taken. On success the key is stored twice: actionKeyType is cleared when addGoods or
    /// buildCity consumes it, while actionKeyTypeUsed keeps the choice for the turn.
    /// </summary>
    public ErrorBuildTrack selectActionKey(int playerIndex, ActionKeyType actionKeyType) {
        if (isActionAvalible[(int)actionKeyType]) {
            ErrorBuildTrack error = TutorialManager.selectActionKeyTutorialCheck(actionKeyType, this);
            if (!error.isLegal) {
                return error;
            }
            if(actionKeyType == ActionKeyType.Locomotive) {
                playersOrderInfo[playerIndex].locomotiveLevel++;
                if(playersOrderInfo[playerIndex].locomotiveLevel > 6) {
                    playersOrderInfo[playerIndex].locomotiveLevel = 6;
                    ErrorBuildTrack error2 = ErrorBuildTrack.returnTrue();
                    error2.isLegal = false;
                    return error2;
                }
            }

            isActionAvalible[(int)actionKeyType] = false;

            writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " key:" + actionKeyType);
            LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.SelectAction, (int)actionKeyType, this);

            playersOrderInfo[playerIndex].actionKeyType = actionKeyType;
            playersOrderInfo[playerIndex].actionKeyTypeUsed = actionKeyType;
            currentPlayerPlusOne();
            unSelectActionTypePlayerLeft--;            
        }
        else {
            throw new ApplicationException("niedozwolony ruch: gracz wybral niedostepny actionKey");
        }
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, String.Empty);
    }


    /// <summary>
    /// Same as isActionAvalible, except that Locomotive reads as unavailable for a current player
    /// already at level 6.
    /// </summary>
    public bool[] getAvalibleActionKeys() {
        bool[] results = new bool[7];
        for(int i=0; i<results.Length; i++) {
            if(actionKeyTypeArray[i] == ActionKeyType.Locomotive) {
                if(playersOrderInfo[currentPlayer].locomotiveLevel == 6) {
                    results[i] = false;
                }
                else {
                    results[i] = isActionAvalible[i];
                }
            }
            else {
                results[i] = isActionAvalible[i];
            }
        }
        return results;
    }

    /// <summary>
    /// Builds a new array rather than editing the old one. CityGrowth is blocked when no goods
    /// supply spaces remain, and Urbanization when board.numberOfCities() returns 0; every other
    /// key is available.
    /// </summary>
    private void refreshIsActionAvalibleArray() {
        this.isActionAvalible = new bool[7];
        for (int i = 0; i < 7; i++) {
            if (actionKeyTypeArray[i] == ActionKeyType.CityGrowth) {
                if(board.goodsSupplySpaces.Count == 0) {
                    this.isActionAvalible[i] = false;
                }
                else {
                    this.isActionAvalible[i] = true;
                }
            }
            else if (actionKeyTypeArray[i] == ActionKeyType.Urbanization) {
                if (board.numberOfCities() == 0) {
                    this.isActionAvalible[i] = false;
                }
                else {
                    this.isActionAvalible[i] = true;
                }
            }
            else {
                this.isActionAvalible[i] = true;
            }
        }
    }

    /// <summary>
    /// The FirstBuild holder plays first (set in endPhaseSelectActionKey), then play restarts at
    /// index 0 and the holder's seat is skipped. Example, 4 players with FirstBuild at index 2: 2
    /// goes to 0, 0 to 1, 1 reaches 2 which is skipped to 3, giving order 2, 0, 1, 3.
    /// </summary>
    private int nextPlayerAtBuildPhase() {  //with considering that player with firstAction has currentPlayer=0
        if (playersOrderInfo[currentPlayer].actionKeyType == ActionKeyType.FirstBuild) {
            this.currentPlayer = 0;
        }
        else {
            currentPlayerPlusOne();
        }
        if (playersOrderInfo[currentPlayer].actionKeyType == ActionKeyType.FirstBuild) {
            currentPlayerPlusOne();
        }
     
        return currentPlayer;
    }

    /// <summary>
    /// Undoes only a pending urbanization: the reserved city of temporaryCityColor goes back to
    /// citiesToBuild, and every TemporaryCity hex in the graph turns back into a Village. Track
    /// changes are not touched here.
    /// </summary>
    public void revertBuildPhase() {
        if (temporaryCityColor != BoardFieldHex.CityColor.None) {
            board.citiesToBuild[(int)temporaryCityColor]++;
        }
        temporaryCityColor = BoardFieldHex.CityColor.None;
        for(int i=0; i<aimanager.connectionsGraph.vertexes.Length; i++) {
            if(aimanager.connectionsGraph.vertexes[i].hex.cityType == BoardFieldHex.CityType.TemporaryCity) {
                aimanager.connectionsGraph.vertexes[i].hex.cityType = BoardFieldHex.CityType.Village;
            }
        }
    }

    //if is false, then execute revertBuildPhase
    public bool build(int playerIndex, BuildPhaseMove buildPhaseMove) {
        // A null move or a move with no connectionToBuild counts as success and does nothing,
        // including its special action.
        if(buildPhaseMove == null) {
            return true;
        }
        if(buildPhaseMove.connectionToBuild == null) {
            return true;
        }


        // The special action runs before any track is laid. If it or any later track fails, false
        // is returned at once, but the steps already applied stay in place.
        if(buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.CityGrowth) {
            BoardFieldHex hex2 = aimanager.connectionsGraph.vertexes[buildPhaseMove.specialAction_cityIndex].hex;
            if (!addGoods(playerIndex, hex2.indX, hex2.indY, buildPhaseMove.specialAction_goodsIndex).isLegal) {
                return false;
            }
        }

        if (buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.Urbanization) {
            BoardFieldHex hex2 = aimanager.connectionsGraph.vertexes[buildPhaseMove.specialAction_cityIndex].hex;
            if (!buildCity(playerIndex, hex2.indX, hex2.indY, buildPhaseMove.specialAction_cityColor, buildPhaseMove.specialAction_goodsIndex).isLegal) {
                return false;
            }
        }


        List< RailToBuildInfo> list = buildPhaseMove.connectionToBuild.buildPhaseMoveTracks;  //zawiera informacje o szlakach, które trzeba zbudowaæ
        // Only entries with an empty txt are built. The tile is found by its index in the rails
        // dictionary, and the top or bottom side follows the entry's side field.
        for (int i = 0; i < list.Count; i++) {
            if(list[i].txt == null || list[i].txt.Length == 0) {
                RailTail railTile = railsDictionary.railTiles[list[i].indAtRailTailArray];
                bool response = buildTrack(playerIndex, list[i].whereX, list[i].whereY, railTile, list[i].side == RailTail.Side.top, list[i].rotation).isLegal;

                if (!response) {

                    return false;
                }
            }

        }
        return true;
    }

    /// <summary>
    /// An empty list means the turn ended. A pending unowned redirection or a tutorial rule returns
    /// a one-element error list before anything changes.
    /// </summary>
    public List<ErrorBuildTrack> finishBuildTrack(int playerIndex) {
        List<ErrorBuildTrack> list = new List<ErrorBuildTrack>();

        if (listOfUnownedRedirections.Count > 0) {
            list.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.NeedToContinueUnOwndRedirection, SteamLocalizationManager.get("NeedToContinueUnOwndRedirectionTXT")));
            return list;
        }
        ErrorBuildTrack tutorialError = TutorialManager.finishBuildTrackTutorialCheck(this);
        if (!tutorialError.isLegal) {
            list.Add(tutorialError);
            return list;
        }

       
        LogFilesManager.writeMoveToListToSaveAndSaveList(InfoMove.MooveType.EndTurnBuild, 0, this);
        unbuildPlayerLeft--;

        // The finishing player's colour is read before currentPlayer moves on, because the expiry
        // of their unfinished track below needs it.
        PlayerInfo.PlayerColor playerColor = playersOrderInfo[currentPlayer].color;
        currentPlayer = nextPlayerAtBuildPhase();
        aimanager.finishBuildTrack();
        // Reset before changeUncompletedConnectionsToUnowned, so the redraw list holds just the
        // hexes whose track expired.
        hexesToUpdate = new List<BoardFieldHex>();
        changeUncompletedConnectionsToUnowned(playerColor);
        return list;
    }

    /// <summary>
    /// Moves every goods colour of one supply space onto the hex and deletes that space, so the
    /// indices of later spaces drop by one; the hex's goods paths are then rebuilt.
    /// </summary>
    private void addResourcedToBoard(BoardFieldHex hex, int x, int y, int whichGoods) {
        List<BoardFieldHex.CityColor> list = board.goodsSupplySpaces[whichGoods];
        board.goodsSupplySpaces.RemoveAt(whichGoods);
        foreach (BoardFieldHex.CityColor city in list) {
            hex.goods.Add(city);
        }

        hex.connectionsGraphVertex.initPathsForGoods(hex.goods);
    }

    public ErrorBuildTrack buildCity_dontCheckTemporaryCity(int playerIndex, int x, int y, BoardFieldHex.CityColor cityColor) {
        return buildCity_check(playerIndex, x, y, cityColor, false);
    }

    public ErrorBuildTrack buildCity_check(int playerIndex, int x, int y, BoardFieldHex.CityColor cityColor) {
        return buildCity_check(playerIndex, x, y, cityColor, true);
    }

    /// <summary>
    /// Sets currentCityIndex even when a check fails. Checks in order: the hex is a Village or a
    /// TemporaryCity; the player holds the Urbanization key; a city of that colour is in stock,
    /// unless the hex is already a temporary city whose city was reserved; and, when asked, no
    /// temporary city is pending yet.
    /// </summary>
    public ErrorBuildTrack buildCity_check(int playerIndex, int x, int y, BoardFieldHex.CityColor cityColor, bool checkTemporaryCity) {
        currentCityIndex = (int)cityColor;

        BoardFieldHex hex = board.getBoardFieldHex(x, y);
        if (hex.cityType != BoardFieldHex.CityType.Village && hex.cityType != BoardFieldHex.CityType.TemporaryCity) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.BuildCityProblem, SteamLocalizationManager.get("buildCity-tryBuildCityOnVillageTXT"));
        }

        if (playersOrderInfo[playerIndex].actionKeyType != ActionKeyType.Urbanization) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.BuildCityProblem, SteamLocalizationManager.get("buildCity-youNeedUrbanizationActionKeyTXT"));
        }

        if (board.citiesToBuild[(int)cityColor] <= 0 && hex.cityType != BoardFieldHex.CityType.TemporaryCity) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.BuildCityProblem, SteamLocalizationManager.get("buildCity-cityColorUnavalibleTXT"));
        }
        if(checkTemporaryCity && temporaryCityColor != BoardFieldHex.CityColor.None) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.BuildCityProblem, SteamLocalizationManager.get("buildCity-alreadybuildCityTXT"));
        }

        return ErrorBuildTrack.returnTrue();
    }
       

    /// <summary>
    /// The first urbanization step: checks, then reserves a city of that colour and marks the hex
    /// TemporaryCity. The key is not consumed and no goods move, so revertBuildPhase can undo it.
    /// Pending unowned redirections on the hex are dropped because a city ends rails there.
    /// </summary>
    public ErrorBuildTrack buildCity(int playerIndex, int x, int y, BoardFieldHex.CityColor cityColor) {

        BoardFieldHex hex = board.getBoardFieldHex(x, y);

        ErrorBuildTrack error = buildCity_check(playerIndex, x, y, cityColor);
        if (!error.isLegal) {
            return error;
        }
        removeFromListOfUnownedRedirections(x, y);
        board.citiesToBuild[(int)cityColor]--;
        this.temporaryCityColor = cityColor;
        hex.cityType = BoardFieldHex.CityType.TemporaryCity;
        return ErrorBuildTrack.returnTrue();

    }

    //whichGoods>=0, mówi z którego miejsca listy goodsSupplySpaces maj¹ byæ towary
    public ErrorBuildTrack buildCity(int playerIndex, int x, int y, BoardFieldHex.CityColor cityColor, int whichGoods) {

        BoardFieldHex hex = board.getBoardFieldHex(x, y);

        ErrorBuildTrack error = buildCity_dontCheckTemporaryCity(playerIndex, x, y, cityColor);
        if (!error.isLegal) {
            return error;
        }

        if (board.goodsSupplySpaces.Count <= whichGoods && board.goodsSupplySpaces.Count>0) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.BuildCityProblem, SteamLocalizationManager.get("buildCity-incorrectGoodsIndexTXT"));
        }


        // The hex becomes a real City before goods are moved onto it and before the connection
        // search below, which looks for cities.
        board.addCityOrVillage(x, y, "nazwa1", BoardFieldHex.CityType.City, cityColor);

        if (board.goodsSupplySpaces.Count >0) {
            addResourcedToBoard(hex, x, y, whichGoods);
        }
        
        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " buildCity: (" + x + "," + y + ") whichGoods= " + whichGoods + " cityColor= " + cityColor);
        LogFilesManager.writeMoveUrbanizationToLogFile(x, y, whichGoods, this, cityColor);

        if (temporaryCityColor == BoardFieldHex.CityColor.None) {
            board.citiesToBuild[(int)cityColor]--;
        }
        else {
            temporaryCityColor = BoardFieldHex.CityColor.None;
        }

        // Consumes the key. The graph's town entry is removed and then re-added with the new
        // colour so routing sees the city. New connections are then made through the hex, and the
        // AI manager is told last.
        playersOrderInfo[playerIndex].actionKeyType = ActionKeyType.None;
        hex.connectionsGraphVertex.initPathsForGoods(hex.goods);
        aimanager.connectionsGraph.afterBuildCity_removeTownFromWhereCanGo(hex.townID, cityColor);
        aimanager.connectionsGraph.afterBuildCity_readdTownToWhereCanGo(hex.townID, cityColor);

        buildCity_detectAndCreateNewConnectionsAfterBuild(x, y);

        aimanager.buildCity(playerIndex, x, y, cityColor, whichGoods);

        // A city built this way can't take CityGrowth goods, its rail name becomes city, and any
        // pawns on its six sides are cleared.
        hex.canAddResources = false;
        hex.railName = "city";
        for (int i = 0; i < 6; i++) {
            hex.pawnsColors[i] = PlayerInfo.PlayerColor.None;
        }
        hexesToUpdate.Add(hex);
        removeFromListOfUnownedRedirections(x, y);
        return ErrorBuildTrack.returnTrue();

    }

    /// <summary>
    /// For each side without a graph connection, follows the rail outward; if it reaches an end,
    /// the two towns are linked. The owner is read from the far end: at a city, from the adjoining
    /// hex's side facing it. An unowned rail is claimed by the current player, and the whole track
    /// is recoloured, except that this city's own side is set back to unOwned.
    /// </summary>
    private void buildCity_detectAndCreateNewConnectionsAfterBuild(int x, int y) {
        BoardFieldHex hex = board.getBoardFieldHex(x, y);

        for(int i=0; i<6; i++) {
            if(hex.connectionsGraphVertex.connections[i] == null) {
                HexWithDirection hexD = new HexWithDirection(hex, i);
                HexWithDirection hexD2 = findEndOfDirection(new HexWithDirection(hex, i));
                if(hexD2 != null) {
                    PlayerInfo.PlayerColor color;
                    if (hexD2.hex.cityType == BoardFieldHex.CityType.City) {

                        BoardFieldHex temp = hexD2.hex.neighbours[hexD2.direction];
                        color = temp.connectionsColors[(hexD2.direction+3)%6];
                    }
                    else {
                        color = hexD2.hex.connectionsColors[hexD2.direction];
                    }
                    if (color == PlayerInfo.PlayerColor.unOwned) {
                        color = playersOrderInfo[currentPlayer].color; //currentPlayer nie powinien siê zmieniæ w miêdzyczasie
                        changeColorOfUnownedTrack(hexD, color);
                        hex.connectionsColors[i] = PlayerInfo.PlayerColor.unOwned;
                    }
                    PlayerInfo.PlayerColor pawnColor = pawnColorFromPlayerColor(color);
                    connectTwoHexes(hexD, hexD2, pawnColor, color);
                }
            }
        }
    }

    /// <summary>
    /// Checks in order: coordinates on the board, a City hex, a held CityGrowth key, a valid supply
    /// index, and goods not yet added to this city. On success the hex is locked against a second
    /// growth, the whole supply space moves onto it, and the key is consumed.
    /// </summary>
    public ErrorBuildTrack addGoods(int playerIndex, int x, int y, int whichGoods) {
        if (x < 0 || y < 0 || x >= board.sizeX || y >= board.sizeY) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.AddGoodsProblem, SteamLocalizationManager.get("addGoods-goodsCanBeAddedOnlyToCityTXT"));
        }

        BoardFieldHex hex = board.getBoardFieldHex(x, y);
        if (hex.cityType != BoardFieldHex.CityType.City) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.AddGoodsProblem, SteamLocalizationManager.get("addGoods-goodsCanBeAddedOnlyToCityTXT"));
        }

        if (playersOrderInfo[playerIndex].actionKeyType != ActionKeyType.CityGrowth) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.AddGoodsProblem, SteamLocalizationManager.get("addGoods-youNeedCityGrowthActionKeyTXT"));
        }
        if (board.goodsSupplySpaces.Count <= whichGoods) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.AddGoodsProblem, SteamLocalizationManager.get("addGoods-wrongGoodsIndexTXT"));
        }
        if(hex.canAddResources==false) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.AddGoodsProblem, SteamLocalizationManager.get("addGoods-alreadyAddedGoodsToThisCityTXT"));
        }
        hex.canAddResources = false;
        
        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " cityGrowth: (" + x + "," + y + ") whichGoods= " + whichGoods);
        LogFilesManager.writeMoveAddGoodsToLogFile(x, y, whichGoods, this);

        List<BoardFieldHex.CityColor> list = board.goodsSupplySpaces[whichGoods];
        board.goodsSupplySpaces.RemoveAt(whichGoods);
        foreach (BoardFieldHex.CityColor city in list) {
            hex.goods.Add(city);
        }
        playersOrderInfo[playerIndex].actionKeyType = ActionKeyType.None;
        hex.connectionsGraphVertex.initPathsForGoods(hex.goods);

        return ErrorBuildTrack.returnTrue();
    }

    /// <summary>
    /// Cost is the hex's land cost plus the chosen tile side's rail cost; for example, land 2 and
    /// rail 3 give 5. buildTrack computes it before it sets the hex's land type to Plain.
    /// </summary>
    public int buildTrackCheckPrice(int x, int y, RailTail railTail, bool topPart) {
        BoardFieldHex hex = board.getBoardFieldHex(x, y);

        int landPrice = hex.landCost();
        int railCost = railTail.buildCost(topPart ? RailTail.Side.top : RailTail.Side.bottom);

        return landPrice + railCost;
    }

    /// <summary>
    /// The XOR demands that a village tile side goes only on a village hex and a plain side only on
    /// a non-village hex; city and temporary city hexes are refused.
    /// </summary>
    public bool buildTrackCheckIfPlaceProper(BoardFieldHex hex, int[] connection, bool isVillage) {
        if (isVillage ^ (hex.cityType == BoardFieldHex.CityType.Village))
            return false;
        if (hex.cityType == BoardFieldHex.CityType.City || hex.cityType == BoardFieldHex.CityType.TemporaryCity)
            return false;

        return true;
    }

    private bool isVillageBelongsToplayer(BoardFieldHex.CityColor playerColor) {

        return true;
    }

    //zwraca true, jeœli szlaki s¹ takie same
    private bool buildTrackCheckIfRailsTheSame(BoardFieldHex hex, int[] connection, int rotation) {
        for (int i = 0; i < 6; i++) {
            int j = (i - rotation + 6) % 6;
            int temp1 = hex.connections[i];
            int temp2 = (connection[j] == -1 || connection[j] == 6) ? (connection[j]) : ((connection[j] + rotation + 6) % 6);

            if (temp1 != temp2) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the same mapping as buildTrackCheckIfRailsTheSame to return the tile's connections in
    /// hex coordinates.
    /// </summary>
    private int[] getConnectionsAfterRotation(int[] connection, int rotation) {
        int[] connectionsAfterRotation = new int[6];
        for (int i = 0; i < 6; i++) {
            int j = (i - rotation + 6) % 6;
            connectionsAfterRotation[i] = (connection[j] == -1 || connection[j] == 6) ? (connection[j]) : ((connection[j] + rotation + 6) % 6);
        }
        return connectionsAfterRotation;
    }

    /// <summary>
    /// Returns one illegal error, or a list of LegalRedirect entries (possibly empty) that
    /// buildTrack later needs. Side codes from checkIfConectionsAvalible mean 0 joinable, 1 empty,
    /// 2 blocked. A village tile may not drop an existing spoke, may not add one toward a blocked
    /// side, and needs at least one spoke toward a joinable side.
    /// </summary>
    private List<ErrorBuildTrack> buildTrackCheckIfRailsProper(BoardFieldHex hex, int[] connection, int rotation) {
        List<ErrorBuildTrack> errorList = new List<ErrorBuildTrack>();
        if (buildTrackCheckIfRailsTheSame(hex, connection, rotation)) {
            errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.TheSameTracks, SteamLocalizationManager.get("TheSameTracksTXT")));
            return errorList;
        }
        int[] tileAvalible = checkIfConectionsAvalible(hex, connection, rotation);
        int[] temp = new int[6];
        for (int i = 0; i < 6; i++) {
            temp[i] = hex.connections[i];
        }
        int[] connectionsAfterRotation = getConnectionsAfterRotation(connection, rotation);


        if (hex.cityType == BoardFieldHex.CityType.Village) {
            for (int i = 0; i < 6; i++) {
                if (temp[i] == 6 && connectionsAfterRotation[i] != 6) {
                    errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.MissingRail, SteamLocalizationManager.get("MissingRailTXT")));
                    return errorList;
                }
            }
            for (int i = 0; i < 6; i++) {
                if (temp[i] == -1 && connectionsAfterRotation[i] == 6 && tileAvalible[i] == 2) {
                    errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.IllegalNewRail, SteamLocalizationManager.get("IllegalNewRailTXT")));
                    return errorList;
                }
            }
            bool isChangeConnectionTo6 = false;
            for (int i = 0; i < 6; i++) {
                if (connectionsAfterRotation[i] == 6 && tileAvalible[i] == 0) {
                    isChangeConnectionTo6 = true;
                }
            }
            if (isChangeConnectionTo6 == false) {
                errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.IllegalNewRail, SteamLocalizationManager.get("IllegalNewRailTXT")));
                return errorList;
            }

        }
        else {
            // For plain tiles, links that old and new rails share are removed. Each added link
            // must avoid blocked sides and must not have both ends empty.
            List<Pair> oldConnectionsList = getListOfConnections(temp);  //por¹wnaj z list¹ dla connectionsAfterRotation. Wszystkie z oldConnections, które nie s¹ w niej skasuj. Nowe, które nie by³y w oldConnection doadaj
            List<Pair> connectionsAfterRotationList = getListOfConnections(connectionsAfterRotation);


            removeTheSame(oldConnectionsList, connectionsAfterRotationList);

            Pair[] oldConnectionsArray = oldConnectionsList.ToArray();
            Pair[] connectionsAfterRotationArray = connectionsAfterRotationList.ToArray();

            for (int i = 0; i < connectionsAfterRotationList.Count; i++) {


                if ((tileAvalible[connectionsAfterRotationList[i].x] == 2 || tileAvalible[connectionsAfterRotationList[i].y] == 2)) {
                    errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.IllegalNewRail, SteamLocalizationManager.get("IllegalNewRailTXT")));
                    return errorList;
                }
                if ((tileAvalible[connectionsAfterRotationList[i].x] == 1 && tileAvalible[connectionsAfterRotationList[i].y] == 1)) {
                    errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.IllegalNewRail, SteamLocalizationManager.get("IllegalNewRailTXT")));
                    return errorList;
                }
            }
            // Each link that disappears must be a legal redirect: owned by the current player or
            // unowned, with one end dangling. The kept end must appear in a new link, which is
            // recorded as pair1 (kept end, old dangling end) and pair2 (kept end, new end),
            // together with the kept end's validity and colour. Any other removal means
            // MissingRail.
            for (int i = oldConnectionsList.Count - 1; i >= 0; i--) {
                bool isTheCorrectRedirection = false;
                if (hex.connectionsColors[oldConnectionsList[i].x] == playersOrderInfo[currentPlayer].color || hex.connectionsColors[oldConnectionsList[i].x] == PlayerInfo.PlayerColor.unOwned) {
                    int newEndOfRail = -1;
                    int oldEndOfRail = -1;
                    if (isConnectionLast(hex, oldConnectionsList[i].y)) {
                        newEndOfRail = oldConnectionsList[i].x;
                        oldEndOfRail = oldConnectionsList[i].y;
                    }
                    if (isConnectionLast(hex, oldConnectionsList[i].x)) {
                        newEndOfRail = oldConnectionsList[i].y;
                        oldEndOfRail = oldConnectionsList[i].x;
                    }
                    if (newEndOfRail != -1) {
                        Pair pairToRemove = null;
                        for (int j = connectionsAfterRotationList.Count - 1; j >= 0; j--) {
                            if (connectionsAfterRotationList[j].x == newEndOfRail || connectionsAfterRotationList[j].y == newEndOfRail) {
                                pairToRemove = new Pair(connectionsAfterRotationList[j].x, connectionsAfterRotationList[j].y);
                                connectionsAfterRotationList.RemoveAt(j);
                            }
                        }
                        if (pairToRemove != null) {
                            isTheCorrectRedirection = true;
                            ErrorBuildTrack error2 = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.LegalRedirect, SteamLocalizationManager.get("RedirectTXT"));
                            error2.pair1 = new Pair(newEndOfRail, oldEndOfRail);
                            if (newEndOfRail == pairToRemove.x) {
                                error2.pair2 = new Pair(pairToRemove.x, pairToRemove.y);
                            }
                            else {
                                error2.pair2 = new Pair(pairToRemove.y, pairToRemove.x);
                            }
                            error2.redirectionValidity = hex.validityTime[newEndOfRail];
                            error2.redirectionColor = hex.connectionsColors[newEndOfRail];
                            errorList.Add(error2);

                        }
                    }
                }
                if (!isTheCorrectRedirection) {
                    errorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.MissingRail, SteamLocalizationManager.get("MissingRailTXT")));
                    return errorList;
                }
            }

        }

        return errorList;

    }

    /// <summary>
    /// Pairs count as the same only when x and y match in order. getListOfConnections always puts
    /// the lower side first, so this is enough. Matches are removed from both lists, leaving only
    /// dropped links in oldList and added links in newList.
    /// </summary>
    private void removeTheSame(List<Pair> oldList, List<Pair> newList) {
        for(int i=oldList.Count-1; i>=0; i--) {
            bool isTheSame = false;
            int x = oldList[i].x;
            int y = oldList[i].y;
            for (int j=newList.Count-1; j>=0; j--) {
                if(x==newList[j].x && y == newList[j].y) {
                    isTheSame = true;
                    newList.RemoveAt(j);
                }
            }

            if (isTheSame) {
                oldList.RemoveAt(i);
            }

        }
    }

    /// <summary>
    /// Works on a copy, so the caller's array is left alone. Clearing the partner's entry means
    /// each link is listed once, as (lower side, higher side); for example, connections
    /// {3,-1,-1,0,-1,-1} yield just (0,3).
    /// </summary>
    private List<Pair> getListOfConnections(int[] con) {
        List<Pair> list = new List<Pair>();
        int[] connections = new int[6];
        for (int i = 0; i < 6; i++) {
            connections[i] = con[i];
        }
        for (int i = 0; i < 6; i++) {
            if (connections[i] != -1) {
                Pair pair = new Pair(i, connections[i]);
                connections[connections[i]] = -1;
                list.Add(pair);
            }
        }
        return list;
    }

    private List<ErrorBuildTrack> buildTrackCheckIfRailsProper2(BoardFieldHex hex, int[] connection, int rotation) {
        List<ErrorBuildTrack> list = new List<ErrorBuildTrack>();
        List<ErrorBuildTrack> wrongErrorList = new List<ErrorBuildTrack>();
        wrongErrorList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.TheSameTracks, SteamLocalizationManager.get("TheSameTracksTXT")));
        if (buildTrackCheckIfRailsTheSame(hex, connection, rotation)) {
            return wrongErrorList;
        }
        int[] tileAvalible = checkIfConectionsAvalible(hex, connection, rotation);
        for (int i = 0; i < 6; i++) {
            if (hex.connections[i] == -1) {
                int j = (i - rotation + 6) % 6;
                if (connection[j] == 6) {
                    if (tileAvalible[i] == 2)
                        return wrongErrorList;
                    if (hex.cityType != BoardFieldHex.CityType.Village)
                        return wrongErrorList;
                    bool IsExist = false;
                    for (int x = 0; x < 6; x++) {
                        int y = (x - rotation + 6) % 6;
                        if (tileAvalible[x] == 0) {
                            if (connection[y] == 6) {
                                IsExist = true;
                            }
                        }
                    }
                    if (!IsExist) {
                        return wrongErrorList;
                    }
                }
                else {
                    bool updateTempRailTile = (connection[j] != -1);
                    if (updateTempRailTile) {
                        if (tileAvalible[i] == 2) {
                            return wrongErrorList;
                        }
                        int j2 = (connection[j] + rotation) % 6;
                        if (tileAvalible[i] != 0 && tileAvalible[j2] != 0) {
                            return wrongErrorList;
                        }

                    }
                }
            }
            else {
                int j = (i - rotation + 6) % 6;
                bool areEqal = true;
                if (hex.connections[i] == 6) {
                    if (connection[j] != 6)
                        areEqal = false;
                }
                else {
                    int temp1 = hex.connections[i];
                    int temp2 = (connection[j] + rotation + 6) % 6;
                    if (hex.connections[i] != (connection[j] + rotation + 6) % 6)
                        areEqal = false;
                }
                if (!areEqal) {
                    if (hex.connectionsColors[i] == playersOrderInfo[currentPlayer].color || hex.connectionsColors[i] == PlayerInfo.PlayerColor.unOwned) {
                        if (isConnectionLast(hex, i) || isConnectionLast(hex, hex.connections[i])) {
                            areEqal = true;
                        }

                    }

                    if (!areEqal) {
                        return wrongErrorList;
                    }
                }
            }

        }
        return list;
    }

    /// <summary>
    /// True when the side leads into no-access land or the neighbour has no rail facing back; false
    /// toward a city or temporary city and toward a neighbour that continues the rail.
    /// </summary>
    private bool isConnectionLast(BoardFieldHex hex, int direction) {
        BoardFieldHex neighbour = hex.neighbours[direction];
        if (neighbour.landType == BoardFieldHex.LandType.NoAxcess) {
            return true;
        }
        if (neighbour.cityType == BoardFieldHex.CityType.City || neighbour.cityType == BoardFieldHex.CityType.TemporaryCity) {
            return false;
        }
        if (neighbour.connections[(direction + 3) % 6] == -1) {
            return true;
        }
        return false;
    }

    //zwraca tablicê 6 intów, 0 jeœli mo¿na do niego dobudowaæ, 1 jeœli nie mo¿na, a 2 je¿eli takie szlaki nie istniej¹
    private int[] checkIfConectionsAvalible(BoardFieldHex hex, int[] connection, int rotation) {

        int[] results = new int[6];
        for (int i = 0; i < 6; i++) {
            int j = (i - rotation + 6) % 6;
            results[i] = checkIfConectionAvalible(hex, i);
        }
        return results;
    }

    /// <summary>
    /// Codes: no neighbour or no-access land gives 2; a city gives 0 if active and 1 if not; a
    /// neighbour side owned by the current player gives 0; no rail gives 1; another player's rail
    /// gives 2. An unowned village spoke gives 0 only if the current player owns a spoke of that
    /// village. Unowned through-track is followed recursively to its far end.
    /// </summary>
    private int checkIfConectionAvalible(BoardFieldHex hex, int i) {
        if (hex.neighbours[i] == null) {
            return 2;
        }
        BoardFieldHex neighbour = hex.neighbours[i];
        if (neighbour.landType == BoardFieldHex.LandType.NoAxcess) {
            return 2;
        }
        if (neighbour.cityType == BoardFieldHex.CityType.City || neighbour.cityType == BoardFieldHex.CityType.TemporaryCity) {
            if (neighbour.isActive) {
                return 0;
            }
            else {
                return 1;
            }
        }
        else {
            if (neighbour.connectionsColors[(i + 3) % 6] == playersOrderInfo[currentPlayer].color) {
                return 0;
            }
            if (neighbour.connections[(i + 3) % 6] == -1) {
                return 1;
            }
            if (neighbour.connectionsColors[(i + 3) % 6] != PlayerInfo.PlayerColor.unOwned) {
                return 2;
            }
            if (neighbour.connections[(i + 3) % 6] == 6) {
                int temp = 1;
                for (int j = 0; j < 6; j++) {
                    if (neighbour.connections[j] == 6 && neighbour.connectionsColors[j] == playersOrderInfo[currentPlayer].color)
                        temp = 0;
                }
                return temp;
            }
            else {
                return checkIfConectionAvalible(neighbour, neighbour.connections[(i + 3) % 6]);
            }

        }
    }

    /// <summary>
    /// For a village spoke the village side itself is one end. Otherwise the walk goes outward from
    /// side i to the far end, then back from there through this hex to the other end. The link
    /// always takes the current player's colours, not those of the playerIndex that built.
    /// </summary>
    private void addConnectionsBetweenCities(BoardFieldHex hex, int i) {
        BoardFieldHex currentHex = hex;
        int currentDir = i;

        bool isVillage = false;
        if (hex.connections[i] == 6) {
            isVillage = true;
        }

        HexWithDirection hexD1 = new HexWithDirection(currentHex, currentDir);
        if (hex.connections[i] != 6) {
            hexD1 = findEndOfDirection(new HexWithDirection(currentHex, currentDir));
        }

        HexWithDirection hexD2 = findEndOfDirection(hexD1);
        connectTwoHexes(hexD1, hexD2, playersOrderInfo[currentPlayer].playerPawnColor, playersOrderInfo[currentPlayer].color);

    }

    /// <summary>
    /// Does nothing when either end is missing, since the rail is unfinished. Both ends become
    /// active, which turns a city's side code from 1 into 0. The link is counted and built only
    /// once per city side: the owner's link count rises, the AI graph is updated, then pawns along
    /// the track are cleared with validity maxGameTurn + 1, so the track won't expire, and one pawn
    /// marks ownership next to the first end.
    /// </summary>
    private void connectTwoHexes(HexWithDirection hexD1, HexWithDirection hexD2, PlayerInfo.PlayerColor pawnColor, PlayerInfo.PlayerColor playerColor) {
        if (hexD1 == null || hexD2 == null) {
            return;
        }
        hexD1.hex.isActive = true;
        hexD2.hex.isActive = true;

        if (hexD1.hex.connectionsToCity[hexD1.direction] == null) {
            Array.Find(playersOrderInfo, p => p.color == playerColor).numberOfLinks++;

            aimanager.connectTwoHexes(hexD1, hexD2, playerColor); //warning this move must be above removePawns and addToHex2ToUpdate

            BoardFieldHex hex = hexD1.hex.neighbours[hexD1.direction];
            int hexDir = (hexD1.direction + 3) % 6;
            removePawnsForConnection_recursive(hex, hexDir, maxGameTurn+1);
            removePawnsForConnection_recursive(hex, hex.connections[hexDir], maxGameTurn+1);
            hex.pawnsColors[hexDir] = pawnColor;


            addToHexesToUpdate(hex);
        }
        else {
            return;
        }
    }

    /// <summary>
    /// Writes the tile into the hex. New village spokes become 6 in the player's colour; their
    /// pawns are cleared with validity currentGameTurn, so the track expires in a later turn unless
    /// finished. A dead-end spoke gets a pawn, otherwise towns are linked.
    /// </summary>
    private void addNewRailsAndPawns(int playerIndex, int x, int y, RailTail railTail, bool topPart, int rotation, List<ErrorBuildTrack> listOfRedirections) {
        BoardFieldHex hex = board.getBoardFieldHex(x, y);

        int[] connection = topPart ? railTail.conections1 : railTail.conections2;
        bool isVillage = topPart ? railTail.isVillage1 : railTail.isVillage2;

        int[] temp = new int[6];
        for (int i = 0; i < 6; i++) {
            temp[i] = hex.connections[i];
        }
        int[] connectionsAfterRotation = getConnectionsAfterRotation(connection, rotation);
        if (isVillage) {
            for (int i = 0; i < 6; i++) {
                if (temp[i] == -1 && connectionsAfterRotation[i] != -1) {
                    removePawnsForConnection_recursive(hex, i, currentGameTurn);
                    hex.connections[i] = 6;
                    hex.connectionsColors[i] = playersOrderInfo[playerIndex].color;
                    if (isConnectionLast(hex, i)) {
                        hex.pawnsColors[i] = playersOrderInfo[playerIndex].playerPawnColor;
                    }
                    else {
                        addConnectionsBetweenCities(hex, i);
                    }


                }
            }
        }
        else {
            // For plain tiles each new side gets its link and the builder's colour. A redirect
            // writes both sides, because the kept end already existed, and keeps the redirected
            // track's colour and validity. Sides the new tile lacks are cleared.
            for (int i = 0; i < 6; i++) {
                if (temp[i] == -1 && connectionsAfterRotation[i] != -1) {
                    ErrorBuildTrack tempError = checkIfItIsRedirect(listOfRedirections, i);
                    if (tempError == null) {
                        removePawnsForConnection_recursive(hex, i, currentGameTurn);
                        removePawnsForConnection_recursive(hex, connectionsAfterRotation[i], currentGameTurn);
                        hex.connections[i] = connectionsAfterRotation[i];
                        hex.connectionsColors[i] = playersOrderInfo[playerIndex].color;
                    }
                    else {
                        removePawnsForConnection_recursive(hex, i, tempError.redirectionValidity);
                        removePawnsForConnection_recursive(hex, connectionsAfterRotation[i], tempError.redirectionValidity);
                        hex.connections[connectionsAfterRotation[i]] = i;
                        hex.connections[i] = connectionsAfterRotation[i];
                        hex.connectionsColors[i] = tempError.redirectionColor;
                    }
                }
                else if (temp[i] != -1 && connectionsAfterRotation[i] == -1) {
                    hex.connections[i] = -1;
                    hex.validityTime[i] = -1;
                    hex.pawnsColors[i] = PlayerInfo.PlayerColor.None;
                }
            }
            // Linking runs in a second pass, after every side is written, so findEndOfDirection
            // sees the whole new hex. A dangling end gets a pawn in the builder's colour, or in
            // the redirected owner's pawn colour.
            for (int i = 0; i < 6; i++) {
                if (temp[i] == -1 && connectionsAfterRotation[i] != -1) {
                    ErrorBuildTrack errorBuildTrack = checkIfItIsRedirect(listOfRedirections, i);
                    if (errorBuildTrack == null) {
                        addConnectionsBetweenCities(hex, i);
                        if (isConnectionLast(hex, i)) {
                            hex.pawnsColors[i] = playersOrderInfo[playerIndex].playerPawnColor;
                        }
                    }
                    else {
                        addConnectionsBetweenCities(hex, i);
                        if (isConnectionLast(hex, i)) {
                            hex.pawnsColors[i] = pawnColorFromPlayerColor(errorBuildTrack.redirectionColor);
                        }
                    }
                }

            }
        }
        addToHexesToUpdate(hex);
    }


    /// <summary>
    /// Returns the first redirect whose pair1 or pair2 touches the side, or null if none does.
    /// </summary>
    private ErrorBuildTrack checkIfItIsRedirect(List<ErrorBuildTrack> listOfRedirections, int position) {
        foreach (ErrorBuildTrack errorBuildTrack in listOfRedirections) {
            if ((errorBuildTrack.pair1.x == position || errorBuildTrack.pair1.y == position || errorBuildTrack.pair2.x == position || errorBuildTrack.pair2.y == position)) {
                return errorBuildTrack;
            }
        }
        return null;
    }

    //denotes that track was removed
    private void removePawnsForConnection_recursive(BoardFieldHex hex, int dir, int validity) {
        hex.pawnsColors[dir] = PlayerInfo.PlayerColor.None;
        hex.validityTime[dir] = validity;
        addToHexesToUpdate(hex);
        if (hex.neighbours[dir] == null) {
            return;
        }
        BoardFieldHex hex2 = hex.neighbours[dir];
        if (hex2.landType == BoardFieldHex.LandType.NoAxcess) {
            return;
        }
        if (hex2.cityType == BoardFieldHex.CityType.City) {
            return;
        }
        else {
            addToHexesToUpdate(hex2);
            int dir2 = (dir + 3) % 6;
            if (hex2.connections[dir2] == 6) {
                hex2.pawnsColors[dir2] = PlayerInfo.PlayerColor.None;
                hex2.validityTime[dir2] = validity;
                return;
            }

            if (hex2.connections[dir2] != -1) {
                hex2.pawnsColors[dir2] = PlayerInfo.PlayerColor.None;
                hex2.validityTime[dir2] = validity;
                removePawnsForConnection_recursive(hex2, hex2.connections[dir2], validity);
            }
        }
    }


    /// <summary>
    /// If the hex already carried rails, its previous tile goes back to the dictionary. It must run
    /// before buildTrack overwrites railIndexAtDixtionary.
    /// </summary>
    private void returnRailTailIfWasSomethingAlready(int x, int y) {
        int[] connections = board.getBoardFieldHex(x, y).connections;
        bool isEmpty = true;
        for (int i = 0; i < 6; i++) {
            if (connections[i] != -1) {
                isEmpty = false;
            }
        }
        if (isEmpty)
            return;
        railsDictionary.returnHex(board.getBoardFieldHex(x, y).railIndexAtDixtionary);
    }

    /// <summary>
    /// For each redirect of unowned track, looks at the hex that the new end points to. If that hex
    /// is not a city and has no rail on the facing side, the side is recorded as pending, and the
    /// player must continue the rail there.
    /// </summary>
    private void addToListOfUnownedRedirections(List<ErrorBuildTrack> errorList, int x, int y) {
        BoardFieldHex hex = board.getBoardFieldHex(x, y);
        foreach (ErrorBuildTrack errorTrack in errorList) {
            if (errorTrack.redirectionColor == PlayerInfo.PlayerColor.unOwned) {
                BoardFieldHex temp = hex.neighbours[errorTrack.pair2.y];
                HexWithDirection temp2 = new HexWithDirection(temp, (errorTrack.pair2.y + 3) % 6);
                if (temp2.hex.cityType != BoardFieldHex.CityType.City && temp2.hex.cityType != BoardFieldHex.CityType.TemporaryCity && temp2.hex.connections[temp2.direction] == -1) {
                    listOfUnownedRedirections.Add(temp2);
                }
            }
        }

    }

    /// <summary>
    /// Drops every pending entry on the hex, used when a city is placed there.
    /// </summary>
    private void removeFromListOfUnownedRedirections(int x, int y) {
        for (int i = listOfUnownedRedirections.Count - 1; i >= 0; i--) {
            HexWithDirection hexD = listOfUnownedRedirections[i];
            if (hexD.hex.indX == x && hexD.hex.indY == y) {
                listOfUnownedRedirections.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Drops only the pending entries on this hex whose side the placed tile covers.
    /// </summary>
    private void removeFromListOfUnownedRedirections(int x, int y, int[] connections, int rotation) {
        int[] allConnestions = getConnectionsAfterRotation(connections, rotation);
        for (int i = listOfUnownedRedirections.Count - 1; i >= 0; i--) {
            HexWithDirection hexD = listOfUnownedRedirections[i];
            if (hexD.hex.indX == x && hexD.hex.indY == y && allConnestions[hexD.direction] != -1) {
                listOfUnownedRedirections.RemoveAt(i);
            }
        }
    }


    /// <summary>
    /// Order matters: the price is taken before the land becomes Plain; the old tile is returned
    /// before the new index is stored; pending entries are recorded from the check's redirects
    /// before the rails change. The tile stock, the hex allowance and the money are each reduced by
    /// one build.
    /// </summary>
    public ErrorBuildTrack buildTrack(int playerIndex, int x, int y, RailTail railTail, bool topPart, int rotation) {
        List<ErrorBuildTrack> list = buildTrack_checkList(playerIndex, x, y, railTail, topPart, rotation);
        ErrorBuildTrack error = isAnyProblem(list);
        if (!error.isLegal) {
            return error;
        }
        if (list.Count > 0) {
            addToListOfUnownedRedirections(list, x, y);
        }


        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " buildTrack: (" +
        x + "," + y + ")  railTail: (" + railTail.ind1 + "/" + railTail.ind2 + ")  top = " + topPart + " rotation= " + rotation);

        LogFilesManager.writeMoveBuildTrackToLogFile(x, y, this, railTail, topPart, rotation);
        returnRailTailIfWasSomethingAlready(x, y);
        int price = buildTrackCheckPrice(x, y, railTail, topPart);
        addNewRailsAndPawns(playerIndex, x, y, railTail, topPart, rotation, list);
        BoardFieldHex hex = board.getBoardFieldHex(x, y);
        hex.rotation = rotation;
        hex.railName = topPart ? railTail.ind1 : railTail.ind2;
        hex.railIndexAtDixtionary = railTail.index;
        int[] connection = topPart ? railTail.conections1 : railTail.conections2;
        bool isVillage = topPart ? railTail.isVillage1 : railTail.isVillage2;
        removeFromListOfUnownedRedirections(x, y, connection, rotation);

        hexesAvalibleTobuild[playerIndex]--;

        removeRailTile(railTail);
        hex.landType = BoardFieldHex.LandType.Plain;
        playersOrderInfo[playerIndex].moneyCount -= price;

        // Any unowned track touching this hex through the current player's sides becomes theirs.
        changeColorOfUnownedTracksForHex(hex);
        aimanager.buildTrack(playerIndex, x, y, railTail, topPart, rotation);  //trzeba ustawiæ po addNewRailsAndPawns
        return ErrorBuildTrack.returnTrue();

    }

    /// <summary>
    /// Uses currentPlayer rather than the builder's index. A side of that colour whose neighbour's
    /// facing side is unowned has its whole track recoloured.
    /// </summary>
    private void changeColorOfUnownedTracksForHex(BoardFieldHex hex) {
        for (int i = 0; i < 6; i++) {
            if (hex.connectionsColors[i] == playersOrderInfo[currentPlayer].color) {
                BoardFieldHex hex2 = hex.neighbours[i];
                if (hex2 != null && hex2.connectionsColors[(i + 3) % 6] == PlayerInfo.PlayerColor.unOwned) {
                    HexWithDirection hexD = new HexWithDirection(hex, i);
                    changeColorOfUnownedTrack(hexD, playersOrderInfo[currentPlayer].color);
                }
            }
        }
    }
    //uwaga: ta funkcja zmienia kolorHex na ten sam!! - trzeba to wzi¹æ pod uwagê.
    private void changeColorOfUnownedTrack(HexWithDirection hexD, PlayerInfo.PlayerColor color) {
        hexD.hex.connectionsColors[hexD.direction] = color;
        BoardFieldHex hex = hexD.hex.neighbours[hexD.direction];
        if (hex != null) {
            if (hex.connections[(hexD.direction + 3) % 6] == -1) {
                return;
            }
            hex.connectionsColors[(hexD.direction + 3) % 6] = color;
            if (hex.connections[(hexD.direction + 3) % 6] == 6) {
                return;
            }
            HexWithDirection hexD2 = new HexWithDirection(hex, hex.connections[(hexD.direction + 3) % 6]);
            changeColorOfUnownedTrack(hexD2, color);

        }
    }

    /// <summary>
    /// Rejects tiles that would close a loop. A new village spoke is illegal if its far end is the
    /// same town; a new link is illegal if both of its ends reach the same town. k is the link's
    /// other end in hex coordinates.
    /// </summary>
    private bool checkIfNotCircle(BoardFieldHex hex, int[] connections, int rotation) {
        for (int i = 0; i < 6; i++) {
            int j = (i - rotation + 6) % 6;
            if (hex.connections[i] == -1 && connections[j] != -1) {
                HexWithDirection hexDir = findEndOfDirection(new HexWithDirection(hex, i));
                if (hexDir != null) {
                    if (connections[j] == 6) {
                        if (hexDir.hex.townID == hex.townID) {
                            return false;
                        }
                    }
                    else {
                        int k = (connections[j] + rotation) % 6;
                        HexWithDirection hexDir2 = findEndOfDirection(new HexWithDirection(hex, k));
                        if (hexDir2 != null) {
                            if (hexDir.hex.townID == hexDir2.hex.townID) {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        return true;
    }


    /// <summary>
    /// Tries rotations in the order 0, 1, 5, 2, 4, 3 and reports the first legal one in
    /// bestRotation. The result always has isLegal false, so success shows only as bestRotation 0
    /// or more, and on total failure the message is rotation 0's error.
    /// </summary>
    public ErrorBuildTrack buildTrack_check(int playerIndex, int x, int y, RailTail railTail, bool topPart) {
        ErrorBuildTrack errorResult = new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        errorResult.bestRotation = -1;
        int[] tab = { 0, 1, 5, 2, 4, 3 };
        for (int rotation1 = 0; rotation1 < 6; rotation1++) {
            ErrorBuildTrack error = isAnyProblem(buildTrack_checkList(playerIndex, x, y, railTail, topPart, tab[rotation1]));
            if (error.isLegal) {
                errorResult.bestRotation = tab[rotation1];
                return errorResult;
            }
            if (tab[rotation1] == 0) {
                errorResult.message = error.message;
            }
        }
        return errorResult;
    }

    /// <summary>
    /// Turns the check list into a single result: the first illegal entry, or a legal one.
    /// </summary>
    public ErrorBuildTrack buildTrack_check(int playerIndex, int x, int y, RailTail railTail, bool topPart, int rotation) {
        List<ErrorBuildTrack> list = buildTrack_checkList(playerIndex, x, y, railTail, topPart, rotation);
        ErrorBuildTrack error = isAnyProblem(list);
        if (!error.isLegal) {
            return error;
        }
        return ErrorBuildTrack.returnTrue();
    }

    /// <summary>
    /// True only when this hex has pending entries and the tile covers every one of them; a hex
    /// with no entries gives false. Example: a pending side 4 on the hex passes only if the rotated
    /// tile has a rail on side 4.
    /// </summary>
    private bool checkIfUnownedRedirectionsAreContinue(int[] connections, int rotation, int x, int y) {
        int[] allConnestions = getConnectionsAfterRotation(connections, rotation);
        bool ContinueExist = false;
        bool NotContinueExist = false;
        foreach (HexWithDirection hexD in listOfUnownedRedirections) {
            if (hexD.hex.indX == x && hexD.hex.indY == y) {
                if (allConnestions[hexD.direction] != -1) {
                    ContinueExist = true;
                }
                else {
                    NotContinueExist = true;
                }

            }
        }
        return ContinueExist && !NotContinueExist;
    }

    /// <summary>
    /// Checks in order: pending redirections, hexes left this turn, money, tile type versus hex,
    /// rail changes, loops. The first failure returns alone. Success returns the rail check's list,
    /// which may hold LegalRedirect entries that buildTrack uses.
    /// </summary>
    public List<ErrorBuildTrack> buildTrack_checkList(int playerIndex, int x, int y, RailTail railTail, bool topPart, int rotation) {

        BoardFieldHex hex = board.getBoardFieldHex(x, y);
        int[] connection = topPart ? railTail.conections1 : railTail.conections2;
        bool isVillage = topPart ? railTail.isVillage1 : railTail.isVillage2;
        List<ErrorBuildTrack> errorBuildTrackList = new List<ErrorBuildTrack>();
        this.currentRailTail = railTail;
        this.currentRailTailIsTop = topPart;


        if (listOfUnownedRedirections.Count > 0 && !checkIfUnownedRedirectionsAreContinue(connection, rotation, x, y)) {
            errorBuildTrackList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.NeedToContinueUnOwndRedirection, SteamLocalizationManager.get("TheSameTracksTXT")));
            return errorBuildTrackList;
        }
        if (hexesAvalibleTobuild[playerIndex] <= 0) {
            errorBuildTrackList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, SteamLocalizationManager.get("AllHexesUsedToBuildTXT")));
            return errorBuildTrackList;
        }
        if (playersOrderInfo[playerIndex].moneyCount < buildTrackCheckPrice(x, y, railTail, topPart)) {
            errorBuildTrackList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.NoMoney, SteamLocalizationManager.get("NoMoneyTXT")));
            return errorBuildTrackList;
        }
        if (!buildTrackCheckIfPlaceProper(hex, connection, isVillage)) {
            errorBuildTrackList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.VillageCityMismatch, SteamLocalizationManager.get("VillageCityMismatchTXT")));
            return errorBuildTrackList;
        }

        List<ErrorBuildTrack> error = buildTrackCheckIfRailsProper(hex, connection, rotation);
        ErrorBuildTrack error2 = isAnyProblem(error);
        if (!error2.isLegal) {
            return error;
        }

        if (!checkIfNotCircle(hex, connection, rotation)) {
            errorBuildTrackList.Add(new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.IllegalCycle, SteamLocalizationManager.get("IllegalCycleTXT")));
            return errorBuildTrackList;
        }

        return error;


    }

    /// <summary>
    /// Returns the first illegal entry, or a new legal result, which is also the answer for an
    /// empty list.
    /// </summary>
    private ErrorBuildTrack isAnyProblem(List<ErrorBuildTrack> errorList) {
        foreach (ErrorBuildTrack errorTrack in errorList) {
            if (!errorTrack.isLegal)
                return errorTrack;
        }
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }

    private void removeRailTile(RailTail railTail) {
        int ind1 = railsDictionary.indOfRailAtDictionary(railTail);
        railsDictionary.railTilesCounts[ind1]--;
    }

    /// <summary>
    /// Reads the allowance of the current player, which endPhaseSelectActionKey sets to 3, or 4 for
    /// the Engineer key holder.
    /// </summary>
    public int tracksLeftToBuildForPlayer() {
        return hexesAvalibleTobuild[currentPlayer];
    }

    public void moveGoodes_startAgain() {
        currentPath = null;
    }

    /// <summary>
    /// Returns null for a path with no vertices, otherwise the hex of the last vertex reached.
    /// </summary>
    public BoardFieldHex moveGoodes_getCurrentHex() {
        if(currentPath.vertexes.Count < 1) {
            return null;
        }
        return currentPath.vertexes[currentPath.vertexes.Count - 1].hex;
    }
    /// <summary>
    /// Extends currentPath from its last hex in the given direction. The rail must end at a City or
    /// Village; a temporary city or an unfinished rail returns false and leaves the path unchanged.
    /// </summary>
    public bool moveGoodes_addDirectionToCurrentPath(int direction) {

        BoardFieldHex hex = moveGoodes_getCurrentHex();
        HexWithDirection hexD = new HexWithDirection(hex, direction);
        HexWithDirection hexD2 = findEndOfDirection(hexD);
        if (hexD2 == null) {
            return false;
        }
        if (hexD2.hex.cityType != BoardFieldHex.CityType.City && hexD2.hex.cityType != BoardFieldHex.CityType.Village ) {
            return false;
        }
        railsDirCont = new List<RailDirectionController>();
        PathForMoveGoods.addRailDirectionControllersToList(railsDirCont, hexD, this);


        currentPath.addVertexAndDir(hexD2.hex.connectionsGraphVertex, direction);
        return true;

    }

    //whichGood musi byæ >=0 i mniejsze od liczby dostêpnych towarów w konkretnym mieœcie
    public bool moveGoodes_selectGoodToMove(int x, int y, int whichGood) {
        if (x >= board.sizeX || y >= board.sizeY) {
            return false;
        }
        BoardFieldHex hex = board.getBoardFieldHex(x, y);
        if (hex.cityType != BoardFieldHex.CityType.City) {
            return false;
        }
        if (hex.goods.Count <= whichGood) {
            return false;
        }
        currentPath = new PathForMoveGoods(startNumberOfPlayers, hex.connectionsGraphVertex);
        currentPath.goodColor = hex.goods[whichGood];
        currentPath.goodInd = whichGood;
        return true;
    }

    /// <summary>
    /// All false once the path's vertex count exceeds the locomotive level, so a level-2 locomotive
    /// allows two steps. Otherwise every direction with a graph connection is offered, unless its
    /// far town is already on the path.
    /// </summary>
    public bool[] moveGoodes_whereCanMove(PathForMoveGoods path) {
        bool[] boolTab = new bool[6];
        for (int i = 0; i < 6; i++) {
            boolTab[i] = false;
        }

        if (playersOrderInfo[currentPlayer].locomotiveLevel < path.vertexes.Count) {
            return boolTab;
        }

        List<int> dirList = path.directions;
        if (path.vertexes.Count < 1) {
            return boolTab;
        }
        ConnectionsGraphVertex graphVertex = path.vertexes[path.vertexes.Count - 1];

        if(currentPath.vertexes.Count > 1 && currentPath.goodColor == graphVertex.hex.cityColor) {  //towar zosta³ ju¿ dostarczony
            return boolTab;
        }

        for (int i = 0; i < 6; i++) {
            if (graphVertex.connections[i] != null) { 
                boolTab[i] = true;
                HexWithDirection endOfDirection = findEndOfDirection(new HexWithDirection(graphVertex.hex, i));
                for(int k=0; k<path.vertexes.Count; k++) {
                    if(path.vertexes[k].hex.townID == endOfDirection.hex.townID) {
                        boolTab[i] = false;
                    }
                }
            }
        }
        return boolTab;
    }



    public HexWithDirection findEndOfDirection(HexWithDirection hexD) {

        return findEndOfDirection(hexD, false);
    }

    /// <summary>
    /// Walks from the hex along the rail, entering each neighbour and leaving by its linked side.
    /// Example: from A side 1 into B; B.connections[4] = 2, so leave by side 2 into C; C is a city,
    /// giving (C, 5). Null at the edge, no-access land or a gap, unless takeUnfinished returns the
    /// gap hex and its entry side.
    /// </summary>
    public HexWithDirection findEndOfDirection(HexWithDirection hexD, bool takeUnfinished) {
        if (hexD == null) {
            return null;
        }
        BoardFieldHex hex = hexD.hex;
        int dir = hexD.direction;

        bool isEnded = false;
        while (!isEnded) {
            if (hex.neighbours[dir] == null) {
                return null;
            }
            hex = hex.neighbours[dir];
            if (hex.landType == BoardFieldHex.LandType.NoAxcess) {
                return null;
            }
            // The walk ends on entering a city, a temporary city or a village spoke; the result's
            // side is the one facing back along the rail.
            if (hex.cityType == BoardFieldHex.CityType.City || hex.cityType == BoardFieldHex.CityType.TemporaryCity || hex.connections[(dir + 3) % 6] == 6) {
                dir = (dir + 3) % 6;
                isEnded = true;
            }
            if (!isEnded) {
                if (hex.connections[(dir + 3) % 6] == -1) {
                    if (takeUnfinished) {
                        return new HexWithDirection(hex, ((dir + 3) % 6));
                    }
                    return null;
                }
                dir = hex.connections[(dir + 3) % 6];
                if (hex.connections[dir] == -1) {
                    return null;
                }
            }
        }

        return new HexWithDirection(hex, dir);
    }

    /// <summary>
    /// Removes any entry with the same coordinates before appending, so each hex appears once, at
    /// the end.
    /// </summary>
    private void addToHexesToUpdate(BoardFieldHex hex) {
        for (int i = hexesToUpdate.Count - 1; i >= 0; i--) {
            BoardFieldHex hex2 = hexesToUpdate[i];
            if (hex2.indX == hex.indX && hex2.indY == hex.indY) {
                hexesToUpdate.RemoveAt(i);
            }
        }
        hexesToUpdate.Add(hex);
    }

    /// <summary>
    /// The finishing player's sides with a validity stamp below the current turn lose their owner
    /// and pawn. Example: track left unfinished in turn 3 has validity 3 and turns unowned when the
    /// player ends building in turn 4. Setting validity to maxGameTurn + 1 stops a second expiry.
    /// </summary>
    private void changeUncompletedConnectionsToUnowned(PlayerInfo.PlayerColor playerColor) {
        for (int x = 0; x < board.sizeX; x++) {
            for (int y = 0; y < board.sizeY; y++) {
                BoardFieldHex hex = board.getBoardFieldHex(x, y);
                for (int i = 0; i < 6; i++) {
                    if (hex.validityTime[i] != -1 && hex.validityTime[i] < currentGameTurn && hex.connectionsColors[i] == playerColor) {
                        hex.connectionsColors[i] = PlayerInfo.PlayerColor.unOwned;
                        hex.pawnsColors[i] = PlayerInfo.PlayerColor.unOwned;
                        hex.validityTime[i] = maxGameTurn + 1;
                        addToHexesToUpdate(hex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The FirstMove holder moves first, then the rest in index order, skipping the holder; the
    /// second round starts again with the holder. Example, 4 players, holder at 2: 2, 0, 1, 3, then
    /// 2 again. When the holder is last, the first branch moves the turn from index n-2 to n-1.
    /// </summary>
    private int nextPlayerAtMoveSuppliesPhase() {  //with considering that player with firstAction has currentPlayer=0
        if (currentPlayer == numberOfPlayers - 2 && playersOrderInfo[numberOfPlayers - 1].actionKeyType == ActionKeyType.FirstMove) {
            return numberOfPlayers - 1;
        }
        if (currentPlayer == numberOfPlayers - 1) {
            if (playersOrderInfo[currentPlayer].actionKeyType == ActionKeyType.FirstMove) {
                return currentPlayer = 0;
            }
            currentPlayer = 0;
            for (int i = 0; i < numberOfPlayers; i++) {
                if (playersOrderInfo[i].actionKeyType == ActionKeyType.FirstMove) {
                    currentPlayer = i;

                }
            }
        }
        else {
            if (playersOrderInfo[currentPlayer].actionKeyType == ActionKeyType.FirstMove) {
                currentPlayer = 0;
            }
            else {
                currentPlayerPlusOne();
            }

            if (playersOrderInfo[currentPlayer].actionKeyType == ActionKeyType.FirstMove) {
                currentPlayerPlusOne();
            }
        }
        return currentPlayer;
    }

    /// <summary>
    /// Each earner in turn chooses between victory points and income, which is capped at 10.
    /// ernedPointsPlayerIndex walks the list and passes currentPlayer to each earner. After the
    /// last one, the turn returns to the mover, the list's first entry, and moves on as a finished
    /// move action would.
    /// </summary>
    public ErrorBuildTrack upgradeIncomeLevelOrVP(PlayerAndErnedPoints playerAndErnedPoints, bool increaseVictoryPoints) {
        if (gamePhase != GamePhase.MoveGoods) {
            throw new System.ApplicationException("wyjatek:  can't call upgradeIncomeLevelOrVP when game is not at MoveGoods phase"); ;
        }
        ErrorBuildTrack tutorialError = TutorialManager.upgradeIncomeLevelOrVPTutorialCheck(playerAndErnedPoints, increaseVictoryPoints, this);
        if (!tutorialError.isLegal) {
            return tutorialError;
        }

        if (increaseVictoryPoints) {
            playersOrderInfo[playerAndErnedPoints.playerNumber].victoryPoint += playerAndErnedPoints.ernedPoints;
            writeToLogFile("player-" + playersOrderInfo[playerAndErnedPoints.playerNumber].playerNumber + " increaseVictoryPoints");

        }
        else {
            playersOrderInfo[playerAndErnedPoints.playerNumber].incomeLevel += playerAndErnedPoints.ernedPoints;
            if (playersOrderInfo[playerAndErnedPoints.playerNumber].incomeLevel > 10) {
                playersOrderInfo[playerAndErnedPoints.playerNumber].incomeLevel = 10;
            }
            writeToLogFile("player-" + playersOrderInfo[playerAndErnedPoints.playerNumber].playerNumber + " increaseIncomeLevel");
        }
        ernedPointsPlayerIndex++;
        if (ernedPointsPlayerIndex >= playerAndErnedPointsListCopy.Count) {
            ernedPointsPlayerIndex = 0;
            currentPlayer = playerAndErnedPointsListCopy[ernedPointsPlayerIndex].playerNumber;
            this.currentPlayer = nextPlayerAtMoveSuppliesPhase();
        }
        else {
            currentPlayer = playerAndErnedPointsListCopy[ernedPointsPlayerIndex].playerNumber;

        }

        LogFilesManager.writeMoveVPOrIncome(playerAndErnedPoints.playerNumber, playerAndErnedPoints.ernedPoints, increaseVictoryPoints, this);
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }

    /// <summary>
    /// Limited to one upgrade per player per MoveGoods phase and to level 6, and refused once no
    /// move actions remain. A synthetic path flagged upgradeLocomotive goes through the tutorial
    /// check. It does not use up a move action itself.
    /// </summary>
    public ErrorBuildTrack upgradeLocomotiveLevel(int playerIndex) {
        if (unMovedGoogsPlayerLeft <= 0) {
            this.unMovedGoogsPlayerLeft = 0;
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }

        if (wasLocomotiveLevelUpgraded[playerIndex]) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }
        if (playersOrderInfo[playerIndex].locomotiveLevel >= 6) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }

        ErrorBuildTrack tutorialError = TutorialManager.moveGoodsTutorialCheck(new PathForMoveGoods(6, startNumberOfPlayers) { upgradeLocomotive = true }, this);
        if (!tutorialError.isLegal) {
            return tutorialError;
        }

        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " upgradeLocomotiveLevel");

        LogFilesManager.writeMoveUpgradeLocoToLogFile(this);
        
        wasLocomotiveLevelUpgraded[playerIndex] = true;
        playersOrderInfo[playerIndex].locomotiveLevel++;
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }



    /// <summary>
    /// Ends one move action: the turn moves on and the earners list and current path are cleared,
    /// while playerAndErnedPointsListCopy keeps the last earners.
    /// </summary>
    public ErrorBuildTrack finishMoveSupplies(int playerIndex) {

        ErrorBuildTrack tutorialError = TutorialManager.finishMoveSuppliesTutorialCheck(this);
        if (!tutorialError.isLegal) {
            return tutorialError;
        }

        writeToLogFile("player-" + playersOrderInfo[playerIndex].playerNumber + " finishMoveSupplies");

        LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.EndTurnMove, 0, this);
        currentPlayer = nextPlayerAtMoveSuppliesPhase();
        unMovedGoogsPlayerLeft--;

        playerAndErnedPointsList = null;
        currentPath = null;

        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }
    /// <summary>
    /// A null path counts as skipping delivery and gives an empty earners list, and an empty path
    /// does nothing. An upgrade path goes to upgradeLocomotiveLevel. Otherwise the route is
    /// validated, the good leaves its city and the earners are built, in that order, since
    /// moveGoods_isPathGood runs the route analysis the earners need.
    /// </summary>
    public ErrorBuildTrack moveGoods(int playerIndex, PathForMoveGoods path) {
        if (unMovedGoogsPlayerLeft <= 0) {
            this.unMovedGoogsPlayerLeft = 0;
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }
        if (path == null) {

            playerAndErnedPointsList = new List<PlayerAndErnedPoints>();
            playerAndErnedPointsListCopy = playerAndErnedPointsList;
            return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }

        if (playerIndex != currentPlayer) {
            throw new System.ApplicationException("niedozwolone wywołanie funkcji moveGoods: playerIndex != currentPlayer");
        }

        if(path.upgradeLocomotive) {
            return upgradeLocomotiveLevel(playerIndex);
        }

        if(path.vertexes.Count == 0) {
            return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
        }

        if (!path.checkIfPathExist()) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, SteamLocalizationManager.get("moveGoodsErrorMessageTXT"));
        }

        if (!moveGoods_isPathGood(playerIndex, path)) {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Else, SteamLocalizationManager.get("moveGoodsErrorMessageTXT"));
        }
        ErrorBuildTrack tutorialError = TutorialManager.moveGoodsTutorialCheck(path, this);
        if (!tutorialError.isLegal) {
            return tutorialError;
        }

        LogFilesManager.writeMoveGoodsToLogFile(path, this);
        LogFilesManager.writeMoveMoveGoodsToLogFile(InfoMove.MooveType.MooveGoods, path.vertexes[0].hex.indX, path.vertexes[0].hex.indY,this, path.directions, path.goodInd);
        
        moveGoods_removeGoodFromBoard(path.vertexes[0].hex, path.goodInd);
        playerAndErnedPointsList = moveGoods_generatePlayerAndErnedPoints(path); 
        playerAndErnedPointsListCopy = playerAndErnedPointsList;
        return new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Else, String.Empty);
    }


    //path.analyseWhichPlayerCanMove() - musi byæ wczeœniej uruchomione
    private List<PlayerAndErnedPoints> moveGoods_generatePlayerAndErnedPoints(PathForMoveGoods path) {
        List<PlayerAndErnedPoints> list = new List<PlayerAndErnedPoints>();

        list.Add(new PlayerAndErnedPoints(currentPlayer, path.maxConnectionOwnedByOnePlayer));

        for (int i = 0; i < numberOfPlayers; i++) {//dodaje graczy w kolejnoœci
            if (i != currentPlayer) {
                int j = (int)playersOrderInfo[i].color;
                if (path.connectionOwnedByPlayer[j] > 0) {
                    list.Add(new PlayerAndErnedPoints(i, path.connectionOwnedByPlayer[j]));
                }
            }
        }

        return list;



    }

    private void moveGoods_removeGoodFromBoard(BoardFieldHex hex, int which) {
        hex.connectionsGraphVertex.removeGood(which);
    }



    /// <summary>
    /// The start must be a City holding a good of the path's colour, and the steps must not exceed
    /// the locomotive level. The last city must match the good's colour and no city in between may,
    /// so a good is delivered at the first matching city. The mover must own at least as many links
    /// as any other player; ties pass.
    /// </summary>
    private bool moveGoods_isPathGood(int playerIndex, PathForMoveGoods path) {
        List<int> dirList = path.directions;
        BoardFieldHex hex = path.vertexes[0].hex;
        if (hex.cityType != BoardFieldHex.CityType.City) {
            return false;
        }
        List<BoardFieldHex.CityColor> goodList = hex.goods;
        int ind = -1;
        for (int i = 0; i < goodList.Count; i++) {
            if (goodList[i] == path.goodColor) {
                ind = i;
            }
        }
        if (ind == -1) {
            return false;
        }

        if (playersOrderInfo[playerIndex].locomotiveLevel < dirList.Count) {
            return false;
        }

        if(path.goodColor != path.vertexes[path.vertexes.Count-1].hex.cityColor) {
            return false;
        }
        for(int i=1; i<path.vertexes.Count-1; i++) {
            if (path.goodColor == path.vertexes[i].hex.cityColor) {
                return false;
            }
        }





        path.analyseWhichPlayerCanMove();        
        

        int playerColor = (int)playersOrderInfo[currentPlayer].color;
        if (path.connectionOwnedByPlayer[playerColor] != path.maxConnectionOwnedByOnePlayer) {
            return false;
        }
        return true;
    }

    public bool collectIncomeAndPayExpenses(int playerIndex) {
        return playersOrderInfo[playerIndex].collectIncomeAndPayExpenses();
    }

    public int calculateModyfiedVictoryPoint(int playerIndex) {
        return playersOrderInfo[playerIndex].calculateModyfiedVictoryPoint();
    }

    /// <summary>
    /// Rebuilds the player array without that index and moves the player to bankruptPlayers. The
    /// player count and buy counter shrink, and the player's rails are released to unOwned.
    /// endPhaseSetUpIncomeAndPayExpense calls this from the highest index down, so the lower
    /// indices it still has to visit don't shift.
    /// </summary>
    public void removeBankrupt(int indexToDel) {
        PlayerInfo.PlayerColor color = playersOrderInfo[indexToDel].color;
        PlayerInfo[] tempPlayerInfoArray = new PlayerInfo[numberOfPlayers - 1];
        int index = 0;
        for (int i = 0; i < numberOfPlayers; i++) {
            if (i != indexToDel) {
                tempPlayerInfoArray[index] = playersOrderInfo[i];
                index++;
            }
            else {
                this.bankruptPlayers.Add(playersOrderInfo[i]);
            }
        }
        this.playersOrderInfo = tempPlayerInfoArray;
        this.numberOfPlayers--;
        this.unBuyCapitalPlayerLeft = numberOfPlayers;
        hexesToUpdate = new List<BoardFieldHex>();
        changeBankruptConnectionsToUnowned(color);
    }

    /// <summary>
    /// Releases the colour both on board hexes, collecting the changed hexes for redraw, and in the
    /// AI connections graph.
    /// </summary>
    private void changeBankruptConnectionsToUnowned(PlayerInfo.PlayerColor color) {
        for (int x = 0; x < board.sizeX; x++) {
            for (int y = 0; y < board.sizeY; y++) {
                BoardFieldHex hex = board.getBoardFieldHex(x, y);
                bool isChanged = false;
                for (int i = 0; i < 6; i++) {
                    if (hex.connectionsColors[i] == color) {
                        isChanged = true;
                        hex.connectionsColors[i] = PlayerInfo.PlayerColor.unOwned;
                        hex.pawnsColors[i] = PlayerInfo.PlayerColor.unOwned;
                    }
                }
                if (isChanged) {
                    addToHexesToUpdate(hex);
                }
            }
        }

        for (int v = 0; v < aimanager.connectionsGraph.vertexes.Length; v++) {
            for (int i = 0; i < 6; i++) {
                if (aimanager.connectionsGraph.vertexes[v].connectionsColors[i] == color) {
                    aimanager.connectionsGraph.vertexes[v].connectionsColors[i] = PlayerInfo.PlayerColor.unOwned;
                }
            }
        }
    }

    /// <summary>
    /// Opens the auction: every player is back in, nobody has bid, the minimum is 0 and the first
    /// seat starts. unpassedPlayerLeft is set before makePassCardUnavalibleWhenTwoPlayers so a
    /// 2-player game loses the free pass here.
    /// </summary>
    public void endPhaseBuyCapital() {
        if (gamePhase == GamePhase.BuyCapital) {
            refreshIsActionAvalibleArray();
            gamePhase = GamePhase.Bid;
            newPlayerOrderInfo = new PlayerInfo[numberOfPlayers];
            unpassedPlayerLeft = numberOfPlayers;
            makePassCardUnavalibleWhenTwoPlayers();
            playersInBid = new bool[numberOfPlayers];
            for (int i = 0; i < numberOfPlayers; i++) {
                playersInBid[i] = true;
                playersOrderInfo[i].hasBided = false;
            }
            currentBidMinimumLevel = 0;
            currentPlayer = 0;
            hexesToUpdate = new List<BoardFieldHex>();
            unSelectActionTypePlayerLeft = numberOfPlayers;
            writeToLogFile("PHASE: BID");
        }
        else {
            throw new System.ApplicationException("niedozwolony ruch: endPhaseBuyCapital run when game was not in BuyCapitalPhase");
        }
    }

    /// <summary>
    /// Replaces the seating with the auction result; every slot of newPlayerOrderInfo must be
    /// filled, and index 0 then belongs to the winner.
    /// </summary>
    public void endPhaseBid() {
        if (gamePhase == GamePhase.Bid) {
            playersOrderInfo = newPlayerOrderInfo;
            refreshIsActionAvalibleArray();
            currentPlayer = 0;
            gamePhase = GamePhase.SelectActionTiles;
            unSelectActionTypePlayerLeft = numberOfPlayers;
            writeToLogFile("PHASE: SELECT ACTION KEY");
        }
        else {
            throw new System.ApplicationException("niedozwolony ruch: endPhaseBid run when game was not in BidPhase");
        }

    }

    /// <summary>
    /// The FirstBuild holder starts, or index 0 if nobody took it. Each player may build 3 hexes,
    /// or 4 with the Engineer key.
    /// </summary>
    public void endPhaseSelectActionKey() {
        if (gamePhase == GamePhase.SelectActionTiles) {
            currentPlayer = 0;
            for (int i = 0; i < numberOfPlayers; i++) {
                if (playersOrderInfo[i].actionKeyType == ActionKeyType.FirstBuild) {
                    currentPlayer = i;
                }
            }
            unbuildPlayerLeft = numberOfPlayers;
            gamePhase = GamePhase.BuildTrack;
            this.hexesAvalibleTobuild = new int[numberOfPlayers];
            for (int i = 0; i < numberOfPlayers; i++) {
                hexesAvalibleTobuild[i] = 3;
                if (playersOrderInfo[i].actionKeyType == ActionKeyType.Engineer) {
                    hexesAvalibleTobuild[i] = 4;
                }
            }
            hexesToUpdate = new List<BoardFieldHex>();
            aimanager.finishSelectActionKeys();
            LogFilesManager.cleanMovesToSave();
            writeToLogFile("PHASE: BUILD");
        }
        else {
            throw new System.ApplicationException("niedozwolony ruch: endPhaseBid run when game was not in SelectActionTilesPhase");
        }

    }

    /// <summary>
    /// The FirstMove holder starts, each player gets two move actions, and upgrade flags reset. A
    /// city reservation not completed in BuildTrack is dropped here without returning the city to
    /// stock. It returns true, or throws outside BuildTrack.
    /// </summary>
    public bool endPhaseBuild() {
        if (gamePhase == GamePhase.BuildTrack) {
            currentPlayer = 0;
            for (int i = 0; i < numberOfPlayers; i++) {
                if (playersOrderInfo[i].actionKeyType == ActionKeyType.FirstMove) {
                    currentPlayer = i;
                }
            }
            this.unMovedGoogsPlayerLeft = 2 * numberOfPlayers;
            gamePhase = GamePhase.MoveGoods;
            wasLocomotiveLevelUpgraded = new bool[numberOfPlayers];
            for (int i = 0; i < numberOfPlayers; i++) {
                wasLocomotiveLevelUpgraded[i] = false;
            }
            aimanager.endPhaseBuild();
            hexesToUpdate = new List<BoardFieldHex>();
            this.temporaryCityColor = BoardFieldHex.CityColor.None;

            writeToLogFile("PHASE: MOVE GOODS");

            LogFilesManager.writeMoveEndPhase(this);
            PathForMoveGoods.refreshPlayerPoints(this);

            return true;
        }
        throw new System.ApplicationException("niedozwolony ruch: endPhaseBid run when game was not in BuildPhase");

    }


    /// <summary>
    /// Hands over to income and expenses with index 0 first and a clean redraw list.
    /// </summary>
    public void endPhaseMoveGoods() {
        if (gamePhase == GamePhase.MoveGoods) {

            currentPlayer = 0;
            gamePhase = GamePhase.SetUpIncomeAndPayExpense;
            hexesToUpdate = new List<BoardFieldHex>();

            writeToLogFile("PHASE: SET UP INCOME");
            LogFilesManager.writeMoveToLogFile(InfoMove.MooveType.EndPhaseMoveGoods, 0, this);
        }
        else {
            throw new System.ApplicationException("niedozwolony ruch: endPhaseBid run when game was not in MoveGoods");
        }
    }

    /// <summary>
    /// Starts the next turn. Every key except TurnOrder is cleared, so an unused free pass carries
    /// over, and all bids reset to 0. Bankrupt players are removed from the highest index down.
    /// </summary>
    public void endPhaseSetUpIncomeAndPayExpense() {
        if (gamePhase == GamePhase.SetUpIncomeAndPayExpense) {
            currentPlayer = 0;
            gamePhase = GamePhase.BuyCapital;
            unBuyCapitalPlayerLeft = numberOfPlayers;
            currentGameTurn++;
            for (int i = 0; i < numberOfPlayers; i++) {
                if (playersOrderInfo[i].actionKeyType != ActionKeyType.TurnOrder) {
                    playersOrderInfo[i].actionKeyType = ActionKeyType.None;
                    playersOrderInfo[i].actionKeyTypeUsed = ActionKeyType.None;
                }
                playersOrderInfo[i].bidedValue = 0;
            }
            for (int i = numberOfPlayers - 1; i >= 0; i--) {
                if (playersOrderInfo[i].isBankrupt) {
                    writeToLogFile("player-" + playersOrderInfo[i].playerNumber + "Bankrupt ");
                    removeBankrupt(i);

                }
            }
            writeToLogFile(" ");
            writeToLogFile("TURN:" + currentGameTurn);
            writeToLogFile("PHASE: BUY");
        }
        else {
            throw new System.ApplicationException("niedozwolony ruch: endPhaseBid run when game was not in SetUpIncomeAndPayExpense");
        }

    }


    //nie zmniejsza unbuyCapital left jeszcze
    public int ai_buyCapital() {
        // Returns the AI's chosen amount without applying it; the caller still has to call
        // buyCapital.
        return currentAIPlayer().buyCapital();
    }

    public int ai_bid() {
        int temp = currentAIPlayer().bid();
        writeToLogFile("player-AI want to bid: " + temp); //write to log file
        return temp;
    }

    public ActionKeyType ai_selectActionKey() {
        return currentAIPlayer().selectActionKey();
    }

    public BuildPhaseMove ai_buildTrack() {
        return currentAIPlayer().buildTrack();
    }

    /// <summary>
    /// A null AI choice becomes an empty path, which moveGoods treats as a successful no-op.
    /// </summary>
    public PathForMoveGoods ai_moveGoods() {
        PathForMoveGoods pathForMGoods = currentAIPlayer().moveGoods();
        if (pathForMGoods != null) {
            LogFilesManager.writeMoveGoodsToLogFileAI(pathForMGoods, this);
            return pathForMGoods;
        }
        else {
            return new PathForMoveGoods(6, numberOfPlayers);
        }

    }

    public virtual bool ai_increaseVictoryPoints(int earnedPoints, int playerNumber) {
        return currentAIPlayer().increaseVictoryPoints(earnedPoints, playerNumber);
    }

    /// <summary>
    /// Picks the AI instance by the current player's kind. Tutorial players use the tutorial AI for
    /// turns 1 and 2 and the Easy1 instance from turn 3. Any kind not listed, Agressive included,
    /// gets the aggressive instance.
    /// </summary>
    public AIPlayer currentAIPlayer() {
        if(playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Regular) {
            return aiplayerRegular;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Hard2) {
            return aiplayerHard2;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Testing) {
            return aiplayerTesting;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Tutorial) {
            if(currentGameTurn > 2) {
                return aiplayerEasy1;  //w pierwszych dwóch rundach u¿ywa AIPlayerTutorial.
            }
            return aiplayerTutorial;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Medium) {
            return aiplayerMedium;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Easy1) {
            return aiplayerEasy1;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Easy2) {
            return aiplayerEasy2;
        }
        if (playersOrderInfo[currentPlayer].aiPlayerKind == AIPlayer.AIPlayerKind.Medium2) {
            return aiplayerMedium2;
        }
        return aiplayerAgressive;
    }

    void Start() {
    }

    void Update() {
    }
}
