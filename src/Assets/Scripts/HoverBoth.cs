/*
 * Swaps a start-menu button between its tapped and normal sprites. The choice depends on which
 * label object this script sits on ("NewLabelTxt", "LoadLabelTxt", "OptionsLabelTxt" or
 * "HelpLabelTxt"). It changes both the displayed sprite and the UIButton's normal sprite, so the
 * button's normal state shows the same image.
 */
using UnityEngine;

public class HoverBoth : MonoBehaviour {

	public GameObject newGame, continueGame, options, help;

	/// <summary>
	/// Shows the "_tap" sprite on the button that matches this label. Labels with any other name
	/// change nothing.
	/// </summary>
	public void doubleHighlight(){
		if(gameObject.name == "NewLabelTxt"){
			newGame.GetComponent<UISprite>().spriteName= "ic_start_new_tap";
			newGame.GetComponent<UIButton>().normalSprite= "ic_start_new_tap";
		}
		else if(gameObject.name == "LoadLabelTxt"){
			continueGame.GetComponent<UISprite>().spriteName = "ic_start_save_tap";
			continueGame.GetComponent<UIButton>().normalSprite= "ic_start_save_tap";
		}
		else if(gameObject.name == "OptionsLabelTxt"){
			options.GetComponent<UISprite>().spriteName = "ic_start_options_tap";
			options.GetComponent<UIButton>().normalSprite= "ic_start_options_tap";
		}
		else if(gameObject.name == "HelpLabelTxt"){
			help.GetComponent<UISprite>().spriteName = "ic_start_rules_tap";
			help.GetComponent<UIButton>().normalSprite= "ic_start_rules_tap";
		}
	}

	/// <summary>
	/// Restores the plain sprite on the button that matches this label.
	/// </summary>
	public void doubleRemoveHighlight(){
		if(gameObject.name == "NewLabelTxt"){
			newGame.GetComponent<UISprite>().spriteName= "ic_start_new";
			newGame.GetComponent<UIButton>().normalSprite= "ic_start_new";
		}
		else if(gameObject.name == "LoadLabelTxt"){
			continueGame.GetComponent<UISprite>().spriteName = "ic_start_save";
			continueGame.GetComponent<UIButton>().normalSprite= "ic_start_save";
		}
		else if(gameObject.name == "OptionsLabelTxt"){
			options.GetComponent<UISprite>().spriteName = "ic_start_options";
			options.GetComponent<UIButton>().normalSprite= "ic_start_options";
		}
		else if(gameObject.name == "HelpLabelTxt"){
			help.GetComponent<UISprite>().spriteName = "ic_start_rules";
			help.GetComponent<UIButton>().normalSprite= "ic_start_rules";
		}
	}
}
