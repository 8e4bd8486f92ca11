/*
 * Plays a computer player's turn by driving the same UI a human would use, firing each button's
 * press, release and click delegates with short pauses in between. makeMove reads a speed setting,
 * starts a short lock, then starts one coroutine chosen by the current game phase: buying capital,
 * bidding, taking an action tile, building track, moving goods, or choosing between income and
 * victory points. Each coroutine waits for the lock to clear, asks GameState for the AI's decision
 * through an ai_ method, and then plays it out on screen. During the build phase the AI search
 * runs on a worker thread while a loading indicator shows. After that, track tiles, city growth or
 * urbanization are animated piece by piece. The coroutines share the timing fields set by
 * makeMove, the lock flag, the camera bounds copied from CamerRoll, and the oldCamera value that
 * ends each camera pan.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Threading;

/// <summary>
/// The visibility checks call GetComponent&lt;Camera&gt;() on this object, so it must carry a
/// Camera. The pans themselves move Camera.main.
/// </summary>
public class AIHelp : MonoBehaviour
{

    /// <summary>
    /// Prefab for the goods preview shown over a city during city growth and urbanization. It is
    /// destroyed once the goods are added to the board.
    /// </summary>
    public GameObject addGoods;
    /// <summary>
    /// Prefab for the marker placed beside a city that grew. It starts fully transparent and is
    /// handed to GamePlay to fade in.
    /// </summary>
    public GameObject growthMarker;
    /// <summary>
    /// Panel whose UIWidget alpha decides between the goods-move branch and the points-choice
    /// branch in makeMove. The goods move fades it in when it finishes.
    /// </summary>
    public GameObject ITVPCanvas;
    public GameObject confirmBtn;

    /// <summary>
    /// Seconds between a simulated press and its release. It is not scaled by the speed setting.
    /// </summary>
    private float pressTime = 0.1f;
    /// <summary>
    /// Pause after each arrow click when raising a bid or a capital amount. makeMove sets it to the
    /// same value as waitTime.
    /// </summary>
    private float clickWait = 0.1f;
    /// <summary>
    /// Camera pan speed in world units per second, passed to Vector3.MoveTowards scaled by
    /// Time.deltaTime.
    /// </summary>
    private float moveSpeed = 30f;
    /// <summary>
    /// General pause between steps. The lock in wait() lasts this long.
    /// </summary>
    private float waitTime;
    private float deltaTime;
    /// <summary>
    /// Alpha added to a new rail image every 0.1 s until it is opaque, so a smaller value gives a
    /// slower fade-in.
    /// </summary>
    private float alphaTrans;
    private bool cont = false;
    /// <summary>
    /// True while wait() runs. Every action coroutine polls it every 0.1 s before doing anything.
    /// </summary>
    private bool locked = false;
    /// <summary>
    /// Camera limits copied from CamerRoll. Pan targets are clamped into them.
    /// </summary>
    private float minX, maxX, maxY, minY;

    /// <summary>
    /// Last seen camera position, used to end the pan loops. A pan stops once a frame leaves the
    /// camera where it was. Resetting this to a point with z -2 guarantees at least one step,
    /// because the camera sits at z -10.
    /// </summary>
    private Vector3 oldCamera = new Vector3(1f, 1f, -2f);
    /// <summary>
    /// CamerRoll on the main camera, read only for its min/max bounds.
    /// </summary>
    private CamerRoll camRoll;
    /// <summary>
    /// Keeps aiWaitingAnimation looping. buildPhaseCoroutine sets it true before the AI search and
    /// false after.
    /// </summary>
    private bool shouldAnimate = false;
    /// <summary>
    /// Move chosen by the AI search. The worker thread in getBuildInfo writes it and the build
    /// coroutine reads it once _t1Paused clears.
    /// </summary>
    private BuildPhaseMove buildPhaseMove;

    /// <summary>
    /// True while the worker thread's search is running. getBuildInfo clears it after
    /// buildPhaseMove is stored.
    /// </summary>
    private bool _t1Paused;

    /// <summary>
    /// Entry point for one AI step. The branch order matters: the goods-move branch runs only while
    /// ITVPCanvas is not fully opaque. The final branch catches every other case where that canvas
    /// is not fully hidden, including goods moves while it is opaque.
    /// </summary>
    public void makeMove()
    {

        GameState gameState = GameStateSingleton.getInstance();

        // With slider value s, alphaTrans is 0.3 - 0.25s. At s = 0 it is 0.3, so a rail fades in
        // over four 0.1 s steps (0.3, 0.6, 0.9, 1.2). At s = 1 it is 0.05, which takes twenty
        // steps, about 2 s.
        alphaTrans = (0.3f + -0.25f * PlayerPrefs.GetFloat("SliderValue"));
        waitTime = PlayerPrefs.GetFloat("SliderValue") + 0.1f;
        deltaTime = PlayerPrefs.GetFloat("SliderValue") * 10;

        // This replaces the waitTime set above. With s = 0 both pauses are 0.05 s; with s = 1 both
        // are 0.5 s.
        clickWait = waitTime = 0.05f + 0.45f * PlayerPrefs.GetFloat("SliderValue");
        // Example: s = 0 gives 50 units/s and s = 1 gives 10 units/s. A higher slider means slower
        // pans, longer waits and slower fades.
        moveSpeed = 50f + -40f * PlayerPrefs.GetFloat("SliderValue");


        // StartCoroutine runs wait() up to its first yield straight away, so locked is already
        // true when the phase coroutine below makes its first check. Every action therefore starts
        // at least waitTime later.
        StartCoroutine(wait());
        if (gameState.gamePhase == GameState.GamePhase.BuyCapital)
        {
            // The capital amount is counted up from zero, so animateCapital clicks the increase
            // arrow once per unit.
            int capitalToBuy = gameState.ai_buyCapital();
            int currentCapital = 0;
            StartCoroutine(animateCapital(capitalToBuy, currentCapital));
        }
        else if (gameState.gamePhase == GameState.GamePhase.Bid)
        {
            // ai_bid returns -1 to pass. Any other value is the target bid.
            int bid = gameState.ai_bid();
            int currentBid = gameState.currentBidMinimumLevel;

            // One is subtracted from the minimum level, so the click loop also steps over the
            // minimum. Example: minimum 5 and bid 7 gives three clicks, at i = 4, 5 and 6.
            StartCoroutine(bidCoroutine(bid, currentBid - 1));
        }
        else if (gameState.gamePhase == GameState.GamePhase.SelectActionTiles)
        {
            // The enum value is shifted up by one to match the scene's ActionCard object names.
            // Enum value 0 clicks "ActionCard1".
            GameState.ActionKeyType keyPress = gameState.ai_selectActionKey();
            int newAction = (int)keyPress;
            newAction++;
            // Started by name so that the int argument goes through StartCoroutine's single-object
            // overload.
            StartCoroutine("actionCardCoroutine", newAction);
        }
        else if (gameState.gamePhase == GameState.GamePhase.BuildTrack)
        {
            // The build coroutine fetches its own decision on a worker thread, so nothing is
            // decided here.
            StartCoroutine("buildPhaseCoroutine");
        }
        else if (gameState.gamePhase == GameState.GamePhase.MoveGoods && ITVPCanvas.GetComponent<UIWidget>().alpha != 1)
        {
            // Goods are moved only while the income/points panel is not fully shown. Once the move
            // completes, that panel is faded in.
            StartCoroutine("moveGoodsCorountine");
        }
        else if (ITVPCanvas.GetComponent<UIWidget>().alpha != 0)
        {
            // Reached in any other phase, or in MoveGoods while the panel is opaque, as long as
            // the panel alpha is not zero. The AI then picks between its two point buttons.
            StartCoroutine("selectPoints", gameState);
        }

    }

    /// <summary>
    /// Confirms the end-of-turn dialog after a long delay (waitTime + 5 s). When second is true it
    /// also confirms a second dialog under TurnOver2, waiting a further 2.5 s plus two waitTime
    /// pauses.
    /// </summary>
    public IEnumerator validateTurnCanvas(bool second)
    {
        yield return new WaitForSeconds(waitTime + 5f);
        EventDelegate.Execute(GameObject.Find("TurnOver/FinishTurn2").GetComponent<UIEventTrigger>().onPress);
        yield return new WaitForSeconds(pressTime);
        EventDelegate.Execute(GameObject.Find("TurnOver/FinishTurn2").GetComponent<UIEventTrigger>().onRelease);
        EventDelegate.Execute(GameObject.Find("TurnOver/FinishTurn2").GetComponent<UIButton>().onClick);
        yield return new WaitForSeconds(waitTime);
        if (second)
        {
            yield return new WaitForSeconds(waitTime + 2.5f);
            EventDelegate.Execute(GameObject.Find("TurnOver2/FinishTurn2").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("TurnOver2/FinishTurn2").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("TurnOver2/FinishTurn2").GetComponent<UIButton>().onClick);
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Holds the shared lock for waitTime seconds. It is started by makeMove before each phase
    /// coroutine.
    /// </summary>
    IEnumerator wait()
    {
        locked = true;
        yield return new WaitForSeconds(waitTime);
        locked = false;
    }

    /// <summary>
    /// Chooses between the victory-point button and the income button for the current player. The
    /// player is found through Setloan.currentPlayer in the list FinishTurn holds, and the earned
    /// points and player number from that entry go to ai_increaseVictoryPoints.
    /// </summary>
    IEnumerator selectPoints(GameState gameState)
    {
        while (locked) yield return new WaitForSeconds(0.1f);
        PlayerAndErnedPoints playerAndErnedPoints = FinishTurn.playerAndErnedPointsList[Setloan.currentPlayer];
        bool increaceVP = gameState.ai_increaseVictoryPoints(playerAndErnedPoints.ernedPoints, playerAndErnedPoints.playerNumber);
        yield return new WaitForSeconds(waitTime + 0.2f);
        // True presses VPBtn and false presses ITBtn. Both use the same press, release and click
        // sequence.
        if (increaceVP)
        {
            EventDelegate.Execute(GameObject.Find("VPBtn").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("VPBtn").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("VPBtn").GetComponent<UIButton>().onClick);

            yield return new WaitForSeconds(waitTime);

        }
        else
        {
            EventDelegate.Execute(GameObject.Find("ITBtn").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("ITBtn").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("ITBtn").GetComponent<UIButton>().onClick);

            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Plays one goods delivery for the current player. The AI picks an upgrade, no move, or a
    /// path. For a path, the camera pans to the source city, the good slides along the route, the
    /// move is applied to GameState, and control passes on to the points choice.
    /// </summary>
    IEnumerator moveGoodsCorountine()
    {
        while (locked) yield return new WaitForSeconds(0.1f);
        GameState gameState = GameStateSingleton.getInstance();
        bool goodReachedDestination = false;
        bool coRoutineStarted = false;
        int currentIncomeTrack = gameState.playersOrderInfo[gameState.currentPlayer].incomeLevel;
        // The rail-direction list is built from the path before any branch is taken, so it is
        // computed even when the AI chooses to upgrade the locomotive.
        PathForMoveGoods pathForMoveGoods = gameState.ai_moveGoods();
        List<List<RailDirectionController>> listOfRDC = pathForMoveGoods.getRailDirectionControllersList(gameState);

        // An upgrade replaces the goods move for this step. Only the UpgradeLoco button is
        // pressed.
        if (pathForMoveGoods.upgradeLocomotive)
        {

            EventDelegate.Execute(GameObject.Find("UpgradeLoco").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("UpgradeLoco").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("UpgradeLoco").GetComponent<UIButton>().onClick);
            yield return new WaitForSeconds(waitTime);
        }
        else
        {
            List<ConnectionsGraphVertex> vertexes = pathForMoveGoods.vertexes;
            // A path with one vertex or none has no movement in it. The AI ends the phase by
            // pressing FinishTurn and confirming with the FinishMove dialog's Yes button.
            if (vertexes.Count <= 1)
            {//move no goods message
                EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onPress);
                yield return new WaitForSeconds(pressTime);
                EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onRelease);
                EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIButton>().onClick);
                yield return new WaitForSeconds(waitTime);

                EventDelegate.Execute(GameObject.Find("FinishMove/YesBtn").GetComponent<UIEventTrigger>().onPress);
                yield return new WaitForSeconds(pressTime);
                EventDelegate.Execute(GameObject.Find("FinishMove/YesBtn").GetComponent<UIEventTrigger>().onRelease);
                EventDelegate.Execute(GameObject.Find("FinishMove/YesBtn").GetComponent<UIButton>().onClick);
                yield return new WaitForSeconds(waitTime);
            }
            else
            {
                bool isLegal = true;
                if (isLegal)
                {
                    // Stores the current orthographic size in GoodsPlaceOnClick, the same field
                    // used by the human goods-move flow.
                    GoodsPlaceOnClick.lerpZoomOut = Camera.main.orthographicSize;

                    camRoll = Camera.main.GetComponent<CamerRoll>();

                    // Sounds play only when the effects setting on the main camera's
                    // AudioPlaySource is on. This check is repeated before each sound below.
                    if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
                    {
                        GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/warehouse box") as AudioClip;
                        GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
                    }

                    minX = camRoll.minX;
                    maxX = camRoll.maxX;
                    minY = camRoll.minY;
                    maxY = camRoll.maxY;


                    // The first vertex of the path is the source city. Its town id selects the
                    // goods list, and its grid indices give the map position.
                    int id = vertexes[0].hex.townID;
                    int x = vertexes[0].hex.indX;
                    int y = vertexes[0].hex.indY;

                    float elapsedTime = 0;

                    // z is -10 so that the pan target matches the camera's own depth.
                    Vector3 newPosition = new Vector3(VectorMap.points[x, y, 0], VectorMap.points[x, y, 1], -10);
                    // Starting from a value the camera cannot be at makes sure the pan loop below
                    // runs at least once when a pan is needed.
                    oldCamera = new Vector3(-1, 1, -2);

                    bool camMove = true;

                    Vector3 tempVec = GetComponent< Camera >().WorldToViewportPoint(newPosition);

                    // If the target already projects inside the central viewport box (x between
                    // 0.15 and 0.78, y between 0.34 and 0.75), the camera does not move. Only
                    // targets near the edges or off screen cause a pan.
                    if (tempVec.x > 0.15f && tempVec.y > 0.34f && tempVec.y < 0.75f && tempVec.x < 0.78f)
                    {
                        camMove = false;
                    }


                    // The loop ends when a frame leaves the camera where it was. That happens once
                    // MoveTowards has reached the clamped target.
                    while (oldCamera != Camera.main.transform.position && camMove)
                    {
                        oldCamera = Camera.main.transform.position;
                        // Each frame moves at most Time.deltaTime × moveSpeed. At 60 fps and speed
                        // 50 that is about 0.83 units a frame. Because the target is clamped to
                        // CamerRoll's bounds, a city near the map edge is approached only as far
                        // as the bounds allow.
                        Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(newPosition.x, minX, maxX), Mathf.Clamp(newPosition.y, minY, maxY), -10), Time.deltaTime * moveSpeed);
                        yield return new WaitForEndOfFrame();
                    }
                    yield return new WaitForSeconds(waitTime);

                    // goodInd picks which good in the source city's list is moved.
                    int index = pathForMoveGoods.goodInd;

                    List<GoodsState> tempGoods = InitGoods.goodsState[id];

                    GameObject goods = tempGoods[index].getSprite();
                    GoodsController.activateGood(goods);
                    GoodsSelected goodsSelected = goods.GetComponent<GoodsSelected>();
                    // setMovement takes the row first, so y is passed before x.
                    GoodsSelected.setMovement(y, x, index, goods.transform);

                    yield return new WaitForSeconds(waitTime);

                    if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
                    {
                        GameObject.Find("MapCanvas").GetComponent<AudioSource>().Play();
                    }

                    List<int> directions = pathForMoveGoods.directions;

                    // Raises the moving good above the board's other canvases during the slide.
                    goods.GetComponent<Canvas>().sortingOrder = 10;
                    // The flag is set before the move starts, and the loop below waits until
                    // moveCurrentPathAi's side clears it.
                    GoodsSelected.animatingAi = true;
                    goodsSelected.moveCurrentPathAi(directions, listOfRDC);

                    while (GoodsSelected.animatingAi)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    GoodsController.resetGood();
                    GoodsSelected.deactivateGoods(goods.transform);

                    yield return new WaitForSeconds(waitTime);

                    // GameState is updated only after the animation ends, so the board model and
                    // the sprites match when scoring runs.
                    gameState.moveGoods(gameState.currentPlayer, pathForMoveGoods);


                    goodReachedDestination = true;
                    // Copies the new earned-points list into FinishTurn, where selectPoints and
                    // the points label read it.
                    FinishTurn.playerAndErnedPointsList = gameState.playerAndErnedPointsList;
                    GameObject.Find("GamePlay").GetComponent<Setloan>().resetPoints();

                    // The good's references are removed from the city's bookkeeping before the
                    // sprite is destroyed.
                    GoodsPlaceOnClick.removeRefAi(goods, id);
                    Destroy(goods);
                    GoodsController.resetGood();

                    // Fading the panel in makes makeMove's next call take the points branch
                    // instead of moving goods again.
                    TweenAlpha.Begin(ITVPCanvas, 1f, 1f);

                    gameState.finishMoveSupplies(gameState.currentPlayer);

                    gameState.moveGoodes_startAgain();
                    GoodsSelected.newTown = false;
                    Setloan.phasePoints = true;
                    GamePlay.onGui = true;


                    // Waits until the panel is active, so TotalPointsTxt can be found by name.
                    while (!ITVPCanvas.activeInHierarchy)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    // The label shows the earned points of entry 0 in the list.
                    GameObject.Find("TotalPointsTxt").GetComponent<UILabel>().text = FinishTurn.playerAndErnedPointsList[0].ernedPoints.ToString();

                    yield return new WaitForSeconds(waitTime);

                    if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
                    {
                        GameObject.Find("MapCanvas").GetComponent<AudioSource>().Pause();
                    }



                    // Chains straight into the points choice. The lock from wait() has long
                    // expired, so it runs without delay.
                    StartCoroutine("selectPoints", gameState);
                    coRoutineStarted = true;

                }
                else
                {//if path is illegal send move no goods message

                    EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onPress);
                    yield return new WaitForSeconds(pressTime);
                    EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onRelease);
                    EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIButton>().onClick);
                    yield return new WaitForSeconds(waitTime);

                    EventDelegate.Execute(GameObject.Find("FinishMove/YesBtn").GetComponent<UIEventTrigger>().onPress);
                    yield return new WaitForSeconds(pressTime);
                    EventDelegate.Execute(GameObject.Find("FinishMove/YesBtn").GetComponent<UIEventTrigger>().onRelease);
                    EventDelegate.Execute(GameObject.Find("FinishMove/YesBtn").GetComponent<UIButton>().onClick);
                    yield return new WaitForSeconds(waitTime);
                }

            }
        }

        // When no unmoved goods remain, the upgrade button is left as it is. Otherwise it is
        // disabled at locomotive level 6 or after an upgrade this turn, and enabled in every other
        // case.
        if (gameState.unMovedGoogsPlayerLeft == 0)
        {
        }

        else if (gameState.playersOrderInfo[gameState.currentPlayer].locomotiveLevel == 6 || gameState.wasLocomotiveLevelUpgraded[gameState.currentPlayer])
        {
            GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            GameObject.Find("UpgradeLoco").GetComponent<UIButton>().isEnabled = true;
        }
        goodReachedDestination = false;
    }

    /// <summary>
    /// Fades the AILoading indicator in once after a 0.5 s delay, then checks shouldAnimate every
    /// 0.3 s. It fades the indicator out when the flag clears. If the flag clears within the first
    /// 0.5 s, the indicator is only faded out.
    /// </summary>
    IEnumerator aiWaitingAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        bool alphaAnimate = true;
        while (shouldAnimate)
        {

            // alphaAnimate makes sure the fade-in tween starts only once per run.
            if (alphaAnimate)
            {
                TweenAlpha.Begin(GameObject.Find("AILoading"), 0.3f, 1f);
                alphaAnimate = false;
            }
            yield return new WaitForSeconds(0.3f);
        }

        TweenAlpha.Begin(GameObject.Find("AILoading"), 0.3f, 0f);

    }


    /// <summary>
    /// Runs on the worker thread started by buildPhaseCoroutine. It stores the AI's move before
    /// clearing _t1Paused, the flag the coroutine is polling.
    /// </summary>
    void getBuildInfo()
    {
        GameState gameState = GameStateSingleton.getInstance();
        buildPhaseMove = gameState.ai_buildTrack();
        _t1Paused = false;
    }

    /// <summary>
    /// Plays the AI's build move. The move is computed off the main thread, then applied to
    /// GameState. After that, each new track tile is animated onto the map in the order the move
    /// lists them. City growth adds goods and a marker to a city. Urbanization first places a new
    /// city tile and its goods, then the tracks. The step ends by pressing FinishTurn.
    /// </summary>
    IEnumerator buildPhaseCoroutine()
    {

        while (locked) yield return new WaitForSeconds(0.1f);
        GameState gameState = GameStateSingleton.getInstance();

        // Both flags are set before the thread starts, so the poll below cannot see a stale false
        // from an earlier run.
        shouldAnimate = true;
        _t1Paused = true;


        StartCoroutine(aiWaitingAnimation());
        //Thread class
        Thread m_Thread = new Thread(new ThreadStart(getBuildInfo));
        m_Thread.Start();


        // Polls every 0.1 s until getBuildInfo signals that buildPhaseMove is ready.
        while(_t1Paused)
        {
            yield return new WaitForSeconds(0.1f);
        }



        List<List<BoardFieldHex.CityColor>> goodsSupplySpaces = gameState.board.goodsSupplySpaces;


        // The indicator is faded out here directly as well as by aiWaitingAnimation once the flag
        // below is cleared.
        TweenAlpha.Begin(GameObject.Find("AILoading"), 0.3f, 0f);
        shouldAnimate = false;

        // Both counts stay 0 unless the move is a city growth or an urbanization, and the goods
        // steps below are skipped when supplyCount is 0.
        int supplyCount = 0, goodSupplyCount = 0;
        if (buildPhaseMove != null && (buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.CityGrowth ||
            buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.Urbanization))
        {

            supplyCount = goodsSupplySpaces.Count;
            if (supplyCount > 0)
            {
                // Only the first supply space is measured. Fewer than 3 goods there means two
                // goods are placed, otherwise three, whichever slot the move uses.
                goodSupplyCount = goodsSupplySpaces[0].Count;
            }
        }

        camRoll = Camera.main.GetComponent<CamerRoll>();
        minX = camRoll.minX;
        maxX = camRoll.maxX;
        minY = camRoll.minY;
        maxY = camRoll.maxY;

        if (buildPhaseMove != null)
        {

            List<RailToBuildInfo> list = buildPhaseMove.connectionToBuild.buildPhaseMoveTracks;
            // Land types are read for every listed tile before gameState.build applies the move.
            // hexType[i] pairs with list[i] and is passed to each tile's coin animation.
            BoardFieldHex.LandType[] hexType = new BoardFieldHex.LandType[list.Count];
            int counter = 0;
            foreach (RailToBuildInfo rail in list)
            {
                BoardFieldHex hex = gameState.board.getBoardFieldHex(rail.whereX, rail.whereY);
                hexType[counter] = hex.landType;
                counter++;
            }

            // The move is applied to the model first. Everything after is animation of a change
            // that has already happened.
            bool resultTest = gameState.build(gameState.currentPlayer, buildPhaseMove);


            // If the build fails, the AI ends its turn by pressing FinishTurn, then confirms with
            // YesBtn, and leaves the coroutine.
            if (!resultTest)
            {

                Debug.Log("Rails did not build");
                EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onPress);
                yield return new WaitForSeconds(pressTime);
                EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onRelease);
                EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIButton>().onClick);
                yield return new WaitForSeconds(waitTime);


                EventDelegate.Execute(GameObject.Find("YesBtn").GetComponent<UIEventTrigger>().onPress);
                yield return new WaitForSeconds(pressTime);
                EventDelegate.Execute(GameObject.Find("YesBtn").GetComponent<UIEventTrigger>().onRelease);
                EventDelegate.Execute(GameObject.Find("YesBtn").GetComponent<UIButton>().onClick);
                yield return new WaitForSeconds(waitTime);
                yield break;

            }

            bool camMove = true;

            // A plain track build: every listed tile is animated with no city step.
            if (buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.NoSpecialAction)
            {
                // Opens the Tracks tab, as a human would before laying track.
                EventDelegate.Execute(GameObject.Find("Tracks").GetComponent<UIButton>().onClick);

                for (int i = 0; i < list.Count; i++)
                {
                    // An entry with txt set carries a hint message instead of a tile. The hint is
                    // shown in the tutorial popup until the player clicks.
                    if (list[i].txt != null)
                    {

                        TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6F, 1F);
                        GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = list[i].txt;
                        GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("PopupHint");

                        yield return new WaitForSeconds(0.6f);
                        bool clicked = false;

                        // Waits for the left mouse button to be held down in any frame after the
                        // popup's 0.6 s fade-in.
                        while (!clicked)
                        {
                            if (Input.GetMouseButton(0))
                            {
                                clicked = true;
                            }
                            yield return new WaitForEndOfFrame();
                        }

                        TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6F, 0F);

                    }
                    else
                    {
                        // The tile position comes from the map's point table at the entry's grid
                        // indices, with z 0.
                        Vector3 newPosition = new Vector3(VectorMap.points[list[i].whereX, list[i].whereY, 0],
                            VectorMap.points[list[i].whereX, list[i].whereY, 1], 0);
                        camMove = true;

                        Vector3 tempVec = GetComponent< Camera >().WorldToViewportPoint(newPosition);

                        if (tempVec.x > 0.15f && tempVec.y > 0.34f && tempVec.y < 0.75f && tempVec.x < 0.78f)
                        {
                            camMove = false;
                        }

                        // Same pan as in the goods move. The target is clamped to the camera
                        // bounds, and the pan stops once the camera stops changing.
                        while (oldCamera != Camera.main.transform.position && camMove )
                        {
                            oldCamera = Camera.main.transform.position;
                            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(newPosition.x, minX, maxX), Mathf.Clamp(newPosition.y, minY, maxY), -10), Time.deltaTime * moveSpeed);
                            yield return new WaitForEndOfFrame();
                        }
                        // Resetting to a z of -2 makes the next tile's pan loop run, because the
                        // camera is always at z -10.
                        oldCamera = new Vector3(1f, 1f, -2f);


                        int index = list[i].indAtRailTailArray;

                        RailTail railTail = gameState.railsDictionary.railTiles[index];
                        int side = (int)list[i].side;
                        // Instantiates the rail prefab for this tile kind and side off screen at
                        // (-50, -50).
                        GameObject rail = findRail(index, side);
                        // Converts the rotation step of the entry to a Z angle, in 60 degree
                        // steps.
                        Vector3 rotation = findRailRotation(list[i].rotation);

                        // Removing the raycaster and event trigger stops the player from touching
                        // the tile while the AI places it.
                        Destroy(rail.GetComponent<GraphicRaycaster>());
                        Destroy(rail.GetComponentInChildren<UnityEngine.EventSystems.EventTrigger>());
                        // Marks the tile's RotateRails as driven by the computer.
                        rail.GetComponentInChildren<RotateRails>().bot = true;

                        // Draws the tile above placed rails (order 1) while it animates.
                        rail.GetComponent<Canvas>().sortingOrder = 3;
                        // Called for its side effect. It sets gameState.currentRailTail.index from
                        // the prefab's name before the tracks-left label is updated.
                        string railName = checkCityTracks(rail.name);
                        int newX = VectorMap.findX(newPosition.x);
                        int newY = VectorMap.findY(newPosition.y, newX);


                        // Passing false updates the rail counters, not the city ones. The
                        // urbanization step passes true.
                        RotateRails.updateTracksLeftTxt(false);

                        // The tile starts at 1.2× scale and is tweened back to 1 after the fade.
                        rail.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                        string railNamed = rail.name;
                        string newValue = string.Empty;
                        string oldValue = "(Clone)";
                        // Unity adds "(Clone)" to instance names. Stripping it gives the name of
                        // the child that holds the rail image. For example, "21-22(Clone)" has a
                        // child named "21-22".
                        string result = railNamed.Replace(oldValue, newValue);

                        // Only the child image is rotated, so the tile's root keeps its
                        // orientation.
                        rail.transform.Find(result).gameObject.GetComponent<RectTransform>().transform.eulerAngles=rotation;

                        Image railRender = rail.GetComponentInChildren<Image>();
                        // The rail image starts fully transparent and is faded in below.
                        railRender.color = new Color(1, 1, 1, 0);

                        rail.transform.position = newPosition;



                        float trans = 0f;
                        // animateCoin takes the row index first, so whereY is passed before
                        // whereX. It also gets the land type recorded before the build.
                        StartCoroutine(rail.GetComponentInChildren<RotateRails>().animateCoin(list[i].whereY, list[i].whereX, hexType[i]));

                        // Any object already mapped at this cell is destroyed and replaced, so
                        // each cell keeps one rail object.
                        if (VectorMap.mappedRails[list[i].whereX, list[i].whereY] != null)
                        {
                            GameObject removeObj = VectorMap.mappedRails[list[i].whereX, list[i].whereY];
                            Destroy(removeObj);
                        }
                        VectorMap.mappedRails[list[i].whereX, list[i].whereY] = rail;
                        // Raises alpha by alphaTrans every 0.1 s until it reaches 1 or more. With
                        // alphaTrans 0.3 this takes four steps.
                        while (railRender.color.a < 1)
                        {
                            trans += alphaTrans;
                            railRender.color = new Color(1, 1, 1, trans);

                            yield return new WaitForSeconds(0.1f);
                        }

                        // Waits while RotateRails reports blockMove before starting the scale-down
                        // and the build animation.
                        while (rail.GetComponentInChildren<RotateRails>().blockMove)
                        {
                            yield return new WaitForEndOfFrame();
                        }

                        TweenScale.Begin(rail, 0.3f,new Vector3(1f,1f,1));
                        TweenScale.Begin(rail.transform.Find(result).gameObject, 0.3f, new Vector3(1f, 1f, 1));
                        // The build cost is computed from GameState and passed to the track
                        // animation.
                        StartCoroutine(rail.GetComponentInChildren<RotateRails>().buildTrackAnimate(gameState, list[i].calculateBuildCost(gameState)));
                        // The flag is set right after the animation coroutine starts. The wait
                        // below ends when RotateRails clears it.
                        rail.GetComponentInChildren<RotateRails>().animatingTrack = true;

                        while (rail.GetComponentInChildren<RotateRails>().animatingTrack)
                        {
                            yield return new WaitForEndOfFrame();
                        }

                        // Removing RotateRails leaves a static tile with no rotation behaviour.
                        Destroy(rail.GetComponentInChildren<RotateRails>());

                        // The remaining-tracks label is parsed as an int and lowered by one.
                        // int.Parse throws if the label does not hold an integer.
                        int temp = int.Parse(GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text);
                        temp--;
                        GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = temp.ToString();

                        // Drops the finished tile back to the placed-rail sorting order.
                        rail.GetComponent<Canvas>().sortingOrder = 1;

                        yield return new WaitForSeconds(waitTime);
                    }
                }
            }
            else
            {
                // City growth: tracks are laid first, as in the plain build, then goods from the
                // chosen supply slot are added to the city, and a growth marker is placed.
                if (buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.CityGrowth)
                {
                    int townID = buildPhaseMove.specialAction_cityIndex;
                    // The target city's hex comes from the connections graph vertex at the move's
                    // city index.
                    BoardFieldHex hex = gameState.aimanager.connectionsGraph.vertexes[townID].hex;
                    EventDelegate.Execute(GameObject.Find("Tracks").GetComponent<UIButton>().onClick);
                    // Same per-tile loop as the plain track build: hints wait for a click, and
                    // tiles are panned to, placed, faded in and animated.
                    for (int i = 0; i < list.Count; i++)
                    {

                        if (list[i].txt != null)
                        {
                            Debug.Log("String");
                            TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6F, 1F);
                            GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = list[i].txt;
                            GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("PopupHint");

                            yield return new WaitForSeconds(0.6f);
                            bool clicked1 = false;

                            while (!clicked1)
                            {
                                if (Input.GetMouseButton(0))
                                {
                                    clicked1 = true;
                                }
                                yield return new WaitForEndOfFrame();
                            }
                            TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6F, 0F);
                        }
                        else
                        {
                            Vector3 newPosition = new Vector3(VectorMap.points[list[i].whereX, list[i].whereY, 0],
                                VectorMap.points[list[i].whereX, list[i].whereY, 1], 0);
                            camMove = true;

                            Vector3 tempVec = GetComponent< Camera >().WorldToViewportPoint(newPosition);

                            if (tempVec.x > 0.15f && tempVec.y > 0.34f && tempVec.y < 0.75f && tempVec.x < 0.78f)
                            {
                                camMove = false;
                            }

                            while (oldCamera != Camera.main.transform.position && camMove)
                            {
                                oldCamera = Camera.main.transform.position;
                                Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(newPosition.x, minX, maxX), Mathf.Clamp(newPosition.y, minY, maxY), -10), Time.deltaTime * moveSpeed);
                                yield return new WaitForEndOfFrame();
                            }
                            oldCamera = new Vector3(1f, 1f, -2f);

                            int index = list[i].indAtRailTailArray;

                            RailTail railTail = gameState.railsDictionary.railTiles[index];
                            int side = (int)list[i].side;
                            GameObject rail = findRail(index, side);
                            Vector3 rotation = findRailRotation(list[i].rotation);

                            Destroy(rail.GetComponent<GraphicRaycaster>());
                            Destroy(rail.GetComponentInChildren<UnityEngine.EventSystems.EventTrigger>());
                            rail.GetComponentInChildren<RotateRails>().bot = true;

                            rail.GetComponent<Canvas>().sortingOrder = 3;
                            string railName = checkCityTracks(rail.name);
                            int newX = VectorMap.findX(newPosition.x);
                            int newY = VectorMap.findY(newPosition.y, newX);



                            RotateRails.updateTracksLeftTxt(false);
                            rail.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                            string railNamed = rail.name;
                            string newValue = string.Empty;
                            string oldValue = "(Clone)";
                            string result = railNamed.Replace(oldValue, newValue);

                            rail.transform.Find(result).gameObject.GetComponent<RectTransform>().transform.eulerAngles = rotation;

                            Image railRender = rail.GetComponentInChildren<Image>();
                            railRender.color = new Color(1, 1, 1, 0);

                            rail.transform.position = newPosition;



                            float trans = 0f;
                            StartCoroutine(rail.GetComponentInChildren<RotateRails>().animateCoin(list[i].whereY, list[i].whereX, hexType[i]));

                            if (VectorMap.mappedRails[list[i].whereX, list[i].whereY] != null)
                            {
                                GameObject removeObj = VectorMap.mappedRails[list[i].whereX, list[i].whereY];
                                Destroy(removeObj);
                            }
                            VectorMap.mappedRails[list[i].whereX, list[i].whereY] = rail;
                            while (railRender.color.a < 1)
                            {
                                trans += alphaTrans;
                                railRender.color = new Color(1, 1, 1, trans);

                                yield return new WaitForSeconds(0.1f);
                            }

                            while (rail.GetComponentInChildren<RotateRails>().blockMove)
                            {
                                yield return new WaitForEndOfFrame();
                            }

                            TweenScale.Begin(rail, 0.3f, new Vector3(1f, 1f, 1));
                            TweenScale.Begin(rail.transform.Find(result).gameObject, 0.3f, new Vector3(1f, 1f, 1));
                            StartCoroutine(rail.GetComponentInChildren<RotateRails>().buildTrackAnimate(gameState, list[i].calculateBuildCost(gameState)));
                            rail.GetComponentInChildren<RotateRails>().animatingTrack = true;

                            while (rail.GetComponentInChildren<RotateRails>().animatingTrack)
                            {
                                yield return new WaitForEndOfFrame();
                            }

                            Destroy(rail.GetComponentInChildren<RotateRails>());
                            int temp = int.Parse(GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text);
                            temp--;
                            GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = temp.ToString();

                            rail.GetComponent<Canvas>().sortingOrder = 1;

                            yield return new WaitForSeconds(waitTime);
                        }
                    }
                    // The goods step runs only when a supply space existed.
                    if (supplyCount != 0)
                    {
                        // The preview is created far off screen, at (-5000, -5000), and moved onto
                        // the city after its sprites are set.
                        GameObject temp1 = Instantiate(addGoods, new Vector3(-5000, -5000, 0), Quaternion.identity) as GameObject;
                        Vector3 goodsPosition = new Vector3(VectorMap.points[hex.indX, hex.indY, 0],
                            VectorMap.points[hex.indX, hex.indY, 1], 10);
                        // Two-good slots show AddGoods0 and AddGoods1 and destroy AddGoods2.
                        // Three-good slots fill all three.
                        if (goodSupplyCount < 3)
                        {

                            // Slot objects are named with two digits. Index 4 reads from
                            // "GoodsSlot04" and index 12 from "GoodsSlot12".
                            if (buildPhaseMove.specialAction_goodsIndex < 10)
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                    GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                // In the two-good case the third preview image is removed, so only
                                // two are shown and counted.
                                Destroy(GameObject.Find(temp1.name + "/AddGoods2"));
                            }
                            else
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                    GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                Destroy(GameObject.Find(temp1.name + "/AddGoods2"));
                            }


                        }
                        else
                        {
                            if (buildPhaseMove.specialAction_goodsIndex < 10)
                            {

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);


                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods2").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);


                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods2").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            }


                        }

                        // Pans to the city using the same viewport test and clamped MoveTowards
                        // loop as the tiles.
                        camMove = true;

                        Vector3 tempVec = GetComponent< Camera >().WorldToViewportPoint(goodsPosition);

                        if (tempVec.x > 0.15f && tempVec.y > 0.34f && tempVec.y < 0.75f && tempVec.x < 0.78f)
                        {
                            camMove = false;
                        }

                        while (oldCamera != Camera.main.transform.position && camMove)
                        {
                            oldCamera = Camera.main.transform.position;
                            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(goodsPosition.x, minX, maxX), Mathf.Clamp(goodsPosition.y, minY, maxY), -10), Time.deltaTime * moveSpeed);
                            yield return new WaitForEndOfFrame();
                        }
                        oldCamera = new Vector3(1f, 1f, -2f);


                        // The preview is shown at 1.3× scale on the city for one waitTime before
                        // the goods are committed.
                        temp1.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                        temp1.transform.position = goodsPosition;
                        yield return new WaitForSeconds(waitTime);

                        // goodPlace starts at the city position, and each good's offset is added
                        // to the previous one.
                        GoodsDragDetection.goodPlace = goodsPosition;

                        // The loop adds two goods when the first supply space held fewer than 3,
                        // otherwise three.
                        for (int i = 0; i < (goodSupplyCount < 3 ? 2 : 3); i++)
                        {
                            BoardFieldHex.CityColor goodColor = BoardFieldHex.CityColor.None;
                            // Offsets add up. From a city at (10, 5) the goods go to (9.3, 5),
                            // then (10.5, 5), then (10.15, 4.3).
                            switch (i)
                            {
                                case 0:
                                    GoodsDragDetection.goodPlace.x -= 0.7f;
                                    break;
                                case 1:
                                    GoodsDragDetection.goodPlace.x += 1.2f;
                                    break;
                                case 2:
                                    GoodsDragDetection.goodPlace.y -= 0.7f;
                                    GoodsDragDetection.goodPlace.x -= 0.35f;
                                    break;
                            }

                            string spriteGoodName = GameObject.Find(temp1.name + "/AddGoods" + i).GetComponent<Image>().sprite.name;
                            // The preview sprite name maps to a city color, from ic_board_goods_0
                            // to colorC0 through ic_board_goods_4 to colorC4. Any other name
                            // leaves the color as None.
                            switch (spriteGoodName)
                            {
                                case "ic_board_goods_0":
                                    goodColor = BoardFieldHex.CityColor.colorC0;
                                    break;
                                case "ic_board_goods_1":
                                    goodColor = BoardFieldHex.CityColor.colorC1;
                                    break;
                                case "ic_board_goods_2":
                                    goodColor = BoardFieldHex.CityColor.colorC2;
                                    break;
                                case "ic_board_goods_3":
                                    goodColor = BoardFieldHex.CityColor.colorC3;
                                    break;
                                case "ic_board_goods_4":
                                    goodColor = BoardFieldHex.CityColor.colorC4;
                                    break;
                            }
                            // Each good is added to the town by its id, color and grid indices,
                            // after goodPlace has been moved for it.
                            InitGoods.addGoods(hex.townID, goodColor, hex.indX, hex.indY);
                        }

                        // The preview is destroyed once its goods exist, and goodsPlacement(true)
                        // lays out the city's goods.
                        Destroy(temp1);
                        InitGoods.goodsPlacement(true);

                        // The marker is placed 1.55 units left of the city and starts transparent.
                        // GamePlay.alphaGrowthMarkered handles its appearance.
                        GameObject marker = Instantiate(growthMarker, new Vector3(goodsPosition.x - 1.55f, goodsPosition.y, 10), Quaternion.identity) as GameObject;
                        marker.transform.FindChild("CityGrowthMarkerImg").GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        Camera.main.GetComponent<GamePlay>().alphaGrowthMarkered(marker);

                        int temp = goodsSupplySpaces.Count;
                        // The used slot is destroyed by its two-digit name.
                        if (buildPhaseMove.specialAction_goodsIndex < 10)
                        {
                            Destroy(GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex));
                        }
                        else
                        {
                            Destroy(GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex));
                        }


                        // Later slots are renamed one index lower so the names stay consecutive.
                        // With index 3 and temp 5, GoodsSlot04 becomes GoodsSlot03 and GoodsSlot05
                        // becomes GoodsSlot04. At i == 10 the branch gives "GoodsSlot09", keeping
                        // the padding.
                        for (int i = buildPhaseMove.specialAction_goodsIndex + 1; i < temp + 1; i++)
                        {
                            if (i < 10)
                            {
                                GameObject.Find("GoodsSlot0" + i).name = "GoodsSlot0" + (i - 1);
                            }
                            else if (i == 10)
                            {
                                GameObject.Find("GoodsSlot" + i).name = "GoodsSlot0" + (i - 1);
                            }
                            else
                            {
                                GameObject.Find("GoodsSlot" + i).name = "GoodsSlot" + (i - 1);
                            }
                        }
                    }
                    // Re-enabling the grid lets it reposition the remaining slots.
                    GameObject.Find("Goods").GetComponent<UIGrid>().enabled = true;

                }
                else if (buildPhaseMove.specialAction == BuildPhaseMove.SpecialAction.Urbanization)
                {
                    // Urbanization: a new city tile of the chosen color is placed first, then its
                    // goods, then the listed tracks.
                    int townID = buildPhaseMove.specialAction_cityIndex;
                    BoardFieldHex hex = gameState.aimanager.connectionsGraph.vertexes[townID].hex;
                    // Opens the Cities tab before placing the city tile.
                    EventDelegate.Execute(GameObject.Find("Cities").GetComponent<UIButton>().onClick);
                    int color = (int)buildPhaseMove.specialAction_cityColor;
                    GameObject city = null;

                    Vector3 cityPosition = new Vector3(VectorMap.points[hex.indX, hex.indY, 0],
                        VectorMap.points[hex.indX, hex.indY, 1], 10);

                    string railsNamed = null;
                    // Colors 0 to 4 pick the city prefab. Each instance loses its RotateRails, so
                    // it cannot be rotated.
                    switch (color)
                    {
                        case 0:
                            city = Instantiate(Resources.Load("CityIcon/RedCityTrack"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                            railsNamed = "RedCityLeftTxt";
                            Destroy(city.GetComponentInChildren<RotateRails>());
                            break;
                        case 1:
                            city = Instantiate(Resources.Load("CityIcon/YellowCityTrack"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                            railsNamed = "YellowCityLeftTxt";
                            Destroy(city.GetComponentInChildren<RotateRails>());
                            break;
                        case 2:
                            city = Instantiate(Resources.Load("CityIcon/PurpleCityTrack"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                            railsNamed = "PurpleCityLeftTxt";
                            Destroy(city.GetComponentInChildren<RotateRails>());
                            break;
                        case 3:
                            city = Instantiate(Resources.Load("CityIcon/BlueCityTrack"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                            railsNamed = "BlueCityLeftTxt";
                            Destroy(city.GetComponentInChildren<RotateRails>());
                            break;
                        case 4:
                            city = Instantiate(Resources.Load("CityIcon/GreyCityTrack"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                            railsNamed = "GreyCityLeftTxt";
                            Destroy(city.GetComponentInChildren<RotateRails>());
                            break;
                        default:
                            break;
                    }

                    // The map cell is found back from the city's world position through
                    // VectorMap.findX and findY.
                    int newerX = VectorMap.findX(cityPosition.x);
                    int newerY = VectorMap.findY(cityPosition.y, newerX);

                    // Passing true updates the city tile counters, not the rail ones.
                    RotateRails.updateTracksLeftTxt(true);


                    // Any object already mapped at this cell is destroyed and replaced by the
                    // city. This cell is indexed [newerY, newerX].
                    if (VectorMap.mappedRails[newerY, newerX] != null)
                    {
                        GameObject removeObj = VectorMap.mappedRails[newerY, newerX];
                        Destroy(removeObj);
                    }
                    VectorMap.mappedRails[newerY, newerX] = city;


                    // Pans to the city with the same viewport test and clamped MoveTowards loop.
                    camMove = true;
                    Vector3 tempVec = GetComponent< Camera >().WorldToViewportPoint(cityPosition);

                    if (tempVec.x > 0.15f && tempVec.y > 0.34f && tempVec.y < 0.75f && tempVec.x < 0.78f)
                    {
                        camMove = false;
                    }

                    while (oldCamera != Camera.main.transform.position && camMove)
                    {
                        oldCamera = Camera.main.transform.position;
                        Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(cityPosition.x, minX, maxX), Mathf.Clamp(cityPosition.y, minY, maxY), -10), Time.deltaTime * moveSpeed);
                        yield return new WaitForEndOfFrame();
                    }

                    if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
                    {
                        GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/city") as AudioClip;
                        GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
                    }
                    oldCamera = new Vector3(1f, 1f, -2f);
                    // The city is drawn at 1.3× scale and order 5 while it appears, then tweened
                    // to 1× and set to order 2.
                    city.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                    city.GetComponent<Canvas>().sortingOrder = 5;
                    city.transform.position = cityPosition;
                    // The raycaster, rotation script and event trigger are removed, so the player
                    // cannot interact with the placed city.
                    Destroy(city.GetComponent<GraphicRaycaster>());
                    Destroy(city.GetComponentInChildren<RotateRails>());
                    Destroy(city.GetComponentInChildren<UnityEngine.EventSystems.EventTrigger>());

                    TweenScale.Begin(city, 0.3f, new Vector3(1, 1, 1));

                    city.GetComponent<Canvas>().sortingOrder = 2;

                    yield return new WaitForSeconds(waitTime);


                    // Goods are added as in city growth but with no growth marker.
                    if (supplyCount != 0)
                    {
                        GameObject temp1 = Instantiate(addGoods, new Vector3(-5000, -5000, 0), Quaternion.identity) as GameObject;
                        Vector3 goodsPosition = new Vector3(VectorMap.points[hex.indX, hex.indY, 0],
                            VectorMap.points[hex.indX, hex.indY, 1], 10);
                        if (goodSupplyCount < 3)
                        {
                            if (buildPhaseMove.specialAction_goodsIndex < 10)
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                Destroy(GameObject.Find(temp1.name + "/AddGoods2"));
                            }
                            else
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                Destroy(GameObject.Find(temp1.name + "/AddGoods2"));

                            }


                        }
                        else
                        {
                            if (buildPhaseMove.specialAction_goodsIndex < 10)
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);


                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex + "/Goods2").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            }
                            else
                            {
                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods0").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods0").GetComponent<Image>().color = new Color(1, 1, 1, 1);


                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods1").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods1").GetComponent<Image>().color = new Color(1, 1, 1, 1);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().sprite =
                                    Resources.Load<Sprite>("GoodsPrefab/" +
                                     GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex + "/Goods2").GetComponent<UISprite>().spriteName);

                                GameObject.Find(temp1.name + "/AddGoods2").GetComponent<Image>().color = new Color(1, 1, 1, 1);
                            }


                        }



                        // No pan is needed here, because the goods go on the same hex the camera
                        // just moved to for the city.
                        temp1.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
                        temp1.transform.position = goodsPosition;
                        yield return new WaitForSeconds(waitTime);

                        GoodsDragDetection.goodPlace = goodsPosition;

                        for (int i = 0; i < (goodSupplyCount < 3 ? 2 : 3); i++)
                        {
                            BoardFieldHex.CityColor goodColor = BoardFieldHex.CityColor.None;
                            switch (i)
                            {
                                case 0:
                                    GoodsDragDetection.goodPlace.x -= 0.7f;
                                    break;
                                case 1:
                                    GoodsDragDetection.goodPlace.x += 1.2f;
                                    break;
                                case 2:
                                    GoodsDragDetection.goodPlace.y -= 0.7f;
                                    GoodsDragDetection.goodPlace.x -= 0.35f;
                                    break;
                            }

                            string spriteGoodName = GameObject.Find(temp1.name + "/AddGoods" + i).GetComponent<Image>().sprite.name;
                            switch (spriteGoodName)
                            {
                                case "ic_board_goods_0":
                                    goodColor = BoardFieldHex.CityColor.colorC0;
                                    break;
                                case "ic_board_goods_1":
                                    goodColor = BoardFieldHex.CityColor.colorC1;
                                    break;
                                case "ic_board_goods_2":
                                    goodColor = BoardFieldHex.CityColor.colorC2;
                                    break;
                                case "ic_board_goods_3":
                                    goodColor = BoardFieldHex.CityColor.colorC3;
                                    break;
                                case "ic_board_goods_4":
                                    goodColor = BoardFieldHex.CityColor.colorC4;
                                    break;
                            }
                            InitGoods.addGoods(hex.townID, goodColor, hex.indX, hex.indY);
                        }

                        Destroy(temp1);
                        InitGoods.goodsPlacement(true);



                        // As in city growth, the used slot is destroyed and later slots are
                        // renamed down by one.
                        int temp = goodsSupplySpaces.Count;
                        if (buildPhaseMove.specialAction_goodsIndex < 10)
                        {
                            Destroy(GameObject.Find("GoodsSlot0" + buildPhaseMove.specialAction_goodsIndex));
                        }
                        else
                        {
                            Destroy(GameObject.Find("GoodsSlot" + buildPhaseMove.specialAction_goodsIndex));
                        }


                        for (int i = buildPhaseMove.specialAction_goodsIndex + 1; i < temp + 1; i++)
                        {
                            if (i < 10)
                            {
                                GameObject.Find("GoodsSlot0" + i).name = "GoodsSlot0" + (i - 1);
                            }
                            else if (i == 10)
                            {
                                GameObject.Find("GoodsSlot" + i).name = "GoodsSlot0" + (i - 1);
                            }
                            else
                            {
                                GameObject.Find("GoodsSlot" + i).name = "GoodsSlot" + (i - 1);
                            }
                        }
                    }
                    GameObject.Find("Goods").GetComponent<UIGrid>().enabled = true;

                    // Switches back to the Tracks tab and lays the listed tiles after the city is
                    // in place.
                    EventDelegate.Execute(GameObject.Find("Tracks").GetComponent<UIButton>().onClick);
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i].txt != null)
                        {
                            Debug.Log("String");
                            TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6F, 1F);
                            GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Message").GetComponent<UILabel>().text = list[i].txt;
                            GameObject.Find("TutorialMessageMenu/TTutorialMessage/MessageBox/Title").GetComponent<UILabel>().text = Localization.Get("PopupHint");

                            yield return new WaitForSeconds(0.6f);
                            bool clicked1 = false;

                            while (!clicked1)
                            {
                                if (Input.GetMouseButton(0))
                                {
                                    clicked1 = true;
                                }
                                yield return new WaitForEndOfFrame();
                            }

                            TweenAlpha.Begin(GameObject.Find("TutorialMessageMenu"), 0.6F, 0F);
                        }
                        else
                        {
                            Vector3 newPosition = new Vector3(VectorMap.points[list[i].whereX, list[i].whereY, 0],
                                VectorMap.points[list[i].whereX, list[i].whereY, 1], 0);
                            camMove = true;

                            // tempVec is the variable declared for the city pan and is reused
                            // here.
                            tempVec = GetComponent< Camera >().WorldToViewportPoint(newPosition);

                            if (tempVec.x > 0.15f && tempVec.y > 0.34f && tempVec.y < 0.75f && tempVec.x < 0.78f)
                            {
                                camMove = false;
                            }

                            while (oldCamera != Camera.main.transform.position && camMove)
                            {
                                oldCamera = Camera.main.transform.position;
                                Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(newPosition.x, minX, maxX), Mathf.Clamp(newPosition.y, minY, maxY), -10), Time.deltaTime * moveSpeed);
                                yield return new WaitForEndOfFrame();
                            }
                            oldCamera = new Vector3(1f, 1f, -2f);

                            int index = list[i].indAtRailTailArray;

                            RailTail railTail = gameState.railsDictionary.railTiles[index];
                            int side = (int)list[i].side;
                            GameObject rail = findRail(index, side);
                            Vector3 rotation = findRailRotation(list[i].rotation);

                            Destroy(rail.GetComponent<GraphicRaycaster>());
                            Destroy(rail.GetComponentInChildren<UnityEngine.EventSystems.EventTrigger>());
                            rail.GetComponentInChildren<RotateRails>().bot = true;

                            rail.GetComponent<Canvas>().sortingOrder = 3;
                            string railName = checkCityTracks(rail.name);
                            int newX = VectorMap.findX(newPosition.x);
                            int newY = VectorMap.findY(newPosition.y, newX);



                            RotateRails.updateTracksLeftTxt(false);
                            rail.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                            string railNamed = rail.name;
                            string newValue = string.Empty;
                            string oldValue = "(Clone)";
                            string result = railNamed.Replace(oldValue, newValue);

                            rail.transform.Find(result).gameObject.GetComponent<RectTransform>().transform.eulerAngles = rotation;

                            Image railRender = rail.GetComponentInChildren<Image>();
                            railRender.color = new Color(1, 1, 1, 0);

                            rail.transform.position = newPosition;



                            float trans = 0f;
                            StartCoroutine(rail.GetComponentInChildren<RotateRails>().animateCoin(list[i].whereY, list[i].whereX, hexType[i]));

                            if (VectorMap.mappedRails[list[i].whereX, list[i].whereY] != null)
                            {
                                GameObject removeObj = VectorMap.mappedRails[list[i].whereX, list[i].whereY];
                                Destroy(removeObj);
                            }
                            VectorMap.mappedRails[list[i].whereX, list[i].whereY] = rail;
                            while (railRender.color.a < 1)
                            {
                                trans += alphaTrans;
                                railRender.color = new Color(1, 1, 1, trans);

                                yield return new WaitForSeconds(0.1f);
                            }

                            while (rail.GetComponentInChildren<RotateRails>().blockMove)
                            {
                                yield return new WaitForEndOfFrame();
                            }


                            TweenScale.Begin(rail, 0.3f, new Vector3(1f, 1f, 1));
                            TweenScale.Begin(rail.transform.Find(result).gameObject, 0.3f, new Vector3(1f, 1f, 1));
                            StartCoroutine(rail.GetComponentInChildren<RotateRails>().buildTrackAnimate(gameState, list[i].calculateBuildCost(gameState)));
                            rail.GetComponentInChildren<RotateRails>().animatingTrack = true;

                            while (rail.GetComponentInChildren<RotateRails>().animatingTrack)
                            {
                                yield return new WaitForEndOfFrame();
                            }

                            Destroy(rail.GetComponentInChildren<RotateRails>());
                            int temp = int.Parse(GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text);
                            temp--;
                            GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = temp.ToString();

                            rail.GetComponent<Canvas>().sortingOrder = 1;

                            yield return new WaitForSeconds(waitTime);
                        }
                    }


                }
            }
            // botPass is true while the AI presses FinishTurn. It is reset to false after the
            // step.
            FinishTurn.botPass = true;
            EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("FinishTurn").GetComponent<UIButton>().onClick);
            yield return new WaitForSeconds(waitTime);

        }
        else
        {
            // With no move from the search, build is called for the current player with a null
            // move and nothing is animated.
            bool resultTest = gameState.build(gameState.currentPlayer, buildPhaseMove);


            if (!resultTest)
            {

                Debug.Log("Rails did not build");
                yield return false;

            }

        }

        FinishTurn.botPass = false;
    }

    /// <summary>
    /// Confirms the capital amount by pressing LoanBtn.
    /// </summary>
    IEnumerator buyCapitalCoroutine(int result)
    {
        while (locked) yield return new WaitForSeconds(0.1f);
        GameState gameState = GameStateSingleton.getInstance();

        EventDelegate.Execute(GameObject.Find("LoanBtn").GetComponent<UIEventTrigger>().onPress);
        yield return new WaitForSeconds(pressTime);
        EventDelegate.Execute(GameObject.Find("LoanBtn").GetComponent<UIEventTrigger>().onRelease);
        EventDelegate.Execute(GameObject.Find("LoanBtn").GetComponent<UIButton>().onClick);

        yield return new WaitForSeconds(waitTime);
    }

    /// <summary>
    /// Clicks the loan increase arrow once for each unit from currentCapital up to result, then
    /// chains to the confirm press. For example, result 3 gives three clicks. Result 0 gives none
    /// but still confirms.
    /// </summary>
    IEnumerator animateCapital(int result, int currentCapital)
    {
        while (locked) yield return new WaitForSeconds(0.1f);
        for (int i = currentCapital; i < result; i++)
        {
            EventDelegate.Execute(GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("LoanCanvas/IncreaseArrow").GetComponent<UIButton>().onClick);
            yield return new WaitForSeconds(clickWait);

        }
        StartCoroutine("buyCapitalCoroutine", result);
    }

    /// <summary>
    /// Either passes or raises the bid to the AI's value and confirms it.
    /// </summary>
    IEnumerator bidCoroutine(int bid, int currentBid)
    {
        while (locked) yield return new WaitForSeconds(0.1f);
        GameState gameState = GameStateSingleton.getInstance();

        // A bid of -1 presses PassBtn, then BidBtn.
        if (bid == -1)
        {
            EventDelegate.Execute(GameObject.Find("PassBtn").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("PassBtn").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("PassBtn").GetComponent<UIButton>().onClick);

            yield return new WaitForSeconds(waitTime);
            EventDelegate.Execute(GameObject.Find("BidBtn").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("BidBtn").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("BidBtn").GetComponent<UIButton>().onClick);
            yield return new WaitForSeconds(waitTime);
        }
        else
        {
            // Clicks from currentBid up to bid. makeMove passes the minimum level minus one, so
            // one more click than the raise above the minimum is made.
            for (int i = currentBid; i < bid; i++)
            {
                EventDelegate.Execute(GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIEventTrigger>().onPress);
                yield return new WaitForSeconds(pressTime);
                EventDelegate.Execute(GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIEventTrigger>().onRelease);
                EventDelegate.Execute(GameObject.Find("BidCanvas/IncreaseArrow").GetComponent<UIButton>().onClick);
                yield return new WaitForSeconds(clickWait);

            }

            EventDelegate.Execute(GameObject.Find("BidBtn").GetComponent<UIEventTrigger>().onPress);
            yield return new WaitForSeconds(pressTime);
            EventDelegate.Execute(GameObject.Find("BidBtn").GetComponent<UIEventTrigger>().onRelease);
            EventDelegate.Execute(GameObject.Find("BidBtn").GetComponent<UIButton>().onClick);
            yield return new WaitForSeconds(waitTime);
        }
    }

    /// <summary>
    /// Selects the action card by number, then presses TakeBtn to take it. actionCardSelected is
    /// set in Setloan after the card's click delegates have run.
    /// </summary>
    IEnumerator actionCardCoroutine(int actionIndex)
    {
        while (locked) yield return new WaitForSeconds(0.1f);
        GameState gameState = GameStateSingleton.getInstance();
        yield return new WaitForSeconds(pressTime);
        // The card is chosen through its click delegate alone, with no press or release.
        EventDelegate.Execute(GameObject.Find("ActionCard" + (actionIndex)).GetComponent<UIButton>().onClick);
        Setloan.actionCardSelected = actionIndex;
        Setloan.actionCardSelected = actionIndex;
        yield return new WaitForSeconds(waitTime);
        EventDelegate.Execute(GameObject.Find("TakeBtn").GetComponent<UIEventTrigger>().onPress);
        yield return new WaitForSeconds(pressTime);
        EventDelegate.Execute(GameObject.Find("TakeBtn").GetComponent<UIEventTrigger>().onRelease);
        EventDelegate.Execute(GameObject.Find("TakeBtn").GetComponent<UIButton>().onClick);
        yield return new WaitForSeconds(waitTime);

    }

    /// <summary>
    /// Maps a tile index from 0 to 12 and a side to a rail prefab, instantiated off screen at (-50,
    /// -50) with this object's rotation. Side 0 loads one orientation of the pair and any other
    /// value loads the mirrored one.
    /// </summary>
    GameObject findRail(int index, int side)
    {
        switch (index)
        {
            case 0:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/21-22"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/22-21"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 1:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/T21-T22"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/T22-T21"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 2:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/23-T23"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/T23-23"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 3:
                // Index 3 has a single prefab, so the side is ignored.
                return Instantiate(Resources.Load("RailPrefab/T11"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
            case 4:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/42-T41"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/T41-42"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 5:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/T31-T34"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/T34-T31"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 6:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/T42-41"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/41-T42"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 7:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/43-T43"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/T43-43"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 8:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/T32-T33"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/T33-T32"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 9:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/44-45"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/45-44"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 10:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/44-47"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/47-44"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 11:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/47-46"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/46-47"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            case 12:
                if (side == 0)
                {
                    return Instantiate(Resources.Load("RailPrefab/45-46"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
                else
                {
                    return Instantiate(Resources.Load("RailPrefab/46-45"), new Vector3(-50, -50, 0), transform.rotation) as GameObject;
                }
            default: ;
                // An index outside 0 to 12 returns null.
                return null;
        }
    }

    /// <summary>
    /// Maps an instantiated tile's name to the name of its remaining-count label. For rail tiles it
    /// also sets gameState.currentRailTail.index to the tile's index from findRail. Both
    /// orientations of a pair map to the same label and index.
    /// </summary>
    string checkCityTracks(string railName)
    {
        GameState gameState = GameStateSingleton.getInstance();
        switch (railName)
        {
            // City tile names return their label without changing currentRailTail.
            case "RedCityTrack(Clone)":
                return "RedCityLeftTxt";
            case "YellowCityTrack(Clone)":
                return "YellowCityLeftTxt";
            case "PurpleCityTrack(Clone)":
                return "PurpleCityLeftTxt";
            case "BlueCityTrack(Clone)":
                return "BlueCityLeftTxt";
            case "GreyCityTrack(Clone)":
                return "GreyCityLeftTxt";
            case "21-22(Clone)":
                gameState.currentRailTail.index = 0;
                return "21-22LeftTxt";
            case "22-21(Clone)":
                gameState.currentRailTail.index = 0;
                return "21-22LeftTxt";
            case "T21-T22(Clone)":
                gameState.currentRailTail.index = 1;
                return "T21-T22LeftTxt";
            case "T22-T21(Clone)":
                gameState.currentRailTail.index = 1;
                return "T21-T22LeftTxt";
            case "23-T23(Clone)":
                gameState.currentRailTail.index = 2;
                return "23-T23LeftTxt";
            case "T23-23(Clone)":
                gameState.currentRailTail.index = 2;
                return "23-T23LeftTxt";
            case "T11(Clone)":
            // "-(Clone)" is treated the same as T11 and sets index 3.
            case "-(Clone)":
                gameState.currentRailTail.index = 3;
                return "T11LeftTxt";
            case "42-T41(Clone)":
                gameState.currentRailTail.index = 4;
                return "42-T41LeftTxt";
            case "T41-42(Clone)":
                gameState.currentRailTail.index = 4;
                return "42-T41LeftTxt";
            case "T31-T34(Clone)":
                gameState.currentRailTail.index = 5;
                return "T31-T34LeftTxt";
            case "T34-T31(Clone)":
                gameState.currentRailTail.index = 5;
                return "T31-T34LeftTxt";
            case "T42-41(Clone)":
                gameState.currentRailTail.index = 6;
                return "T42-41LeftTxt";
            case "41-T42(Clone)":
                gameState.currentRailTail.index = 6;
                return "T42-41LeftTxt";
            case "43-T43(Clone)":
                gameState.currentRailTail.index = 7;
                return "43-T43LeftTxt";
            case "T43-43(Clone)":
                gameState.currentRailTail.index = 7;
                return "43-T43LeftTxt";
            case "T32-T33(Clone)":
                gameState.currentRailTail.index = 8;
                return "T32-T33LeftTxt";
            case "T33-T32(Clone)":
                gameState.currentRailTail.index = 8;
                return "T32-T33LeftTxt";
            case "44-45(Clone)":
                gameState.currentRailTail.index = 9;
                return "44-45LeftTxt";
            case "45-44(Clone)":
                gameState.currentRailTail.index = 9;
                return "44-45LeftTxt";
            case "44-47(Clone)":
                gameState.currentRailTail.index = 10;
                return "44-47LeftTxt";
            case "47-44(Clone)":
                gameState.currentRailTail.index = 10;
                return "44-47LeftTxt";
            case "47-46(Clone)":
                gameState.currentRailTail.index = 11;
                return "47-46LeftTxt";
            case "46-47(Clone)":
                gameState.currentRailTail.index = 11;
                return "47-46LeftTxt";
            case "45-46(Clone)":
                gameState.currentRailTail.index = 12;
                return "45-46LeftTxt";
            case "46-45(Clone)":
                gameState.currentRailTail.index = 12;
                return "45-46LeftTxt";
            default:
                // An unknown name returns null and leaves currentRailTail unchanged.
                return null;
        }
    }

    /// <summary>
    /// Turns a rotation step into a Z angle that goes down by 60° per step. Step 1 gives 300 and
    /// step 2 gives 240. Steps outside 0 to 5 give 0, the same as step 0.
    /// </summary>
    Vector3 findRailRotation(int rotation)
    {
        switch (rotation)
        {
            case 0:
                return new Vector3(0, 0, 0);
            case 1:
                return new Vector3(0, 0, 300);
            case 2:
                return new Vector3(0, 0, 240);
            case 3:
                return new Vector3(0, 0, 180);
            case 4:
                return new Vector3(0, 0, 120);
            case 5:
                return new Vector3(0, 0, 60);
            default:
                return new Vector3(0, 0, 0);
        }
    }
}
