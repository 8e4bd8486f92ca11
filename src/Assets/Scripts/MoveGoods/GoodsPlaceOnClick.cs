/*
 * Drives the move-goods phase: a short click on the board picks a hex, and if it is a city holding
 * goods the camera zooms and pans to it over several frames, after which that town's goods sprites
 * become clickable buttons. Update runs a per-frame state machine on the flags lerpToCity,
 * zoomOut, canceled and onFocus. Goods are kept per town in the shared lists InitGoods.goodsState,
 * indexed by hex.townID. The cancel path replays the good back along GoodsSelected.revertGoodsPos
 * with the animate coroutine, then returns it to GoodsController's saved position and restores
 * input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoodsPlaceOnClick : MonoBehaviour {

	private Vector3 clickedPosition;
	/// <summary>
	/// Longest press-to-release interval, in seconds, that still counts as a pick; also the tween
	/// duration for scaling goods up or down.
	/// </summary>
	private const float deltaTime = 0.2f;
	private float clickTime;
	private List<BoardFieldHex.CityColor> goods;
	private int numberOfGoods;

	public bool lerpToCity;
	public bool canceled;
	public bool onFocus;
	public bool zoomOut;

	/// <summary>
	/// Holds [fieldY, fieldX] of the city being worked on. A -1 in index 0 means none, and while it
	/// is set, clicks on any other hex make Update return early.
	/// </summary>
	private int[] currentCityActive = new int[2];

	public const float lerpZoomIn = 5;
	/// <summary>
	/// Static and overwritten with the camera's orthographicSize on each accepted click, so zooming
	/// out returns to the size the camera had before zooming in.
	/// </summary>
	public  static float lerpZoomOut = 20;
	public float zoomSpeed = 15.0f;

	private Vector3 lerpPosition;
	private Vector3 currentPosition;


	public BoardFieldHex hex;

	private GameObject cancelBtn;

	private Vector2 goodsPosition;

	/// <summary>
	/// Set true once a zoom-out finishes and false on cancel. While true, clicks are accepted even
	/// during a lerp or GUI, and arrival at a city skips GoodsController.resetGood so the chosen
	/// good is kept.
	/// </summary>
	public static bool bypassCityPicked;


	void Start() {
		cancelBtn = Camera.main.GetComponent<GamePlay> ().cancelBtn;
		currentCityActive [0] = -1;
	}
		
	/*
	 * Returns GoodState by GameObject 
	 */
	public GoodsState getGoodsPlace(GameObject good) {
		// Searches only the list for this hex's town, so hex must be set; returns null when no
		// sprite matches.
		List<List<GoodsState>> curGoodsState = InitGoods.goodsState;

		foreach (GoodsState gooodsState in curGoodsState[this.hex.townID]) {
			if(gooodsState.getSprite().Equals(good))
			{
				return gooodsState;
			}
		}
	return null;
	}

	/*
	 * Returns the saved (x, y) position of the city
	 */
	public Vector2 getCurrentGoodsPosition()
	{
		return	goodsPosition;
	}

	/*
	 * Saves the current pos (x, y) of the city
	 */
	public void setCurrentGoodsPosition(int x, int y)
	{
		this.goodsPosition = new Vector2 (x, y);
	}

	public Vector3 getCurrentPosition()
	{
		return this.lerpPosition;
	}
	/*
	 * Activate buttons to access other cities
	 */ 
	void activateGoods() {
		// Raises the canvas sorting order to 10 so the goods draw above the board, makes their
		// buttons interactable and tweens them up to 0.04 scale; deactivateGoods reverses this to
		// 0.034 and order 2.
		this.cancelBtn.SetActive (true);
		GamePlay.onGui = true;
		
		List<List<GoodsState>> curGoodsState = InitGoods.goodsState;
		
		foreach (GoodsState curGoodsState2 in curGoodsState[this.hex.townID]) {
			
			GameObject spriteGood2 = curGoodsState2.getSprite();
			spriteGood2.GetComponentInParent<Canvas>().sortingOrder = 10;
			
			spriteGood2.GetComponent<UnityEngine.UI.Button> ().interactable = true;
			
			TweenScale.Begin (spriteGood2.transform.gameObject, deltaTime, new Vector3 (0.04f, 0.04f, 0));
			
			spriteGood2.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
		}
	}

	public void reOrderCurrentCity(){

		List<List<GoodsState>> curGoodsState = InitGoods.goodsState;
		InitGoods.goodsPositioning(hex.townID, curGoodsState [hex.townID].Count, curGoodsState[this.hex.townID], true);
				
	}
	/*
	 * Deactivate shortcuts to other cities
	 */
	public void deactivateGoods() {
		this.cancelBtn.SetActive (false);
		GamePlay.onGui = false;
		List<List<GoodsState>> curGoodsState = InitGoods.goodsState;

		// Skips the loop when no hex has been picked yet or the town has no list.
		if (hex != null && curGoodsState != null && curGoodsState [hex.townID] != null) {
						foreach (GoodsState curGoodsState2 in curGoodsState[this.hex.townID]) {
								if(curGoodsState [hex.townID] != null)
								{

								GameObject spriteGood2 = curGoodsState2.getSprite ();		
								spriteGood2.GetComponent<UnityEngine.UI.Button> ().interactable = false;
								spriteGood2.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
								TweenScale.Begin (spriteGood2.transform.gameObject, deltaTime, new Vector3 (0.034f, 0.034f, 0));
								spriteGood2.GetComponentInParent<Canvas>().sortingOrder = 2;
						}
				}
		}
	}
	
	/*
	 * Remove reference activated guis shortcuts
	 */
	public void removeRef(GameObject currentGood){
		List<List<GoodsState>> curGoodsState = InitGoods.goodsState;
		// Example: positions 0..3 with the match at index 1 gives position 1; indices 2 and 3 get
		// positions 1 and 2, then entry 1 is removed. RemoveAt uses the stored position, not the
		// loop index, so the two must agree. If nothing matches, position stays 0, nothing is
		// renumbered and entry 0 is removed.
		int position = 0;
		bool searching = true;
		for (int i = 0; i < curGoodsState[this.hex.townID].Count; i++) {
			if(searching && currentGood == curGoodsState [this.hex.townID][i].getSprite()){
				position = curGoodsState [this.hex.townID][i].getPosition();
				searching = false;
			}else{
				if(!searching)
				curGoodsState [this.hex.townID][i].setPosition(i-1);
				
			}
		}

		curGoodsState[this.hex.townID].RemoveAt (position);
				
		GoodsSelected.deactivateGoods (currentGood.transform);

		// Re-lays out the remaining goods of the town with the new count.
		InitGoods.goodsPositioning(hex.townID, curGoodsState [hex.townID].Count, curGoodsState[this.hex.townID], true);
				
	}

	/// <summary>
	/// Same removal and renumbering as removeRef, but static and keyed by an explicit townId, so it
	/// works without a picked hex.
	/// </summary>
	public static void removeRefAi(GameObject currentGood, int townId){

		List<List<GoodsState>> curGoodsState = InitGoods.goodsState;
		int position = 0;
		bool searching = true;
		for (int i = 0; i < curGoodsState[townId].Count; i++) {
			if(searching && currentGood == curGoodsState [townId][i].getSprite()){
				position = curGoodsState [townId][i].getPosition();
				searching = false;
			}else{
				if(!searching)
					curGoodsState [townId][i].setPosition(i-1);
			}
		}
		
		curGoodsState[townId].RemoveAt (position);
		
		GoodsSelected.deactivateGoods (currentGood.transform);
		
		InitGoods.goodsPositioning(townId, curGoodsState [townId].Count, curGoodsState[townId], true);		
	}

	public static bool isAnimating;
	public static bool finishIsAnimating;
	private int t;
	private int g;
	private int hg;
	private int ht;
	private Vector3 lastPos;


	/*
	 * In this animate function, we create a small animation to simulate the cancel movement.
	 * 
	 * We use the saved position of all moved tracks, and put all on "cache". 
	 * After that, we just save all good positions into this one and, for each position, we animate the movement.
	 * 
	 * Since all tracks is the same color, is not a pretty important thing, unless if we identify the differences.
	 */
	private IEnumerator animate(List<List<Vector3[]>> temp) {
		// Slider 0 gives 1.7 and slider 1 gives 6.7; this scales the step count that divides the
		// camera's travel.
		float timing = 1.7f + 5 * PlayerPrefs.GetFloat ("SliderValue");

		GameObject currentGood = GoodsController.currentGood();

	
		Vector3[] currenetPos = temp [0][0];
		// The camera heads for the first point of the first saved rail, pushed to z = -10.
		this.lastPos = currenetPos[0];

		this.lastPos.z = -10;
		// Distance the good moves per frame: 1.2 units at slider 0, 0.3 at slider 1. It is not
		// scaled by Time.deltaTime.
		float journeyTime = 1.2f 	 + -0.9f * PlayerPrefs.GetFloat ("SliderValue");
		
		int counter = 0;
		
		float length = 0;

		float distance = Vector3.Distance (Camera.main.transform.position, this.lastPos);

		foreach (var rails in temp) {
			// Each rail list adds 2 × its count. Example: lists of 3 and 2 rails give 10, minus 2
			// is 8, times 1.7 is 13.6 steps, so the camera moves distance/13.6 per frame. A single
			// one-rail list gives 0, and the infinite step makes MoveTowards jump straight to
			// lastPos.
			length += ((rails.Count * 3) - rails.Count);
		}
		length -= 2;
		length *= timing;

		float cameraJourneyTime = distance / length;
			
		// Reverse mutates GoodsSelected.revertGoodsPos in place, so the path is walked from its
		// last point back to its first; Update later replaces that list with a new one.
		temp.Reverse ();

		foreach(var rails in temp) {
			rails.Reverse();
			foreach(var rail in rails) {
			for (var i = rail.Length-1; i >= 0;i--) {




					// Steps the good toward each point until within 0.1, yielding one frame per
					// step while the camera closes in on lastPos.
					while(Vector3.Distance(rail[i], currentGood.transform.position) > 0.1f)
				{
						currentGood.transform.position = 
								Vector3.MoveTowards(currentGood.transform.position, rail[i], journeyTime);
					
						Camera.main.transform.position = 
								Vector3.MoveTowards(Camera.main.transform.position, this.lastPos, cameraJourneyTime);

					yield return new WaitForSeconds(0.0f);
				}
				
			}
			
			}	
		}

		// Signals Update's cancel branch that the replay is done and the final move to the origin
		// may start.
		finishIsAnimating = true;
	}
	
	/*
	 * Update is called once per frame
	 */
	void Update () {





				// Picking a city only happens while the camera is not already focused on one.
				if (!onFocus) {		
					GameState gameState = GameStateSingleton.getInstance ();
					if ((gameState.gamePhase == GameState.GamePhase.MoveGoods && !lerpToCity && !GamePlay.onGui)
					    || (gameState.gamePhase == GameState.GamePhase.MoveGoods && bypassCityPicked)) {
						// Records press time and camera position so a drag or pan is not mistaken
						// for a pick.
						if (Input.GetMouseButtonDown (0)) {
								clickTime = Time.time;
								currentPosition = Camera.main.transform.position;
						}
                // A pick needs release within 0.2 s, the camera moved less than 1.5 units and no
                // GUI active; with bypassCityPicked only the timing is checked.
                if ((Input.GetMouseButtonUp(0)
								      && Time.time <= clickTime + deltaTime
								      && Vector3.Distance (Camera.main.transform.position, currentPosition) < 1.5f
								      && !GamePlay.onGui) 
								|| (bypassCityPicked
							        && Input.GetMouseButtonUp(0)
							        && Time.time <= clickTime + deltaTime)) {

																																									
							// Also requires no pending guiClick, a human current player, and the
							// NGUI hovered object named "UI Root".
							if(!DisablePanelRoll.guiClick && gameState.playersOrderInfo[gameState.currentPlayer].isHuman 
						   	&& UICamera.hoveredObject != null && UICamera.hoveredObject.name == "UI Root") {

							lerpZoomOut = Camera.main.orthographicSize;

								clickedPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition); 

								// Converts the world point to a board column, then a row within
								// that column.
								int fieldX = VectorMap.findX (clickedPosition.x);
								int fieldY = VectorMap.findY (clickedPosition.y, fieldX);
							if(this.currentCityActive[0] != -1){
								if(this.currentCityActive[0] != fieldY || this.currentCityActive[1] != fieldX){
									return;
								}
							}
							hex = gameState.board.getBoardFieldHex (fieldY, fieldX);
							goods = this.hex.goods;
							numberOfGoods = goods.Count;
							// Keeps the camera's own z so the pan moves only in x and y.
							lerpPosition = new Vector3 (VectorMap.points [fieldY, fieldX, 0], VectorMap.points [fieldY, fieldX, 1], Camera.main.transform.position.z);
							
							//Check if the city have goods;
							if (numberOfGoods > 0 && this.hex.cityType == BoardFieldHex.CityType.City) {
								// Input is turned off while the track-direction raycasters and
								// colliders are switched; the loop includes directionMax.
								GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = false;
								GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
								this.currentCityActive[0] = fieldY;
								this.currentCityActive[1] = fieldX;
								for (int i=0; i<= GoodsSelected.directionMax; i++) {													
									GameObject.Find("TrackDirection"+i).GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = false;											  
									GameObject.Find("TrackDirection"+i).GetComponentInParent<CircleCollider2D>().enabled = true;									 						
								}
								// Zoom speed 25 at slider 0 and 15 at slider 1.
								zoomSpeed = 25 + -10 * PlayerPrefs.GetFloat ("SliderValue");
								lerpToCity = true;
							
								goodsPosition = new Vector2(fieldX, fieldY);
															
								GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = true;
								GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
						 		
							}	
									// Cleared for every click that got past the checks above,
									// whether or not a city was picked.
									DisablePanelRoll.guiClick = false;
						}
				} 
		}
				}

		if (lerpToCity) {			
			onFocus = true;
			GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = false;
			GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;
			// Each frame, zooms toward size 5 and pans at 30 units per second with input off.
			Camera.main.orthographicSize = Mathf.MoveTowards (Camera.main.orthographicSize, lerpZoomIn , Time.deltaTime * zoomSpeed);
			Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, lerpPosition , 2 * Time.deltaTime * 15);
			// Exact equality works because MoveTowards returns the target exactly once it is
			// within one step.
			if (Camera.main.transform.position == lerpPosition && Camera.main.orthographicSize == lerpZoomIn) {
					Camera.main.GetComponent<GamePlay> ().finishBtn.transform.gameObject.GetComponent<UIButton> ().isEnabled = false;
					lerpToCity = false;
					GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = true;
					GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;

				if (!bypassCityPicked) {
					GoodsController.resetGood ();
				}
				
					activateGoods ();
					
				}
			} else if (this.zoomOut) {
						// While GoodsSelected.startTime is after endTime, sets endTime to now and
						// skips this frame's zoom.
						if (GoodsSelected.startTime > GoodsSelected.endTime) {
								GoodsSelected.endTime = Time.time;
						return;
				}
				Camera.main.orthographicSize = Mathf.MoveTowards (Camera.main.orthographicSize, lerpZoomOut , Time.deltaTime * zoomSpeed);
						
				// Once fully zoomed out, restores the track-direction raycasters, disables the
				// town's goods buttons and sets bypassCityPicked.
				if(lerpZoomOut == Camera.main.orthographicSize) {
					for (int i = 0; i <= GoodsSelected.directionMax; i++) {								
						GameObject.Find ("TrackDirection"+i).GetComponentInParent<UnityEngine.UI.GraphicRaycaster>().enabled = true;						
						GameObject.Find("TrackDirection"+i).GetComponentInParent<CircleCollider2D>().enabled = true;							
					}
				List<List<GoodsState>> curGoodsState = InitGoods.goodsState;

				if (this.hex != null && curGoodsState != null && curGoodsState [this.hex.townID] != null) {
						foreach (GoodsState curGoodsState2 in curGoodsState[this.hex.townID]) {
								if(curGoodsState [this.hex.townID] != null)
								{
								curGoodsState2.getSprite ().GetComponent<UnityEngine.UI.Button> ().interactable = false;		
								}
						}
				}

				GameState gameState = GameStateSingleton.getInstance ();
				this.zoomOut = false;
				bypassCityPicked = true;
				this.onFocus = false;
				
				if (gameState.playersOrderInfo [gameState.currentPlayer].isHuman) {
								GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = true;
								GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
						}
						
					}
				}

				// Any release clears guiClick, even when no pick happened.
				if (Input.GetMouseButtonUp (0)) {
						DisablePanelRoll.guiClick = false;
				}


				// Runs every frame while canceled is set, so the lock reset and
				// moveGoodes_startAgain repeat until the good is back at its origin.
				if (canceled) {
						if (Camera.main.GetComponent<AudioPlaySource>().isEffects()) {
								GameObject.Find ("MapCanvas").GetComponent<AudioSource> ().Pause ();
						}
						GameState gameState = GameStateSingleton.getInstance ();		

						bypassCityPicked	= false;	
						this.currentCityActive[0] = -1;
						gameState.moveGoodes_startAgain ();
						Vector3 originalPos = GoodsController.currentGoodPosition ();
						GameObject currentGood = GoodsController.currentGood ();

						int fieldX = VectorMap.findX (originalPos.x);
						int fieldY = VectorMap.findY (originalPos.y, fieldX);

						Camera.main.orthographicSize = Mathf.MoveTowards (Camera.main.orthographicSize, lerpZoomOut , Time.deltaTime * zoomSpeed);
						GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = false;
						GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = false;

						if (currentGood != null) {
								// isAnimating makes sure the replay coroutine starts only once per
								// cancel; with no saved path it is marked finished at once.
								if(!isAnimating)
								{
									isAnimating = true;
									if(GoodsSelected.revertGoodsPos != null && GoodsSelected.revertGoodsPos.Count > 0){

										StartCoroutine(this.animate(GoodsSelected.revertGoodsPos));
									}else{
										finishIsAnimating = true;
									}
								}
								// After the zoom-out and replay finish, moves the good at 8 units
								// per second to where GoodsController stored it on activation.
								if (Camera.main.orthographicSize == lerpZoomOut && finishIsAnimating) {
										
										currentGood.transform.position = Vector3.MoveTowards (currentGood.transform.position, originalPos, Time.deltaTime * 8);
										
										
										
										//checking if if already is on origin
										if (currentGood.transform.position.x == originalPos.x) {
												
												// On arrival, clears the animation flags and saved
												// path, restores the good's raycaster and input, and
												// unfocuses the city.
												if (currentGood.transform.position.y == originalPos.y) {
														isAnimating = false;
														finishIsAnimating = false;
														GoodsSelected.revertGoodsPos = new List<List<Vector3[]>>();
														currentGood.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = true;
														canceled = false;
														deactivateGoods ();	
														onFocus = false;	
														GoodsSelected.isActive = false;							
														GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = true;
														GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
												}							
										}		
								}
						} else if (currentGood == null && Camera.main.orthographicSize == lerpZoomOut) { //this is mainly used when another totaly new city is entered. Beacause the GoodCity map position's are different among each others
																											 
								// With no active good there is nothing to replay, so state is
								// restored as soon as the zoom-out is complete.
								canceled = false;
								deactivateGoods ();	
								onFocus = false;
								GoodsSelected.isActive = false;
								GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem> ().enabled = true;
								GameObject.Find ("Camera").GetComponent<UICamera> ().enabled = true;
						}
				}
				
				
				
	}
}
