/*
 * Map button handler: a click passes mapName to selectPlayerCanvas on the BackgroundImg object's
 * SaveGam component.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SetMap : MonoBehaviour {
	public string mapName;
	private void OnClick () 
	{
		GameObject.Find ("BackgroundImg").GetComponent<SaveGam> ().selectPlayerCanvas (mapName);
	}

	public void chooseMap(){
		GameStateSingleton.reset();
		switch (mapName) {
			case "MAP000USA":
			break;
			case "MAP001EUROPE":
			break;
			case "PlayBtn":
			break;
			
		}
	}
}
