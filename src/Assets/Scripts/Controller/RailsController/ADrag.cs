/*
 * Lets a human player drag a rail or city tile from the panel onto the hex board during the
 * BuildTrack phase. pointerDown claims the drag by storing this object's name in the static
 * currentRail and locking the panel through DisablePanelRoll. dragOut records that the pointer has
 * left the panel. On release over the board, pointerUp turns the drop point into a grid cell, asks
 * GameState for the price and legality, and then either creates the tile with its rotation or city
 * index or shows an error and sends the tile back. Update afterwards moves the camera and the new
 * tile toward the cell. The static fields are shared by every ADrag instance.
 */
using UnityEngine;
using System.Collections;

public class ADrag : MonoBehaviour {
	
	/// <summary>
	/// Seconds after a placement after which Update stops animating and disables itself.
	/// </summary>
	private const float clickDeltaAnim = .6f;
	/// <summary>
	/// Base speed: per frame the camera moves animSpeed*8*deltaTime and the tile
	/// animSpeed*2*deltaTime, e.g. 44 and 11 units per second.
	/// </summary>
	private const float animSpeed = 5.5f;
	
	//the rail object in the inspector
	public GameObject rail;

	private GameObject clone;

	//the position of the mouse while it is pressed down
	private Vector3 clickedPosition;

	//the position in the world of the block that has been selected 
	private Vector3 objectPosition;

	private Vector3 startPos;

	private bool newObjectPlaced;

    /// <summary>
    /// Set by dragOut for the instance that holds the drag; cleared on a cancelled release and at
    /// the end of the error animation.
    /// </summary>
    public static bool dragedOut = false;

	/// <summary>
	/// When true at release, the drop counts as a return to the panel; pointerUp clears it at its
	/// end.
	/// </summary>
	public static bool scrollViewActive;

	/// <summary>
	/// Name of the ADrag instance holding the current drag, or null when no instance holds it.
	/// </summary>
	public static string currentRail;
	
	private bool railCheck = false;
	/// <summary>
	/// Set by findRail from the order of the tile name's pair, and passed to the price and legality
	/// checks.
	/// </summary>
	private bool topBottom;
	private float clickTime;
	
