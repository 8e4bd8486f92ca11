/*
 * Tracks the language chosen with radio buttons, moves the RadioImage marker onto the choice, and
 * saves it to PlayerPrefs and Localization.
 */
using UnityEngine;

public class LanuageRadioBtns : MonoBehaviour {

    private static string language = "English";
    public void repositionRadioBtnImage(){
        // The language is the object's name with "Language" removed, so "EnglishLanguage" gives
        // "English".
        GameObject.Find("RadioImage").transform.localPosition = transform.localPosition;
        language = transform.name;
        language = language.Replace("Language", string.Empty);
    }

    public void positionLanguageBtn()
    {
        language = PlayerPrefs.GetString("Language");
        // If no language is saved, the marker stays where it is.
        if(!string.IsNullOrEmpty(language)){
            GameObject.Find("RadioImage").transform.localPosition = GameObject.Find(language + "Language").transform.localPosition;
        }
    }

	/// <summary>
	/// Saves the language and hides the language panel. The panel belongs to DownloadMap in the
	/// PlayerStaging scene and to GamePlay elsewhere. Then it reloads PlayerStaging.
	/// </summary>
	public void saveLanguage(){
		language.Replace("Language", string.Empty);
		PlayerPrefs.SetString("Language", language);
		Localization.language = PlayerPrefs.GetString("Language");
        PlayerPrefs.Save();
        if (Application.loadedLevelName == "PlayerStaging")
        {
            GameObject.Find("BackgroundImg").GetComponent<DownloadMap>().hideLanguage();
        }
        else
        { 
            Camera.main.GetComponent<GamePlay>().hideLanguageCanvas();   
        }
		Application.LoadLevel("PlayerStaging");
	}
}
