/*
 * Pans and pinch-zooms the camera over the "Map" object and keeps it inside the map's bounds.
 * Update first decides whether input belongs to the map, using the DisablePanelRoll flag, the NGUI
 * hovered object and the static active flag. It pans with the mouse, or with one touch by moving a
 * stored offset from the map, and zooms the orthographic size with two touches. LateUpdate
 * recomputes the limits whenever the size changes and clamps the position every frame, after
 * Update has moved it.
 */
using UnityEngine;

public class CamerRoll :MonoBehaviour {

	public float orthoZoomSpeed = 5f;
	public float xOffset = 3.63f;
	public float downSize = 0.4f;
	
	public static bool active = true;
	
	/// <summary>
	/// The camera's position relative to the Map; a single-touch drag edits this and writes it
	/// back.
	/// </summary>
	private Vector3 cameraOffset = new Vector3(10,10,10);
	private Vector3 pos;
	private Vector3 dragStart;
	private bool wasDown;
	private GameObject map;	
	private float mapX;
	private float mapY;
	private SpriteRenderer spriteBounds;
	private float previousVertExtent;

	public float minX;
	public float maxX;
	public float minY;
	public float maxY;
	private float vertExtent;
	private float horzExtent;
	private bool startDrag;
	private bool mapTouch;
	
	
	void Start()
	{
		// Map width and height are read only here, in onCameraLimits, so LateUpdate keeps using
		// these first values.
		onCameraMoved();
		onCameraLimits();
	}


	private void onCameraLimits()
	{
		GameState gs = GameStateSingleton.getInstance();

		vertExtent = Camera.main.GetComponent<Camera>().orthographicSize;
		// For example, size 10 on a 1920x1080 screen gives a half-width of 10*1920/1080 ≈ 17.78.
		horzExtent = vertExtent * Screen.width / Screen.height;
		
		mapX = GameObject.Find("Map").GetComponent<RectTransform>().rect.width;
		mapY = GameObject.Find("Map").GetComponent<RectTransform>().rect.height;

		// The limits are absolute world coordinates, so they assume the Map is centred at the
		// origin; a map 100 wide with half-width 17.78 gives x from -32.22 to 32.22.
		minX = horzExtent - mapX / 2.0f;
		maxX = mapX / 2.0f - horzExtent;
		minY = vertExtent - mapY / 2.0f;
		maxY = mapY / 2.0f - vertExtent;
	}

	public void onCameraMoved()
	{
		map = GameObject.Find("Map");
		if (map)
		{
			cameraOffset = transform.position - map.transform.position;
		}
	}


	public void Update () 
	{
		// While the flag is set, all camera input is ignored; it clears only once no touch or
		// mouse button is held, so an ongoing gesture can't turn into a pan.
		if (DisablePanelRoll.checkFlag()) {

			if (Input.touchCount == 0 && !Input.GetMouseButton(0)) {
				
				DisablePanelRoll.toggleFlag(false);
				
			} else {
				
				return;
			}
		}

		// Pressing over any widget other than UI Root turns panning off until all input is
		// released; mapTouch, set when a press starts on UI Root, keeps panning alive if the
		// pointer then slides onto a widget.
		if (UICamera.hoveredObject != null) {
			if(UICamera.hoveredObject.name != "UI Root" && !mapTouch)
			{	
				active = false;
			}
			if(Input.touchCount <= 0 && !Input.GetMouseButton(0))
			{
				active = true;
				mapTouch = false;
			}
			else if ((Input.GetMouseButton(0) && UICamera.hoveredObject.name == "UI Root")
			         || (Input.touchCount >0 && UICamera.hoveredObject.name == "UI Root"))
			{
				mapTouch = true;
			}
		}


		if (!GamePlay.onGui
		    && active
		    && GameObject.Find ("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled)
		{
			GameState gs = GameStateSingleton.getInstance();
			
			// Camera input is ignored during a non-human player's turn.
			if (!gs.playersOrderInfo[gs.currentPlayer].isHuman)
			{
				return;
			}
			
			// Mouse panning runs only without touches, so it doesn't add to the touch drag below.
			if (Input.GetButton("Fire1") && Input.touchCount == 0)
			{
				Camera.main.transform.Translate(Vector3.right * -Input.GetAxis ("Mouse X") * 0.5f);
				Camera.main.transform.Translate(transform.up * -Input.GetAxis ("Mouse Y") * 0.5f, Space.World);
			}

			bool isDown = (Input.touchCount == 1);
			
			if ((Input.touchCount > 0) && (Input.touchCount < 2))
			{
				// Re-reading the offset each frame picks up the clamping done in LateUpdate.
				onCameraMoved();
				
				if (Input.GetTouch (0).phase == TouchPhase.Began)
				{
					dragStart = Camera.main.ScreenToWorldPoint (new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 1));
					startDrag = true;
				}
				else if (Input.GetTouch (0).phase == TouchPhase.Moved)
				{
					if (startDrag)
					{
						Vector3 pos = Camera.main.ScreenToWorldPoint (
							new Vector3 (Input.GetTouch (0).position.x, Input.GetTouch (0).position.y, 1));
						// The grabbed world point is kept under the finger: if dragStart.x is 5
						// and the finger now reads 3, the offset grows by 2.
						Vector3 dragVector = dragStart - pos;
						cameraOffset += dragVector;
					}
				}
				
				// The position is only written while exactly one touch is down.
				transform.position = map.transform.position + cameraOffset;
			}
			
			wasDown = isDown;


			if (Input.touchCount == 2)
			{
                    // Cleared so that a finger left after a pinch can't pan until a new touch
                    // begins.
                    startDrag = false;

                    // Store both touches.
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    // Find the position in the previous frame of each touch.
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    // Find the magnitude of the vector (the distance) between the touches in each frame.
                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    // Find the difference in the distances between each frame.
                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                    if (GetComponent<Camera>().orthographic)
                    {
                        GetComponent<Camera>().orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed / 100f;

                        // Clamp orthographic size to defined Values here...
                        GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize, 5.0f);
                        GetComponent<Camera>().orthographicSize = Mathf.Min(GetComponent<Camera>().orthographicSize, 22.0f);

                        GoodsPlaceOnClick.lerpZoomOut = GetComponent<Camera>().orthographicSize;
                       
                    }
			}
		}
	}

	
	void LateUpdate () 
	{

		// previousVertExtent starts at 0, so the first LateUpdate always recomputes the limits.
		if (previousVertExtent != Camera.main.GetComponent<Camera>().orthographicSize)
		{
			vertExtent = Camera.main.GetComponent<Camera>().orthographicSize;
			previousVertExtent = vertExtent;
			horzExtent = vertExtent * Screen.width / Screen.height;

			minX = horzExtent - mapX / 2.0f;
			maxX = mapX / 2.0f - horzExtent;
			minY = vertExtent - mapY / 2.0f;
			maxY = mapY / 2.0f - vertExtent;
		}
		
		Vector3 v3 = transform.position;
		// Clamping runs every frame, so any pan or zoom ends inside the computed bounds.
		v3.x = Mathf.Clamp(v3.x, minX, maxX);
		v3.y = Mathf.Clamp(v3.y, minY, maxY);
		transform.position = v3;

	}
}
