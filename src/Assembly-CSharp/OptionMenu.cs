/*
 * Drives an options panel with music and effects switches and two sliders, keeping edits in memory
 * until they are confirmed. showOptions loads the saved values from PlayerPrefs into the sliders
 * and switch icons. The slider callbacks and toggle methods change only in-memory state and
 * visuals. confirmSettings writes everything back to PlayerPrefs and starts or pauses the main
 * camera's AudioSource, while declineSettings flips changed switches back.
 */
using UnityEngine;

	public class OptionMenu : MonoBehaviour {

	/// <summary>
	/// Live switch states, which always match where each knob sits and what its label reads,
	/// because only the toggle methods change flag and visuals together.
	/// </summary>
	private bool toggleMusic;
	private bool toggleEffects;

	/// <summary>
	/// Switch states as last loaded or confirmed, compared with the live flags to detect and undo
	/// unconfirmed changes.
	/// </summary>
	private bool toggleMusicTemp;
	private bool toggleEffectsTemp;

	private float sliderValue;
	/// <summary>
	/// Pending slider value; it reaches sliderValue and PlayerPrefs only in confirmSettings.
	/// </summary>
	private float tempSlider;

	private float currentPlayerValue;
	private float tempCurrentPlayerValue;

	public void showOptions(){
		// Live flags start at true, so a saved value of off is reached by calling the toggle,
		// which moves the icon and label too; a missing key reads as 0, so both switches show off
		// on first run.
		toggleMusic = true;
		toggleEffects=true;
		toggleMusicTemp = ((PlayerPrefs.GetInt ("OptionsMusic")==1) ? true:false);
		toggleEffectsTemp = ((PlayerPrefs.GetInt ("OptionsEffects")==1) ? true:false);

		sliderValue = PlayerPrefs.GetFloat("SliderValue");
		currentPlayerValue = PlayerPrefs.GetFloat("CurrentPlayerValue");

		// Sliders show the saved values; a missing key gives 0.
		GameObject.Find ("AnimationTime/Slider").GetComponent<UISlider> ().value = sliderValue;
		GameObject.Find ("CurrentPlayerTime/Slider").GetComponent<UISlider> ().value = currentPlayerValue;

		if (toggleMusic != toggleMusicTemp) {
			toggleMusicIcon ();
		}
		if (toggleEffects != toggleEffectsTemp) {
			toggleEffectsIcon ();
		}

		// Pending values restart from the saved ones, so a slider the user never moves confirms
		// its saved value.
		tempSlider = sliderValue;
		tempCurrentPlayerValue = currentPlayerValue;
	}

	public void toggleMusicIcon(){
		// When on, the knob slides to EndPos over 0.2 seconds and the label reads off; when off,
		// it slides back to StartPos and the label reads on.
		if (toggleMusic) {
			toggleMusic = !toggleMusic;

			TweenPosition.Begin(GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/MusicToggle"), 0.2f, 
				GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/EndPos").transform.localPosition);
			GameObject.Find ("MusicOption/ToggleOutput").GetComponent<UILabel> ().text = Localization.Get("OffTxt");

		} else {
			toggleMusic = !  toggleMusic;

			TweenPosition.Begin(GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/MusicToggle"), 0.2f, 
				GameObject.Find("OptionsPanel/MusicOption/MusicToggle/MusicImg/StartPos").transform.localPosition);
			GameObject.Find ("MusicOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OnTxt");
		}
	}

	public void toggleEffectsIcon(){
		if (toggleEffects) {
			toggleEffects = !toggleEffects;

			TweenPosition.Begin(GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/EffectsToggle"), 0.2f, 
				GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/EndPos").transform.localPosition);
			GameObject.Find ("EffectsOption/ToggleOutput").GetComponent<UILabel> ().text = Localization.Get("OffTxt");

		} else {
			toggleEffects = !  toggleEffects;

			TweenPosition.Begin(GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/EffectsToggle"), 0.2f, 
				GameObject.Find("OptionsPanel/EffectsOption/EffectsToggle/EffectsImg/StartPos").transform.localPosition);
			GameObject.Find ("EffectsOption/ToggleOutput").GetComponent<UILabel>().text = Localization.Get("OnTxt");
		}
	}

	public void animationSider(){
		tempSlider = GameObject.Find ("AnimationTime/Slider").GetComponent<UISlider> ().value;
	}

	public void animationPlayerSider(){
		tempCurrentPlayerValue = GameObject.Find ("CurrentPlayerTime/Slider").GetComponent<UISlider> ().value;
	}

	public void declineSettings(){
		// Each switch that differs from its saved value is toggled once, moving its icon and label
		// back.
		if (toggleMusic != toggleMusicTemp)
			toggleMusicIcon ();
		if (toggleEffects != toggleEffectsTemp)
			toggleEffectsIcon ();
		toggleMusic = toggleMusicTemp;

		toggleEffectsTemp = toggleEffects;
	}

	public void confirmSettings(){
		if (toggleMusic != toggleMusicTemp) {
			toggleMusicTemp = toggleMusic;

			// Only a changed music setting touches playback: on plays the main camera's
			// AudioSource, off pauses it, so switching back on resumes where it stopped.
			if (toggleMusic) {
				Camera.main.GetComponent<AudioSource>().Play();
			} else {
				Camera.main.GetComponent<AudioSource>().Pause();
			}
		}

		sliderValue = tempSlider;
		currentPlayerValue = tempCurrentPlayerValue;
		PlayerPrefs.SetFloat("SliderValue", sliderValue);
		PlayerPrefs.SetFloat("CurrentPlayerValue", currentPlayerValue);

		// Switches are stored as 1 or 0, matching the ==1 test in showOptions.
		PlayerPrefs.SetInt("OptionsMusic", ((toggleMusic)?1:0));

		PlayerPrefs.SetInt("OptionsEffects", ((toggleEffects)?1:0));
	}
}
