/*
 * Toggles one player slot in the setup list between human and computer when clicked. It writes the
 * choice into the SaveGam players list at index pos and updates the slot's name, icons and star
 * ratings. The static playersTemp caches one AI profile per slot, so switching back to computer
 * reuses that profile instead of fetching a new default. Scene objects are named PlayerListItem
 * plus pos+1, so pos is zero-based while the names start at 1.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
	
	public class ChoosePlayerType : MonoBehaviour {
		public bool playerBot;
		public GameObject brownStar;
		public static AI_Info[] playersTemp;

		public int pos;
		

		
		public ChoosePlayerType(){
			
		}

		/// <summary>
		/// Every instance's Start allocates a fresh shared array, dropping any profiles cached
		/// before it.
		/// </summary>
		void Start() {
			playersTemp = new AI_Info[6];
		}
		
		
		public void OnClick(){
			
			if(playerBot){
				playerBot = false;
				TweenPosition.Begin(gameObject,0.2f,transform.parent.Find("StartPos").transform.localPosition);				
				List<PlayerSetupList> players = GameObject.Find("BackgroundImg").GetComponent<SaveGam>().players;
				players[pos].playerBot = playerBot; 

				// An unnamed human slot shows the localized PlayerName text followed by its
				// one-based number.
				if(players[pos].playerName==null){
					GameObject.Find("PlayerListItem"+(pos+1)+"/PlayerName/PlayerNameTxt").GetComponent<UILabel>().text = Localization.Get("PlayerName")+(pos+1);

				}else{
					GameObject.Find("PlayerListItem"+(pos+1)+"/PlayerName/PlayerNameTxt").GetComponent<UILabel>().text = players[pos].playerName;
				}
				
				
				TweenAlpha.Begin(transform.parent.parent.Find("PlayerImg").gameObject,0.2f,1);
				TweenAlpha.Begin(transform.parent.parent.Find("AiImg").gameObject,0.2f,.4f);	
				
				GameObject player = GameObject.Find("PlayerListItem"+(pos+1)+"/AIChar");
				// The AI character stops taking clicks while the slot is human.
				player.GetComponent<UnityEngine.Collider>().enabled = false;
				
				int star0=players[pos].star0;
				int star1=players[pos].star1;
				int star2=players[pos].star2;

				
				// Clears the star icons built by the computer branch so they do not pile up across
				// toggles.
				foreach (Transform child in player.transform.FindChild("StarLayout/StarGrid0")){
					Destroy(child.gameObject);
				}
				foreach (Transform child in player.transform.FindChild("StarLayout/StarGrid1")){
					Destroy(child.gameObject);
				}
				foreach (Transform child in player.transform.FindChild("StarLayout/StarGrid2")){
					Destroy(child.gameObject);
				}
				
			}
			else{
				playerBot = true;
				TweenPosition.Begin(gameObject,0.2f,transform.parent.Find("EndPos").transform.localPosition);
				List<PlayerSetupList> players = GameObject.Find("BackgroundImg").GetComponent<SaveGam>().players;
                players[pos].playerBot = playerBot;
                // Saves the name shown so far, so the human branch can restore it on the next
                // toggle.
                players[pos].playerName = GameObject.Find("PlayerListItem" + (pos + 1) + "/PlayerName/PlayerNameTxt").GetComponent<UILabel>().text;

			
				TweenAlpha.Begin(transform.parent.parent.Find("AiImg").gameObject,0.2f,1);
				TweenAlpha.Begin(transform.parent.parent.Find("PlayerImg").gameObject,0.2f,.4f);
				

				GameObject player = GameObject.Find("PlayerListItem"+(pos+1)+"/AIChar");
				player.GetComponent<UnityEngine.Collider>().enabled = true;

				AI_Info ai;
				// First switch for this slot fetches a default profile for the board type; later
				// switches reuse the cached one.
				if(playersTemp[pos] == null){
					playersTemp[pos] = ai = GameStateSingleton.getAIPlayerDefault(GameObject.Find("BackgroundImg").GetComponent<SaveGam>().boardType);
				}else{
					ai = playersTemp[pos];
				}
				// A space in the name shows the localized suffix is already there, so a reused
				// profile is not suffixed twice.
				if(!ai.name.Contains(" ")){
					ai.name = ai.name + " "+Localization.Get(SelectPlayerListItems.nutralNames[pos]);
				}
				players[pos].botName = ai.name;
				players[pos].type = ai.aiPlayerKind;
				GameObject.Find("PlayerListItem"+(pos+1)+"/PlayerName/PlayerNameTxt").GetComponent<UILabel>().text = ai.name;
				int star0 = players[pos].star0 = ai.aifeatures[0].val;
				int star1 = players[pos].star1 = ai.aifeatures[1].val;
				int star2 = players[pos].star2 = ai.aifeatures[2].val;
				// Up to five stars per grid. Example: a feature value of 3 adds stars only in
				// passes 0 to 2. Values above 5 still give five stars.
				for(int i = 0; i < 5; i++){
					if(i < star0){
						NGUITools.AddChild(player.transform.Find("StarLayout/StarGrid0").gameObject,brownStar);
					}
					if(i < star1){
						NGUITools.AddChild(player.transform.Find("StarLayout/StarGrid1").gameObject,brownStar);
					}
					if(i < star2){
						NGUITools.AddChild(player.transform.Find("StarLayout/StarGrid2").gameObject,brownStar);
					}
				}
				
				// Reposition lays out the newly added stars inside each grid.
				player.transform.Find("StarLayout/StarGrid0").GetComponent<UIGrid>().Reposition();
				player.transform.Find("StarLayout/StarGrid0").GetComponent<UIGrid>().enabled = true;
				
				player.transform.Find("StarLayout/StarGrid1").GetComponent<UIGrid>().Reposition();
				player.transform.Find("StarLayout/StarGrid1").GetComponent<UIGrid>().enabled = true;
				
				player.transform.Find("StarLayout/StarGrid2").GetComponent<UIGrid>().Reposition();
				player.transform.Find("StarLayout/StarGrid2").GetComponent<UIGrid>().enabled = true;
				
				
				
			}
			
		}

		
	}
