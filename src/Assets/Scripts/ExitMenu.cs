using UnityEngine;

//shows or hides the exit and options menu of the game screen
public class ExitMenu : MonoBehaviour {
	private float clickTime = 0f;
	private float clickDelta = 1f;
	private bool showHideToggle = false;

	//lets the toggle that follows through the double-click guard
	public void setClickTime() {
		clickTime = Time.time - clickDelta;
	}

	public void toggleOptionMenu() {
		if (Time.time < clickTime + clickDelta)
			return;

		showHideToggle = !showHideToggle;
		clickTime = Time.time;
		TweenAlpha.Begin(GameObject.Find("ExitPanel"), 0.3f, showHideToggle ? 1f : 0f);
	}
}
