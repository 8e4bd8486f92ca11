/*
 * Button handlers that pass add and remove requests to the SelectPlayerListItems component on
 * PlayerList.
 */
using UnityEngine;

public class PlayerListAddRemove : MonoBehaviour {

	public void add(){
		GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().addPlayer();
	}

	public void remove(){
		GameObject.Find("PlayerList").GetComponent<SelectPlayerListItems>().removePlayer();
	}
}
