/*
 * Builds the map selection list when the screen starts. It fills a static list with two maps, then
 * adds one prefab child per map and sets its name label, player range, sprite and the map name on
 * its play button. For the Europe map it checks the store balance and switches the button to a
 * buy/restore label when the item is not owned. It then appends a final "buy new" entry whose
 * button is disabled, and tells the "Maps" grid to lay out the new children.
 */
using UnityEngine;
using System.Collections.Generic;

using Soomla.Store;


public class AddMapListItem : MonoBehaviour {

	public GameObject mapPrefab;
	
	/// <summary>
	/// Static so other scripts can read it; every Start replaces it with a new list, so entries
	/// added to it earlier are lost.
	/// </summary>
	public static List<GameMaps> mapItems;
	private GameObject tempClone;


	void Start (){


		mapItems = new List<GameMaps>();
		
		mapItems.Add(new GameMaps("SOUTHEASTERN CANADA & NORTHEASTERN USA", "MAP000USA", 3, 4));
		mapItems.Add(new GameMaps("EUROPE'S LOWER RHINE & RUHR", "MAP001EUROPE", 3, 5));

		//Filling the Map List
		for(int i=0;i<mapItems.Count; i++)
		{
			// AddChild instantiates the prefab as a child of this object, which the grid later
			// positions.
			tempClone = NGUITools.AddChild(gameObject, mapPrefab);
			
			// Only the first entry hides its Spacer sprite; later entries and the final buy entry
			// keep it.
			if (i == 0)
			{
				tempClone.transform.Find("Spacer").GetComponent<UISprite>().enabled = false;
			}
			
			// Map Name in Text
			tempClone.transform.Find("MapTxt").GetComponent<UILabel>().text = mapItems[i].displayMapName;
			
			// Player Count
			tempClone.transform.Find("MaxPlayersNotification/MaxNumberPlayers").GetComponent<UILabel>().text
				= mapItems[i].minPlayers + "-" + mapItems[i].maxPlayers;
			
            // The map identifier, not the display name, picks the sprite and any store check.
            if (mapItems[i].mapName == "MAP000USA")
            {
                tempClone.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_america (2)";
            }// Germany
            else if (mapItems[i].mapName == "MAP001EUROPE")
            {
				tempClone.name = "GermanBasicMapListItem";

                tempClone.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_ruhr";
                
                int germanyBalance = StoreInventory.GetItemBalance("map_germany");
                // Any balance other than exactly 1, such as 0 or 2, gives the buy/restore button.
                if (germanyBalance != 1)
                {
                    tempClone.transform.Find("PlayBtn/Label").GetComponent<UILabel>().text = "BUY/RESTORE";
                    // The UILocalize key is changed along with the text, because NGUI's localizer
                    // rewrites the label from this key when it refreshes.
                    tempClone.transform.Find("PlayBtn/Label").GetComponent<UILocalize>().key = "BuyRestoreMap";                    
                }
            }
            else if (mapItems[i].mapName == "MAP003FRANCE")
            {
				tempClone.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_america (2)";
            }
            else if (mapItems[i].mapName == "MAP004CARCASSONNE")
            {
				tempClone.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_america (2)";
            }
            else
            {
                tempClone.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_america (2)";
            }
			
			
			// Map Name in Button
			tempClone.transform.Find("PlayBtn").GetComponent<SetMap>().mapName = mapItems[i].mapName;
		}
			
			
		//Filling the last entry - Buy new
		tempClone = NGUITools.AddChild(gameObject, mapPrefab);
		
		// Map Name in Text
		tempClone.transform.Find("MapTxt").GetComponent<UILabel>().text = Localization.Get("BuyNewMapTxt");
		
		// Player Count
		tempClone.transform.Find("MaxPlayersNotification/MaxNumberPlayers").GetComponent<UILabel>().text
			= "2-6";
				
		// Arrow for Choosing Player Count
		tempClone.transform.Find("ChooseNumPlayers").GetComponent<UIWidget>().alpha = 0;
		
		// Setup ButtonState and Text
		tempClone.transform.Find("PlayBtn").GetComponent<UISprite>().spriteName = "btn_bid";
		// The extra entry is shown but its button cannot be pressed.
		tempClone.transform.Find("PlayBtn").GetComponent<UIButton>().isEnabled= false;
		tempClone.transform.Find("PlayBtn/Label").GetComponent<UILabel>().text = "BUY";
		tempClone.transform.Find("PlayBtn/Label").GetComponent<UILocalize>().key = "BuyMap";


		// Map Name in Button
		tempClone.transform.Find("PlayBtn").GetComponent<SetMap>().mapName = "PlayBtn";

		tempClone.transform.Find("MapSprite").GetComponent<UISprite>().spriteName = "ic_map_america (2)";
			
		// Found by name, so an object called "Maps" with a UIGrid must exist; Reposition lays out
		// the children added above.
		GameObject.Find("Maps").GetComponent<UIGrid>().Reposition();
	}
}
