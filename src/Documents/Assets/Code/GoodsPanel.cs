/*
 * Drives the quick-options side panel. Four toggle methods move one Animator integer, "State",
 * between the open values 3, 5, 7 and 9 and a closed value one lower for each. On each toggle they
 * also swap the button sprites, fade the matching canvas and slide BtnCanvas by one element width.
 * All toggles and expandPanel share the timed timestamp. It limits accepted clicks to one per
 * second, and Update uses it to collapse the button column through expandPanelAnimate after ten
 * idle seconds. Going straight from one open panel to another runs through playAnimationOrder,
 * which closes the current one, waits, then opens the target.
 */
using UnityEngine;
using System.Collections;

public class GoodsPanel : MonoBehaviour {

	Animator myAnimator;
	
	/// <summary>
	/// timed holds the time of the last accepted toggle or expand; elementWidth is the horizontal
	/// step used to shift BtnCanvas.
	/// </summary>
	float vertExtent, timed, elementWidth;
	private GameObject gridLayout;
	public static GameObject activeElement;

	int currentPanelState;
	/// <summary>
	/// toggled is true while the three canvases are collapsed (faded and lifted); showAlpha stays
	/// false only during Start, so the close done there skips the delayed fade.
	/// </summary>
	bool toggled, showAlpha;

	/// <summary>
	/// locoBtn, goodsBtn and loanBtn keep the canvases' home local positions from Start; the expand
	/// half of expandPanelAnimate tweens back to exactly these.
	/// </summary>
	Vector3 expandBtn, locoBtn, goodsBtn, loanBtn, pointsBtn;
	/// <summary>
	/// A quarter of the GoodsCanvas-to-LoanCanvas distance; the collapse lifts each canvas by this
	/// amount on y.
	/// </summary>
	float distance;
	/// <summary>
	/// When true, a toggle skips the one-second gate (except ShowHidePoints) and leaves the
	/// player's quickOptionCanvas untouched; every toggle that runs resets it to false.
	/// </summary>
	public bool forced;
	/// <summary>
	/// startedAnim enables BtnCanvas shifting for the Goods toggle; animating stops Update from
	/// starting a second auto-collapse while one is running.
	/// </summary>
	bool startedAnim, animating;
	
	// Use this for initialization
	void Start () {
		myAnimator = gameObject.GetComponent<Animator> ();

		locoBtn = GameObject.Find ("LocoCanvas").transform.localPosition;
		goodsBtn = GameObject.Find ("GoodsCanvas").transform.localPosition;
		loanBtn = GameObject.Find ("LoanCanvas").transform.localPosition;

		// The Goods widget width sets the step of every moveLeft and moveRight.
		elementWidth = GameObject.Find ("QuickOptions/GoodsCanvas/Goods").GetComponent<UIWidget> ().width;

		distance = Vector3.Distance (GameObject.Find ("GoodsCanvas").transform.localPosition, GameObject.Find ("LoanCanvas").transform.localPosition);
		distance /= 4f;

		// The first call, with no panel open, sets State to 7 without shifting BtnCanvas because
		// startedAnim is still false.
		ShowHideGoods ();

		// Clearing timed lets the second call pass the one-second gate the first call just armed,
		// as long as Time.time is at least one. With State at 7, it closes the panel to 6 without
		// the fade (showAlpha is still false) and sets startedAnim.
		timed = 0f;
		ShowHideGoods ();
		showAlpha = true;
		// Restarting the clock here begins Update's ten-second idle countdown from the end of
		// Start.
		timed = Time.time;
	}

	public bool getPanelState () {
		return myAnimator.GetBool ("HideRailPanel");
	}
	
	/// <summary>
	/// Returns 1 when the Animator had not been cached yet, without reading it; later calls read
	/// the real State parameter.
	/// </summary>
	public int getState () {
		if (myAnimator == null) {
			// If myAnimator was not set, get it and return 1
			// This shouldn't happen, just in case
			myAnimator = gameObject.GetComponent<Animator> ();
			return 1;
		}
		return myAnimator.GetInteger ("State");
	}
	
	public void setPanelState (int t) {
		myAnimator.SetInteger ("State", t);
	}

