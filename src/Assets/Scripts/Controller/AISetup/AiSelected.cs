/*
 * Passes a click on an AI list item, with its index, to AiPlayerList.changeSelection.
 */
using UnityEngine;

public class AiSelected : MonoBehaviour {
	public int pos;
	
	private void OnClick(){
		GameObject.Find("SelectAIPlayerCanvas").GetComponent<AiPlayerList>().newSelected = pos;
		GameObject.Find("SelectAIPlayerCanvas").GetComponent<AiPlayerList>().changeSelection();
	}
}