	private RailTail railTail;
	/// <summary>
	/// Name of the label that shows how many of this tile type remain; handed to RotateRails.
	/// </summary>
	private string subRailCount;
	
	
	// Use this for initialization
	void Start () {
		newObjectPlaced = false ;
		// Starts disabled, so Update runs only after pointerDown claims a drag.
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (UIDragDropItem.stillReturn)
            return;
		
		// Two-touch input is ignored here and in every pointer handler.
		if(Input.touchCount == 2){
			return;
		}
		
		// Animation runs only after a successful placement has set newObjectPlaced.
		if(newObjectPlaced && clone != null){
			Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(objectPosition.x,objectPosition.y,Camera.main.transform.position.z) ,animSpeed * Time.deltaTime * 8);
			clone.transform.position = Vector3.MoveTowards(clone.transform.position, objectPosition, animSpeed * Time.deltaTime * 2);
			
			// Once the tile and camera share x and y, the animation stops but the component stays
			// enabled.
			if(clone.transform.position.x == Camera.main.transform.position.x){
				if(clone.transform.position.y == Camera.main.transform.position.y){
					newObjectPlaced = false;
					return;
				}
			}
			// Otherwise the animation stops after clickDeltaAnim (0.6 s) and the component
			// disables itself.
			if(Time.time >= (clickTime) + (clickDeltaAnim)){
				newObjectPlaced = false;
				enabled = false;
			}
		}
	}
	
	public void dragOut(){
		if(Input.touchCount == 2){
			return;
		}
		if(transform.name == currentRail){
            dragedOut = true;	
		}
	}
	
	
	public void pointerDown(){
		GameState gameState = GameStateSingleton.getInstance();
		if(Input.touchCount == 2){
			return;
		}
	
		// Input is ignored while the current player is an AI.
		if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
			return;
		
		// If the panel is unlocked and another rail name is still stored, that stale claim is
		// dropped so this press can take over.
		if(!DisablePanelRoll.checkFlag() && currentRail != transform.name && !UIDragDropItem.stillReturn){
			currentRail = null;
		}	
		
		if(GoodsDragDetection.draggedOut || dragedOut){
			return;	
		}
		if(DisablePanelRoll.checkFlag() || UIDragDropItem.stillReturn){
			return ;
		}
		// Locks the panel; the drop path in pointerUp unlocks it again.
		DisablePanelRoll.toggleFlag(true);
		
		startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		clickedPosition = startPos;
		// Only a press made while no drag is held claims currentRail and enables Update.
		if (currentRail == null) {
			enabled = true;
			currentRail = transform.name;
		}
		clone = null;
	}

	public void pointerUp(){
		if(Input.touchCount == 2){
			return;
		}
		GameState gameState = GameStateSingleton.getInstance();
		if (!gameState.playersOrderInfo[gameState.currentPlayer].isHuman)
			return;
		
		if(!DisablePanelRoll.checkFlag() && UIDragDropItem.stillReturn){
			return ;
		}
		// While the panel is locked by another instance's drag, releases on this instance are
		// ignored.
		if(DisablePanelRoll.checkFlag() && currentRail != transform.name){
			return;	
		}
		// A release over the scroll view, the container or any object whose name contains "Rail"
		// cancels the drag and sends the rail back.
		if(scrollViewActive || (UICamera.hoveredObject != null && (UICamera.hoveredObject.name == "Container" || UICamera.hoveredObject.name.Contains("Rail")))){
            currentRail = null;
            if (clone == null)
			    clone = null;
            dragedOut = false;
			StartCoroutine(UIDragDropItem.returnCurrentRail());
			
		}
		
		// A real drop requires that the rail left the panel, that this instance holds it and that
		// no track is waiting for placement.
		if(!scrollViewActive && dragedOut && currentRail == transform.name && TrackController.getCurrentTrack() == null)
		{	
			DisablePanelRoll.toggleFlag(false);
			
			// The panel is unlocked before this phase check, so leaving early still frees it.
			if(gameState.gamePhase != GameState.GamePhase.BuildTrack)
				return;

			UIDragDropItem.disabled = true;

			int currentP = gameState.currentPlayer;
			UIDragDropItem.itemActive = true;
			if (UIDragDropItem.getCurrentRail() == null)
				return;

			// The drop point is the dragged UI rail's position, projected through the UI camera
			// and read back in main-camera world space.
			clickedPosition = Camera.main.ScreenToWorldPoint(UICamera.currentCamera.WorldToScreenPoint(UIDragDropItem.getCurrentRail().transform.position));

            currentRail = null;
			
			// Blocking player
			GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled = false;

			// The row lookup depends on the column found first.
			int x = VectorMap.findX(clickedPosition.x);
			int y = VectorMap.findY(clickedPosition.y, x);
			// A cell outside the points array throws, and the catch shows the out-of-bounds
			// message.
			try
			{
				objectPosition = new Vector3(VectorMap.points[y, x, 0], VectorMap.points[y, x, 1], 0);
			}
			catch (System.Exception)
			{
				StartCoroutine(buildTrackErrorAnimation(Localization.Get("OutOfBountryRailTxt")));
				return;
			}
			
			// A tile name known to findRail means a regular rail; any other name goes to the city
			// branch.
			if(checkRailPurchase() && TrackController.getCurrentTrack() == null)
			{
				// A bestRotation of -1 means no orientation is legal in this cell.
				int price = gameState.buildTrackCheckPrice(y,x, railTail, topBottom);
				ErrorBuildTrack errorBuildTrack = gameState.buildTrack_check(gameState.currentPlayer, y, x, railTail, topBottom);
				int rotation = errorBuildTrack.bestRotation;
				
				// Placement needs both enough money for the price and a legal rotation.
				if(gameState.playersOrderInfo[currentP].moneyCount >= price && rotation != -1 ){

					clone = Instantiate(rail, objectPosition, Quaternion.identity) as GameObject;

					// Registering the current track blocks further drops, because they check
					// getCurrentTrack for null.
					TrackController.setCurrentTrack(clone);
					UIDragDropItem.removeCurrentRail();
					
					newObjectPlaced = true;
					clickTime = Time.time;
					
					clone.GetComponentInChildren<RotateRails>().setRailCountName(subRailCount);
					clone.GetComponentInChildren<RotateRails>().setRotation(rotation);


					Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
					GameObject.Find("Player"+(currentP+1)+"MoneyTxt").GetComponent<UILabel>().text = gameState.playersOrderInfo[currentP].moneyCount.ToString();

					GamePlay.onGui = true;

				}else{
					StartCoroutine(buildTrackErrorAnimation(errorBuildTrack.message));

				}
			}
			else
			{

				// Sets cityTrackPos and subRailCount from the rail name.
				checkCityTracks();
				
				// cityTrackPos 0–4 is cast to CityColor in the order Red, Yellow, Purple, Blue,
				// Grey.
				ErrorBuildTrack errorBuildCity = gameState.buildCity_check(currentP,y,x, (BoardFieldHex.CityColor)cityTrackPos);
				if(errorBuildCity.isLegal && TrackController.getCurrentTrack() == null){

					clone = Instantiate(rail, objectPosition, Quaternion.identity) as GameObject;
					TrackController.setCurrentTrack(clone);

					UIDragDropItem.removeCurrentRail();
					GoodsDragDetection.hasGoods = false;
					TrackController.setCurrentTrack(clone);
					
					newObjectPlaced = true;
					clickTime = Time.time;
					
					clone.GetComponentInChildren<RotateRails>().setRailCountName(subRailCount);
					clone.GetComponentInChildren<RotateRails>().setCityTrackIndex(cityTrackPos);

					Camera.main.GetComponent<GamePlay>().updatePlayerPosition();
					GamePlay.onGui = true;
					
				}else{
					StartCoroutine(buildTrackErrorAnimation(errorBuildCity.message));
				}
				
				
				
			}
		}
		
		// Every release that gets past the early returns reaches this reset.
		scrollViewActive = false;
	}
	
	/// <summary>
	/// Turns off UI input, fades in the message and holds it for 0.5 + 2*SliderValue seconds plus
	/// the 0.8 s fade (SliderValue 0.5 gives 2.3 s). It then fades out, re-enables the finish
	/// button, sends the rail back to startPos and clears the drag state after 0.8 s more.
	/// </summary>
	IEnumerator buildTrackErrorAnimation(string message){
		GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
		GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
		GameObject.Find("InvalidTurnTxt").GetComponent<UILabel>().text = message;
		float waitTime = 0.5f + 2 * PlayerPrefs.GetFloat("SliderValue");
		TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), 0.8f, 1.0f);
		yield return new WaitForSeconds(waitTime + 0.8f);
		TweenAlpha.Begin(GameObject.Find("InvlaidTurnNotification"), 0.8f, 0.0f);
		GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled = true;
        StartCoroutine(UIDragDropItem.returnCurrentRail(startPos));
		yield return new WaitForSeconds(0.8f);
		TrackController.setCurrentTrack(null);
		UIDragDropItem.itemActive = false;
		UIDragDropItem.disabled = false;
		currentRail = null;
		clone = null;
        dragedOut = false;

	}
	
	/// <summary>
	/// Maps rotation index 0–5 to a z angle that drops 60 degrees per step: 1 gives 300 and 5 gives
	/// 60. Any other value gives 0.
	/// </summary>
	public static Vector3 rotationRail(int rotation){
		switch(rotation){
		case 0:
			return new Vector3(0,0,0);
		case 1:
			return new Vector3(0,0,300);
		case 2:
			return new Vector3(0,0,240);
		case 3:
			return new Vector3(0,0,180);
		case 4:
			return new Vector3(0,0,120);
		case 5:
			return new Vector3(0,0,60);
		}
		
		return new Vector3(0,0,0);
		
	}
	
	/// <summary>
	/// Moves clone back to startPos at 1 unit per second, one step per frame, and destroys it on
	/// arrival.
	/// </summary>
	IEnumerator animateRailBack()
	{
		float speed = 1;
		
		while(clone.transform.localPosition != startPos)
		{
			clone.transform.localPosition = Vector3.MoveTowards(clone.transform.localPosition, startPos, speed * Time.deltaTime);
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(clone);
	}
	
	int cityTrackPos;	
	/// <summary>
	/// Fills cityTrackPos and subRailCount for the five city tile names and returns false for any
	/// other name.
	/// </summary>
	private bool checkCityTracks(){
		
		if(rail.name == "RedCityTrack"){
			cityTrackPos = 0;
			subRailCount = "RedCityLeftTxt";
			return true;
		}else if(rail.name == "YellowCityTrack"){
			cityTrackPos = 1;
			subRailCount = "YellowCityLeftTxt";
			return true;
		}else if(rail.name == "PurpleCityTrack"){
			cityTrackPos = 2;
			subRailCount = "PurpleCityLeftTxt";
			return true;
		}else if(rail.name == "BlueCityTrack"){
			cityTrackPos = 3;
			subRailCount = "BlueCityLeftTxt";
			return true;
		}else if(rail.name == "GreyCityTrack"){
			cityTrackPos = 4;
			subRailCount = "GreyCityLeftTxt";
			return true;
		}else{
			return false;
		}
	}
	
	private bool checkRailPurchase(){
		railTail = findRail();
		if(railTail != null){
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A tile name and its reversed form map to the same railTiles index and count label and differ
	/// only in topBottom. "T11" and "-" both map to index 3 with topBottom true. Unknown names
	/// return null.
	/// </summary>
	private RailTail findRail(){
		GameState gameState = GameStateSingleton.getInstance();

		switch (rail.name)
		{
		case "21-22":
			topBottom = true;
			subRailCount = "21-22LeftTxt";
			return gameState.railsDictionary.railTiles[0];
		case "22-21":
			topBottom = false;
			subRailCount = "21-22LeftTxt";
			return gameState.railsDictionary.railTiles[0];
		case "T21-T22":
			topBottom = true;
			subRailCount = "T21-T22LeftTxt";
			return gameState.railsDictionary.railTiles[1];
		case "T22-T21":
			topBottom = false;
			subRailCount = "T21-T22LeftTxt";
			return gameState.railsDictionary.railTiles[1];
		case "23-T23":
			topBottom = true;
			subRailCount = "23-T23LeftTxt";
			return gameState.railsDictionary.railTiles[2];
		case "T23-23":
			topBottom = false;
			subRailCount = "23-T23LeftTxt";
			return gameState.railsDictionary.railTiles[2];
		case "T11":
		case "-":
			topBottom = true;
			subRailCount = "T11LeftTxt";
			return gameState.railsDictionary.railTiles[3];
		case "42-T41":
			topBottom = true;
			subRailCount = "42-T41LeftTxt";
			return gameState.railsDictionary.railTiles[4];
		case "T41-42":
			topBottom = false;
			subRailCount = "42-T41LeftTxt";
			return gameState.railsDictionary.railTiles[4];
		case "T31-T34":
			topBottom = true;
			subRailCount = "T31-T34LeftTxt";
			return gameState.railsDictionary.railTiles[5];
		case "T34-T31":
			topBottom = false;
			subRailCount = "T31-T34LeftTxt";
			return gameState.railsDictionary.railTiles[5];
		case "T42-41":
			topBottom = true;
			subRailCount = "T42-41LeftTxt";
			return gameState.railsDictionary.railTiles[6];
		case "41-T42":
			topBottom = false;
			subRailCount = "T42-41LeftTxt";
			return gameState.railsDictionary.railTiles[6];
		case "43-T43":
			topBottom = true;
			subRailCount = "43-T43LeftTxt";
			return gameState.railsDictionary.railTiles[7];
		case "T43-43":
			topBottom = false;
			subRailCount = "43-T43LeftTxt";
			return gameState.railsDictionary.railTiles[7];
		case "T32-T33":
			topBottom = true;
			subRailCount = "T32-T33LeftTxt";
			return gameState.railsDictionary.railTiles[8];
		case "T33-T32":
			topBottom = false;
			subRailCount = "T32-T33LeftTxt";
			return gameState.railsDictionary.railTiles[8];
		case "44-45":
			topBottom = true;
			subRailCount = "44-45LeftTxt";
			return gameState.railsDictionary.railTiles[9];
		case "45-44":
			topBottom = false;
			subRailCount = "44-45LeftTxt";
			return gameState.railsDictionary.railTiles[9];
		case "44-47":
			topBottom = true;
			subRailCount = "44-47LeftTxt";
			return gameState.railsDictionary.railTiles[10];
		case "47-44":
			topBottom = false;
			subRailCount = "44-47LeftTxt";
			return gameState.railsDictionary.railTiles[10];
		case "47-46":
			topBottom = true;
			subRailCount = "47-46LeftTxt";
			return gameState.railsDictionary.railTiles[11];
		case "46-47":
			topBottom = false;
			subRailCount = "47-46LeftTxt";
			return gameState.railsDictionary.railTiles[11];
		case "45-46":
			topBottom = true;
			subRailCount = "45-46LeftTxt";
			return gameState.railsDictionary.railTiles[12];
		case "46-45":
			topBottom = false;
			subRailCount = "45-46LeftTxt";
			return gameState.railsDictionary.railTiles[12];
		default:
			return null;
		}
    }

}