	/// <summary>
	/// Staggers the three canvases 0.1 s apart, each with a brief 1.2x pop. Collapsing runs Loco,
	/// Loan, Goods, fading each to alpha 0 and raising it by distance. Expanding runs Goods, Loan,
	/// Loco, restoring alpha 1 and the home positions.
	/// </summary>
	IEnumerator expandPanelAnimate () {
		if (!toggled) {
			TweenRotation.Begin (GameObject.Find ("BtnExpand/Arrow"), 0.2f, Quaternion.Euler (0, 0, 0f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("LocoCanvas"), 0.15f, new Vector3 (1.2f, 1.2f, 1f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("LoanCanvas"), 0.15f, new Vector3 (1.2f, 1.2f, 1f));
			TweenScale.Begin (GameObject.Find ("LocoCanvas"), 0.15f, new Vector3 (1f, 1f, 1f));
			TweenAlpha.Begin (GameObject.Find ("LocoCanvas"), 0.2f, 0f);
			TweenPosition.Begin (GameObject.Find ("LocoCanvas"), 0.15f, new Vector3 (locoBtn.x, locoBtn.y + distance, locoBtn.z));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, new Vector3 (1.2f, 1.2f, 1f));
			TweenScale.Begin (GameObject.Find ("LoanCanvas"), 0.15f, new Vector3 (1f, 1f, 1f));
			TweenAlpha.Begin (GameObject.Find ("LoanCanvas"), 0.2f, 0f);
			TweenPosition.Begin (GameObject.Find ("LoanCanvas"), 0.15f, new Vector3 (loanBtn.x, loanBtn.y + distance, loanBtn.z));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, new Vector3 (1f, 1f, 1f));
			TweenAlpha.Begin (GameObject.Find ("GoodsCanvas"), 0.2f, 0f);
			TweenPosition.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, new Vector3 (goodsBtn.x, goodsBtn.y + distance, goodsBtn.z));
		} else {
			TweenRotation.Begin (GameObject.Find ("BtnExpand/Arrow"), 0.2f, Quaternion.Euler (0, 0, 180f));
			yield return new WaitForSeconds (0.1f);
			TweenAlpha.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, 1f);
			TweenPosition.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, new Vector3 (goodsBtn.x, goodsBtn.y, goodsBtn.z));
			TweenScale.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, new Vector3 (1.2f, 1.2f, 1f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("LoanCanvas"), 0.15f, new Vector3 (1.2f, 1.2f, 1f));
			TweenAlpha.Begin (GameObject.Find ("LoanCanvas"), 0.15f, 1f);
			TweenPosition.Begin (GameObject.Find ("LoanCanvas"), 0.15f, new Vector3 (loanBtn.x, loanBtn.y, loanBtn.z));
			TweenScale.Begin (GameObject.Find ("GoodsCanvas"), 0.15f, new Vector3 (1f, 1f, 1f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("LocoCanvas"), 0.15f, new Vector3 (1.2f, 1.2f, 1f));
			TweenAlpha.Begin (GameObject.Find ("LocoCanvas"), 0.15f, 1f);
			TweenPosition.Begin (GameObject.Find ("LocoCanvas"), 0.15f, new Vector3 (locoBtn.x, locoBtn.y, locoBtn.z));
			TweenScale.Begin (GameObject.Find ("LoanCanvas"), 0.15f, new Vector3 (1f, 1f, 1f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (GameObject.Find ("LocoCanvas"), 0.15f, new Vector3 (1f, 1f, 1f));
		}
		// toggled flips only after every tween has been started, so the next run picks the
		// opposite direction.
		toggled = !toggled;
		animating = false;
		yield return new WaitForEndOfFrame ();
	}

	/// <summary>
	/// The strict "more than one second" check lets at most one expand or collapse start per
	/// second; it also resets the idle timer Update watches.
	/// </summary>
	public void expandPanel () {
		if (DisablePanelRoll.checkFlag () || UIDragDropItem.stillReturn) {
			return;
		}
		
		if (Time.time - timed > 1f) {
			timed = Time.time;
			StartCoroutine(expandPanelAnimate());
		}
	}

	/// <summary>
	/// Reads BtnCanvas's current local position, tweens it one elementWidth left over 0.32 s, and
	/// hands the same target to RailPanel.btnsCanvas.
	/// </summary>
	void moveLeft () {
		Vector3 pos = GameObject.Find ("BtnCanvas").transform.localPosition;
		pos = new Vector3 (pos.x - elementWidth, pos.y, 0);
		TweenPosition.Begin (GameObject.Find ("BtnCanvas"), 0.32f, pos);
		GameObject.Find ("UIGameObject").GetComponent<RailPanel> ().btnsCanvas = pos;
	}

	void moveRight () {
		Vector3 pos = GameObject.Find ("BtnCanvas").transform.localPosition;
		pos = new Vector3 (pos.x + elementWidth, pos.y, 0);
		TweenPosition.Begin (GameObject.Find ("BtnCanvas"), 0.32f, pos);
		GameObject.Find ("UIGameObject").GetComponent<RailPanel> ().btnsCanvas = pos;
	}

	/// <summary>
	/// Toggles the Goods panel (open 7, closed 6). Nothing happens while
	/// DisablePanelRoll.checkFlag() or UIDragDropItem.stillReturn is set, or within a second of the
	/// last accepted toggle unless forced.
	/// </summary>
	public void ShowHideGoods () {

		if (DisablePanelRoll.checkFlag () || UIDragDropItem.stillReturn) {
			return;
		}
		
		if ((Time.time - timed) < 1f && !forced) {
			return;
		}

		GameState gs = GameStateSingleton.getInstance();

		timed = Time.time;

		if (myAnimator == null) {
			myAnimator = gameObject.GetComponent<Animator> ();
		}
		
		int t = myAnimator.GetInteger("State");
		
		// Odd States 3, 5, 7 and 9 mean a panel is open; any other value counts as none open.
		if (t != 3 && t != 5 && t != 7 && t != 9) {

			// If no panel is shown
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.Goods;
			
			GameObject.Find ("BtnGood").GetComponent<UISprite> ().spriteName = "ico_board_active";

			myAnimator.SetInteger("State", 7);
			// The Goods toggle shifts BtnCanvas only after Start's open and close have run.
			if (startedAnim)
				moveLeft ();
			GameObject.Find ("QuickOptions/GoodsCanvas").GetComponent<UIWidget> ().alpha = 1f;
		} else if (t == 7) {
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.None;
			myAnimator.SetInteger("State", 6);
			if (startedAnim)
				moveRight ();
			// Alpha goes to zero after 0.2 s, so the close animation stays visible.
			if (showAlpha)
				StartCoroutine (hideAlpha (GameObject.Find ("QuickOptions/GoodsCanvas")));
			GameObject.Find ("BtnGood").GetComponent<UISprite> ().spriteName = "ico_board_normal";
			startedAnim = true;
		} else {
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.Goods;
			// Another panel is open, e.g. Loan at 3: playAnimationOrder(2, 7, "BtnGood") closes
			// Loan to 2, waits, then sets 7. No BtnCanvas shift is needed because the column is
			// already offset.
			StartCoroutine (playAnimationOrder (t - 1, 7, "BtnGood"));
			GameObject.Find ("QuickOptions/GoodsCanvas").GetComponent<UIWidget> ().alpha = 1f;
		}

		forced = false;
	}
	
	/// <summary>
	/// Same flow as ShowHideGoods for the Loan panel (open 3, closed 2), but it always shifts
	/// BtnCanvas, with no startedAnim or showAlpha checks.
	/// </summary>
	public void ShowHideLoan () {
		
		if (DisablePanelRoll.checkFlag () || UIDragDropItem.stillReturn) {
			return;
		}
		
		if ((Time.time - timed) < 1f && !forced) {
			return;
		}

		
		GameState gs = GameStateSingleton.getInstance();
		
		timed = Time.time;
		
		if (myAnimator == null) {
			myAnimator = gameObject.GetComponent<Animator> ();
		}
		
		int t = myAnimator.GetInteger("State");
		
		if (t != 3 && t != 5 && t != 7 && t != 9) {
			// If no panel is shown
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.InclomeLevel;
			
			GameObject.Find ("BtnLoan").GetComponent<UISprite> ().spriteName = "ico_board_active";

			myAnimator.SetInteger("State", 3);
			moveLeft ();
			GameObject.Find ("QuickOptions/LoanCanvas").GetComponent<UIWidget> ().alpha = 1f;
		} else if (t == 3) {
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.None;
			myAnimator.SetInteger("State", 2);
			moveRight ();
			StartCoroutine (hideAlpha (GameObject.Find ("QuickOptions/LoanCanvas")));
			GameObject.Find ("BtnLoan").GetComponent<UISprite> ().spriteName = "ico_board_normal";
		} else {
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.InclomeLevel;
			StartCoroutine (playAnimationOrder (t - 1, 3, "BtnLoan"));
			GameObject.Find ("QuickOptions/LoanCanvas").GetComponent<UIWidget> ().alpha = 1f;
		}
		forced = false;
	}

	/// <summary>
	/// Same flow for the Loco panel (open 9, closed 8), using LocomotiveCanvas and shifting
	/// BtnCanvas unconditionally.
	/// </summary>
	public void ShowHideLoco () {
		
		if (DisablePanelRoll.checkFlag () || UIDragDropItem.stillReturn) {
			return;
		}
		
		if ((Time.time - timed) < 1f && !forced) {
			return;
		}
		
		GameState gs = GameStateSingleton.getInstance();
		
		timed = Time.time;
		
		if (myAnimator == null) {
			myAnimator = gameObject.GetComponent<Animator> ();
		}
		
		int t = myAnimator.GetInteger("State");
		
		if (t != 3 && t != 5 && t != 7 && t != 9) {
			// If no panel is shown
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.Lovomotive;
			
			GameObject.Find ("BtnLoco").GetComponent<UISprite> ().spriteName = "ico_board_active";

			myAnimator.SetInteger("State", 9);
			moveLeft ();
			GameObject.Find ("QuickOptions/LocomotiveCanvas").GetComponent<UIWidget> ().alpha = 1f;
		} else if (t == 9) {
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.None;
			myAnimator.SetInteger("State", 8);
			moveRight ();
			StartCoroutine (hideAlpha (GameObject.Find ("QuickOptions/LocomotiveCanvas")));
			GameObject.Find ("BtnLoco").GetComponent<UISprite> ().spriteName = "ico_board_normal";
		} else {
			if (!forced)
				gs.playersOrderInfo[gs.currentPlayer].quickOptionCanvas = PlayerInfo.QuickOptionCanvas.Lovomotive;
			StartCoroutine (playAnimationOrder (t - 1, 9, "BtnLoco"));
			GameObject.Find ("QuickOptions/LocomotiveCanvas").GetComponent<UIWidget> ().alpha = 1f;
		}
		forced = false;
	}
	
	/// <summary>
	/// Points toggle (open 5, closed 4). It ignores forced, never writes the player's quick option
	/// and moves no canvas. On opening from idle it changes no sprite.
	/// </summary>
	public void ShowHidePoints () {
		
		if (DisablePanelRoll.checkFlag ()|| UIDragDropItem.stillReturn) {
			return;
		}
		
		if ((Time.time - timed) < 1f) {
			return;
		}
		
		timed = Time.time;
		
		if (myAnimator == null) {
			myAnimator = gameObject.GetComponent<Animator> ();
		}
		
		int t = myAnimator.GetInteger("State");
		
		if (t != 3 && t != 5 && t != 7 && t != 9) {
			// If no panel is shown
			myAnimator.SetInteger("State", 5);
		} else if (t == 5) {
			myAnimator.SetInteger("State", 4);
			GameObject.Find ("BtnPoints").GetComponent<UISprite> ().spriteName = "ico_board_normal";
		} else {
			StartCoroutine (playAnimationOrder (t - 1, 5, "BtnPoints"));
		}
	}

	/// <summary>
	/// Polls once per frame until 0.2 s have passed, then sets the widget's alpha to 0.
	/// </summary>
	IEnumerator hideAlpha (GameObject t) {

		float endTime = Time.time + .2f, currentTime = Time.time;

		while (currentTime < endTime) {
			currentTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		t.GetComponent<UIWidget> ().alpha = 0f;
	}

	/// <summary>
	/// t is the closed value of the open panel and k the target open value. It resets that panel's
	/// button sprite, waits 0.21 s so the close plays out, starts the canvas fade (Points has no
	/// canvas), then opens k and marks the button named by active.
	/// </summary>
	IEnumerator playAnimationOrder (int t, int k, string active) {
		myAnimator.SetInteger("State", t);
		if (t == 2) {
			GameObject.Find ("BtnLoan").GetComponent<UISprite> ().spriteName = "ico_board_normal";
			yield return new WaitForSeconds (0.21f);
			StartCoroutine (hideAlpha (GameObject.Find ("QuickOptions/LoanCanvas")));
		} else if (t == 4) {
			GameObject.Find ("BtnPoints").GetComponent<UISprite> ().spriteName = "ico_board_normal";
			yield return new WaitForSeconds (0.21f);
		} else if (t == 6) {
			GameObject.Find ("BtnGood").GetComponent<UISprite> ().spriteName = "ico_board_normal";
			yield return new WaitForSeconds (0.21f);
			StartCoroutine (hideAlpha (GameObject.Find ("QuickOptions/GoodsCanvas")));
		} else if (t == 8) {
			GameObject.Find ("BtnLoco").GetComponent<UISprite> ().spriteName = "ico_board_normal";
			yield return new WaitForSeconds (0.21f);
			StartCoroutine(hideAlpha(GameObject.Find ("QuickOptions/LocomotiveCanvas")));
		}
		myAnimator.SetInteger("State",k);
		GameObject.Find (active).GetComponent<UISprite> ().spriteName = "ico_board_active";
	}

	/// <summary>
	/// After ten seconds with no accepted toggle or expand, collapses the canvases once. toggled
	/// then stays true, so it does not repeat until expandPanel reopens them.
	/// </summary>
	void Update () {
		if (Time.time - timed > 10f && !toggled  && !animating) {
			animating = true;
			StartCoroutine(expandPanelAnimate());
		}
	}
}
