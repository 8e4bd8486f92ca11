/*
 * Drives a scripted two-turn tutorial through static move checks and message lists. Each check
 * returns the default result (true, empty text) when the acting player is not human or isTutorial
 * is off. Otherwise it compares the intended move with the step expected for currentGameTurn and
 * returns a false ErrorBuildTrack with a localized hint when they differ. When a check meets a
 * turn outside the scripted ones, it sets isTutorial to false, and from then on every check and
 * the phase-message overload return at their first test.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager
{
    public TutorialManager()
    {
    }

    /// <summary>
    /// During turns 1 and 2 only a value of exactly 4 passes: 3 or lower gets the not-enough hint,
    /// and 5 or higher gets the too-much hint.
    /// </summary>
    public static ErrorBuildTrack buyCapitalTutorialCheck(int howMuchLowerIncomeLevel, GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        // The human test runs before the turn test, so the tutorial is switched off here only
        // while a human player is the current player.
        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        // From turn 3 on, this clears isTutorial, so later calls to any check return the default
        // result at their first test.
        if (gameState.currentGameTurn > 2)
        {
            gameState.isTutorial = false;
            return errorBuildTrack;
        }
        if (howMuchLowerIncomeLevel < 4)
        {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_buy_not_enough_money"));
        }
        if (howMuchLowerIncomeLevel > 4)
        {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_buy_too_much_money"));
        }
        return errorBuildTrack;
    }

    /// <summary>
    /// The allowed bid depends on currentBidMinimumLevel. At level 1, any bid below 3 other than -1
    /// passes. At levels 2 to 5, any bid below 6 other than -1 passes. At any other level,
    /// including 0 and 6 or more, only -1 passes. Example: at level 3 a bid of 5 passes, 6 is told
    /// to rise less, and -1 gets the do-not-pass hint.
    /// </summary>
    public static ErrorBuildTrack bidTutorialCheck(int bidValue, GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        if (gameState.currentGameTurn > 2)
        {
            gameState.isTutorial = false;
            return errorBuildTrack;
        }
        if (gameState.currentBidMinimumLevel == 1)
        {
            if (bidValue >= 3)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_bid_do_not_increase_level_so_much"));
            }
            if (bidValue == -1)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_bid_do_not_pass"));
            }
            return errorBuildTrack;
        }
        if (gameState.currentBidMinimumLevel > 1 && gameState.currentBidMinimumLevel < 6)
        {
            if (bidValue >= 6)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_bid_do_not_increase_level_so_much"));
            }
            if (bidValue == -1)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_bid_do_not_pass"));
            }
            return errorBuildTrack;
        }
        // Reached for minimum levels of 0 or below and of 6 or above, where every bid except -1
        // gets the should-pass hint.
        if (bidValue != -1)
        {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_bid_you_should_pass"));
        }
        return errorBuildTrack;
    }

    /// <summary>
    /// Turn 1 accepts only the Engineer action key and turn 2 only Urbanization; any other turn,
    /// including 0 or below, ends the tutorial and returns the default result.
    /// </summary>
    public static ErrorBuildTrack selectActionKeyTutorialCheck(GameState.ActionKeyType actionKeyType, GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        if (gameState.currentGameTurn == 1)
        {
            if (actionKeyType != GameState.ActionKeyType.Engineer)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_selectAvtion_try_to_select_engineer"));
            }
        }
        else if (gameState.currentGameTurn == 2)
        {
            if (actionKeyType != GameState.ActionKeyType.Urbanization)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_selectAvtion_try_to_select_Urbanization"));
            }
        }
        else
        {
            gameState.isTutorial = false;
        }
        return errorBuildTrack;
    }

    /// <summary>
    /// Reads the connections graph kept by gameState.aimanager, looking at vertex 2 after turn 1
    /// and vertex 3 after turn 2. For each, it scans the six connection slots for the townID of the
    /// hex on the far side.
    /// </summary>
    public static ErrorBuildTrack finishBuildTrackTutorialCheck(GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        if (gameState.currentGameTurn == 1)
        {
            bool connectedToTown0 = false;
            bool connectedToTown10 = false;
            // The turn-1 build passes only when one non-null slot of this vertex reaches townID 0
            // and one reaches townID 10; empty slots are skipped.
            ConnectionsGraphVertex connectionsGraphVertex = gameState.aimanager.connectionsGraph.vertexes[2];
            for (int i = 0; i < 6; i++)
            {
                if (connectionsGraphVertex.connections[i] != null)
                {
                    if (connectionsGraphVertex.connections[i].hex.townID == 0)
                    {
                        connectedToTown0 = true;
                    }
                    if (connectionsGraphVertex.connections[i].hex.townID == 10)
                    {
                        connectedToTown10 = true;
                    }
                }
            }
            if (connectedToTown0 && connectedToTown10)
            {
                return errorBuildTrack;
            }
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_build_Turn1"));
        }
        if (gameState.currentGameTurn == 2)
        {
            bool connectedToTown0 = false;
            bool connectedToTown5 = false;
            ConnectionsGraphVertex connectionsGraphVertex2 = gameState.aimanager.connectionsGraph.vertexes[3];
            // The vertex's hex must already carry colorC4 before its connections are checked; this
            // failure and a missing connection to town 0 or 5 give the same turn-2 hint.
            if (connectionsGraphVertex2.hex.cityColor != BoardFieldHex.CityColor.colorC4)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_build_Turn2"));
            }
            for (int j = 0; j < 6; j++)
            {
                if (connectionsGraphVertex2.connections[j] != null)
                {
                    if (connectionsGraphVertex2.connections[j].hex.townID == 0)
                    {
                        connectedToTown0 = true;
                    }
                    if (connectionsGraphVertex2.connections[j].hex.townID == 5)
                    {
                        connectedToTown5 = true;
                    }
                }
            }
            if (connectedToTown0 && connectedToTown5)
            {
                return errorBuildTrack;
            }
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_build_Turn2"));
        }
        // Any turn other than 1 or 2, including 0 or below, ends the tutorial here.
        gameState.isTutorial = false;
        return errorBuildTrack;
    }

    /// <summary>
    /// Splits each tutorial turn by whether more goods moves remain than there are players. With 3
    /// players and the counter at 6, 5 or 4, the first branch runs; at 3, 2 or 1, the second runs.
    /// </summary>
    public static ErrorBuildTrack finishMoveSuppliesTutorialCheck(GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        if (gameState.currentGameTurn == 1)
        {
            if (gameState.numberOfPlayers < gameState.unMovedGoogsPlayerLeft)
            {
                // Fails while hex (4, 0) still holds more than one goods item; one or none passes.
                BoardFieldHex boardFieldHex = gameState.board.getBoardFieldHex(4, 0);
                if (boardFieldHex.goods.Count > 1)
                {
                    return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_yellow_from_10"));
                }
            }
            else
            {
                // In the later moves of turn 1, passing needs a locomotive level of 2 or more.
                int locomotiveLevel = gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel;
                if (locomotiveLevel <= 1)
                {
                    return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_you_should_upgrade_loco"));
                }
            }
        }
        else if (gameState.currentGameTurn == 2)
        {
            if (gameState.numberOfPlayers < gameState.unMovedGoogsPlayerLeft)
            {
                int locomotiveLevel2 = gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel;
                // In the earlier moves of turn 2, passing needs a locomotive level of 3 or more.
                if (locomotiveLevel2 <= 2)
                {
                    return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_you_should_upgrade_loco"));
                }
            }
            else
            {
                // Adds up the goods left on five fixed hexes; more than 9 in total gets the hint,
                // while 9 or fewer passes.
                int num = gameState.board.getBoardFieldHex(4, 0).goods.Count + gameState.board.getBoardFieldHex(1, 2).goods.Count + gameState.board.getBoardFieldHex(0, 3).goods.Count + gameState.board.getBoardFieldHex(1, 6).goods.Count + gameState.board.getBoardFieldHex(3, 7).goods.Count;
                if (num > 9)
                {
                    return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_yellow_from_10"));
                }
            }
        }
        else
        {
            // Any turn other than 1 or 2 ends the tutorial without a hint.
            gameState.isTutorial = false;
        }
        return errorBuildTrack;
    }

    /// <summary>
    /// Checks one goods path with the same remaining-moves split as
    /// finishMoveSuppliesTutorialCheck. Turn 1 wants a path of exactly one direction in the earlier
    /// moves and a locomotive upgrade in the later ones. Turn 2 wants an upgrade first and a path
    /// of at least 3 directions later.
    /// </summary>
    public static ErrorBuildTrack moveGoodsTutorialCheck(PathForMoveGoods path, GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        if (gameState.currentGameTurn == 1)
        {
            if (gameState.numberOfPlayers < gameState.unMovedGoogsPlayerLeft)
            {
                // Exactly one direction passes; a path with 0 directions or with 2 or more gets
                // the hint.
                if (path.directions.Count != 1)
                {
                    return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_yellow_from_10"));
                }
            }
            else if (!path.upgradeLocomotive)
            {
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_you_should_upgrade_loco"));
            }
        }
        else if (gameState.currentGameTurn == 2)
        {
            if (gameState.numberOfPlayers < gameState.unMovedGoogsPlayerLeft)
            {
                if (!path.upgradeLocomotive)
                {
                    return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_you_should_upgrade_loco"));
                }
            }
            else if (path.directions.Count <= 2)
            {
                // A path with 2 or fewer directions is rejected; 3 or more passes.
                return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_move_using_3_connections"));
            }
        }
        else
        {
            gameState.isTutorial = false;
        }
        return errorBuildTrack;
    }

    /// <summary>
    /// The human test uses playerAndErnedPoints.playerNumber rather than currentPlayer. During
    /// turns 1 and 2, a true increaseVictoryPoints gets the select-income hint and false passes;
    /// from turn 3 the tutorial ends.
    /// </summary>
    public static ErrorBuildTrack upgradeIncomeLevelOrVPTutorialCheck(PlayerAndErnedPoints playerAndErnedPoints, bool increaseVictoryPoints, GameState gameState)
    {
        ErrorBuildTrack errorBuildTrack = new ErrorBuildTrack(true, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, string.Empty);
        if (!gameState.playersOrderInfo[playerAndErnedPoints.playerNumber].isHuman || !gameState.isTutorial)
        {
            return errorBuildTrack;
        }
        if (gameState.currentGameTurn > 2)
        {
            gameState.isTutorial = false;
            return errorBuildTrack;
        }
        if (increaseVictoryPoints)
        {
            return new ErrorBuildTrack(false, ErrorBuildTrack.ErrorBuildTrackType.Tutorial, SteamLocalizationManager.get("tutorial_VPOrIncome_select_income_level"));
        }
        return errorBuildTrack;
    }

    /// <summary>
    /// Builds messages for one player, and only when that player is human: two keys in turn 1, and
    /// one points key in turn 2 when that player is not the one currently acting. Unlike the other
    /// overload, it reads neither isTutorial nor the game phase.
    /// </summary>
    public static List<string> getMessage_BeginTurn(GameState gameState, int playerNumber)
    {
        List<string> list = new List<string>();
        if (gameState.playersOrderInfo[playerNumber].isHuman)
        {
            if (gameState.currentGameTurn == 1)
            {
                list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U2_M2"));
                list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U2_M3"));
            }
            if (gameState.currentGameTurn == 2 && gameState.currentPlayer != playerNumber)
            {
                list.Add(SteamLocalizationManager.get("Tutorial_T2_P5_U5_M1_Points"));
            }
        }
        return list;
    }

    /// <summary>
    /// Returns an empty list when the tutorial is off or past turn 2. Otherwise the game phase
    /// picks which counter of players still to act is read, and that counter's value picks the
    /// keys, so a value with no case adds nothing.
    /// </summary>
    public static List<string> getMessage_BeginTurn(GameState gameState)
    {
        List<string> list = new List<string>();
        if (!gameState.isTutorial)
        {
            return list;
        }
        if (gameState.currentGameTurn > 2)
        {
            return list;
        }
        if (gameState.currentGameTurn == 1)
        {
            switch (gameState.gamePhase)
            {
                case GameState.GamePhase.BuyCapital:
                    // Only counters of 3 and 2 carry messages; any other value leaves the list
                    // empty.
                    switch (gameState.unBuyCapitalPlayerLeft)
                    {
                        case 3:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P1_U1_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P1_U1_M2"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P1_U2_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P1_U2_M2"));
                            break;
                    }
                    break;
                case GameState.GamePhase.Bid:
                    // Below level 1 the two opening bid keys are added; from 1 up to below 2 one
                    // follow-up key is added; higher levels add nothing in turn 1.
                    if (gameState.currentBidMinimumLevel < 1)
                    {
                        list.Add(SteamLocalizationManager.get("Tutorial_T1_P2_U1_M1"));
                        list.Add(SteamLocalizationManager.get("Tutorial_T1_P2_U1_M2"));
                    }
                    else if (gameState.currentBidMinimumLevel < 2)
                    {
                        list.Add(SteamLocalizationManager.get("Tutorial_T1_P2_U2_M1"));
                    }
                    break;
                case GameState.GamePhase.SelectActionTiles:
                    switch (gameState.unSelectActionTypePlayerLeft)
                    {
                        case 3:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P3_U1_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P3_U1_M2"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P3_U2_M1"));
                            break;
                    }
                    break;
                case GameState.GamePhase.BuildTrack:
                    // When 2 players are still to build, four keys are shown in order; 3 gives two
                    // keys and 1 gives one.
                    switch (gameState.unbuildPlayerLeft)
                    {
                        case 3:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U1_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U1_M2"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U2_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U2_M2"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U2_M3"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U2_M4"));
                            break;
                        case 1:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P4_U3_M1"));
                            break;
                    }
                    break;
                case GameState.GamePhase.MoveGoods:
                    // Counters of 6, 5, 4, 2 and 1 carry messages; 3 adds none.
                    switch (gameState.unMovedGoogsPlayerLeft)
                    {
                        case 6:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U1_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U1_M2"));
                            break;
                        case 5:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U2_M1"));
                            break;
                        case 4:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U3_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U3_M2"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U5_M1"));
                            break;
                        case 1:
                            list.Add(SteamLocalizationManager.get("Tutorial_T1_P5_U6_M1"));
                            break;
                    }
                    break;
                case GameState.GamePhase.SetUpIncomeAndPayExpense:
                    switch (gameState.unMovedGoogsPlayerLeft)
                    {
                        case 3:
                        case 2:
                        case 1:
                            break;
                    }
                    break;
            }
        }
        else if (gameState.currentGameTurn == 2)
        {
            switch (gameState.gamePhase)
            {
                case GameState.GamePhase.BuyCapital:
                    switch (gameState.unBuyCapitalPlayerLeft)
                    {
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P1_U2_M1"));
                            break;
                    }
                    break;
                case GameState.GamePhase.Bid:
                    // In turn 2 nothing is added below level 1 and one key is added below level 2;
                    // at higher levels a key is added only while the current player is human.
                    if (gameState.currentBidMinimumLevel < 1)
                    {
                        break;
                    }
                    if (gameState.currentBidMinimumLevel < 2)
                    {
                        list.Add(SteamLocalizationManager.get("Tutorial_T2_P2_U2_M1"));
                    }
                    else if (gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
                    {
                        list.Add(SteamLocalizationManager.get("Tutorial_T2_P2_U5_M1"));
                    }
                    break;
                case GameState.GamePhase.SelectActionTiles:
                    switch (gameState.unSelectActionTypePlayerLeft)
                    {
                        case 3:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P3_U2_M1"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P3_U3_M1"));
                            break;
                    }
                    break;
                case GameState.GamePhase.BuildTrack:
                    switch (gameState.unbuildPlayerLeft)
                    {
                        case 3:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P4_U1_M1"));
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P4_U1_M2"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P4_U3_M1"));
                            break;
                        case 1:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P4_U2_M1"));
                            break;
                    }
                    break;
                case GameState.GamePhase.MoveGoods:
                    switch (gameState.unMovedGoogsPlayerLeft)
                    {
                        case 6:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P5_U1_M1"));
                            break;
                        case 5:
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P5_U5_M1"));
                            // With 2 moves left, both the move key and the points key are added;
                            // the points key is the same one the per-player overload shows in turn
                            // 2.
                            list.Add(SteamLocalizationManager.get("Tutorial_T2_P5_U5_M1_Points"));
                            break;
                    }
                    break;
                case GameState.GamePhase.SetUpIncomeAndPayExpense:
                    switch (gameState.unMovedGoogsPlayerLeft)
                    {
                        case 3:
                            list.Add(SteamLocalizationManager.get("TXT"));
                            break;
                        case 2:
                            list.Add(SteamLocalizationManager.get("TXT"));
                            break;
                        case 1:
                            list.Add(SteamLocalizationManager.get("TXT"));
                            break;
                    }
                    break;
            }
        }
        return list;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
