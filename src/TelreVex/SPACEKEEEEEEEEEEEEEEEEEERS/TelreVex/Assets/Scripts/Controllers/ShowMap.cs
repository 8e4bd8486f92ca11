/*
 * Lets the player switch between the current phase's overlay canvas and the map behind it.
 * toggleMap ignores clicks that come too soon after the last one, then calls showMap or hideMap
 * depending on showHideToggle. Both methods pick a canvas from the game phase or the scoring
 * screen, turn off EventSystem and UICamera input, set GamePlay.onGui, and start animate. animate
 * slides the canvas away toward the map button or brings it back, then turns input on again. The
 * canvas's position is saved when it moves away, and hideMap returns it there, so each hide relies
 * on a show that came before it.
 */
using UnityEngine;
using System.Collections;

public class ShowMap : MonoBehaviour
{
    /// <summary>
    /// True while the map is shown; animate reads it to pick a direction, and it keeps the pulse
    /// loop in animateWaitMap running.
    /// </summary>
    private bool showHideToggle = false;
    private bool btnActive = false;
    private bool btnActive2 = false;
    public GameObject loanCanvas;
    public GameObject bidCanvas;
    public GameObject actionCardCanvas;
    public GameObject itIpCanvas;
    public GameObject finishTurnCanvas;
    public GameObject currentPlayer;
    public GameObject scoringScreen;
    public GameObject finishBtn;
    public GameObject trashBtn;
    public GameObject locoBtn;
    public GameObject cancelBtn;
    private GameObject self;
    private bool switcher = false;
    /// <summary>
    /// Minimum number of seconds between accepted toggles, counted from clickTime.
    /// </summary>
    private float delayCount = 1f;
    private float clickDelta = 1f;

    private bool currentPlayerCanvas = false;
    private int[] directionActive;
    private int activeOrder;
    /// <summary>
    /// One shared slot holding the local position of whichever canvas was last moved aside; hideMap
    /// tweens the canvas back to it.
    /// </summary>
    private Vector3 origninalCanvasPos;
    private float clickTime = 0f;
    // Use this for initialization
    void Start()
    {
        self = GameObject.Find("ShowMap");
    }


    public void toggleMap()
    {
        // With clickDelta at 1, a show at t=5.0 makes every toggle before t=6.0 return with no
        // effect.
        if (Time.time < clickTime + clickDelta)
            return;

        if (!showHideToggle){
            showMap();
        }
        else{
            hideMap();
        }
    }



