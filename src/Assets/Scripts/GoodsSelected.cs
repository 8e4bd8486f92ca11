/*
 * Moves a selected good across the hex board and drives the on-screen direction arrows.
 * goodSelected registers the good with the game state through setMovement, which zooms out and
 * places six arrows around its hex, and activeDirectionArrows enables only the directions the game
 * state allows. An arrow click runs moveCurrentPath: it adds that direction to the current path,
 * builds waypoints from the rails, and starts animate, which moves the good and camera and then
 * re-places the arrows through nextTownActive. AI moves go through animationPointsAi, which runs
 * one leg at a time using the static animatingAiRails flag. tracksUsed and currentTrackPos are
 * static and shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class GoodsSelected : MonoBehaviour {
    float clickTime;
    float deltaTime = 0.2f;//in seconds
	public static bool isActive = false;
	public const int directionMax = 5;//has to be less than 6

	public static bool newTown = false;
    /// <summary>
    /// Maps a connection index from connectionOwnedByPlayer to the number N of the
    /// "PlayerNTracksMoved" widget that shows it. A value of -1 means no widget has been assigned
    /// yet. It has six rows, and the second dimension is always read at 0.
    /// </summary>
    public static int[,] tracksUsed = new int[6, 1];
	/// <summary>
	/// Next free widget number. Widget 0 is kept for connection 0, so numbering starts at 1.
	/// </summary>
	public static int currentTrackPos = 1;
    static GoodsPlaceOnClick goods;
    Vector3 newPosition;
    GameObject currentGood;
	/// <summary>
	/// Hex centre that nextTownActiveAi places the arrows around.
	/// </summary>
	static Vector3 newPos;
	/// <summary>
	/// While true, Update moves the good and camera toward newPosition each frame, then hands over
	/// to nextTownActive.
	/// </summary>
	private bool tranlateToCity = false;

    //move animation stuff
    public static float startTime, endTime;
    //for destinationSearcher
    public static List<List<Vector3[]>> revertGoodsPos;
    /// <summary>
    /// Set while one animate run is moving the good. animationPointsAi waits on it so that legs
    /// never overlap.
    /// </summary>
    public static bool animatingAiRails = false;
    public static bool animatingAi = false;

    BoardFieldHex hexToMove;
    /// <summary>
    /// End point of the current animation, the last waypoint of the last rail with z forced to -10.
    /// The camera moves toward it.
    /// </summary>
    Vector3 lastPos;

    //for districtHighlight when moving goods
    bool movedGood = false;

	void Start () {
        // Both shared static fields are reset whenever any instance starts, so every slot in
        // tracksUsed goes back to unassigned.
        revertGoodsPos = new List<List<Vector3[]>>();
        goods = GameObject.Find("Map").GetComponent<GoodsPlaceOnClick>();

        for (int i = 0; i < 6; i++)
        {
            for (int j = 0; j < 1; j++)
            {
                tracksUsed[i, j] = -1;
            }
        }
	}
    void OnMouseUp()
    {
        // Ignores clicks on disabled arrows and clicks made before the camera has fully zoomed
        // out. orthographicSize must equal lerpZoomOut exactly.
        if (GameObject.Find(gameObject.name).GetComponent<Button>().interactable && Camera.main.orthographicSize == GoodsPlaceOnClick.lerpZoomOut)
        {
            moveCurrentPath();
        }
    }
    public void goodSelected()
    {
        // The sound plays before the newTown check, so it also plays when the selection itself is
        // refused.
        if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
        {
            GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/warehouse box") as AudioClip;
            GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
            Camera.main.GetComponent<GamePlay>().trainSoundLoop(0.6f);
        }
		// newTown is set by nextTownActive once the good has moved one step. After that, clicking
		// the good no longer restarts the selection.
		if (!newTown) {	
			GamePlay.onGui = true;
			CamerRoll.active = false;
			GoodsController.activateGood (gameObject.transform.gameObject);
			gameObject.transform.GetComponentInParent<Canvas>().sortingOrder = 12;
			GameObject.Find ("EventSystem").GetComponent<EventSystem> ().enabled = false;
			GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
			GameObject.Find ("UpgradeLoco").GetComponent<UIButton> ().isEnabled = false;
		
			GameObject currentGood = GoodsController.currentGood();
			// Board coordinates are truncated to ints. setMovement receives them as (x, y) and
			// passes them to the game state and to VectorMap.points in (y, x) order.
			Vector2  pos = goods.getCurrentGoodsPosition ();
			int posx = (int)pos.x;
			int posy = (int)pos.y;
			GoodsState s = goods.getGoodsPlace (currentGood);
			int value = s.getPosition ();
			setMovement (posx, posy, value, transform);
		}			
    }
    
	/// <summary>
	/// Sets up the selection. The game state records which good moves, a 0.2 s tween scales the
	/// prefab to 0.05, and the zoom-out starts. Arrows are only laid out for human players. For AI
	/// players the method returns after the zoom settings, and the arrows are placed later by
	/// nextTownActiveAi.
	/// </summary>
	public static void setMovement(int x, int y, int goodValue, Transform prefab){
        GameState gs = GameStateSingleton.getInstance();
        gs.moveGoodes_selectGoodToMove(y, x, goodValue);
        isActive = true;

        TweenScale.Begin(prefab.transform.gameObject, 0.2f, new Vector3(0.05f, 0.05f, 0.05f));

        //camera zoom
        endTime = Time.time;
        // endTime is the current time, and startTime is set 0.22 s after it.
        startTime = endTime + 0.22f;
        // Zoom speed falls as the speed slider rises, for example 25 at slider 0 and 15 at slider
        // 1.
        goods.zoomSpeed = 25f+-10f*PlayerPrefs.GetFloat("SliderValue");
        goods.zoomOut = true;
		if (!gs.playersOrderInfo [gs.currentPlayer].isHuman) {
			return;
		}
        for (int i = 0; i <= directionMax; i++)
        {
            //make direction arrows visible
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().sortingOrder = 5;
            
            //set position
            Vector3 pos = new Vector3(VectorMap.points[y, x, 0], VectorMap.points[y, x, 1], 10);
            // Arrow i sits next to neighbour i of the hex, clockwise from the top. 0 is straight
            // up (+3.0 y), 1 and 2 are right (+2.7 x, ±1.67 y), 3 is straight down, and 4 and 5
            // are left. z is 10.
            switch (i)
            {
                case 0: pos.y = pos.y + 3.0f; break;
                case 1: pos.y = pos.y + 1.67f; pos.x = pos.x + 2.7f; break;
                case 2: pos.y = pos.y - 1.67f; pos.x = pos.x + 2.7f; break;
                case 3: pos.y = pos.y - 3.0f; break;
                case 4: pos.y = pos.y - 1.67f; pos.x = pos.x - 2.7f; break;
                case 5: pos.y = pos.y + 1.67f; pos.x = pos.x - 2.7f; break;
                default: break;
            }
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().transform.position = pos;
        }
        // false means no "train passing" sound on the first selection. The horn still plays if no
        // direction is open.
        activeDirectionArrows(false);
    }

    /// <summary>
    /// Enables each arrow's button and its Hex image according to the game state's per-direction
    /// flags for the current path. whereMoves counts closed directions. When all six are closed,
    /// the horn plays and the MapCanvas loop pauses. Otherwise the passing sound plays, but only
    /// when freshSelect is true, meaning after a completed step.
    /// </summary>
    private static void activeDirectionArrows(bool freshSelect)
    {
        GameState gs = GameStateSingleton.getInstance();
        bool[] canMove = gs.moveGoodes_whereCanMove(gs.currentPath);
        int whereMoves = 0;
        for (int i = 0; i < canMove.Length; i++)
        {
            GameObject.Find("TrackDirection" + i).GetComponent<Button>().interactable = canMove[i];
            GameObject.Find("TrackDirection" + i + "/Hex").GetComponent<Image>().enabled = canMove[i];
            if (canMove[i] == false)
            {
                whereMoves++;
            }
        }
        if (whereMoves == 6)
        {
            if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
            {
                GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/train horn") as AudioClip;
                GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
                GameObject.Find("MapCanvas").GetComponent<AudioSource>().Pause();
            }
        }
        else if (freshSelect)
        {
            if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
            {
                GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/train passing") as AudioClip;
                GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
            }
        }
            
    }

    /// <summary>
    /// Handles a click on a direction arrow. The cancel and finish buttons and all arrow raycasters
    /// and colliders are disabled first, so no further input arrives until animate turns them back
    /// on.
    /// </summary>
    public void moveCurrentPath()
    {
        GameState gs = GameStateSingleton.getInstance();
		Camera.main.GetComponent<GamePlay> ().cancelBtn.transform.gameObject.GetComponent<UIButton> ().isEnabled =false;
		Camera.main.GetComponent<GamePlay> ().finishBtn.transform.gameObject.GetComponent<UIButton> ().isEnabled =false;
		
		for (int i = 0; i <= directionMax; i++) {
			GameObject.Find("TrackDirection" + i).GetComponentInParent<GraphicRaycaster>().enabled = false;
			GameObject.Find("TrackDirection" + i).GetComponentInParent<CircleCollider2D>().enabled = false;
		}
		
		GoodsPlaceOnClick.bypassCityPicked = false;

        string n = gameObject.name; //Direction1, Direction2,...
        // The direction is the last character of the object's name, so "TrackDirection3" gives 3.
        // This only works for single-digit directions 0–5.
        int direction = int.Parse(n[n.Length - 1].ToString());
        gs.moveGoodes_addDirectionToCurrentPath(direction);
        BoardFieldHex hex = gs.moveGoodes_getCurrentHex();

        // Target hex centre for the camera. Note the (indX, indY) order here, unlike the (y, x)
        // order used in setMovement.
        newPosition = new Vector3(VectorMap.points[hex.indX, hex.indY, 0], VectorMap.points[hex.indX, hex.indY, 1], Camera.main.transform.position.z);
        goods.setCurrentGoodsPosition(hex.indX, hex.indY);
        
        currentGood = GoodsController.currentGood();
        // Waypoints are built from gs.railsDirCont after the direction has been added to the path.
        // They are stored in revertGoodsPos before the animation starts.
        List<Vector3[]> temp = animationPoints();
        revertGoodsPos.Add(temp);
        StartCoroutine(animate(temp));
        currentGood.GetComponent<GraphicRaycaster>().enabled = false;

        // Fills connectionOwnedByPlayer, which holds one count per connection index. Non-zero
        // counts are shown in the "tracks moved" widgets.
        gs.currentPath.analyseWhichPlayerCanMove(); 
        int numberOfPlayers = gs.startNumberOfPlayers;
        int[] connections = gs.currentPath.connectionOwnedByPlayer;
        for (int i = 0; i < connections.Length; i++)
        {
            if (connections[i] != 0)//rail has been upgraded
            {
                // Widget numbers are handed out in order of first use. For example, if connections
                // 2 and then 3 become non-zero with nothing assigned yet, 2 gets widget 1 and 3
                // gets widget 2. They keep these numbers until Start resets them.
                if (tracksUsed[i, 0] == -1)//use rail track graphics
                {
                    if (i == 0)
                    {
                        tracksUsed[i, 0] = 0;
                    }
                    else
                    {
                        tracksUsed[i, 0] = currentTrackPos;
                        currentTrackPos++;
                    }
                }
                // Connection 0 always updates widget 0's text. For other connections, the loop
                // looks for the player whose playerNumber matches i, then colours widget N's pawn
                // with that player's colour and shows it. If j reaches gs.numberOfPlayers while
                // still below startNumberOfPlayers, the count is written to widget 0 instead.
                for (int j = 0; j < numberOfPlayers; j++)
                {
                    if (i == 0)
                    {
                        GameObject.Find("Player0TracksMoved/TracksMovedTxt").GetComponent<UILabel>().text = gs.currentPath.connectionOwnedByPlayer[i] + "";
                        GameObject.Find("Player0TracksMoved").GetComponent<UIWidget>().alpha = 1;
                        break;
                    }
                    else if (j < gs.numberOfPlayers)
                    {
                        if (gs.playersOrderInfo[j].playerNumber == i)
                        {
                            GameObject.Find("Player" + tracksUsed[i, 0] + "TracksMoved/TrackImg/PlayerTracksMovedPawn").GetComponent<UISprite>().spriteName = GamePlay.getColorSprite(gs.playersOrderInfo[j].playerPawnColor);
                            GameObject.Find("Player" + tracksUsed[i, 0] + "TracksMoved").GetComponent<UIWidget>().alpha = 1;
                            break;
                        }
                    }
                    else
                    {
                        GameObject.Find("Player0TracksMoved/TracksMovedTxt").GetComponent<UILabel>().text = gs.currentPath.connectionOwnedByPlayer[i] + "";
                        GameObject.Find("Player0TracksMoved").GetComponent<UIWidget>().alpha = 1;
                        break;
                    }
                }
                // Always writes the count to the connection's own assigned widget, whichever
                // branch ran above.
                GameObject.Find("Player" + tracksUsed[i, 0] + "TracksMoved/TracksMovedTxt").GetComponent<UILabel>().text = gs.currentPath.connectionOwnedByPlayer[i] + "";
            }
        }
    }
    /// <summary>
    /// Hands the AI move to animationPointsAi. directions needs at least one entry per inner rail
    /// list.
    /// </summary>
    public void moveCurrentPathAi(List<int> directions, List<List<RailDirectionController>> list)
    {
        GameState gs = GameStateSingleton.getInstance();

        StartCoroutine(animationPointsAi(directions, list));
    }


    /// <summary>
    /// AI version of nextTownActive. It places the arrows around newPos and enables the allowed
    /// ones, with the passing sound.
    /// </summary>
    public static void nextTownActiveAi()
    {
        //make direction arrows visible
        for (int i = 0; i <= directionMax; i++)
        {
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().sortingOrder = 5;

            //set position
            Vector3 pos = newPos;
            pos.z = 10;
            switch (i)
            {
                case 0: pos.y = pos.y + 3.0f; break;
                case 1: pos.y = pos.y + 1.67f; pos.x = pos.x + 2.7f; break;
                case 2: pos.y = pos.y - 1.67f; pos.x = pos.x + 2.7f; break;
                case 3: pos.y = pos.y - 3.0f; break;
                case 4: pos.y = pos.y - 1.67f; pos.x = pos.x - 2.7f; break;
                case 5: pos.y = pos.y + 1.67f; pos.x = pos.x - 2.7f; break;
                default: break;
            }
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().transform.position = pos;
        }
        activeDirectionArrows(true);
    }

    /// <summary>
    /// Runs after each completed step. newTown is set before the human check, so it is set for AI
    /// turns too. For humans, the arrows are placed around newPosition, the hex just reached.
    /// </summary>
    void nextTownActive()
    {
        //can't go to city anymore
        newTown = true;

        GameState gs = GameStateSingleton.getInstance();
		if (!gs.playersOrderInfo [gs.currentPlayer].isHuman) {
			return;
		}
        //make direction arrows visible
        for (int i = 0; i <= directionMax; i++)
        {
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().sortingOrder = 5;

            //set position
            Vector3 pos = newPosition;
            pos.z = 10;
            switch (i)
            {
                case 0: pos.y = pos.y + 3.0f; break;
                case 1: pos.y = pos.y + 1.67f; pos.x = pos.x + 2.7f; break;
                case 2: pos.y = pos.y - 1.67f; pos.x = pos.x + 2.7f; break;
                case 3: pos.y = pos.y - 3.0f; break;
                case 4: pos.y = pos.y - 1.67f; pos.x = pos.x - 2.7f; break;
                case 5: pos.y = pos.y + 1.67f; pos.x = pos.x - 2.7f; break;
                default: break;
            }
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().transform.position = pos;
        }
        activeDirectionArrows(true);
    }

	/// <summary>
	/// Ends the selection. The good goes back to 0.04 scale (0.05 while selected). Each arrow is
	/// hidden by giving it sorting order -1 and moving it off the board to (-100, 0, -5).
	/// </summary>
	public  static void deactivateGoods(Transform prefab){
        isActive = false;
        prefab.localScale = new Vector3(0.04f, 0.04f, 0.04f);

        for (int i = 0; i <= directionMax; i++)
        {
            //make direction arrows invisible
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().sortingOrder = -1;
            GameObject.Find("TrackDirection" + i).GetComponentInParent<Canvas>().transform.position = new Vector3(-100, 0, -5);
        }
	}


    /// <summary>
    /// Builds one three-point waypoint array per rail in gs.railsDirCont, in list order. Each
    /// rail's hex centre comes from VectorMap.points[posX, posY].
    /// </summary>
    public List<Vector3[]> animationPoints()
    {
        GameState gs = GameStateSingleton.getInstance();

        List<Vector3[]> temp = new List<Vector3[]>();

        List<RailDirectionController> rails = gs.railsDirCont;
        foreach(RailDirectionController rail in rails){
            float posX = VectorMap.points[rail.posX, rail.posY, 0];
            float posY = VectorMap.points[rail.posX, rail.posY, 1];
            
            hexToMove = gs.board.getBoardFieldHex(rail.posX, rail.posY);
            temp.Add(moveAnimation(rail.startPostion, rail.endPostion, posX, posY));
        }
        return temp;
    }
    #region animationPointsAi
    /// <summary>
    /// Plays an AI move leg by leg. For each inner list it builds waypoints, adds the matching
    /// direction to the path, and updates the track widgets the same way moveCurrentPath does. Then
    /// it animates the leg and waits for it to finish. After each leg it plays the horn on the last
    /// leg or the passing sound otherwise, and pauses 0.3 s.
    /// </summary>
    public IEnumerator animationPointsAi(List<int> directions, List<List<RailDirectionController>> listRails)
    {
        GameState gameState = GameStateSingleton.getInstance();
        List<Vector3[]> temp = new List<Vector3[]>();
        int currentDir = 0;

        int listSize = listRails.Count;
        foreach (List<RailDirectionController> rails in listRails)
        {
            // Counts down so that it reaches 0 on the last leg, which picks the horn sound below.
            listSize--;
            foreach (RailDirectionController rail in rails)
            {
                float posX = VectorMap.points[rail.posX, rail.posY, 0];
                float posY = VectorMap.points[rail.posX, rail.posY, 1];

                hexToMove = gameState.board.getBoardFieldHex(rail.posX, rail.posY);
                temp.Add(moveAnimation(rail.startPostion, rail.endPostion, posX, posY));
            }

            gameState.moveGoodes_addDirectionToCurrentPath(directions[currentDir++]);

            gameState.currentPath.analyseWhichPlayerCanMove();
            int numberOfPlayers = gameState.startNumberOfPlayers;
            int[] connections = gameState.currentPath.connectionOwnedByPlayer;
            for (int i = 0; i < connections.Length; i++)
            {
                if (connections[i] != 0)//rail has been upgraded
                {
                    if (tracksUsed[i, 0] == -1)//use rail track graphics
                    {
                        if (i == 0)
                        {
                            tracksUsed[i, 0] = 0;
                        }
                        else
                        {
                            tracksUsed[i, 0] = currentTrackPos;
                            currentTrackPos++;
                        }
                    }
                    for (int j = 0; j < numberOfPlayers; j++)
                    {
                        if (i == 0)
                        {
                            GameObject.Find("Player0TracksMoved/TracksMovedTxt").GetComponent<UILabel>().text = gameState.currentPath.connectionOwnedByPlayer[i] + "";
                            GameObject.Find("Player0TracksMoved").GetComponent<UIWidget>().alpha = 1;
                            break;
                        }
                        else if (j < gameState.numberOfPlayers)
                        {
                            if (gameState.playersOrderInfo[j].playerNumber == i)
                            {
                                GameObject.Find("Player" + tracksUsed[i, 0] + "TracksMoved/TrackImg/PlayerTracksMovedPawn").GetComponent<UISprite>().spriteName = GamePlay.getColorSprite(gameState.playersOrderInfo[j].playerPawnColor);
                                GameObject.Find("Player" + tracksUsed[i, 0] + "TracksMoved").GetComponent<UIWidget>().alpha = 1;
                                break;
                            }
                        }
                        else
                        {
                            GameObject.Find("Player0TracksMoved/TracksMovedTxt").GetComponent<UILabel>().text = gameState.currentPath.connectionOwnedByPlayer[i] + "";
                            GameObject.Find("Player0TracksMoved").GetComponent<UIWidget>().alpha = 1;
                            break;
                        }
                    }
                    GameObject.Find("Player" + tracksUsed[i, 0] + "TracksMoved/TracksMovedTxt").GetComponent<UILabel>().text = gameState.currentPath.connectionOwnedByPlayer[i] + "";
                }
            }

            // Claims the shared flag only after any running animation has cleared it. animate
            // clears it when done, which ends the second wait.
            while (GoodsSelected.animatingAiRails == true)
                yield return new WaitForEndOfFrame();
            GoodsSelected.animatingAiRails = true;

            StartCoroutine(animate(temp));

            while (GoodsSelected.animatingAiRails == true)
                yield return new WaitForEndOfFrame();

            if (listSize == 0)
            {
                if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
                {
                    GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/train horn") as AudioClip;
                    GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
                }
            }
            else if (Camera.main.GetComponent<AudioPlaySource>().isEffects())
            {
                GameObject.Find("UI Root").GetComponent<AudioSource>().clip = Resources.Load("Sound/train passing") as AudioClip;
                GameObject.Find("UI Root").GetComponent<AudioSource>().Play();
            }

            float currentTime = Time.time;
            float pauseEndTime = currentTime + 0.3f;
            // Waypoints are cleared so that the next leg animates only its own rails.
            temp = new List<Vector3[]>();
            while (pauseEndTime > currentTime)
            {
                currentTime = Time.time;
                yield return new WaitForEndOfFrame();
            }


        }
        // Both flags are cleared once every leg has played.
        GoodsSelected.animatingAi = false;
        GoodsSelected.animatingAiRails = false;
    }
    #endregion
    /// <summary>
    /// Returns start, middle and end points for crossing one hex. Edges are numbered 0–5 as in
    /// calcPositionStartEnd, and 6 means the hex centre. direction is the edge gap: C# % keeps the
    /// sign, so start 1 and finish 5 give |-4| = 4. Moves into or out of the centre use a straight
    /// midpoint. Opposite edges (gap 3) pass through the centre. Gaps of 1, 2, 4 or 5 curve by
    /// pulling the midpoint toward the centre.
    /// </summary>
    public Vector3[] moveAnimation(int startIndex, int finishIndex, float posX, float posY)
    {
        Vector3[] movePosition = new Vector3[3];
        int direction = Mathf.Abs((startIndex - finishIndex) % 6);

		if (finishIndex == 6) {
			movePosition [0] = calcPositionStartEnd (startIndex, posX, posY);
			movePosition [2] = new Vector3 (posX, posY, 0);
			movePosition [1] = calcPositionMiddle (movePosition [0], movePosition [2],false,posX,posY);
		} else if (startIndex == 6) {
			movePosition [0] = new Vector3 (posX, posY, 0);
			movePosition [2] = calcPositionStartEnd (finishIndex, posX, posY);
			movePosition [1] = calcPositionMiddle (movePosition [0], movePosition [2],false,posX,posY);
		} else if (direction == 3) {
			movePosition [0] = calcPositionStartEnd (startIndex, posX, posY);
			movePosition [2] = calcPositionStartEnd (finishIndex, posX, posY);
			movePosition [1] = new Vector3 (posX, posY, 0);
		}
		else if (direction == 2 || direction == 4) {
			movePosition [0] = calcPositionStartEnd (startIndex, posX, posY);
			movePosition [2] = calcPositionStartEnd (finishIndex, posX, posY);
			movePosition [1] = calcPositionMiddle (movePosition [0], movePosition [2],true,posX,posY);
		} else if (direction == 1 || direction == 5) {
			movePosition [0] = calcPositionStartEnd (startIndex,posX,posY);
			movePosition [2] = calcPositionStartEnd (finishIndex,posX,posY);
			movePosition [1] = calcPositionMiddle (movePosition [0], movePosition [2], true,posX,posY);
		}
		
		return movePosition;
	}
    
    /// <summary>
    /// Returns the midpoint of start and end. With curve set, the midpoint is moved halfway toward
    /// the hex centre. For example, start (2,0) and end (0,2) around centre (0,0) give (1,1), or
    /// (0.5,0.5) when curved.
    /// </summary>
    private Vector3 calcPositionMiddle(Vector3 start, Vector3 end, bool curve, float posX, float posY){
        Vector3 middle = new Vector3();
        Vector3 positionMid = new Vector3();
        middle.x = (start.x + end.x) / 2;
        middle.y = (start.y + end.y) / 2;
        middle.z = 0;
        if(curve){
            positionMid.x = (middle.x + posX) / 2;
            positionMid.y = (middle.y + posY) / 2;
            middle.z = 0;
        } else {
            positionMid = middle;
        }
        return positionMid;
    }
    
	/// <summary>
	/// Point 2.05 units from the hex centre at pos × 60°, measured clockwise from +y. For example,
	/// pos 0 gives (0, 2.05) and pos 1 gives about (1.775, 1.025), matching the arrow layout.
	/// </summary>
	private Vector3 calcPositionStartEnd(int pos, float posX, float posY){
		float magnitude = 2.05f;
		Vector3 position = new Vector3 ();
		position.x = posX + magnitude * Mathf.Sin ((Mathf.PI * pos) / 3);
		position.y = posY + magnitude * Mathf.Cos ((Mathf.PI * pos) / 3);
		position.z = 0;
		return position;
	}

    /// <summary>
    /// Moves the good along the waypoints, pausing 0.01 s between steps. The camera moves toward
    /// lastPos at the same time. temp must not be empty. Once the good arrives, this re-enables the
    /// buttons and arrows, clears animatingAiRails, and calls nextTownActive.
    /// </summary>
    IEnumerator animate(List<Vector3[]> temp) {
        // timing ranges from 1.7 at slider 0 to 6.7 at slider 1.
        float timing = 1.7f+5f*PlayerPrefs.GetFloat("SliderValue");
        GameObject currentGood = GoodsController.currentGood ();
		Vector3[] currenetPos = temp [temp.Count - 1];
		lastPos = currenetPos [currenetPos.Length - 1];
        lastPos.z = -10;
        // Distance the good moves per step, from 1.2 at slider 0 down to 0.3 at slider 1.
        float journeyTime = 1.2f + -0.9f * PlayerPrefs.GetFloat("SliderValue");
		int counter = 0;
		int id =0;
		float distance = Vector3.Distance (Camera.main.transform.position, lastPos);
		// With n rails this is (2n − 1) × timing. For example, 2 rails at slider 0 give 3 × 1.7 =
		// 5.1, and the camera steps by distance / 5.1.
		float length = (temp.Count * 3-temp.Count-1)*timing;
        float cameraJourneyTime = distance/length;
			
		foreach (Vector3[] rail in temp) {
			for(int i = 0; i< rail.Length;i++){
				// Every rail's start point is skipped because the good is already there. The first
				// rail's middle point is also skipped, so the first leg goes straight to its end
				// point.
				if(i == 0 || (i == 1 && counter == 0)){		
					if(i == 1){counter++;}
					continue;
				}
				// A point counts as reached within 0.1 units.
				while (Vector3.Distance (rail[i],currentGood.transform.position) > 0.1f) {				
					currentGood.transform.position = Vector3.MoveTowards (currentGood.transform.position, rail[i],journeyTime);		
					Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3 (lastPos.x, lastPos.y, lastPos.z),cameraJourneyTime);
                    yield return new WaitForSeconds(0.01f);
				}
			}
		}

		Camera.main.GetComponent<GamePlay> ().cancelBtn.transform.gameObject.GetComponent<UIButton> ().isEnabled = true;
		Camera.main.GetComponent<GamePlay> ().finishBtn.transform.gameObject.GetComponent<UIButton> ().isEnabled = true;

		for (int i = 0; i <= directionMax; i++) {
			GameObject.Find("TrackDirection" + i).GetComponentInParent<GraphicRaycaster>().enabled = true;
			GameObject.Find("TrackDirection" + i).GetComponentInParent<CircleCollider2D>().enabled = true;
		}
        GoodsSelected.animatingAiRails = false;
        nextTownActive();
    }

	void Update () {
		if (tranlateToCity) {
			currentGood.transform.position = Vector3.MoveTowards (currentGood.transform.position, new Vector3(newPosition.x,newPosition.y,0),0.5f);
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, newPosition,0.5f);
			Camera.main.GetComponent<GamePlay> ().finishBtn.transform.gameObject.GetComponent<UIButton> ().isEnabled = false;
			// MoveTowards lands exactly on the target once it is within one 0.5 step, so these
			// exact comparisons do become true.
			if(Camera.main.transform.position.x == newPosition.x) {
				if(currentGood.transform.position.y == newPosition.y) {
					tranlateToCity = false;
					nextTownActive();
				}
			}
		}
	}
}
