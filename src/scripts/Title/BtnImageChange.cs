/*
 * Swaps a button's sprite between a tapped and an untapped look, choosing the sprite name from the
 * GameObject's own name. onPress and onRelease hold parallel if-else chains, so a name added to
 * one must be added to the other with its matching sprite, or the button will stay in one look.
 * Any name not listed falls through to the generic button sprite and also recolors a child named
 * Label. Both methods expect a UISprite on the same GameObject.
 */
using UnityEngine;

	public class BtnImageChange : MonoBehaviour {
		
		public BtnImageChange(){
		}
		
		/// <summary>
		/// Called when the button goes down. Name checks are exact and case-sensitive, so renaming
		/// an object in the scene moves it into the generic fallback branch.
		/// </summary>
		public void onPress(){
			if(gameObject.name == "IncreaseArrow"){  
				gameObject.GetComponent<UISprite>().spriteName = "papyrus_plus_tapped";	
			}else  if(gameObject.name == "DecreaseArrow"){
				gameObject.GetComponent<UISprite>().spriteName = "papyrus_minus_tapped";
			
			}else if(gameObject.name =="PassBtn" || gameObject.name =="BRExitBtn" || gameObject.name == "EndCancel"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_pass_tapped";	
			}else if(gameObject.name =="BidBtn" || gameObject.name == "BRContinueBtn" || gameObject.name == "EndContinue"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_bid_tapped";	
			}else if(gameObject.name == "FinishTurn" || gameObject.name == "FinishTurn2" || gameObject.name == "FinishTurn3" || gameObject.name == "AcceptOption" || gameObject.name == "AcceptHelp" || gameObject.name == "TeamFinishTurn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_finish_tapped";
			}else if(gameObject.name == "Cancel" || gameObject.name == "DeclineOption" || gameObject.name == "DeclineHelp" || gameObject.name == "Cancel2"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_close_tapped";
			}else if(gameObject.name == "TrashBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_clear_tapped";
			}else if(gameObject.name == "RevertBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_back_tapped";
			}else if(gameObject.name == "Add"){
				// Add gets a minus sprite and Remove a plus sprite; onRelease keeps the same
				// pairing, so both methods must change together.
				gameObject.GetComponent<UISprite>().spriteName = "ic_setup_minus_tap";
			}else if(gameObject.name == "Remove"){
				gameObject.GetComponent<UISprite>().spriteName = "ic_setup_plus_tap";
			}else if(gameObject.name == "ShowMap"){
				gameObject.GetComponent<UISprite>().spriteName = "map_hide_tap";
			}else if(gameObject.name == "MinCanvas"){
				gameObject.GetComponent<UISprite>().spriteName = "map_show_tap";
			}else if(gameObject.name == "OptionsExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_optiones_tap";
			}else if(gameObject.name == "MainMenuExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_exit_tap";
			}else if(gameObject.name == "RulesExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_rules_tap";
			}else if(gameObject.name == "CloseExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_clouse_tap";
			}else if(gameObject.name == "SendLogsBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_error_tap";
			}else if(gameObject.name == "RestoreBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_restore_tapped";
			}else{
				// Fallback for every unlisted name: the generic tapped sprite plus a tinted label.
				gameObject.GetComponent<UISprite>().spriteName = "btn_tapped";
				// Requires a child named Label with a UILabel. The tint is 252/255, 234/255,
				// 16/255, about (0.99, 0.92, 0.06) at full alpha, and onRelease sets it back.
				gameObject.transform.Find("Label").GetComponent<UILabel>().color = new Color(252/255f,234/255f,16/255f,1);	
			}
			
		}
		
		/// <summary>
		/// Called when the button comes up; each branch restores the untapped counterpart of the
		/// sprite set in onPress.
		/// </summary>
		public void onRelease(){
			if(gameObject.name == "IncreaseArrow"){  
				gameObject.GetComponent<UISprite>().spriteName = "papyrus_plus";	
			}else  if(gameObject.name == "DecreaseArrow"){
				gameObject.GetComponent<UISprite>().spriteName = "papyrus_minus";
			
			}else if(gameObject.name =="PassBtn" || gameObject.name =="BRExitBtn" || gameObject.name == "EndCancel"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_pass";	
			}else if(gameObject.name =="BidBtn" || gameObject.name == "BRContinueBtn" || gameObject.name == "EndContinue"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_bid";	
			}else if(gameObject.name == "FinishTurn" || gameObject.name == "FinishTurn2" || gameObject.name == "FinishTurn3" || gameObject.name == "AcceptOption" || gameObject.name == "AcceptHelp" || gameObject.name == "TeamFinishTurn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_finish";
			}else if(gameObject.name == "Cancel" || gameObject.name == "DeclineOption" || gameObject.name == "DeclineHelp" || gameObject.name == "Cancel2"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_close";
			}else if(gameObject.name == "TrashBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_clear";
			}else if(gameObject.name == "RevertBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_back";
			}else if(gameObject.name == "Add"){
				gameObject.GetComponent<UISprite>().spriteName = "ic_setup_minus";
			}else if(gameObject.name == "Remove"){
				gameObject.GetComponent<UISprite>().spriteName = "ic_setup_plus";
			}else if(gameObject.name == "ShowMap"){
				gameObject.GetComponent<UISprite>().spriteName = "map_hide";
			}else if(gameObject.name == "MinCanvas"){
				gameObject.GetComponent<UISprite>().spriteName = "map_show";
			}else if(gameObject.name == "OptionsExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_options";
			}else if(gameObject.name == "MainMenuExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_exit";
			}else if(gameObject.name == "RulesExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_rules";
			}else if(gameObject.name == "CloseExit"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_clouse";
			}else if(gameObject.name == "SendLogsBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "menu_error";
			}else if(gameObject.name == "RestoreBtn"){
				gameObject.GetComponent<UISprite>().spriteName = "btn_restore";
			}else{
				// Fallback mirrors onPress, so any button that reaches it also needs a Label
				// child.
				gameObject.GetComponent<UISprite>().spriteName = "btn_normal";
				// Resets the label to opaque black, undoing the tint applied in onPress.
				gameObject.transform.Find("Label").GetComponent<UILabel>().color = new Color(0,0,0,1);	
			}
			
		}
	}