    /// <summary>
    /// Waits 2 s, then pulses the map button to 1.4 scale for 0.05 s about every 2.05 s; the loop
    /// ends at its next check after hideMap clears showHideToggle.
    /// </summary>
    IEnumerator animateWaitMap()
    {
        yield return new WaitForSeconds(2f);
        GameObject mapToggle = GameObject.Find("ShowMapContainer/ShowMap");
        while(showHideToggle)
        {
            TweenScale.Begin(mapToggle, 0.05f, new Vector3(1.4f, 1.4f, 1f));
            yield return new WaitForSeconds(0.05f);
            TweenScale.Begin(mapToggle, 0.05f, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(2f);
        }

    }

    /// <summary>
    /// The caller sets showHideToggle before starting this, so the flag tells it whether to move
    /// the canvas away or bring it back.
    /// </summary>
    IEnumerator animate(GameObject canvas, Vector3 totalPos)
    {

        if (showHideToggle)
        {
            // Saved before the tween starts, so it holds the resting position rather than a point
            // partway through the move.
            origninalCanvasPos = canvas.transform.localPosition;
            TweenPosition.Begin(canvas, 0.2f, totalPos);
            TweenScale.Begin(canvas, 0.24f, new Vector3(0.8f, 0.8f, 1f));
            TweenAlpha.Begin(canvas, 0.28f, 0f);
            yield return new WaitForSeconds(0.2f);
            // The Btns panel is made visible once the scoring screen has moved away, and hidden
            // again before the screen comes back.
            if (canvas == scoringScreen)
            {
                GameObject.Find("Btns").GetComponent<UIPanel>().alpha = 1f;
            }
            //Fade In Map
            TweenAlpha.Begin(GameObject.Find("ShowMapContainer"), 0.2f, 1f);
            GameObject.Find("ShowMap").GetComponent<Collider>().enabled = true;
            StartCoroutine(animateWaitMap());


        }
        else
        {
            //Fade out map
            TweenAlpha.Begin(GameObject.Find("ShowMapContainer"), 0.2f, 0f);
            GameObject.Find("ShowMap").GetComponent<Collider>().enabled = false;
            // The map starts fading out 0.08 s before the canvas begins to return.
            yield return new WaitForSeconds(0.08f);
            if (canvas == scoringScreen)
            {
                GameObject.Find("Btns").GetComponent<UIPanel>().alpha = 0f;
            }
   
            TweenPosition.Begin(canvas, 0.2f, totalPos);
            TweenScale.Begin(canvas, 0.24f, new Vector3(1f, 1f, 1f));
            TweenAlpha.Begin(canvas, 0.28f, 1f);
        }
        // Input stays off for another 0.5 s, so clicks made during the tweens are ignored.
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
        yield break;
    }

    private void showMap()
    {
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
        showHideToggle = true;
        GameState gs = GameStateSingleton.getInstance();
        clickTime = Time.time;
        // Adds the local positions of Btns, BtnCanvas and the ShowMap button to get the offset of
        // the map button, which the canvas shrinks toward.
        Vector3 showMapBtnPos = GameObject.Find("Btns").transform.localPosition;
        showMapBtnPos = showMapBtnPos + GameObject.Find("Btns/BtnCanvas").transform.localPosition;
        showMapBtnPos = showMapBtnPos + GameObject.Find("Btns/BtnCanvas/ShowMapContainer/ShowMap").transform.localPosition;
        // BuyCapital is skipped while the scoring screen is visible, so that case reaches the
        // scoring-screen branch further down.
        if (gs.gamePhase == GameState.GamePhase.BuyCapital && (!scoringScreen.activeInHierarchy))
        {
            GamePlay.onGui = false;
            StartCoroutine(animate(loanCanvas, showMapBtnPos));
        }
        else if (gs.gamePhase == GameState.GamePhase.Bid)
        {
            GamePlay.onGui = false;
            StartCoroutine(animate(bidCanvas, showMapBtnPos));

        }
        else if (gs.gamePhase == GameState.GamePhase.SelectActionTiles)
        {
            GamePlay.onGui = false;
            StartCoroutine(animate(actionCardCanvas, showMapBtnPos));
        }
        else if(scoringScreen.activeInHierarchy)
        {
            GamePlay.onGui = false;
            StartCoroutine(animate(scoringScreen, showMapBtnPos));
        }
        else
        {
            // No canvas fits the current phase, so input is turned back on at once; showHideToggle
            // stays true, so the next accepted toggle calls hideMap.
            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
            GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
        }
    }

    private void hideMap()
    {
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = false;
        GameObject.Find("Camera").GetComponent<UICamera>().enabled = false;
        GameState gs = GameStateSingleton.getInstance();
        clickTime = Time.time;
        showHideToggle = false;
        // The branches are checked in the same order as in showMap, so an unchanged phase picks
        // the same canvas to bring back.
        if (gs.gamePhase == GameState.GamePhase.BuyCapital && (!scoringScreen.activeInHierarchy))
        {
            GamePlay.onGui = true;
            StartCoroutine(animate(loanCanvas, origninalCanvasPos));
        }
        else if (gs.gamePhase == GameState.GamePhase.Bid)
        {
            GamePlay.onGui = true;
            StartCoroutine(animate(bidCanvas, origninalCanvasPos));

        }
        else if (gs.gamePhase == GameState.GamePhase.SelectActionTiles)
        {
            GamePlay.onGui = true;
            StartCoroutine(animate(actionCardCanvas, origninalCanvasPos));

        }
        else if (scoringScreen.activeInHierarchy)
        {
            GamePlay.onGui = true;
            StartCoroutine(animate(scoringScreen, origninalCanvasPos));
        }
        else
        {
            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().enabled = true;
            GameObject.Find("Camera").GetComponent<UICamera>().enabled = true;
        }

    }

}
