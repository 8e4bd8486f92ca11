/*
 * Plays background music on the main camera's AudioSource whenever the OptionsMusic preference is
 * 1. Start plays it in scene 0. startMusic first picks a clip based on the board's map type.
 * isEffects and isMusic read the two option preferences.
 */
using UnityEngine;

public class AudioPlaySource : MonoBehaviour {
	public AudioSource mainMenuAudio;
	
	void Start(){
		// Only build index 0 plays on Start, using the clip already assigned to the camera's
		// source.
		if(Application.loadedLevel == 0)
		{
            if (PlayerPrefs.GetInt("OptionsMusic") == 1)
            {	
				Camera.main.GetComponent<AudioSource>().Play();	
			}
		}
	}
	
	public void startMusic(){
	    GameState gameState = GameStateSingleton.getInstance();
        // The USA map gets one clip and Germany and the tutorial share another; any other map type
        // leaves the clip unchanged and plays nothing.
        if (gameState.board.mapTypeID == Board.MapType.MAP_000_USA)
        {
            Camera.main.GetComponent<AudioSource>().clip = Resources.Load("Sound/usa demo v1") as AudioClip;
            if (PlayerPrefs.GetInt("OptionsMusic") == 1)
            {
                Camera.main.GetComponent<AudioSource>().Play();
            }
        }
        else if (gameState.board.mapTypeID == Board.MapType.MAP_001_GERMANY || gameState.board.mapTypeID == Board.MapType.MAP_TUTORIAL)
        {
            Camera.main.GetComponent<AudioSource>().clip = Resources.Load("Sound/germany mix2") as AudioClip;
            if (PlayerPrefs.GetInt("OptionsMusic") == 1)
            {
                Camera.main.GetComponent<AudioSource>().Play();
            }
        }
        
    }
	
	public bool isEffects()
	{
		// An unset preference reads as 0 and so counts as off.
		return (PlayerPrefs.GetInt("OptionsEffects") == 1);
	}
	
	public bool isMusic()
	{
		return (PlayerPrefs.GetInt("OptionsMusic") == 1);	
	}
}
