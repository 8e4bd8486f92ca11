/*
 * Ends a player's turn in the two game phases. After track building it commits the build and
 * redraws player pawns on the changed hexes. During goods moving it upgrades the locomotive,
 * delivers a good along the chosen path, or passes. Button handlers such as
 * finishTurnConfirmation, upgradeLoco and finishCurrentTurn store a number in the static turnPhase
 * and start the finishTurn coroutine, which branches on that number, calls into the shared
 * GameState singleton, runs the UI tweens and then hands over to GamePlay. The static flags
 * waitForPass and canceledPass let the pass popup's buttons signal a finishTurn run that is
 * polling them, and input is locked through the EventSystem and UICamera while work runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class FinishTurn : MonoBehaviour
{
    /// <summary>
    /// Selects which branch finishTurn runs: 0 commits track building, 1 upgrades the locomotive, 2
    /// moves the current good along GameState.currentPath, 3 passes the goods move. finishTurn sets
    /// it back to -1 when it reaches its end, but its early yield break exits leave the last value
    /// in place.
    /// </summary>
    public static int turnPhase;
    /// <summary>
    /// Confirmation popup faded in when the build phase can't be closed directly; finishTurn and
    /// continueTurn fade it out again.
    /// </summary>
    public GameObject finishCanvas;
    public GameObject currentTurnNotification;
    public GameObject ITVPCanvas;
    public GameObject confirmBtn;
    /// <summary>
    /// Cached in Start from the main camera, so revert and finishTurn rely on Start having run
    /// first.
    /// </summary>
    GamePlay gamePlay;
    /// <summary>
    /// Copied from GameState after a legal goods delivery; finishTurn reads entry 0 for the
    /// earned-points label, so the list must not be empty at that point.
    /// </summary>
    public static List<PlayerAndErnedPoints> playerAndErnedPointsList;
    /// <summary>
    /// Set only after a legal delivery; it stops the round-end step in finishTurn from calling
    /// continueGame and is cleared again before finishTurn returns.
    /// </summary>
    bool goodReachedDestination;

    /// <summary>
    /// Pawn objects drawn on each hex, indexed [indX, indY], null for a hex with none;
    /// addPlayerPawnsToTrack indexes it directly, so the array must be allocated before that runs.
    /// </summary>
    public static List<PawnsState>[,] pawnPlacment;

    /// <summary>
    /// When set, a build-phase confirmation skips every popup and goes straight to finishTurn.
    /// </summary>
    public static bool botPass = false;
    /// <summary>
    /// Set when a goods move failed while a good is still held; finishTurn then keeps the current
    /// player and re-enables input instead of running playerSetup.
    /// </summary>
    public static bool townCancel = false;
    /// <summary>
    /// Set by revert before a full undo through GamePlay.loadRevert.
    /// </summary>
    public static bool reverted = false;
    /// <summary>
    /// Holds the pass popup open: finishTurn polls it every 0.1 s and confirmPass clears it.
    /// </summary>
    public static bool waitForPass = false;
    /// <summary>
    /// Set by cancelPass; the polling loop in finishTurn clears it and abandons the pass.
    /// </summary>
    public static bool canceledPass = false;




    /************************************************************************/
    // Use this for initialization
    void Start()
    {
        gamePlay = Camera.main.GetComponent<GamePlay>();
    }

    /************************************************************************/
    public void finishTurnConfirmation()
    {
        // Input and the finish button are locked first so a second click can't start another
        // finish while this one runs. The BuildTrack path unlocks the EventSystem and camera at
        // the end, but the MoveGoods path returns early and leaves that to the routine it starts.
        GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
        GameObject.Find("FinishTurn").GetComponent<UIButton>().enabled = false;
        GameState gameState = GameStateSingleton.getInstance();

        // Only a human player's turn clears a leftover AddedGoods object.
        if (gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            removeAddedGoods();

        if (gameState.gamePhase == GameState.GamePhase.BuildTrack)
        {
            GamePlay.onGui = true;
            turnPhase = 0;
            // The popup text is reset to the player-name line each time and one hint is then
            // appended per case, so text from an earlier turn never accumulates.
            GameObject.Find("FinishBuild/PopupWindow/PlayerTxt").GetComponent<UILabel>().text =
               string.Format(Localization.Get("PlayerOrderInvalidTurn"), gameState.playersOrderInfo[gameState.currentPlayer].name);

            string text = string.Format(Localization.Get("PlayerOrderInvalidTurn"), gameState.playersOrderInfo[gameState.currentPlayer].name);

            // Bot passes skip the popup. Otherwise the popup appears while tracks remain to build;
            // with none left, Urbanization always shows it and CityGrowth shows it only while
            // goodsSupplySpaces is non-empty. The remaining cases end the turn directly, for
            // example CityGrowth with zero tracks left and an empty goodsSupplySpaces list.
            if (botPass)
            {
                StartCoroutine(finishTurn());
            }
            else if (gameState.tracksLeftToBuildForPlayer() > 0)
            {

                if (gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.Urbanization)
                {

                    GameObject.Find("FinishBuild/PopupWindow/PlayerTxt").GetComponent<UILabel>().text += string.Format(Localization.Get("PlaceTracksAndCityTxt"), gameState.tracksLeftToBuildForPlayer());
                }
                else if (gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.CityGrowth)
                {
                    text += string.Format(Localization.Get("PlaceTracksAndGoodsTxt"), gameState.tracksLeftToBuildForPlayer());
                    GameObject.Find("FinishBuild/PopupWindow/PlayerTxt").GetComponent<UILabel>().text += string.Format(Localization.Get("PlaceTracksAndGoodsTxt"), gameState.tracksLeftToBuildForPlayer());
                }
                else
                {
                    GameObject.Find("FinishBuild/PopupWindow/PlayerTxt").GetComponent<UILabel>().text += string.Format(Localization.Get("PlaceTracksTxt"), gameState.tracksLeftToBuildForPlayer());
                }
              
                TweenAlpha.Begin(finishCanvas, 1f, 1f);
            }
            else if (gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.CityGrowth)
            {
                if (gameState.board.goodsSupplySpaces.Count != 0)
                { 
                    TweenAlpha.Begin(finishCanvas, 1f, 1f);
                    GameObject.Find("FinishBuild/PopupWindow/PlayerTxt").GetComponent<UILabel>().text += Localization.Get("PlaceGoodsTxt");
                }
                else
                {
                    StartCoroutine(finishTurn());
                }
            }
            else if (gameState.playersOrderInfo[gameState.currentPlayer].actionKeyType == GameState.ActionKeyType.Urbanization)
            {
                TweenAlpha.Begin(finishCanvas, 1f, 1f);
                GameObject.Find("FinishBuild/PopupWindow/PlayerTxt").GetComponent<UILabel>().text += Localization.Get("PlaceCityAndGoodsTxt"); ;
            }
            else
            {
                StartCoroutine(finishTurn());
            }
        }
        else if (gameState.gamePhase == GameState.GamePhase.MoveGoods)
        {
            // The name of the GameObject this component sits on picks the action: UpgradeLoco runs
            // phase 1, FinishTurn runs phase 0 or 2 through finishCurrentTurn.
            if (this.transform.name.Equals("UpgradeLoco"))
            {
                upgradeLoco();
            }
            else if (this.transform.name.Equals("FinishTurn"))
            {
                finishCurrentTurn();
            }
            return;
        }

        // Reached from the BuildTrack branch or from any other game phase; the FinishTurn button
        // itself stays disabled until continueTurn or the pass popup path re-enables it.
        GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
    }


    /************************************************************************/
    public static void addPlayerPawnsToTrack()
    {
        // Rebuilds the pawn sprites of every hex in GameState.hexesToUpdate from its pawnsColors
        // slots. Old sprites are destroyed, one prefab per coloured slot is instantiated and
        // placed by slot index, and the new list is stored in pawnPlacment. Running it twice on
        // unchanged hexes gives the same result, which is why finishTurn can call it both before
        // and after finishBuildTrack.
        GameState gameState = GameStateSingleton.getInstance();

        List<BoardFieldHex> hexToBeAnimated = gameState.hexesToUpdate;

        int countPlayerPawn = 0;
        int countHex = 0;

        List<PawnsState> pawnList = new List<PawnsState>();

        foreach (BoardFieldHex hex in hexToBeAnimated)
        {
            // Clearing the previous sprites first means a hex that lost all its pawns ends with a
            // null entry rather than stale objects.
            if (pawnPlacment[hex.indX, hex.indY] != null)
            {
                pawnList = pawnPlacment[hex.indX, hex.indY];
                foreach (PawnsState pawnState in pawnList)
                {
                    Destroy(pawnState.getSprite());
                }
                pawnPlacment[hex.indX, hex.indY] = null;
                pawnList = new List<PawnsState>();
            }

            // mappedGoods keeps one object per hex. After the loop below it points at the last
            // pawn created for the hex, and earlier pawns on the same hex are reachable only
            // through pawnPlacment.
            if (VectorMap.mappedGoods[hex.indX, hex.indY] != null)
            {
                Destroy(VectorMap.mappedGoods[hex.indX, hex.indY]);
            }

            // Slot index i is passed to positionPawn and stored in PawnsState, so each pawn keeps
            // its slot's position on the hex. Example: pawnsColors [None, colorP2, None] creates
            // one pawn_player_2 object placed for slot 1 and leaves countPlayerPawn at 1.
            for (int i = 0; i < hex.pawnsColors.Length; i++)
            {
                PlayerInfo.PlayerColor color = hex.pawnsColors[i];

                if (color != PlayerInfo.PlayerColor.None)
                {
                    // Each colour branch differs only in the prefab loaded, pawn_player_1 to
                    // pawn_player_6; a colour that is neither None nor one of these six draws
                    // nothing.
                    if (color == PlayerInfo.PlayerColor.colorP1)
                    {
                        VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_1")) as GameObject;
                        pawnList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
                        GamePlay.positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
                        countPlayerPawn++;
                    }
                    else if (color == PlayerInfo.PlayerColor.colorP2)
                    {
                        VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_2")) as GameObject;
                        pawnList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
                        GamePlay.positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
                        countPlayerPawn++;
                    }
                    else if (color == PlayerInfo.PlayerColor.colorP3)
                    {
                        VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_3")) as GameObject;
                        pawnList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
                        GamePlay.positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
                        countPlayerPawn++;
                    }
                    else if (color == PlayerInfo.PlayerColor.colorP4)
                    {
                        VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_4")) as GameObject;
                        pawnList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
                        GamePlay.positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
                        countPlayerPawn++;
                    }
                    else if (color == PlayerInfo.PlayerColor.colorP5)
                    {
                        VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_5")) as GameObject;
                        pawnList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
                        GamePlay.positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
                        countPlayerPawn++;
                    }
                    else if (color == PlayerInfo.PlayerColor.colorP6)
                    {
                        VectorMap.mappedGoods[hex.indX, hex.indY] = Instantiate(Resources.Load("PlayerRailPawnPrefab/pawn_player_6")) as GameObject;
                        pawnList.Add(new PawnsState(i, VectorMap.mappedGoods[hex.indX, hex.indY], hex.indX, hex.indY));
                        GamePlay.positionPawn(VectorMap.mappedGoods[hex.indX, hex.indY], i, VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1]);
                        countPlayerPawn++;
                    }
                }
            }

            if (pawnList.Count != 0)
            {
                pawnPlacment[hex.indX, hex.indY] = pawnList;
                pawnList = new List<PawnsState>();
            }

            // With exactly one pawn on a non-village hex whose railName is "21" or "22",
            // mappedGoods holds that single pawn. It is moved to the hex's centre point at z 10
            // instead of its slot position.
            if (countPlayerPawn == 1 && hex.cityType != BoardFieldHex.CityType.Village)
            {
                if (hex.railName == "21" || hex.railName == "22")
                {
                    VectorMap.mappedGoods[hex.indX, hex.indY].transform.position = new Vector3(VectorMap.points[hex.indX, hex.indY, 0],
                        VectorMap.points[hex.indX, hex.indY, 1], 10);
                }
            }
            // The pawn count is per hex, so it is reset before the next hex.
            countPlayerPawn = 0;
            countHex++;
        }
    }



    /************************************************************************/
    public void revert()
    {
        // Drag state is cleared first so a revert during a drag leaves no rail or good marked as
        // dragged.
        DisablePanelRoll.toggleFlag(false);
        ADrag.currentRail = null;
        GoodsDragDetection.draggedOut = false;
        ADrag.dragedOut = false;
        UIDragDropItem.stillReturn = false;

        // With a track piece currently held, only that piece is removed; a held city piece also
        // clears RotateRails.cityPlaced so a city may be placed again.
        if (TrackController.getCurrentTrack() != null)
        {
            if (TrackController.getCurrentTrack().name.Contains("City"))
            {
                RotateRails.cityPlaced = false;
            }
            GetComponent<RemoveTrack>().removeTrack();
        }
        else
        {
            // While a good is being dragged or named, the revert is ignored. Otherwise the turn's
            // building is undone through GamePlay.loadRevert, with reverted set first.
            if (GoodsDragDetection.draggedOut || GoodsDragDetection.goodsName != null)
            {
                return;
            }
            else
            {
                reverted = true;
                GetComponent<RemoveTrack>().removeTrack();
                RotateRails.cityPlaced = false;
                gamePlay.loadRevert();
            }
        }
    }


    /************************************************************************/
    public IEnumerator finishTurn()
    {
        // Does the work for the phase chosen by turnPhase, then the shared end-of-turn steps. The
        // early yield break exits skip those steps and the reset of turnPhase.
        GameState gameState = GameStateSingleton.getInstance();
        TweenAlpha.Begin(finishCanvas, 1f, 0f);

        if (turnPhase == 0)
        {
            // Pawns are drawn before and after finishBuildTrack, so the board matches the state
            // both when errors are reported and after the build is committed.
            addPlayerPawnsToTrack();
            List<ErrorBuildTrack> errorList = gameState.finishBuildTrack(gameState.currentPlayer);
            addPlayerPawnsToTrack();
            // Only the first error is shown, and the player keeps the turn to correct the build.
            if (errorList.Count > 0)
            {
                StartCoroutine(buildTrackErrorAnimation(errorList[0].message));
                yield break;
            }
            if (gameState.isTutorial)
            {
                DisablePanelRoll.animateArrows = false;
            }
            // Card objects are named from Player1Card upward, so currentPlayer 0 maps to
            // Player1Card; only the ic_user_cart5 and ic_user_cart7 sprites are dimmed to grey.
            if (GameObject.Find("Player" + (gameState.currentPlayer + 1) + "Card").GetComponent<UISprite>().spriteName == "ic_user_cart5" || GameObject.Find("Player" + (gameState.currentPlayer + 1) + "Card").GetComponent<UISprite>().spriteName == "ic_user_cart7")
            {
                GameObject.Find("Player" + (gameState.currentPlayer + 1) + "Card").GetComponent<UISprite>().color = new Color(0.4f, 0.4f, 0.4f, 1);
            }
            GamePlay.onGui = false;
            GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = gameState.tracksLeftToBuildForPlayer().ToString();
            // When no player is left to build, the Setloan coroutine runs. This routine waits
            // frame by frame until Setloan.threadedCo is false before showing the loco button and
            // hiding the revert button.
            if (gameState.unbuildPlayerLeft == 0)
            {
              
                StartCoroutine(confirmBtn.GetComponent<Setloan>().threadCoroutine());
                while (Setloan.threadedCo)
                {
                    yield return new WaitForEndOfFrame();
                }
                GameObject.Find("TracktoBuild").GetComponent<UIWidget>().alpha = 0f;

                addPlayerPawnsToTrack();
                gamePlay.locoBtn.SetActive(true);
                // Upgrading is offered only below locomotive level 6 and only if
                // wasLocomotiveLevelUpgraded is false for the player; the same check is repeated
                // in onCancelTown and after the phase branches below.
                if (gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6 || gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer])
                {
                    GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = false;
                }
                else
                {
                    GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = true;
                }
                gamePlay.revertBtn.SetActive(false);

                Camera.main.GetComponent<GamePlay>().updatePlayerPosition();

            }
        }
        else if (turnPhase == 1)
        {
            if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
            {
                GameObject.Find("UpgradeLoco").GetComponent<AudioSource>().clip = Resources.Load("Sound/trainupdate") as AudioClip;
                GameObject.Find("UpgradeLoco").GetComponent<AudioSource>().Play();
            }

            // The arrow bobs by a quarter of the distance between the level label and the arrow;
            // for example, 80 units apart gives a 20-unit rise.
            float distance = Vector3.Distance(GameObject.Find("UpgradedLoco/DirectionCanvas/LocoLevel").transform.localPosition, GameObject.Find("UpgradedLoco/DirectionCanvas/ArrowUp").transform.localPosition);
            distance = distance / 4;



            Vector3 arrowPos = GameObject.Find("UpgradedLoco/DirectionCanvas/ArrowUp").transform.localPosition;
            Vector3 newArrowPos = arrowPos;
            newArrowPos.y += distance;



            // Any town selection is cancelled and the move counters are zeroed before the upgrade
            // is applied.
            onCancelTown();

            int currentPlayer = gameState.currentPlayer;
            resetTracksMoved(gameState);
            GamePlay.onGui = false;
            townCancel = false;
            goodReachedDestination = false;
            // Legality only gates the tutorial arrows; supplies are finished and the player
            // positions redrawn either way.
            ErrorBuildTrack error = gameState.upgradeLocomotiveLevel(currentPlayer);
            if (gameState.isTutorial && error.isLegal)
            {
                DisablePanelRoll.animateArrows = false;
            }
            gameState.finishMoveSupplies(currentPlayer);
            gamePlay.updatePlayerPosition();
            GamePlay.quickOptionLocoPawns();

            // Animation times scale with the saved SliderValue, which PlayerPrefs reads as 0 when
            // unset. At 0, locoScale is 0.2 s and locoScale2 is 0.1 s; at 1 they are 0.4 s and 0.3
            // s. The waits below chain from these, moving the arrow up, down, up and down before
            // the panel fades.
            float locoScale = 0.2f + 0.2f * (PlayerPrefs.GetFloat("SliderValue"));
            float locoScale2 = 0.1f + 0.2f * (PlayerPrefs.GetFloat("SliderValue"));

            GameObject.Find("UpgradedLoco/DirectionCanvas/LocoLevel/Label").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentPlayer].locomotiveLevel.ToString();
            TweenAlpha.Begin(GameObject.Find("UpgradedLoco"), 0.01f, 1f);
            TweenScale.Begin(GameObject.Find("UpgradedLoco/LocoCanvasAnimate"), locoScale, new Vector3(1f, 1f, 1f));
            TweenAlpha.Begin(GameObject.Find("UpgradedLoco/LocoCanvasAnimate"), locoScale2, 1f);
            yield return new WaitForSeconds(locoScale - 0.1f);
            TweenScale.Begin(GameObject.Find("UpgradedLoco/LocoCanvasAnimate/PopupWindow"), locoScale, new Vector3(1.3f, 1.3f, 1f));
            TweenAlpha.Begin(GameObject.Find("UpgradedLoco/DirectionCanvas"), locoScale / 2, 1f);
            yield return new WaitForSeconds(locoScale / 2);
            TweenPosition.Begin(GameObject.Find("UpgradedLoco/DirectionCanvas/ArrowUp"), locoScale, newArrowPos);
            yield return new WaitForSeconds(locoScale2 / 2);
            TweenScale.Begin(GameObject.Find("UpgradedLoco/LocoCanvasAnimate/PopupWindow"), locoScale2, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(locoScale2);
            TweenPosition.Begin(GameObject.Find("UpgradedLoco/DirectionCanvas/ArrowUp"), locoScale, arrowPos);
            yield return new WaitForSeconds(locoScale);
            TweenPosition.Begin(GameObject.Find("UpgradedLoco/DirectionCanvas/ArrowUp"), locoScale, newArrowPos);
            yield return new WaitForSeconds(locoScale);
            TweenPosition.Begin(GameObject.Find("UpgradedLoco/DirectionCanvas/ArrowUp"), locoScale, arrowPos);
            yield return new WaitForSeconds(locoScale2 / 2);
            TweenAlpha.Begin(GameObject.Find("UpgradedLoco/DirectionCanvas"), locoScale2, 0f);
            yield return new WaitForSeconds(locoScale2);
            TweenAlpha.Begin(GameObject.Find("UpgradedLoco/LocoCanvasAnimate"), locoScale, 0f);
            // waitAnimate is set before the Setloan animation starts; the loop below ends only
            // once it becomes false again.
            confirmBtn.GetComponent<Setloan>().waitAnimate = true;
            StartCoroutine(confirmBtn.GetComponent<Setloan>().playerCanavsAnimate(gameState, Setloan.PlayerAnimateType.LOCO, currentPlayer + 1));
            yield return new WaitForSeconds(locoScale2 * 2);
            TweenScale.Begin(GameObject.Find("UpgradedLoco/LocoCanvasAnimate"), 0.01f, new Vector3(0.7f, 0.7f, 1f));

            while (confirmBtn.GetComponent<Setloan>().waitAnimate)
            {
                yield return new WaitForEndOfFrame();
            }
            GameObject.Find("UpgradedLoco").GetComponent<UIWidget>().alpha = 0f;
          
        }
        else if (turnPhase == 2)
        {
            // moveGoods is called even when currentPath is null; its result is used only when a
            // path exists.
            ErrorBuildTrack erorr = gameState.moveGoods(gameState.currentPlayer, gameState.currentPath);

            if (gameState.currentPath != null)
            {
                if (erorr.isLegal)
                {
                    // In the tutorial, each begin-turn message waits 0.6 s and then waits until
                    // the left mouse button is down, polled every 0.1 s. Input is locked
                    // meanwhile, and the menu fade-out and unlock run even when there are no
                    // messages.
                    if (gameState.isTutorial)
                    {
                        DisablePanelRoll.animateArrows = false;
                        List<string> messages = TutorialManager.getMessage_BeginTurn(gameState, gameState.currentPlayer);
                        if (messages.Count > 0)
                        {
                            TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6f, 1f);
                            GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
                            GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
                            foreach (string message in messages)
                            {
                                GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = message;
                                GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = gameState.playersOrderInfo[gameState.currentPlayer].name;
                                bool clicked = false;
                                yield return new WaitForSeconds(0.6f);
                                while (!clicked)
                                {
                                    if (Input.GetMouseButton(0))
                                    {
                                        clicked = true;
                                    }
                                    yield return new WaitForSeconds(0.1f);
                                }
                            }
                        }
                        TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6f, 0f);
                        GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
                        GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
                    }

                    // After a legal move, the goods revert history is emptied, the delivered
                    // good's object is removed and destroyed, and ITVPCanvas is shown with its
                    // ITBtn disabled at income level 10.
                    GoodsSelected.revertGoodsPos = new List<List<Vector3[]>>();
                    goodReachedDestination = true;
                    playerAndErnedPointsList = gameState.playerAndErnedPointsList;
                    TweenAlpha.Begin(ITVPCanvas, 1f, 1f);
                    yield return new WaitForSeconds(0.1f);
                    if (gameState.playersOrderInfo[gameState.currentPlayer].incomeLevel == 10)
                    {
                        GameObject.Find("ITVPCanvas/ITBtn").GetComponent<UIButton>().isEnabled = false;
                    }
                    else
                    {
                        GameObject.Find("ITVPCanvas/ITBtn").GetComponent<UIButton>().isEnabled = true;
                    }
                    GameObject.Find("TotalPointsTxt").GetComponent<UILabel>().text = playerAndErnedPointsList[0].ernedPoints.ToString();

                    GameObject.Find("GamePlay").GetComponent<Setloan>().resetPoints();
                    GameObject.Find("Map").GetComponent<GoodsPlaceOnClick>().removeRef(GoodsController.currentGood());
                    Destroy(GoodsController.currentGood());
                    GoodsController.resetGood();
                    GameObject.Find("Map").GetComponent<GoodsPlaceOnClick>().canceled = true;
                    gameState.finishMoveSupplies(gameState.currentPlayer);
                    GoodsSelected.newTown = false;
                    Setloan.phasePoints = true;
                    GamePlay.onGui = true;
                }
                else
                {
                    // An illegal move resets the move UI and reopens the turn through
                    // continueTurn. turnPhase becomes 1, or -1 if a good is still held; in that
                    // case the error is shown and townCancel keeps the same player active. The -1
                    // value also keeps the round-end check below from running.
                    resetTracksMoved(gameState);
                    goodReachedDestination = false;
                    onCancelTown();
                    continueTurn();
                    turnPhase = 1;

                    if (GoodsController.currentGood() != null)
                    {
                        turnPhase = -1;
                        StartCoroutine(buildTrackErrorAnimation(erorr.message));
                        townCancel = true;
                        yield return new WaitForEndOfFrame();
                    }
                    else
                    {
                        gameState.finishMoveSupplies(gameState.currentPlayer);
                    }

                }
            }
            else if (gameState.currentPath == null)
            {
                // Without a path, the player is asked to confirm a pass. Input and the finish
                // button are unlocked so the FinishMove popup can be answered, and confirmPass or
                // cancelPass end this poll.
                TweenAlpha.Begin(GameObject.Find("FinishMove"), 1f, 1f);
                GameObject.Find("FinishMove/PopupWindow/PlayerTxt").GetComponent<UILabel>().text = string.Format(Localization.Get("FinishMoveGoodsTxt"), gameState.playersOrderInfo[gameState.currentPlayer].name); ;
                waitForPass = true;

                GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
                GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
                GameObject.Find("FinishTurn").GetComponent<UIButton>().enabled = true;

                while (waitForPass)
                {
                    yield return new WaitForSeconds(0.1f);
                    // Cancelling hides the popup, waits 1 s for its fade with input locked, and
                    // leaves through yield break with turnPhase still 2.
                    if (canceledPass)
                    {
                        canceledPass = false;
                        GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
                        GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
                        TweenAlpha.Begin(GameObject.Find("FinishMove"), 1f, 0f);
                        yield return new WaitForSeconds(1f);
                        GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
                        GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
                        yield break;
                    }
                }

                // Confirming treats the move as passed, and turnPhase 1 lets the round-end check
                // below run.
                GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = false;
                GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
                TweenAlpha.Begin(GameObject.Find("FinishMove"), 1f, 0f);
                resetTracksMoved(gameState);
                turnPhase = 1;
                townCancel = false;
                GoodsController.resetGood();
                GameObject.Find("Map").GetComponent<GoodsPlaceOnClick>().canceled = true;
                gameState.finishMoveSupplies(gameState.currentPlayer);
                GoodsSelected.newTown = false;
            }
        }
        else if (turnPhase == 3)
        {
            // Phase 3 clears the goods move state and finishes supplies without moving anything.
            resetTracksMoved(gameState);
            GamePlay.onGui = false;
            goodReachedDestination = false;
            GoodsController.resetGood();
            GameObject.Find("Map").GetComponent<GoodsPlaceOnClick>().canceled = true;
            gameState.finishMoveSupplies(gameState.currentPlayer);
            GoodsSelected.newTown = false;
        }


        if (gameState.gamePhase == GameState.GamePhase.MoveGoods)
        {
            if (gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6 || gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer])
            {
                GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = false;
            }
            else
            {
                GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = true;
            }
        }

        bool finishTurn = false;
        // When a phase other than building ends with unMovedGoogsPlayerLeft at 0 or below, the
        // tracks-moved indicators Player0 to Player{numberOfPlayers} are hidden and zeroed.
        // Pending Setloan work is then awaited, and the loco and finish buttons are hidden. Phase
        // 0 never takes this path.
        if (turnPhase > 0 && gameState.unMovedGoogsPlayerLeft <= 0)
        {
            finishTurn = true;
            for (int i = 0; i < gameState.numberOfPlayers + 1; i++) // +1 because actual player is 1 and loop is 0
            {
                GameObject.Find("Player" + i + "TracksMoved").GetComponent<UIWidget>().alpha = 0f;
                GameObject.Find("Player" + i + "TracksMoved").transform.Find("TracksMovedTxt").GetComponent<UILabel>().text = "0";
            }

            while (Setloan.threadedCo)
            {
                yield return new WaitForEndOfFrame();
            }

            gamePlay.locoBtn.SetActive(false);
            gamePlay.finishBtn.SetActive(false);
            // After a legal delivery, continueGame and the Setloan threaded coroutine are not
            // started here.
            if (!goodReachedDestination)
            {
                Camera.main.GetComponent<GamePlay>().continueGame();
                GameObject.Find("GamePlay").GetComponent<Setloan>().startThreadedCoroutine();
            }
        }

        goodReachedDestination = false;

        // The turn background switches to the half sprite whenever goods moving has
        // unMovedGoogsPlayerLeft at or below numberOfPlayers.
        if (gameState.gamePhase == GameState.GamePhase.MoveGoods && gameState.unMovedGoogsPlayerLeft <= gameState.numberOfPlayers)
        {
            GameObject.Find("TurnBackGround_Green/Sprite").GetComponent<UISprite>().spriteName = "interfejs_load_backg_half";
        }
        // A legal delivery (turnPhase still 2) or a held-good error (townCancel) keeps the current
        // player and only unlocks input. Every other path updates the player frame and runs
        // playerSetup, with checkPlayer skipped when the round-end step ran.
        if (!townCancel && turnPhase != 2)
        {
            Setloan.updateCurrentPlayerFrame();
            Camera.main.GetComponent<GamePlay>().playerSetup();
            if (!finishTurn)
            {
                Camera.main.GetComponent<GamePlay>().checkPlayer();
            }
        }
        else
        {
            GameObject.Find("EventSystem").GetComponent<EventSystem>().enabled = true;
            GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
        }
        // Shared resets for runs that reach this end; turnPhase -1 marks that no finish is
        // pending.
        GoodsPlaceOnClick.bypassCityPicked = false;
        turnPhase = -1;
        townCancel = false;
        finishTurn = false;
    }
    IEnumerator  buildTrackErrorAnimation(string message)
    {
        // The notice fades in over 0.8 s and stays for the slider-based wait before fading out.
        // Example: SliderValue 0.5 gives 0.5 + 1.0 = 1.5 s, so the fade-out starts 2.3 s after the
        // fade-in begins.
        float waitTime = 0.5f + 2f * (PlayerPrefs.GetFloat("SliderValue"));
        GameObject.Find("InvalidTurnTxt").GetComponent<UILabel>().text = message;
        TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), 0.8f, 1f);
        yield return new WaitForSeconds(waitTime + 0.8f);
        TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), 0.8f, 0f);
    }

    /************************************************************************/
    void resetTracksMoved(GameState gameState)
    {
        // Skipped in phase 0. Otherwise labels Player0 to Player{startNumberOfPlayers} are zeroed
        // inclusive, using the starting player count rather than numberOfPlayers.
        if (turnPhase != 0)
        {
            for (int i = 0; i < gameState.startNumberOfPlayers+1; i++) // +1 because: actual player is in (1) and loop starts from (0)
            {
                GameObject.Find("Player" + i + "TracksMoved").transform.Find("TracksMovedTxt").GetComponent<UILabel>().text = "0";
            }
        }
    }

    /************************************************************************/
    void upgradeLoco()
    {
        // Runs phase 1, the locomotive upgrade, when finishTurnConfirmation is triggered from the
        // UpgradeLoco object.
        turnPhase = 1;
        StartCoroutine(finishTurn());
    }

    void passMoveGoods()
    {
        // Arms phase 3 and shows the confirmation popup; a later finishTurn run with phase 3 drops
        // the pending goods move.
        turnPhase = 3;
        GamePlay.onGui = true;
        TweenAlpha.Begin(finishCanvas, 1f, 1f);
    }

    public void  removeAddedGoods()
    {
        // GameObject.Find returns at most one match, so a single call removes one AddedGoods
        // clone.
        GameObject addedGoods = GameObject.Find("AddedGoods(Clone)");
        if (addedGoods != null)
        {
            Destroy(addedGoods);
        }
    }

    /************************************************************************/
    public void finishCurrentTurn()
    {
        GameState gameState = GameStateSingleton.getInstance();

        if (gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            removeAddedGoods();

        // The build phase finishes with the phase 0 checks, and any other game phase is treated as
        // a goods move.
        if (gameState.gamePhase == GameState.GamePhase.BuildTrack)
        {
            turnPhase = 0;
        }
        else
        {
            turnPhase = 2;
        }
        StartCoroutine(finishTurn());
    }

    /************************************************************************/
    public void onCancelTown()
    {
        // Clears the town selection and rechecks the upgrade button. It then hides track-direction
        // markers 0 to directionMax inclusive by dropping their canvas sorting order to -1 and
        // moving the canvas off screen to x -100.
        GameState gameState = GameStateSingleton.getInstance();
        GameObject.Find("Map").GetComponent<GoodsPlaceOnClick>().canceled = true;
        GoodsSelected.newTown = false;

        if (gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6 || gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer])
        {
            GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = true;
        }

        for (int i = 0; i <= GoodsSelected.directionMax; i++)
        {
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().sortingOrder = -1;
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().transform.position = new Vector3(-100, 0, -5);
        }
    }

    /************************************************************************/
    public void cancelPass()
    {
        // Read by the pass poll in finishTurn, which clears it again.
        canceledPass = true;
    }

    /************************************************************************/
    public void confirmPass()
    {
        // Ends the pass poll in finishTurn so the pass goes ahead.
        waitForPass = false;
    }

    /************************************************************************/
    public void continueTurn()
    {
        // Reopens the turn: unlocks the finish button, clears GamePlay.onGui and fades the
        // confirmation popup out over 1 s.
        GameObject.Find("FinishTurn").GetComponent<UIButton>().enabled = true;
        GamePlay.onGui = false;
        TweenAlpha.Begin(finishCanvas, 1f, 0f);
    }
}
