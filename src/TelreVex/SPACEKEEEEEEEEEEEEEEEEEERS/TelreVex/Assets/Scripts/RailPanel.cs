/*
 * Controls the bottom panel that holds the city and rail track rows. showTracks and showCities
 * switch tabs through the Animator's "State" integer and, unless forced is set, store the choice
 * in the current player's bottomTrackCanvas. showBottomTracks collapses the panel by tweening its
 * rows, tabs, filter and background down. It expands the panel again by tweening them back to
 * positions that getObjectPosition records on the first collapse. All three handlers return at
 * once while DisablePanelRoll's flag or UIDragDropItem.stillReturn is set.
 */
using UnityEngine;
using System.Collections;

public class RailPanel : MonoBehaviour {
    private Animator myAnimator;
    private float vertExtent;
    private GameObject gridLayout;
    /// <summary>
    /// True while the panel is collapsed; it decides which branch showBottomTracks takes.
    /// </summary>
    public bool hidden = false;
    /// <summary>
    /// Set on the first collapse, so positions are recorded only once, while the layout is still
    /// expanded.
    /// </summary>
    public bool first = false;
    private float elementHeight;
    private float toggleHeight;
    public GameObject cityTracks;
    public GameObject railTracks;
    public GameObject fliterCanvas;
    private Vector3 rails;
    private Vector3 city;
    private Vector3 toggle;
    private Vector3 citiesBtn;
    private Vector3 railsBtn;
    private Vector3 filter;
    private Vector3 background;
    private Vector3 bottomVector;
    /// <summary>
    /// Moved down by elementHeight on each collapse and back up in tweenDelay after each expand;
    /// the change builds up each time, so it stays right only while collapses and expands
    /// alternate.
    /// </summary>
    public Vector3 btnsCanvas;
    public GameObject bottomCanvas;
    private float nowTime;
    /// <summary>
    /// The earliest time the next collapse or expand is accepted, one second after the last
    /// accepted one.
    /// </summary>
    private float delayTime = 0f;
    /// <summary>
    /// When true, tab and panel changes leave the player's stored bottomTrackCanvas alone.
    /// </summary>
    public bool forced = false;
	// Use this for initialization
	void Start () {
        gridLayout = GameObject.Find("Panel/BottomCanvas");
        myAnimator = this.gameObject.GetComponent<Animator>();
	}


    //Used to see if it is open
    public bool getPanelState()
    {
        return myAnimator.GetBool("HideRailPanel");
    }

    public int getState()
    {
        // If Start has not run yet, the Animator is fetched now and this call reports state 0.
        if (myAnimator == null)
        {
            myAnimator = this.gameObject.GetComponent<Animator>();
            return 0;
        }
        return myAnimator.GetInteger("State");

    }

    //Sets the panels toggle
    public void setPanelState(int t)
    {
        myAnimator.SetInteger("State",t);
    }

    public void showTracks (){

        if (DisablePanelRoll.checkFlag() || UIDragDropItem.stillReturn)
            return;

        if (myAnimator == null)
        {
            myAnimator = this.gameObject.GetComponent<Animator>();
        }
        // Only states 1 and 4 switch to 0 (tracks); any other state leaves the tabs as they are.
        if (myAnimator.GetInteger("State")==1||myAnimator.GetInteger("State")==4)
        {
            GameState gs = GameStateSingleton.getInstance();
            if (!forced)
            {
                gs.playersOrderInfo[gs.currentPlayer].bottomTrackCanvas = PlayerInfo.BottomTrackCanvas.Rails;
            }
            GameObject.Find("Tracks").GetComponent<UISprite>().spriteName = "tab_tapped";
            GameObject.Find("Tracks").GetComponent<UIButton>().normalSprite = "tab_tapped";
            GameObject.Find("Cities").GetComponent<UISprite>().spriteName = "tab_normal";
            GameObject.Find("Cities").GetComponent<UIButton>().normalSprite = "tab_normal";
            myAnimator.SetInteger("State", 0);
            
        }


    }

    public void showCities()
    {
        if (DisablePanelRoll.checkFlag() || UIDragDropItem.stillReturn)
            return;

        if (myAnimator == null)
        {
            myAnimator = this.gameObject.GetComponent<Animator>();
        }
        // Only states 0 and 2 switch to 1 (cities).
        if (myAnimator.GetInteger("State")==0||myAnimator.GetInteger("State")==2)
        {
            GameState gs = GameStateSingleton.getInstance();
            if (!forced)
            {
                gs.playersOrderInfo[gs.currentPlayer].bottomTrackCanvas = PlayerInfo.BottomTrackCanvas.Cities;
            }
            GameObject.Find("Tracks").GetComponent<UISprite>().spriteName = "tab_normal";
            GameObject.Find("Tracks").GetComponent<UIButton>().normalSprite = "tab_normal";
            GameObject.Find("Cities").GetComponent<UISprite>().spriteName = "tab_tapped";
            GameObject.Find("Cities").GetComponent<UIButton>().normalSprite = "tab_tapped";
            myAnimator.SetInteger("State", 1);
        }

    }

