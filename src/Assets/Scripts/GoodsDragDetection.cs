/*
 * Lets a human player drag a stack of goods from a numbered supply slot onto the board hex grid.
 * pointerDown claims the drag for this slot, pointerDrag spawns a floating copy filled by
 * slotGoods, and pointerUp maps the drop point to a hex and asks the shared GameState to build a
 * city (Urbanization) or add goods (CityGrowth). On success, the slot's pieces are hidden, the
 * goods are placed on the board and the panel slots below are renamed; on failure, a timed error
 * notice runs and then resets the drag. Static fields carry the selected slot name and drag flags
 * between these callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoodsDragDetection : MonoBehaviour {
	public static bool hasGoods = true; //goods on the board that are available to be selected
	/// <summary>
	/// Null means no drag copy exists, and pointerDown and pointerDrag return early while one does.
	/// </summary>
	private GameObject clone; //used for dragging action
	public GameObject addGoods; //used to clone the new drag object
	public GameObject growthMarker; //used to add the growthMarker to the red town
	public static string goodsName; //the goods type to be placed
	public static bool draggedOut; //instance where you drag goods
	public static Vector3 clickedPosition; //world location of where we clicked
	private GoodsPanel goodsPanelVisibility; //to toggle visibility of the quick options
	/// <summary>
	/// Compared with the dropped cell during Urbanization; nothing in this class writes the static
	/// intX or intY, because pointerUp declares locals with the same names.
	/// </summary>
	public static int intX; //used to filter where the goods can be dragged to
	public static int intY; //used to filter where the goods can be dragged to
	private bool active;
	public static Vector3 goodPlace;

	/// <summary>
	/// Built lazily on the first placeGoods call and shared by all instances.
	/// </summary>
	static Dictionary<string, int> colorIndexBySprite;

	void Start() {
		goodsPanelVisibility = GameObject.Find ("QuickOptions").GetComponent<GoodsPanel>();
	}

	/// <summary>
	/// Fills the drag copy with sprites from the slot's own Goods children, loaded from Resources
	/// by sprite name. A slot holding fewer than 3 goods keeps two images and destroys AddGoods2,
	/// so placeGoods later loops over the same two or three images.
	/// </summary>
	private void slotGoods()
	{
		GameState state = GameStateSingleton.getInstance();
		if (state.board.goodsSupplySpaces.Count > 0)
		{
			int stackedGoodsAdd;
			stackedGoodsAdd = state.board.goodsSupplySpaces [findIndex(goodsName)].Count;
			if (stackedGoodsAdd < 3) {
				GameObject.Find (clone.name + "/AddGoods0").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("GoodsPrefab/" + GameObject.Find (goodsName + "/Goods0").GetComponent<UISprite> ().spriteName);
				GameObject.Find (clone.name + "/AddGoods1").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("GoodsPrefab/" + GameObject.Find (goodsName + "/Goods1").GetComponent<UISprite> ().spriteName);
				Destroy (GameObject.Find (clone.name + "/AddGoods2"));
			} else {
				GameObject.Find (clone.name + "/AddGoods0").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("GoodsPrefab/" + GameObject.Find (goodsName + "/Goods0").GetComponent<UISprite> ().spriteName);
				GameObject.Find (clone.name + "/AddGoods1").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("GoodsPrefab/" + GameObject.Find (goodsName + "/Goods1").GetComponent<UISprite> ().spriteName);
				GameObject.Find (clone.name + "/AddGoods2").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("GoodsPrefab/" + GameObject.Find (goodsName + "/Goods2").GetComponent<UISprite> ().spriteName);
			}
		}
	}

	/// <summary>
	/// Records this slot as the one being dragged only when goodsName is still unset, so a second
	/// slot pressed mid-drag cannot take over.
	/// </summary>
	public void pointerDown() {
		GameState state = GameStateSingleton.getInstance();

		if (Input.touchCount == 2) { return; }
		if (!state.playersOrderInfo[state.currentPlayer].isHuman) { 
			return; 
		}
		if (DisablePanelRoll.checkFlag ()) {
			return;
		}
		// Set before the drag and clone checks, so the flag is also left on when those checks
		// return.
		DisablePanelRoll.toggleFlag (true);

		if (ADrag.dragedOut || clone != null) {
			return;
		}
		if (goodsName == null) {
			goodsName = gameObject.name;
		}
		clone = null;
		GamePlay.onGui = true;
	}

	public void pointerDrag() {
		GameState state = GameStateSingleton.getInstance();

		if (Input.touchCount == 2) { return; }
		if (!state.playersOrderInfo[state.currentPlayer].isHuman) { return; }
		// Only the slot named by pointerDown reacts, and only once per drag, because clone becomes
		// non-null here.
		if (goodsName != gameObject.name || clone != null) {
			return;
		}
		if (state.gamePhase != GameState.GamePhase.BuildTrack) {
			return;
		}

		if (clone == null) {
			draggedOut = true;
			clone = Instantiate(addGoods, transform.position, Quaternion.identity) as GameObject;
			slotGoods ();
			clone.transform.localScale = new Vector3 (1.2f, 1.2f, 1.0f);
			active = true;
		}
	}

	/// <summary>
	/// Resolves a drop. If this slot is not the dragged one, no drag happened, or a track is being
	/// placed, the copy is simply destroyed.
	/// </summary>
	public void pointerUp() {
		GameState state = GameStateSingleton.getInstance();

		if (Input.touchCount == 2) {return;}
		if (!state.playersOrderInfo [state.currentPlayer].isHuman) {
			goodsName = null;
			clone = null;
			return; 
		}
		bool invalidMove = false;

		if (goodsName == gameObject.name && draggedOut && TrackController.getCurrentTrack() == null) {
			DisablePanelRoll.toggleFlag (false);

			int activePlayer = state.currentPlayer;

			// Get y-x location from tap
			//2nd var is to offset the map
			clickedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 camPos = Camera.main.transform.position;
			// handling up to 3 goods
			int goodsAmounts = 0;

			// Calling static method
			int intY = VectorMap.findX(clickedPosition.x); //use for y-map;
			int intX = VectorMap.findY(clickedPosition.y, intY); //use for x-map & double toggles when equal

			// Going through the row items, starting from 0, 1, 2...
			int goodIndex = findIndex(goodsName);
				
			if(state.board.goodsSupplySpaces.Count>0){
				goodsAmounts = state.board.goodsSupplySpaces[goodIndex].Count;
			}
			draggedOut=false;
			if (state.gamePhase != GameState.GamePhase.BuildTrack) {
				return;
			}
			// for urbanization
			if (state.playersOrderInfo[state.currentPlayer].actionKeyType == GameState.ActionKeyType.Urbanization) {
				// A drop one row below the stored target is treated as the target itself.
				if (GoodsDragDetection.intX == intX - 1) {
					intX--;
				}

				// For some reason, x-axis points actually goes top to bottom
				if (GoodsDragDetection.intX == intX && GoodsDragDetection.intY == intY) {
					ErrorBuildTrack result = state.buildCity (state.currentPlayer, intX, intY, (BoardFieldHex.CityColor)GamePlay.cityTrackIndex, goodIndex);

					if(!result.isLegal){
						//check for valid build in the other direction
						result = state.buildCity (state.currentPlayer, intX, intY +1, (BoardFieldHex.CityColor)GamePlay.cityTrackIndex, goodIndex);
					}
					if (result.isLegal) {
						RotateRails.cityPlaced = false;
						GameObject.Find("FinishTurn").GetComponent<UIButton>().isEnabled=true;
						hasGoods = true;
						animateOffGoods (goodIndex);
						placeGoods (intX, intY, goodsAmounts);
						// Remove goods by destroying the current goods panel in the row
						TrackController.setCurrentTrack (null);
						repositionCanvas (goodIndex);
					} else {
						invalidMove = true;
						StartCoroutine (goodsErrorAnimate(result.message));
					}
				}
			} else if (state.playersOrderInfo[state.currentPlayer].actionKeyType == GameState.ActionKeyType.CityGrowth) {
				ErrorBuildTrack result = state.addGoods (state.currentPlayer, intX, intY, goodIndex);
				//check for valid build in the other direction
				if(!result.isLegal){
					// The retry moves the local intX, so on success the marker and goods are
					// placed at the shifted cell.
					intX--;
					result = state.addGoods(state.currentPlayer, intX, intY, goodIndex);
				}
				if (result.isLegal) {
					// Only one growth marker is kept per cell; an existing one is destroyed before
					// the new one is stored.
					if (VectorMap.mappedTokens[intX, intY] != null) {
						Destroy(VectorMap.mappedTokens[intX, intY]);
					}
					GameObject mappedToken;
					mappedToken = Instantiate (growthMarker, new Vector3 (
						VectorMap.points [intX, intY, 0] - 1.55f, 
						VectorMap.points [intX, intY, 1],
						10), Quaternion.identity) as GameObject;
					VectorMap.mappedTokens[intX, intY] = mappedToken;
					// Created fully transparent; its visibility is then left to
					// GamePlay.alphaGrowthMarkered.
					mappedToken.transform.FindChild("CityGrowthMarkerImg").GetComponent<Image>().color = new Color (
						1f, 1f, 1f, 0f);
					Camera.main.GetComponent<GamePlay>().alphaGrowthMarkered(mappedToken);
					animateOffGoods (goodIndex);
					placeGoods (intX, intY, goodsAmounts);
					repositionCanvas(goodIndex);
				}
				else {
					invalidMove = true;
					StartCoroutine (goodsErrorAnimate(result.message));
				}
			}
			// On an invalid move, the clone, onGui and goodsName are left as they are until
			// goodsErrorAnimate clears them after its delay.
			if(!invalidMove){
				Destroy(clone);
				clone = null;
				RotateRails.updateTracksLeftTxt (true);
			}
		} else {
			Destroy(clone);
			goodsName = null;
		}

		if (!invalidMove) {
			GamePlay.onGui = false;
			goodsName = null;
		}
	}

	/// <summary>
	/// Wait time grows with the saved slider value: a value of 0.5 gives 0.5 + 1 = 1.5 s, plus the
	/// 0.8 s fade-in, so the notice starts fading out 2.3 s after it appears.
	/// </summary>
	IEnumerator goodsErrorAnimate(string message) {
		float waitTime = 0.5f + 2f * PlayerPrefs.GetFloat("SliderValue");
		GameObject.Find ("InvalidTurnTxt").GetComponent<UILabel> ().text = message;
		TweenAlpha.Begin (GameObject.Find ("InvlaidTurnNotification"), .8f, 1);
		yield return new WaitForSeconds (waitTime + .8f);
		TweenAlpha.Begin (GameObject.Find ("InvlaidTurnNotification"), .8f, 0);
		Destroy (clone);
		clone = null;
		RotateRails.updateTracksLeftTxt (true);
		GamePlay.onGui = false;
		goodsName = null;
	}

	/// <summary>
	/// Hides the slot's pieces by setting alpha to 0 rather than destroying them. Slot names are
	/// zero-padded below 10: index 3 becomes "GoodsSlot03", index 11 becomes "GoodsSlot11".
	/// </summary>
	void animateOffGoods(int slotIndex) {
		// Play goods moved sound
		Camera.main.GetComponent<GamePlay>().playGoodsMovedSound();
		if (slotIndex < 10) {
			GameObject.Find("GoodsSlot0" + slotIndex + "/Goods0").GetComponent<UISprite>().color = new Color(
				1f, 1f, 1f, 0f);
			GameObject.Find ("GoodsSlot0" + slotIndex + "/Goods1").GetComponent<UISprite> ().color = new Color (
				1f, 1f, 1f, 0f);
			// Checks for a Goods2 child on this object, not on the slot found by name.
			if(transform.Find("Goods2") != null) {
				GameObject.Find("GoodsSlot0" + slotIndex + "/Goods2").GetComponent<UISprite>().color = new Color(
					1f, 1f, 1f, 0f);
			}
		} else {
			GameObject.Find("GoodsSlot" + slotIndex + "/Goods0").GetComponent<UISprite>().color = new Color(
				1f, 1f, 1f, 0f);
			GameObject.Find("GoodsSlot" + slotIndex + "/Goods1").GetComponent<UISprite>().color = new Color(
				1f, 1f, 1f, 0f);
			if(transform.Find("Goods2") != null) {
				GameObject.Find("GoodsSlot" + slotIndex + "/Goods2").GetComponent<UISprite>().color = new Color(
					1f, 1f, 1f, 0f);
			}
		}
	}

	/// <summary>
	/// Digits are tested from largest to smallest because smaller numbers appear inside larger
	/// ones: "GoodsSlot10" contains both "1" and "0" but returns 10, and "GoodsSlot03" returns 3
	/// before "0" is tested. It returns -1 when the name has no digit.
	/// </summary>
	int findIndex(string name)
	{
		if (name.Contains ("11")) { 
			return 11; 
		}
		else if (name.Contains ("10")) { 
			return 10;
		}
		else if (name.Contains ("9")) { 
			return 9; 
		}
		else if (name.Contains ("8")) { 
			return 8; 
		}
		else if (name.Contains ("7")) { 
			return 7; 
		}
		else if (name.Contains ("6")) { 
			return 6; 
		}
		else if (name.Contains ("5")) { 
			return 5; 
		}
		else if (name.Contains ("4")) { 
			return 4; 
		}
		else if (name.Contains ("3")) { 
			return 3; 
		}
		else if (name.Contains ("2")) { 
			return 2; 
		}
		else if (name.Contains ("1")) { 
			return 1; 		
		}
		else if (name.Contains ("0")) { 
			return 0; 		
		}
		return -1;
	}

	void placeGoods(int x, int y, int goodsAmount)
	{
		GameState state = GameStateSingleton.getInstance();
		goodPlace = clickedPosition;

		//goodsAmount is how many goods already occupy the grid space
		for (int i=0; i<((goodsAmount<3)?2:3); i++) {
			BoardFieldHex.CityColor color = BoardFieldHex.CityColor.None;
			switch (i) {
			case 0: goodPlace.x   -= .7f; break; //left
			case 1: goodPlace.x   += 1.2f; break; //right
			case 2:	goodPlace.y   -= .7f;
				goodPlace.x   -= .35f;	break;  //down
			}
			// The goods colour comes from the drag copy's image sprite name; a name missing from
			// the table leaves the colour as None.
			var spriteName = GameObject.Find(clone.name+"/AddGoods" + i).GetComponent<Image>().sprite.name;
			if (spriteName != null) {
				if (colorIndexBySprite == null) {
					Dictionary<string, int> itemDictionary = new Dictionary<string, int>(5); // Capacity = 5
					itemDictionary.Add("ic_board_goods_0", 0);
					itemDictionary.Add("ic_board_goods_1", 1);
					itemDictionary.Add("ic_board_goods_2", 2);
					itemDictionary.Add("ic_board_goods_3", 3);
					itemDictionary.Add("ic_board_goods_4", 4);
					colorIndexBySprite = itemDictionary;
				}

				int colorIndex;
				if (colorIndexBySprite.TryGetValue(spriteName, out colorIndex)) {
					switch (colorIndex) { 
					case 0: color = BoardFieldHex.CityColor.colorC0; break;
					case 1: color = BoardFieldHex.CityColor.colorC1; break;
					case 2: color = BoardFieldHex.CityColor.colorC2; break;
					case 3: color = BoardFieldHex.CityColor.colorC3; break;
					case 4: color = BoardFieldHex.CityColor.colorC4; break;
					}
				}
			}
				
			// Each good is registered with the town ID of the target hex.
			InitGoods.addGoods (state.board.getBoardFieldHex (x, y).townID, color, x, y);
		}
		InitGoods.goodsPlacement (true);
	}

	//resetting position of the canvases below
	void repositionCanvas(int slotIndex) {
		GameState state = GameStateSingleton.getInstance();
		List<List<BoardFieldHex.CityColor>> supplyList = state.board.goodsSupplySpaces;
		int assetCount =  supplyList.Count;

		//to find the index for added goods
		if (slotIndex < 10) {
			Destroy (GameObject.Find ("GoodsSlot0" + slotIndex));
		}
		else {
			Destroy (GameObject.Find ("GoodsSlot" + slotIndex));
		}
		// The upper bound is Count + 1, so the loop runs up to index Count inclusive.
		for (int i = (slotIndex + 1); i < (assetCount + 1); i++) {
			if (i < 10) {
				GameObject.Find ("GoodsSlot0" + i).name = "GoodsSlot0" + (i - 1);
			}
			else if (i == 10) {
				GameObject.Find ("GoodsSlot" + i).name = "GoodsSlot0" + (i - 1);
			}
			else {
				GameObject.Find ("GoodsSlot" + i).name = "GoodsSlot" + (i - 1);
			}
		}
	}
}
