/*
 * Discards the track currently held by TrackController and unlocks dragging again.
 */
using UnityEngine;

public class RemoveTrack : MonoBehaviour {

	public void removeTrack(){
		// Also clears the GUI and item-active flags and re-enables FinishTurn.
		Destroy(TrackController.getCurrentTrack());
		TrackController.setCurrentTrack(null);
		UIDragDropItem.disabled = false;
		GamePlay.onGui = false;
		UIDragDropItem.itemActive = false;
		GameObject.Find ("FinishTurn").GetComponent<UIButton> ().isEnabled = true;
	}

	public void removeTrackInHand(){
		// Acts only on a track whose RotateRails reports handled; it also stops CamerRoll and
		// leaves FinishTurn as it is.
		if (TrackController.getCurrentTrack ().GetComponent<RotateRails> ().handled) {
			Destroy (TrackController.getCurrentTrack ());
			TrackController.setCurrentTrack (null);
			UIDragDropItem.disabled = false;
			CamerRoll.active=false;
		}
	}
}
