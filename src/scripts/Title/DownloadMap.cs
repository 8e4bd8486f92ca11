/*
 * Makes sure a map asset bundle is in Unity's download cache at startup, showing a progress canvas
 * while it downloads and an error panel if it fails. Start first waits while the language picker
 * is open, polling languageShow, which only the closing branch of chooseLanguageCanvas clears. The
 * bundle is requested as version 1 of a platform-specific path and is unloaded as soon as it has
 * loaded.
 */
using UnityEngine;
using System.Collections;

	public class DownloadMap : MonoBehaviour {

		[SerializeField]
		private string path;
		[SerializeField]
		private string sceneName;
		public GameObject downloadCanvas;
		public GameObject noInternet;
		public GameObject chooseLanguage;
		public static WWW www;
		private bool cached;
		private bool languageShow;

		// Use this for initializationv
		IEnumerator Start () {
			
			// iOS has its own path; Android and every other platform share the Android path.
			if(Application.platform == RuntimePlatform.Android){
				path = "https://www.maps.example/steam/Maps/android/steamdefaultmaps";		
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){
				path = "https://www.maps.example/steam/Maps/IOS/steamdefaultmaps";	
			}else{
				path = "https://www.maps.example/steam/Maps/android/steamdefaultmaps";
			}
			string lanuage = PlayerPrefs.GetString("Language");
			
			if(lanuage == string.Empty){
				languageShow = true;
				StartCoroutine(chooseLanguageCanvas(true));
				
			}
			
			while(languageShow){
				yield return new WaitForSeconds(0.1f);	
			}
			
			using (www = WWW.LoadFromCacheOrDownload (path, 1)) {
			
				// Checked right after the request; a cached version skips the progress loop
				// entirely.
				if(!Caching.IsVersionCached(path, 1)){
					cached = false;	
				}else{
					cached = true;	
				}
				yield return new WaitForSeconds(0.1f);
			
				while (!www.isDone && !cached) {
					downloadCanvas.SetActive(true);
					// The cast truncates: a progress of 0.374 shows as 37%.
					var progress = (int)(www.progress * 100d);
					GameObject.Find ("percentComplete").GetComponent<UILabel>().text = progress + "%";
					GameObject.Find ("DownloadProgress").GetComponent<UIProgressBar>().value = www.progress;
					// Losing connectivity mid-download shows the error panel and ends the
					// coroutine, leaving the progress canvas visible.
					if(Application.internetReachability ==NetworkReachability.NotReachable) {
						noInternet.SetActive(true);
						GameObject.Find("InternetTxt").GetComponent<UILabel>().text = www.error;
						TweenAlpha.Begin(noInternet,0.4f,1);
						yield return new WaitForSeconds(0.4f);
						yield break;
					}
					
					yield return null;
				}
			
				if (!string.IsNullOrEmpty(www.error)) {
					noInternet.SetActive(true);
					TweenAlpha.Begin(noInternet,0.4f,1);
					GameObject.Find("InternetTxt").GetComponent<UILabel>().text = www.error;
					yield return new WaitForSeconds(0.4f);
					Debug.Log(www.error);
					yield break;
				}
				yield return null;
				TweenAlpha.Begin(downloadCanvas,0.4f,0);
				// Waits for the request to finish before assetBundle is read.
				yield return www;	
				
				// Unload(true) frees the loaded bundle and all objects loaded from it.
				www.assetBundle.Unload(true);
				yield return new WaitForSeconds(0.4f);
				downloadCanvas.SetActive(false);
				
			}
		}
		
		public void hideLanguage(){
			
			StartCoroutine(chooseLanguageCanvas(false));
		}
		
		/// <summary>
		/// Showing scales the picker 0.8 to 1.2 to 1 while fading it in, and plays the SaveGam
		/// audio source near the peak. Hiding reverses this and then clears languageShow, which
		/// lets Start continue.
		/// </summary>
		public IEnumerator chooseLanguageCanvas(bool show){
			if(show){
				chooseLanguage.SetActive(true);
				TweenScale.Begin(chooseLanguage,0.01f, new Vector3 (0.8f,0.8f,0.8f));
				yield return new WaitForSeconds(0.01f);
				TweenAlpha.Begin(chooseLanguage,0.2f, 1);
				TweenScale.Begin (chooseLanguage,0.2f, new Vector3 (1.2f,1.2f,1.2f));
				yield return new WaitForSeconds(0.1f);
				GameObject.Find("BackgroundImg").GetComponent<SaveGam>().audioSource.Play();
				yield return new WaitForSeconds(0.1f);
				TweenScale.Begin (chooseLanguage,0.2f,new Vector3(1,1,1));
				yield return new WaitForSeconds(0.2f);
				
			}else{
				TweenScale.Begin (chooseLanguage,0.2f, new Vector3 (1.2f,1.2f,1.2f));
				yield return new WaitForSeconds(0.2f);
				TweenScale.Begin(chooseLanguage,0.2f, new Vector3 (0.8f,0.8f,0.8f));
				TweenAlpha.Begin(chooseLanguage,0.2f, 0);
				yield return new WaitForSeconds(0.2f);
				chooseLanguage.SetActive(false);
				languageShow = false;
			}
		}
		// Update is called once per frame
		void Update () {
			
		}
	}
