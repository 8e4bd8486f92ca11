/*
 * Shows or hides four assigned menu objects as a group. Start hides them all and clears the flag,
 * so the first hidePanel call shows them and each later call flips all four together.
 */
using UnityEngine;

public class GamePaneShowHide : MonoBehaviour {


    public GameObject helpBtn;
    public GameObject optionBtn;
    public GameObject exitBtn;
    public GameObject optionFrameFull;
    /// <summary>
    /// Tracks whether the four objects are shown; only Start and hidePanel change it.
    /// </summary>
    private bool active;

    public void hidePanel()
    {
        if (active)
        {
            helpBtn.SetActive(false);
            optionBtn.SetActive(false);
            exitBtn.SetActive(false);
            optionFrameFull.SetActive(false);
            active = false;
        }
        else { 
        optionFrameFull.SetActive(true);
        helpBtn.SetActive(true);
        optionBtn.SetActive(true);
        exitBtn.SetActive(true);
        active = true;
        }
        
    }

	// Use this for initialization
	void Start () {
        active = false;
        helpBtn.SetActive(false);
        optionBtn.SetActive(false);
        exitBtn.SetActive(false);
        optionFrameFull.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
