using UnityEngine;

public class OpenScence : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Moves straight on to PlayerStaging when this scene starts.
        Application.LoadLevel("PlayerStaging");
    }
	
	// Update is called once per frame
	void Update () {
    
	}

}