    //Animates and sets the state for bottom tracks
    //Base State
    public void showBottomTracks()
    {

        if (DisablePanelRoll.checkFlag() ||UIDragDropItem.stillReturn)
            return;

        nowTime = Time.time;



        GameState gs = GameStateSingleton.getInstance();

        // Calls are also ignored while a scroll view is being scrolled.
        if (nowTime < delayTime || UIScrollView.scrollActive)
            return;
        else
        {
            delayTime = Time.time + 1f;
        }
        if (hidden)
        {
            // tweenDelay waits until 0.11 s after this point before moving the toggle and button
            // canvas back up, so they follow the rows as they rise.
            float endTime = Time.time + 0.11f;
            TweenPosition.Begin(cityTracks, 0.5f, city);
            // The rail row keeps its current x and gets back only its stored y and z.
            TweenPosition.Begin(railTracks, 0.5f, new Vector3(railTracks.transform.localPosition.x, rails.y, rails.z));
            TweenPosition.Begin(fliterCanvas, 0.5f, filter);
            GameObject railsFrame = GameObject.Find("BottomFrameRails");
            // The stored choice becomes Rails if an object named BottomFrameRails is found, and
            // Cities otherwise.
            if (!forced)
            {
                if (railsFrame != null)
                {
                    gs.playersOrderInfo[gs.currentPlayer].bottomTrackCanvas = PlayerInfo.BottomTrackCanvas.Rails;
                }
                else
                {
                    gs.playersOrderInfo[gs.currentPlayer].bottomTrackCanvas = PlayerInfo.BottomTrackCanvas.Cities;
                }
            }
            // The container's collider is on while the panel is expanded and off while it is
            // collapsed.
            GameObject.Find("UIGameObject/Container").GetComponent<BoxCollider>().enabled = true;
            TweenPosition.Begin(GameObject.Find("Tracks"), 0.5f, railsBtn);
            TweenPosition.Begin(GameObject.Find("Cities"), 0.5f, citiesBtn);
            TweenPosition.Begin(GameObject.Find("BackgroundTracks"), 0.5f, background);

            StartCoroutine(tweenDelay(endTime));
            hidden = false;
        }
        else
        {

            // hidden starts false, so the first call always comes here; positions are recorded
            // before anything moves, and the expand branch can rely on them.
            if (!first)
            {

                first = true;
                getObjectPosition();

            }

            if (!forced)
            {
                gs.playersOrderInfo[gs.currentPlayer].bottomTrackCanvas = PlayerInfo.BottomTrackCanvas.None;
            }

            // With elementHeight 120, the rows, tabs and background drop 120 + 40 = 160 units, the
            // button canvas drops 120 and the toggle drops 121.
            TweenPosition.Begin(cityTracks, 0.5f, new Vector3(city.x, city.y - (elementHeight + elementHeight / 3f), 0));
            TweenPosition.Begin(railTracks, 0.5f, new Vector3(railTracks.transform.localPosition.x, rails.y - (elementHeight + elementHeight / 3f), 0));
            TweenPosition.Begin(fliterCanvas, 0.5f, new Vector3(filter.x, filter.y - (elementHeight + elementHeight / 3f), 0));
            GameObject.Find("UIGameObject/Container").GetComponent<BoxCollider>().enabled = false;
            btnsCanvas = new Vector3(btnsCanvas.x, btnsCanvas.y - (elementHeight), 0);
            TweenPosition.Begin(GameObject.Find("BtnCanvas"), 0.38f, btnsCanvas);
            TweenPosition.Begin(GameObject.Find("ToggleTracks"), 0.38f, new Vector3(toggle.x, toggle.y - (elementHeight) - 1, 0));
            TweenPosition.Begin(GameObject.Find("Tracks"), 0.5f, new Vector3(railsBtn.x, railsBtn.y - (elementHeight + elementHeight / 3f), 0));
            TweenPosition.Begin(GameObject.Find("Cities"), 0.5f, new Vector3(citiesBtn.x, citiesBtn.y - (elementHeight + elementHeight / 3f), 0));
            TweenPosition.Begin(GameObject.Find("BackgroundTracks"), 0.5f, new Vector3(background.x, background.y -(elementHeight + elementHeight / 3f), 0));
            

            
            hidden = true;

        }
    }

    /// <summary>
    /// Checks every frame until 0.5 s have passed, then puts the grid layout's x back to the
    /// recorded bottomVector.x and keeps its current y and z.
    /// </summary>
    IEnumerator waitForAnimation()
    {

        float currentTime = Time.time;
        float endTime = currentTime + 0.5f;

        while (endTime > currentTime)
        {
            currentTime = Time.time;
            yield return new WaitForEndOfFrame();
        }
        gridLayout.transform.localPosition = new Vector3(bottomVector.x, gridLayout.transform.localPosition.y, gridLayout.transform.localPosition.z);
    }

    //stores the local positions of all the objects
    private void getObjectPosition()
    {
        bottomVector = gridLayout.transform.localPosition;
        rails = railTracks.transform.localPosition;
        city = cityTracks.transform.localPosition;
        btnsCanvas = GameObject.Find("BtnCanvas").transform.localPosition;
        filter = GameObject.Find("FliterCanvas").transform.localPosition;
        background = GameObject.Find("BackgroundTracks").transform.localPosition;
        toggle = GameObject.Find("ToggleTracks").transform.localPosition;
        railsBtn = GameObject.Find("Tracks").transform.localPosition;
        citiesBtn = GameObject.Find("Cities").transform.localPosition;
        toggleHeight = GameObject.Find("ToggleTracks").GetComponent<UIWidget>().height;
        // The height of UIGameObject sets every distance the collapse moves, as traced in
        // showBottomTracks.
        elementHeight = GameObject.Find("UIGameObject").GetComponent<UIWidget>().height;
    }


    //Fits all the pieces back
    IEnumerator tweenDelay(float endTime)
    {
        float currentTime = Time.time;
        while (currentTime < endTime)
        {
            yield return new WaitForEndOfFrame();
            currentTime = Time.time;
        }
        TweenPosition.Begin(GameObject.Find("ToggleTracks"), 0.38f, toggle);
        // Adds back the elementHeight taken off during the collapse.
        btnsCanvas = new Vector3(btnsCanvas.x, btnsCanvas.y + (elementHeight), 0);
        TweenPosition.Begin(GameObject.Find("BtnCanvas"), 0.38f, btnsCanvas);
    }

}
