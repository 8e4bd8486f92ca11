/*
 * Plays a button sound on this object's AudioSource, but only when the main camera's
 * AudioPlaySource reports that effects are enabled.
 */
using UnityEngine;

	public class PlayBtnAudio : MonoBehaviour {
	
		public void playBtn1(){
			if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				// The clip is loaded from Resources again on every click.
				GetComponent<AudioSource>().clip = Resources.Load ("Sound/button")as AudioClip;
				GetComponent<AudioSource>().Play ();
			}
		}
		
		public void playBtn2(){
						if(Camera.main.GetComponent<AudioPlaySource>().isEffects()){
				GetComponent<AudioSource>().clip = Resources.Load ("Sound/button2")as AudioClip;
				GetComponent<AudioSource>().Play ();
			}
		}
		
	}
