/*
 * Drives one rail or city tile that the player drags onto the hex board. The tile follows the
 * pointer, turns in 60-degree steps, snaps to the nearest grid point and, on a quick click,
 * commits the build to the shared game state. Update polls the mouse each frame and runs
 * animations chosen by flags: positionChanging snaps to the grid, a pick-up check sets handled,
 * and rotateChanging turns the tile toward rotationAngle. The pointer callbacks set those flags.
 * onClick validates through checkValidPosition, then calls buildTrack or buildCity and starts the
 * cost coroutines. Static flags and VectorMap.mappedRails are shared across tiles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class RotateRails : MonoBehaviour {
    private static String[] cityRails = { "RedCityLeftTxt", "YellowCityLeftTxt", "PurpleCityLeftTxt",
                                          "BlueCityLeftTxt", "GreyCityLeftTxt" };

    private static String[] trackRails = { "21-22LeftTxt", "T21-T22LeftTxt", "23-T23LeftTxt", "T11LeftTxt",
                                           "42-T41LeftTxt", "T31-T34LeftTxt","T42-41LeftTxt", "43-T43LeftTxt",
                                           "T32-T33LeftTxt", "44-45LeftTxt", "44-47LeftTxt", "47-46LeftTxt",
                                           "45-46LeftTxt"};

    /// <summary>
    /// Window in seconds for a click. onClick accepts a press only if it ends within 0.2 s of the
    /// clickTime that onPointerDown stored, unless bypass is set.
    /// </summary>
    private const float clickDelta = .2f;//max time bethween press to click
    private const float clickDeltaAnim = .6f;
    /// <summary>
    /// World units per second for the grid snap. Update multiplies it by 8 for the camera pan and
    /// by 5 for the slide back to currentPosition.
    /// </summary>
    private float animSpeed = 5.5f;
    private float waitTime = 1f;
    /// <summary>
    /// Lets Update start pulseRails exactly once, on its first frame as a non-bot tile.
    /// </summary>
    private bool firstRun = true;

    private CamerRoll cam;
    private GoodsPanel goodsPanelVisibility;

    private float clickTime;//time when onClick was triggered
    private float clickTimeCam;//time when camera was updated

    private Vector2 movement;
    /// <summary>
    /// active means the tile is live and can turn or be placed. handled means it has been picked up
    /// and its parent follows the pointer in onDrag. city disables rotation and switches onClick to
    /// city building. bot makes Update return at once.
    /// </summary>
    public bool active, city, handled, bot;

    /// <summary>
    /// positionChanging runs the grid snap and rotateChanging runs the turn toward rotationAngle.
    /// bypass lets onClick place without the click window. click and offClick track a press that is
    /// still held. firstTouch makes a snap compute its rotation and start animateCoin only once.
    /// </summary>
    private bool positionChanging, invalidPlace, rotateChanging, start, bypass, newRail, offClick, click, dragging, firstTouch;
    public bool blockMove;

    /// <summary>
    /// rotationAngle is the target angle from fixPosition or from the best rotation.
    /// clickedPosition is the world point the grid snap aims at. currentPosition is the fallback
    /// point when a snap lands on an invalid cell.
    /// </summary>
    private Vector3 rotationAngle, clickedPosition, startCamPos, currentPosition;
    private Canvas railCanvas;

    /// <summary>
    /// xRadius and yRadius are the pointer's distance from the tile centre on each axis, refreshed
    /// on each unblocked frame. currentMouse and currentRotated are the pointer angle and the tile
    /// angle captured when the press began.
    /// </summary>
    private float xRadius, yRadius, currentRotated, currentMouse;
    /// <summary>
    /// currentT is the board column and currentG the row, both stored by checkValidPosition.
    /// rotation is the 0–5 index that fixPosition derives and buildTrack receives.
    /// </summary>
    private int currentT, currentG, rotation;

    private String subRailCount;

    private int onStartRotation;
    private bool down, invalidPos, animatingError;
    public bool animatingTrack;
    /// <summary>
    /// Static and shared by every tile: true while a cost label from minusAmount is on screen.
    /// </summary>
    private static bool minus;

    /// <summary>
    /// onClick sets this on entry. It stays true once the tile is built, which blocks later onClick
    /// and onDrag calls for this tile.
    /// </summary>
    private bool inOnClick;

    /// <summary>
    /// Becomes true when onClick commits the tile, which ends pulseRails.
    /// </summary>
    private bool built;
    /// <summary>
    /// Static. Once a city has been placed while goods supply spaces remain, placing a rail no
    /// longer enables the finish-turn button.
    /// </summary>
    public static bool cityPlaced;

    private int railRotationIndex;
    private Vector3 railRotation;

    // Use this for initialization
    void Start() {
        // positionChanging makes the first Update snap the tile to the grid. start makes the first
        // unpressed frame take clickedPosition from the tile's own position before the snap reads
        // it, because the mouse block in Update runs ahead of the snap block.
        goodsPanelVisibility = GameObject.Find("QuickOptions").GetComponent<GoodsPanel>();
        start = true;
        newRail = true;
        invalidPlace = false;
        active = true;
        bypass = rotateChanging;
        positionChanging = true;
        railCanvas = gameObject.transform.GetComponentInParent<Canvas>();
        cam = Camera.main.GetComponent<CamerRoll>();
        // The slightly enlarged scale marks an unplaced tile; placement tweens it back to 1.
        transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    public void setCityTrackIndex(int index) {
        // Static on GamePlay. The index is later cast to BoardFieldHex.CityColor for
        // buildCity_check and buildCity.
        GamePlay.cityTrackIndex = index;
    }

    public void setRailCountName(String name) {
        subRailCount = name;
    }

    /// <summary>
    /// Works in two modes. An active, unpicked rail turns around its centre to follow the pointer.
    /// A picked-up tile moves its parent to the pointer. The call is ignored while moves are
    /// blocked, while an error shows, or once onClick has run.
    /// </summary>
    public void onDrag() {
        if (blockMove || animatingError || inOnClick)
            return;

        if (active && !handled && !city) {
            // True when the pointer is more than 2 units from the centre on either axis, so a
            // press near the centre never turns the tile.
            if ((xRadius > 2 && yRadius > 2) || (xRadius > 2 || yRadius > 2)) {
                dragging = true;
                if (Input.GetButton("Fire1") || Input.touchCount > 0) {
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 mousePos = new Vector3(position.x, position.y, 0);

                    Vector3 offset = mousePos - transform.position;

                    // The turn is relative: the pointer angle now, minus the pointer angle at the
                    // press, plus the tile angle at the press. For example, a press at 90° with
                    // the tile at 60° and the pointer now at 120° gives 120 − 90 + 60 = 90°. The
                    // factor 360/(2π) converts radians to degrees.
                    float angle = Mathf.Atan2(offset.y, offset.x) * (360 / (2 * Mathf.PI)) - currentMouse + currentRotated;

                    Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
                    transform.rotation = rotation;
                }
            }
        } else if (handled) {
            // clickedPosition follows the pointer so that, after release, the grid snap in Update
            // aims at the point where the tile was dropped.
            clickedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.parent.position = new Vector3(clickedPosition.x, clickedPosition.y, 0);
        }
    }

    private void dragCamera() {
        if (animatingError)
            return;

        Vector3 camPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        Vector3 offset = Camera.main.ScreenToWorldPoint(Camera.main.transform.position) - Camera.main.ScreenToWorldPoint(transform.position);

        if (offset.x > 0.5 || offset.x < -.5 || offset.y > .25 || offset.y < -.25) {
            Vector3 move = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(camPos.x, camPos.y,
                Camera.main.transform.position.z), animSpeed * Time.deltaTime);

            Camera.main.transform.position = move;
            transform.position = new Vector3(camPos.x, camPos.y, 0);
        }
    }

    /// <summary>
    /// Ends a press. A drag or carry gets its angle snapped. A tile dropped back on the panel is
    /// discarded. A carried tile is handed back to the grid snap.
    /// </summary>
    public void onPointerUp() {
        if (blockMove || animatingError)
            return;

        // A tile that is already placed is rechecked across all six rotations. This updates
        // invalidPlace and shows the error text if no rotation is legal.
        if (!active) {
            checkValidPosition(false);
        }
        // Marks the press as ended, so the pick-up check in Update stops matching.
        offClick = true;

        if (dragging || handled) {
            click = false;
            dragging = false;
            fixPosition();
            // A release within 2 units of the centre, over the container or over an object whose
            // name contains Rail or City, counts as dropping the tile back. The shared drag state
            // is cleared, and both the tile and its parent are destroyed.
            if (UICamera.hoveredObject != null && ((UICamera.hoveredObject.name == "Container" && xRadius < 2 && yRadius < 2) || (UICamera.hoveredObject.name.Contains("Rail") && xRadius < 2 && yRadius < 2) ||
               (UICamera.hoveredObject.name.Contains("City") && xRadius < 2 && yRadius < 2))) {
                UIDragDropItem.disabled = false;
                UIDragDropItem.itemActive = false;
                TrackController.setCurrentTrack(null);
                ADrag.currentRail = null;
                GamePlay.onGui = false;
                Destroy(gameObject);
                Destroy(transform.parent.gameObject);
            }
            // A carried tile becomes active again. positionChanging then makes Update snap it to
            // the cell under clickedPosition.
            if (handled) {
                active = true;
                handled = false;
                positionChanging = true;
            }
        }
        clickTimeCam = Time.time;
    }

    public void setRotation(int rot) {
        onStartRotation = rot;
    }

    /// <summary>
    /// Pulses the scale between 1.4 and 1 with one-second tweens until built becomes true. built is
    /// checked between the two halves, so a placement mid-pulse stops the loop. The method ends
    /// with a final tween back to 1.
    /// </summary>
    IEnumerator pulseRails() {

        while (!built) {
            TweenScale.Begin(gameObject, 1, new Vector3(1.4f, 1.4f, 1.4f));
            yield return new WaitForSeconds(1f);
            if (built)
                yield break;
            TweenScale.Begin(gameObject, 1, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(1f);
        }
        TweenScale.Begin(gameObject, 1, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Per-frame driver, skipped for bot tiles. The order matters: pointer state is read first,
    /// then the grid snap runs, then the pick-up check, and last either the turn animation or
    /// onDrag. The turn branch wins whenever rotateChanging is set on an active rail.
    /// </summary>
    void Update() {
        if (bot)
            return;

        if (firstRun) {
            firstRun = false;
            StartCoroutine(pulseRails());
        }

        bool dragActive = false;

        if (!blockMove) {
            // Per-axis world distances between the pointer and the tile centre. They gate turning,
            // pick-up and dropping back.
            Vector3 dragPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            xRadius = Mathf.Abs(dragPos.x - transform.position.x);
            yRadius = Mathf.Abs(dragPos.y - transform.position.y);

            if (Input.GetMouseButton(0)) {
                // Only on the first frame of a press: record the tile angle and the pointer angle
                // that onDrag measures against.
                if (!down)
                {
                    currentRotated = transform.localRotation.eulerAngles.z;
                    Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 mousePos = new Vector3(position.x, position.y, 0);

                    Vector3 offset = mousePos - transform.position;

                    currentMouse = Mathf.Atan2(offset.y, offset.x) * (360 / (2 * Mathf.PI));
                }
                down = true;
                // A press far from the tile, beyond 13.4 units horizontally or 6.8 vertically,
                // sets bypass so that a later onClick places the tile without the click-time
                // window.
                if ((active && xRadius > 13.4 && yRadius > 6.8) || (active && xRadius > 13.4) || (active && yRadius > 6.8)) {
                    bypass = true;
                }
                dragActive = true;
            } else {
                down = false;
                // On the first unpressed frame after Start, the snap target is the tile's own
                // spawn position.
                if (start) {
                    clickedPosition = transform.position;
                    start = false;
                } else {

                }
                dragActive = false;
            }
            // On release, snap the angle to a multiple of 60 and let the turn animation run toward
            // it.
            if (Input.GetMouseButtonUp(0)) {
                fixPosition();
                rotateChanging = true;
            }
        }

        // Grid snap. clickedPosition is mapped to a column (intX) and a row (intY). While the snap
        // runs, both input systems are off so no click lands mid-move. The camera pans toward the
        // tile, clamped to the CamerRoll bounds.
        if (positionChanging) {
            int intX = VectorMap.findX(clickedPosition.x);
            int intY = VectorMap.findY(clickedPosition.y, intX);

            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
            GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;

            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Mathf.Clamp(transform.position.x, cam.minX, cam.maxX), Mathf.Clamp(transform.position.y, cam.minY, cam.maxY), Camera.main.transform.position.z), animSpeed * Time.deltaTime * 8);

            // invalidPos latches after a failed check, so the check and its error animation do not
            // repeat on every frame of the slide back.
            if (!invalidPos)
                checkValidPosition(false);

            if (!invalidPlace && !invalidPos) {
                // Once per snap: ask the game state for the rotation that fits best at this cell,
                // turn toward it, and start the cost animation. The z value is made positive so
                // the turn animation compares angles in the 0–360 range.
                if (!firstTouch) {
                    railRotationIndex = checkRotation(intY, intX);
                    // ADrag.rotationRail converts the index into the rotation vector used as the
                    // new target.
                    railRotation = ADrag.rotationRail(railRotationIndex);
                    railRotation.z = Mathf.Abs(railRotation.z);
                    currentRotated = railRotation.z;
                    rotationAngle = railRotation;
                    rotateChanging = true;
                    firstTouch = true;
                    // NoAxcess leaves the hex's land type unchanged. The coroutine blocks moves
                    // until its animation ends.
                    StartCoroutine(animateCoin(intX, intY, BoardFieldHex.LandType.NoAxcess));//call animateCoin method with landtype parameter if building on swamp or forest
                }
                // On a valid cell, move the parent toward the grid point and remember each step as
                // the fallback position.
                transform.parent.position = Vector3.MoveTowards(transform.parent.position, new Vector3(VectorMap.points[intY, intX, 0], VectorMap.points[intY, intX, 1], 0), animSpeed * Time.deltaTime);
                currentPosition = transform.parent.position;
            } else {
                // On an invalid cell, slide back to the last valid position at five times the
                // speed.
                transform.parent.position = Vector3.MoveTowards(transform.parent.position, currentPosition, animSpeed * Time.deltaTime * 5);
                invalidPos = true;
            }
            // The snap ends when the parent reaches the grid point, or, after an invalid check,
            // the fallback point. MoveTowards returns the target itself on its final step, so the
            // comparison is met. Input is then switched back on.
            if (transform.parent.position == new Vector3(VectorMap.points[intY, intX, 0], VectorMap.points[intY, intX, 1], 0) || (invalidPos && transform.parent.position == currentPosition)) {
                positionChanging = false;
                invalidPos = false;
                GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
                GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
                firstTouch = false;
            }
        }

        // Pick-up check. The press must still be held, within 1.7 units of the centre, with no
        // drag begun. If the pointer angle has changed by more than 5 degrees since the press and
        // the camera's absolute coordinates moved by less than 2, the tile is lifted. It then
        // draws above other tiles (sorting order 10), grows to 1.2 and switches to handled.
        if (click && !offClick && xRadius <= 1.7 && yRadius <= 1.7 && !dragging) {
            if (inOnClick)
                return;

            Vector2 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 mousePos = new Vector3(position.x, position.y, 0);

            Vector3 offset = mousePos - transform.position;

            float angle = Mathf.Atan2(offset.y, offset.x) * (360 / (2 * Mathf.PI));

            if (((Mathf.Abs(Mathf.Abs(currentMouse) - Mathf.Abs(angle)) > 5) || (Mathf.Abs(Mathf.Abs(angle) - Mathf.Abs(currentMouse)) > 5))) {
                clickTime = 0;

                Vector3 camPos = Camera.main.transform.position;
                if (Mathf.Abs(startCamPos.x) - Mathf.Abs(camPos.x) < 2 && Mathf.Abs(startCamPos.x) - Mathf.Abs(camPos.x) > -2 &&
                    Mathf.Abs(startCamPos.y) - Mathf.Abs(camPos.y) < 2 && Mathf.Abs(startCamPos.y) - Mathf.Abs(camPos.y) > -2) {
                    railCanvas.sortingOrder = 10;
                    click = false;
                    handled = true;
                    transform.localScale = new Vector3(1.2f, 1.2f, 1.1f);
                }
            }
        }
        // Turns the tile up to 10 degrees per frame toward rotationAngle, taking the shorter way.
        // rot is the gap from the current angle to the target, wrapped into 0–359. Above 180 the
        // tile turns down; otherwise it turns up. A target shifted by 360 lets it cross the 0/360
        // seam.
        if (rotateChanging && active && !city) {
            int rotz = (int)rotationAngle.z;
            int rotThis = (int)transform.eulerAngles.z;
            int rot = rotz - rotThis;

            if (rot < 0)
                rot = rot + 360;

            if (rotz != rotThis) {
                // For example, with target 0 and current 300: rot = −300 + 360 = 60, so the tile
                // aims at 360 and climbs 300, 310 and so on. With target 300 and current 0: rot =
                // 300, so it aims at −60 and descends, and reads back as 350 on the next frame.
                if (rot > 180) {
                    if (transform.eulerAngles.z > rotationAngle.z)
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, new Vector3(0, 0, rotationAngle.z), 10f);
                    else
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, new Vector3(0, 0, rotationAngle.z - 360), 10f);
                } else {
                    if (transform.eulerAngles.z < rotationAngle.z)
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, new Vector3(0, 0, rotationAngle.z), 10f);
                    else
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, new Vector3(0, 0, rotationAngle.z + 360), 10f);
                }
            }
            // When the whole-degree angles match, the animation ends. onPointerUp then runs, which
            // records the release time and finishes any drag or carry still under way.
            if (rotz == rotThis) {
                rotateChanging = false;
                onPointerUp();
            }

        } else if ((active && dragActive && xRadius > 2 && yRadius > 2) || (active && dragActive && xRadius > 2) || (active && dragActive && yRadius > 2)) {
            onDrag();
        }
    }

    /// <summary>
    /// Starts a press. It stores the tile and camera positions for the pick-up and fallback logic,
    /// stops any snap or turn in progress, and opens the click window by stamping clickTime.
    /// </summary>
    public void onPointerDown() {
        if (blockMove || animatingError)
            return;

        currentPosition = transform.position;
        startCamPos = Camera.main.transform.position;
        offClick = false;
        rotateChanging = false;
        positionChanging = false;
        click = true;
        clickTime = Time.time;

    }

    /// <summary>
    /// Returns the rotation index that the game state reports as best for a rail at row g, column
    /// t, using the current tail and side. A city always gets 0. Update passes the snap cell here.
    /// </summary>
    private int checkRotation(int g, int t) {
        GameState gameState = GameStateSingleton.getInstance();
        if (!city) {
            ErrorBuildTrack error = gameState.buildTrack_check(gameState.currentPlayer, g, t, gameState.currentRailTail, gameState.currentRailTailIsTop);

            return error.bestRotation;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Shows the error message and keeps input, plus the finish and revert colliders, off while it
    /// is visible. The hold is 0.5 + 2 × SliderValue seconds plus the 0.8 s fade-in. For example, a
    /// slider of 0.5 gives 1.5 + 0.8 = 2.3 s before the fade-out starts. A missing PlayerPrefs key
    /// reads as 0, which gives 1.3 s.
    /// </summary>
    IEnumerator buildTrackErrorAnimation(String message) {

        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
        GameObject.Find("FinishTurn").GetComponent<Collider>().enabled = false;
        GameObject.Find("RevertBtn").GetComponent<Collider>().enabled = false;

        float waitTime = 0.5f + (PlayerPrefs.GetFloat("SliderValue") * 2);
        // While animatingError is set, the pointer callbacks, onDrag and onClick return early,
        // until the fade-out begins.
        animatingError = true;
        GameObject.Find("InvalidTurnTxt").GetComponent<UILabel>().text = message;
        TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), 0.8f, 1f);

        yield return new WaitForSeconds(waitTime + 0.8f);
        TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), 0.8f, 0f);
        animatingError = false;

        GameObject.Find("FinishTurn").GetComponent<Collider>().enabled = true;
        GameObject.Find("RevertBtn").GetComponent<Collider>().enabled = true;
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
    }

    /// <summary>
    /// Runs after a rail is committed. It flags Setloan to wait, shows the cost label through
    /// minusAmount, plays the build sound if effects are on, then shrinks and fades the cost icon
    /// over 0.4 s. Afterwards it removes the icons, the raycaster and the event trigger, so the
    /// tile takes no more input.
    /// </summary>
    public IEnumerator buildTrackAnimate(GameState gameState, int railCost) {
        GameObject.Find("GamePlay").GetComponent<Setloan>().waitAnimate = true;
        Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
        // The label coroutine runs on this component alongside this one. minus stays true until
        // that coroutine finishes, about 0.8 s later.
        StartCoroutine(minusAmount(gameState, railCost));
        minus = true;

        float scale = 1f;

        if (Camera.main.GetComponent<AudioPlaySource>().isEffects()) {
            GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/building rails") as AudioClip;
            GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
        }

        Color c = transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().color;
        c.a = 0;

        TweenScale.Begin(transform.parent.Find("CostImg").gameObject, 0.4f, new Vector3(0.4f, 0.4f, 0.4f));
        TweenAlpha.Begin(transform.parent.Find("CostImg").gameObject, 0.4f, 0);

        yield return new WaitForSeconds(0.4f);

        animatingTrack = false;
        Destroy(transform.parent.Find("CostImg").gameObject);
        Destroy(transform.parent.Find("LandTypeImg").gameObject);
        // Without the raycaster and the event trigger, this tile no longer receives pointer
        // events.
        Destroy(transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>());
        Destroy(transform.GetComponent<UnityEngine.EventSystems.EventTrigger>());
        // The script is removed only when the current player is human; otherwise it stays on the
        // tile.
        if (gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
            Destroy(this);
    }

    /// <summary>
    /// Spawns a copy of GamePlay.animateTxtPref under the current player's money widget, which is
    /// named with a 1-based number: player index 0 uses Player1Money. The label shows railCost,
    /// which onClick passes as a negative total; land 2 plus track 3 shows −5. It drifts 2.5
    /// label-widths left and one height up over 1 s while scaling to 1.4 and back and fading out.
    /// It is destroyed after 0.8 s.
    /// </summary>
    static IEnumerator minusAmount(GameState gameState, int railCost) {

        int currentPlayer = gameState.currentPlayer + 1;
        GameObject txt = Camera.main.GetComponent<GamePlay>().animateTxtPref;
        float height = txt.GetComponent<UILabel>().localSize.y;
        float width = txt.GetComponent<UILabel>().localSize.x;

        GameObject t = NGUITools.AddChild(GameObject.Find("Player" + currentPlayer + "Money"), txt);
        t.GetComponent<UILabel>().text = railCost.ToString();
        t.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ResizeFreely;
        TweenPosition.Begin(t, 1, new Vector3(t.transform.localPosition.x - (width * 2.5f), t.transform.localPosition.y + height, 1f));
        TweenScale.Begin(t, 0.4f, new Vector3(1.4f, 1.4f, 1f));

        yield return new WaitForSeconds(0.4f);

        TweenScale.Begin(t, 0.4f, new Vector3(1f, 1f, 1f));
        TweenAlpha.Begin(t, 0.4f, 0f);

        yield return new WaitForSeconds(0.4f);
        Destroy(t);
        minus = false;
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Cost animation for the cell at column hexX, row hexY, skipped for cities. Moves stay blocked
    /// and bypass stays set for the whole run. Each timed phase lasts SliderValue + 0.1 seconds, in
    /// steps of at least 0.01 s. Between phases the cost icon's sprite is swapped for the coin
    /// image matching the total. Mountain and river cells also fade in a land-type image that rises
    /// 0.03 per step.
    /// </summary>
    public IEnumerator animateCoin(int hexX, int hexY, BoardFieldHex.LandType type) {//type == BoardFieldHex.LandType.NoAxcess if building rail

        if (city)
            yield break;

        GameState gameState = GameStateSingleton.getInstance();

        blockMove = true;
        bypass = true;

        float lengthTime = PlayerPrefs.GetFloat("SliderValue") + 0.1f;

        BoardFieldHex hex = gameState.board.getBoardFieldHex(hexY, hexX);

        // Any type other than NoAxcess is written into the board's hex. This changes its land
        // type, and so its landCost, before the cost below is computed.
        if (type != BoardFieldHex.LandType.NoAxcess)//call animateCoin method with landtype parameter if building on swamp or forest
            hex.landType = type;

        Vector3 startImgPos = transform.parent.Find("LandTypeImg").transform.localPosition;

        // Per-step rates. For example, a slider of 0.4 gives lengthTime 0.5, so the scale moves
        // 0.05 per step and the fade-in alpha rises 0.1 per step, reaching full after 10 steps.
        float alphaSpeed = lengthTime / 10, scaleSpeed = lengthTime / 10;

        RailTail.Side side = gameState.currentRailTailIsTop ? RailTail.Side.top : RailTail.Side.bottom;

        // The total is the land cost plus the tail's build cost for the chosen side. onClick
        // computes the same sum for the charge.
        int railCost = hex.landCost() + gameState.currentRailTail.buildCost(side);


        if (hex.landType == BoardFieldHex.LandType.Mountain)//if building on mountains
        {

            //mountains

            transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_pay_mountains");
            bool up = true;
            float currentTime = Time.time;
            float endTime = currentTime + (lengthTime);
            float scale = 1, alpha = 0;


            // Phase one: fade the land image in, pulse the cost icon and lift the image.
            while (endTime > currentTime) {
                currentTime = Time.time;
                if (alpha < 1)
                    alpha += (alphaSpeed * 2);
                if (up)
                    scale += scaleSpeed;
                else
                    scale -= scaleSpeed;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

                // Direction flips only after a bound is crossed, so the scale overshoots a little.
                // With a step of 0.05 it goes 1.15, 1.2, 1.25 and then falls.
                if (scale > 1.2f)
                    up = false;
                if (scale < 1.0f)
                    up = true;

                transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
                transform.parent.Find("LandTypeImg").transform.localPosition = new Vector3(transform.parent.Find("LandTypeImg").transform.localPosition.x,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.y + 0.03f,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.z);
                yield return new WaitForSeconds(.01f);
            }

            // Totals 2 to 9 pick the matching coin sprite; any other total keeps the current
            // sprite.
            switch (railCost)//choose a different currency image based on how much is the tile
            {

                default:
                    break;

                case 2:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_02");
                    break;

                case 3:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_03");
                    break;

                case 4:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_04");
                    break;

                case 5:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_05");
                    break;

                case 6:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_06");
                    break;

                case 7:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_07");
                    break;

                case 8:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_08");
                    break;

                case 9:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_09");
                    break;
            }
            currentTime = Time.time;
            endTime = currentTime + (lengthTime);

            // Phase two: the land image fades by one alpha step per tick while the icon keeps
            // pulsing.
            while (endTime > currentTime) {
                currentTime = Time.time;
                alpha -= (alphaSpeed);
                if (up)
                    scale += scaleSpeed;
                else
                    scale -= scaleSpeed;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

                if (scale > 1.2f)
                    up = false;
                if (scale < 1.0f)
                    up = true;
                transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
                transform.parent.Find("LandTypeImg").transform.localPosition = new Vector3(transform.parent.Find("LandTypeImg").transform.localPosition.x,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.y + 0.03f,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.z);
                yield return new WaitForSeconds(.01f);
            }
            // Keep fading until alpha is spent, easing the icon scale down while it is above 1.
            while (alpha > 0) {
                alpha -= (alphaSpeed);
                transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
                if (scale > 1) {
                    scale -= scaleSpeed;
                }

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

                yield return new WaitForSeconds(.01f);
            }
        } else if (hex.landType == BoardFieldHex.LandType.River)//if building on water
          {

            //river

            bool up = true;
            // Same three phases as the mountain branch, using the water image.
            float currentTime = Time.time;
            float endTime = currentTime + (lengthTime);
            transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_pay_water"); ;
            float scale = 1, alpha = 0;


            while (endTime > currentTime) {
                currentTime = Time.time;
                if (alpha < 1)
                    alpha += (alphaSpeed * 2);
                if (up)
                    scale += scaleSpeed;
                else
                    scale -= scaleSpeed;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);


                if (scale > 1.2f)
                    up = false;
                if (scale < 1.0f)
                    up = true;
                transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
                transform.parent.Find("LandTypeImg").transform.localPosition = new Vector3(transform.parent.Find("LandTypeImg").transform.localPosition.x,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.y + 0.03f,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.z);
                yield return new WaitForSeconds(.01f);
            }


            switch (railCost) {
                default:
                    break;

                case 2:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_02");
                    break;

                case 3:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_03");
                    break;

                case 4:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_04");
                    break;

                case 5:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_05");
                    break;

                case 6:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_06");
                    break;

                case 7:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_07");
                    break;

                case 8:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_08");
                    break;

                case 9:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_09");
                    break;
            }
            currentTime = Time.time;
            endTime = currentTime + (lengthTime);
            while (endTime > currentTime) {
                currentTime = Time.time;
                alpha -= (alphaSpeed);
                if (up)
                    scale += scaleSpeed;
                else
                    scale -= scaleSpeed;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

                if (scale > 1.2f)
                    up = false;
                if (scale < 1.0f)
                    up = true;
                transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
                transform.parent.Find("LandTypeImg").transform.localPosition = new Vector3(transform.parent.Find("LandTypeImg").transform.localPosition.x,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.y + 0.03f,
                                                                     transform.parent.Find("LandTypeImg").transform.localPosition.z);
                yield return new WaitForSeconds(.01f);
            }
            while (alpha > 0) {
                alpha -= (alphaSpeed);
                transform.parent.Find("LandTypeImg").GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alpha);
                if (scale > 1) {
                    scale -= scaleSpeed;
                }

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

                yield return new WaitForSeconds(.01f);
            }
        } else {

            // Plain land: only the cost icon pulses, before and after the sprite swap. No land
            // image is shown.
            float scale = 1;

            //normal

            float currentTime = Time.time;
            float endTime = currentTime + (lengthTime);
            bool up = true;


            while (endTime > currentTime) {

                if (up)
                    scale += scaleSpeed;
                else
                    scale -= scaleSpeed;

                if (scale > 1.2f) {
                    up = false;
                } else {
                    if (scale < 1.0f)
                        up = true;
                }
                currentTime = Time.time;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);



                yield return new WaitForSeconds(.01f);
            }

            switch (railCost) {
                default:
                    break;

                case 2:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_02");
                    break;

                case 3:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_03");
                    break;

                case 4:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_04");
                    break;

                case 5:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_05");
                    break;

                case 6:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_06");
                    break;

                case 7:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_07");
                    break;

                case 8:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_08");
                    break;

                case 9:
                    transform.parent.Find("CostImg").GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("Rails/ic_coins_09");
                    break;
            }
            currentTime = Time.time;
            endTime = currentTime + (lengthTime);

            while (endTime > currentTime) {
                if (scale > 1.2f)
                    up = false;
                if (scale < 1.0f)
                    up = true;

                if (up)
                    scale += scaleSpeed;
                else
                    scale -= scaleSpeed;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
                currentTime = Time.time;

                transform.parent.Find("CostImg").GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);

                yield return new WaitForSeconds(.01f);
            }
        }
        // Restore the land image's start position, since the lift moved it up, then wait a frame
        // before allowing moves again.
        transform.parent.Find("LandTypeImg").transform.localPosition = startImgPos;
        yield return new WaitForEndOfFrame();
        blockMove = false;
    }

    /// <summary>
    /// Placement. Ignored during an error message, a re-entry or a pending turn. The angle is
    /// snapped first, so the rotation index matches what is shown. A click counts only within
    /// clickDelta of the press or when bypass is set. A rail tile that is inactive is reactivated
    /// and re-snapped; an active one is checked and committed at most once. A city is validated
    /// first, then committed, and the goods flow begins.
    /// </summary>
    public void onClick() {
        if (animatingError || inOnClick || rotateChanging)
            return;

        fixPosition();
        inOnClick = true;

        GameState gameState = GameStateSingleton.getInstance();

        // The parent's raycaster stays off while this method runs and is switched back on at the
        // end, if it still exists.
        if (transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>() != null)
            transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = false;
        if (!city) {
            if ((click && Time.time <= (clickTime + clickDelta)) || bypass) {
                if (!active) {
                    railCanvas.sortingOrder = 10;
                    positionChanging = true;
                    active = true;
                    transform.localScale = new Vector3(1, 1, 1);
                } else {//place rail
                    // The snap target becomes the pointer position. Validity is judged at the
                    // current rotation index only.
                    clickedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    if (checkValidPosition(true)) {
                        UIDragDropItem.disabled = false;
                        railCanvas.sortingOrder = 1;
                        active = false;
                        UIDragDropItem.itemActive = false;
                        TrackController.setCurrentTrack(null);
                        if (newRail) {

                            // Any tile previously mapped to this cell is destroyed and replaced by
                            // this tile's parent.
                            if (VectorMap.mappedRails[currentG, currentT] != null) {
                                GameObject toDestroy = VectorMap.mappedRails[currentG, currentT];
                                DestroyObject(toDestroy);
                            }

                            ADrag.dragedOut = false;
                            built = true;
                            TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1));
                            VectorMap.mappedRails[currentG, currentT] = gameObject.transform.parent.gameObject;
                            GamePlay.onGui = false;
                            BoardFieldHex gamePlayBoardHex = gameState.board.getBoardFieldHex(currentG, currentT);
                            
                            RailTail.Side side = gameState.currentRailTailIsTop ? RailTail.Side.top : RailTail.Side.bottom;

                            // Negated so that minusAmount shows it as a charge: land 2 plus track
                            // 3 becomes −5.
                            int railCost = -(gamePlayBoardHex.landCost() + gameState.currentRailTail.buildCost(side));

                            if (!cityPlaced)
                                GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled = true;
                            // The game state receives the rotation index from fixPosition. An
                            // illegal result shows its message, but the bookkeeping above has
                            // already run.
                            ErrorBuildTrack error = gameState.buildTrack(gameState.currentPlayer, currentG, currentT, gameState.currentRailTail, gameState.currentRailTailIsTop, rotation);

                            if (!error.isLegal) {
                                StartCoroutine(buildTrackErrorAnimation(error.message));
                            }
                            // Refreshes the tracks-left label, and each rail button's count and
                            // enabled state, from the game state.
                            GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = gameState.tracksLeftToBuildForPlayer().ToString();
                            updateTracksLeftTxt(false);
                            StartCoroutine(buildTrackAnimate(gameState, railCost));
                            // Setting newRail to false makes this commit happen at most once for
                            // the tile.
                            newRail = false;
                        }
                    }
                }
                click = false;
                bypass = false;
            }
        } else {
            // A city is validated before the click window is checked, so an invalid drop always
            // shows the error text.
            if (checkValidPosition(true)) {
                if ((click && Time.time <= (clickTime + clickDelta)) || bypass) {
                    UIDragDropItem.disabled = false;
                    railCanvas.sortingOrder = 1;
                    active = false;
                    UIDragDropItem.itemActive = false;
                    if (VectorMap.mappedRails[currentG, currentT] != null) {
                        GameObject toDestroy = VectorMap.mappedRails[currentG, currentT];
                        Destroy(toDestroy);
                    }

                    if (Camera.main.GetComponent<AudioPlaySource>().isEffects()) {
                        GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/city") as AudioClip;
                        GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
                    }

                    ADrag.dragedOut = false;
                    built = true;
                    TweenScale.Begin(gameObject, 0.1f, new Vector3(1, 1, 1));
                    VectorMap.mappedRails[currentG, currentT] = gameObject.transform.parent.gameObject;
                    TrackController.setCurrentTrack(null);

                    Destroy(transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>());
                    Destroy(transform.GetComponent<UnityEngine.EventSystems.EventTrigger>());
                    // Destroy takes effect after the current frame's update, so the rest of this
                    // method still runs.
                    Destroy(this);
                    transform.localScale = new Vector3(1, 1, 1);
                    Camera.main.GetComponent<GamePlay>().updatePlayerPosition();

                    List<List<BoardFieldHex.CityColor>> goodsSupplySpaces = gameState.board.goodsSupplySpaces;
                    GoodsDragDetection.intX = currentG;
                    GoodsDragDetection.intY = currentT;
                    int goodsSupplySpacesCount = goodsSupplySpaces.Count;
                    GamePlay.onGui = false;

                    if (gameState.isTutorial)
                        Camera.main.GetComponent<GamePlay>().addGoodsRemind();

                    // With no goods supply spaces, the city is built with a final −1 argument and
                    // the turn can finish at once. Otherwise cityPlaced holds back the finish
                    // button, and the goods panel opens unless it is in state 7.
                    if (goodsSupplySpacesCount == 0) {
                        ErrorBuildTrack error = gameState.buildCity(gameState.currentPlayer, currentG, currentT, (BoardFieldHex.CityColor)GamePlay.cityTrackIndex, -1);
                        GameObject.Find("TracksLeftBuildTxt").GetComponent<UILabel>().text = gameState.tracksLeftToBuildForPlayer().ToString();
                        GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled = true;
                    } else {
                        cityPlaced = true;
                        ErrorBuildTrack error = gameState.buildCity(gameState.currentPlayer, currentG, currentT, (BoardFieldHex.CityColor)GamePlay.cityTrackIndex);
                        if (goodsPanelVisibility.getState() != 7) {
                            goodsPanelVisibility.setPanelState(1);
                            goodsPanelVisibility.ShowHideGoods();
                        }
                    }
                    updateTracksLeftTxt(true);
                }
            }
        }
        // An uncommitted tile accepts onClick again; a built tile keeps inOnClick set from then
        // on.
        if (!built)
            inOnClick = false;

        if (transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>() != null)
            transform.parent.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
    }

    /// <summary>
    /// Refreshes the counts under the build buttons from the game state. City counts map one to one
    /// onto city buttons. Each rail count drives two buttons, at 2i and 2i + 1, so count 3 drives
    /// buttons 6 and 7. A count of 0 greys the button and switches its collider off; any other
    /// count makes it white and clickable.
    /// </summary>
    public static void updateTracksLeftTxt(bool city) {
        GameState gameState = GameStateSingleton.getInstance();
        GamePlay gameplay = Camera.main.GetComponent<GamePlay>();
        if (city) {
            for (int i = 0; i < gameState.board.citiesToBuild.Length; i++) {
                UILabel text = gameplay.trackCityObjectTxt[i].GetComponent<UILabel>();
                text.text = gameState.board.citiesToBuild[i].ToString();

                if (int.Parse(text.text) == 0)//if there are no left cities, you cant place anymore
                {
                    gameplay.trackCityObject[i].GetComponent<UISprite>().color = new Color(.5f, .5f, .5f, 1f);
                    gameplay.trackCityObject[i].GetComponent<BoxCollider>().enabled = false;
                } else//there are cities available
                  {
                    gameplay.trackCityObject[i].GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                    gameplay.trackCityObject[i].GetComponent<BoxCollider>().enabled = true;
                }
            }

        } else {

            for (int i = 0; i < gameState.railsDictionary.railTilesCounts.Length; i++) {
                UILabel text = gameplay.trackRailsObjectTxt[i].GetComponent<UILabel>();
                text.text = gameState.railsDictionary.railTilesCounts[i].ToString();

                if (int.Parse(text.text) == 0)//updates left rails buttons
                {
                    gameplay.trackRailsObject[i * 2].GetComponent<UISprite>().color = new Color(.5f, .5f, .5f, 1f);
                    gameplay.trackRailsObject[i * 2].GetComponent<BoxCollider>().enabled = false;
                    gameplay.trackRailsObject[(i * 2) + 1].GetComponent<UISprite>().color = new Color(.5f, .5f, .5f, 1f);
                    gameplay.trackRailsObject[(i * 2) + 1].GetComponent<BoxCollider>().enabled = false;
                } else {
                    gameplay.trackRailsObject[i * 2].GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                    gameplay.trackRailsObject[i * 2].GetComponent<BoxCollider>().enabled = true;
                    gameplay.trackRailsObject[(i * 2) + 1].GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
                    gameplay.trackRailsObject[(i * 2) + 1].GetComponent<BoxCollider>().enabled = true;
                }

            }
        }


    }

    private static String[] splitRef(bool track, String railcount) {
        if (track) {
            String[] split = railcount.Split(new Char[] { '-', 'L' });
            return split;
        } else {
            String[] split = railcount.Split(new Char[] { 'L' });
            return split;
        }

    }

    /// <summary>
    /// Reads the cell under TrackController's current track and stores it in currentT and currentG;
    /// with no current track it returns false. With rot true, a rail is checked only at its current
    /// rotation index. With rot false, all six rotations are tried, and invalidPlace is true only
    /// when every one fails. Cities are checked by colour. Any failure starts the error animation.
    /// </summary>
    private bool checkValidPosition(bool rot) {
        GameState gameState = GameStateSingleton.getInstance();

        if (TrackController.getCurrentTrack() == null)
            return false;

        currentT = VectorMap.findX(TrackController.getCurrentTrack().transform.localPosition.x);
        currentG = VectorMap.findY(TrackController.getCurrentTrack().transform.localPosition.y, currentT);
        ErrorBuildTrack error = null;
        if (!city) {

            if (rot) {
                error = gameState.buildTrack_check(gameState.currentPlayer, currentG, currentT, gameState.currentRailTail, gameState.currentRailTailIsTop, rotation);
                if (error.isLegal) {
                    return true;
                }
            } else {
                for (int i = 0; i < 6; i++) {
                    error = gameState.buildTrack_check(gameState.currentPlayer, currentG, currentT, gameState.currentRailTail, gameState.currentRailTailIsTop, i);
                    if (error.isLegal == true) {
                        invalidPlace = false;
                        return true;
                    } else if (i == 5)
                        invalidPlace = true;
                }
            }

            if (!error.isLegal) {
                StartCoroutine(buildTrackErrorAnimation(error.message));
            }
            return false;
        } else {
            ErrorBuildTrack error2 = gameState.buildCity_check(gameState.currentPlayer, currentG, currentT, (BoardFieldHex.CityColor)GamePlay.cityTrackIndex);
            if (error2.isLegal) {
                invalidPlace = false;
                return true;
            }
            StartCoroutine(buildTrackErrorAnimation(error2.message));
            invalidPlace = true;
            return false;
        }

    }

    /// <summary>
    /// Snaps the tile's local z angle to the nearest multiple of 60 as the turn target and arms the
    /// turn animation. rotation is the matching index counted the other way: z = 100 gives 120 and
    /// (6 − 2) % 6 = 4; z = 340 gives 0 and 6 % 6 = 0; a target of 300 gives 1.
    /// </summary>
    private void fixPosition() {
        float z = transform.localRotation.eulerAngles.z;

        rotateChanging = true;
        if (z > 330 || z < 30) {
            rotationAngle = new Vector3(0, 0, 0);
        } else if (z <= 330 && z > 270) {
            rotationAngle = new Vector3(0, 0, 300);
        } else if (z <= 270 && z > 210) {
            rotationAngle = new Vector3(0, 0, 240);
        } else if (z <= 210 && z > 150) {
            rotationAngle = new Vector3(0, 0, 180);
        } else if (z <= 150 && z > 90) {
            rotationAngle = new Vector3(0, 0, 120);
        } else if (z <= 90 && z > 30) {
            rotationAngle = new Vector3(0, 0, 60);
        }

        rotation = (int)(6 - (rotationAngle.z / 60)) % 6;
    }
    private void disableBottomPanel() {
        GameObject.Find("Rails").GetComponent<UnityEngine.UI.Button>().interactable = false;
        GameObject.Find("Towns").GetComponent<UnityEngine.UI.Button>().interactable = false;
        GameObject.Find("Mix").GetComponent<UnityEngine.UI.Button>().interactable = false;
        GameObject.Find("CityTracks").GetComponent<UnityEngine.UI.Button>().interactable = false;
    }
    private void enableBottomPanel() {
        GameObject.Find("Rails").GetComponent<UnityEngine.UI.Button>().interactable = true;
        GameObject.Find("Towns").GetComponent<UnityEngine.UI.Button>().interactable = true;
        GameObject.Find("Mix").GetComponent<UnityEngine.UI.Button>().interactable = true;
        GameObject.Find("CityTracks").GetComponent<UnityEngine.UI.Button>().interactable = true;
    }
}
