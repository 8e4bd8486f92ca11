/*
 * Builds and runs the picker for AI opponents. populatePlayerList fetches the AI profiles for the
 * current board type and creates one list item per profile, each with star rows for its first
 * three feature values. A click on an item (through AiSelected) sets newSelected and calls
 * changeSelection, which moves the highlight frame and enables the finish button. onConfirm writes
 * the chosen profile into setup slot pos and redraws that slot's name and brown stars. onConfirm
 * and onCancel both reset the selection and return control to SaveGam. onConfirm indexes
 * playerList with currentSelected, so a selection must exist before it runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiPlayerList : MonoBehaviour {
	/// <summary>
	/// Index of the setup slot being filled; onConfirm uses it for playersTemp, the SaveGam players
	/// list and the scene object named PlayerListItem(pos+1).
	/// </summary>
	public int pos;
	public int places;
	/// <summary>
	/// -1 means no item is highlighted; newSelected is reset to -2 so the two reset values never
	/// match.
	/// </summary>
	public int currentSelected;
	public int newSelected;
	
	private List<AI_Info> playerList;
	
	public GameObject tempClone;
	public GameObject playerListitem;
	
	public GameObject bigStar;
	public GameObject smallStar;
	public GameObject brownStar;
	
	
	// Use this for initialization
	void Start () {
		// The finish button stays disabled until changeSelection highlights an item.
		GameObject.Find("SelectAIPlayerCanvas/FinishTurn").GetComponent<UIButton>().isEnabled = false;
		newSelected = -2;
		currentSelected = -1;
	}
	
	public void populatePlayerList() {
		// Which AI profiles are offered depends on the boardType held by SaveGam.
		playerList = GameStateSingleton.getAIPlayersList(GameObject.Find("BackgroundImg").GetComponent<SaveGam>().boardType);
		places = playerList.Count;
		
		for(int i = 0; i < places; i++)
		{
			tempClone = NGUITools.AddChild(GameObject.Find("SelectAIPlayerCanvas/PlayerSelectionScrollView/PlayerList"),playerListitem);
			// changeSelection and removePlayerList find items again through this name pattern.
			tempClone.name = "aiplayerList" +i;	
			// AiSelected reports this index back when the item is clicked.
			tempClone.GetComponent<AiSelected>().pos = i;
			tempClone.transform.FindChild("PlayerNameTxt").GetComponent<UILabel>().text = playerList[i].name;
			
			int stars0 = playerList[i].aifeatures[0].val;
			int stars1 = playerList[i].aifeatures[1].val;
			int stars2 = playerList[i].aifeatures[2].val;
			
			// Each feature draws at most five stars: with val 3, j = 0, 1 and 2 pass j <= 2, so
			// three stars. A val of 0 or less draws none, and anything above 5 is capped at five.
			for(int j = 0; j < 5; j++)
			{
				if(j <= stars0 - 1) 
					NGUITools.AddChild(GameObject.Find(tempClone.name + "/StarGrid0"),bigStar);
				if(j <= stars1 - 1) 
					NGUITools.AddChild(GameObject.Find(tempClone.name + "/StarGrid1"),smallStar);
				if(j <= stars2 - 1) 
					NGUITools.AddChild(GameObject.Find(tempClone.name + "/StarGrid2"),smallStar);
			}
		}
		
		// Lays out the items added above inside the scroll view grid.
		GameObject.Find("PlayerSelectionScrollView/PlayerList").GetComponent<UIGrid>().Reposition();
		(GameObject.Find("PlayerSelectionScrollView/PlayerList").GetComponent<UIGrid>()).enabled = true;
	}
	
	
	public void changeSelection(){
		// Clicking the item that is already highlighted changes nothing.
		if( newSelected == currentSelected ){
			return;	
		}
		
		// Clearing is skipped when nothing is highlighted yet (-1).
		if(currentSelected >= 0){
			GameObject.Find("PlayerSelectionScrollView/PlayerList/aiplayerList"+currentSelected+ "/SelectedFrame").GetComponent<UISprite>().alpha = 0;
		}
		GameObject.Find("PlayerSelectionScrollView/PlayerList/aiplayerList"+ newSelected + "/SelectedFrame").GetComponent<UISprite>().alpha = 1;
		
		currentSelected = newSelected;
		GameObject.Find("SelectAIPlayerCanvas/FinishTurn").GetComponent<UIButton>().isEnabled = true;
	}
	
	public void removePlayerList(){
		// Removes the items by name, counting down from places to 0.
		for(int i =  places ; i >= 0;i--){
			Destroy(GameObject.Find("aiplayerList" + i));
		}
	}
	
	public void onCancel(){
		newSelected = -2;
		currentSelected = -1;
		GameObject.Find("BackgroundImg").GetComponent<SaveGam>().selectPlayerCanvasFinish();
	}
	
	public void onConfirm(){
		// temp refers to SaveGam's players list, so the writes below land in that list.
		List<PlayerSetupList> temp = GameObject.Find("BackgroundImg").GetComponent<SaveGam>().players;
		
		ChoosePlayerType.playersTemp[pos] = playerList[currentSelected];
		// Appends a space and the localized neutral name for slot pos; the combined string becomes
		// botName and the slot label.
		playerList[currentSelected].name += " " + Localization.Get(SelectPlayerListItems.nutralNames[pos]);
		temp[pos].botName =  playerList[currentSelected].name;
		// The chained assignment stores each feature value in the slot and keeps a local copy for
		// drawing stars.
		int stars0 = temp[pos].star0 = playerList[currentSelected].aifeatures[0].val;
		int stars1 = temp[pos].star1 = playerList[currentSelected].aifeatures[1].val;
		int stars2 = temp[pos].star2 = playerList[currentSelected].aifeatures[2].val;
		temp[pos].type = playerList[currentSelected].aiPlayerKind;
		
		
		// Slot objects are numbered from 1, so pos 0 is PlayerListItem1.
		GameObject player = GameObject.Find("PlayerListItem" + (pos +1));
		player.transform.FindChild("PlayerName/PlayerNameTxt").GetComponent<UILabel>().text = playerList[currentSelected].name;
		
		// The old stars in all three grids are removed before the new ones are drawn.
		Transform gridTransform = player.transform.FindChild("AIChar/StarLayout/StarGrid0").transform;
		foreach(Transform child in gridTransform)
		{
			Destroy(child.gameObject);
		}
		
		gridTransform = player.transform.FindChild("AIChar/StarLayout/StarGrid1").transform;
		foreach(Transform child in gridTransform)
		{
			Destroy(child.gameObject);
		}
		
		gridTransform = player.transform.FindChild("AIChar/StarLayout/StarGrid2").transform;
		foreach(Transform child in gridTransform)
		{
			Destroy(child.gameObject);
		}
		
		// Uses the same count rule as the list (up to five per feature), but every star here is
		// brown.
		for(int i = 0; i < 5; i++)
		{
			if(i <= stars0 - 1) 
				NGUITools.AddChild(GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid0"),brownStar);
			if(i <= stars1 - 1) 
				NGUITools.AddChild(GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid1"),brownStar);
			if(i <= stars2 - 1) 
				NGUITools.AddChild(GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid2"),brownStar);
		}	
		
		GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid0").GetComponent<UIGrid>().Reposition();
		(GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid0").GetComponent<UIGrid>()).enabled = true;
		GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid1").GetComponent<UIGrid>().Reposition();
		(GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid1").GetComponent<UIGrid>()).enabled = true;
		GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid2").GetComponent<UIGrid>().Reposition();
		(GameObject.Find(player.name + "/AIChar/StarLayout/StarGrid2").GetComponent<UIGrid>()).enabled = true;	
		
		// Clear the selection so the picker starts empty next time.
		newSelected = -2;
		currentSelected = -1;
		
		
		GameObject.Find("SelectAIPlayerCanvas/FinishTurn").GetComponent<UIButton>().isEnabled = false;
		
		GameObject.Find("BackgroundImg").GetComponent<SaveGam>().selectPlayerCanvasFinish();
	}
}
