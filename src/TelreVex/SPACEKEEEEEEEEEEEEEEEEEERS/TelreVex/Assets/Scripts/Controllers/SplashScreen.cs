/*
 * Shows the splash image for 10 s on iPhone and 2 s on other platforms, swaps it to a second
 * sprite, and 0.3 s later loads the PlayerStaging scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SplashScreen : MonoBehaviour
{
    public GameObject splashImage;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(startSplash());
    }


    IEnumerator startSplash()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            yield return new WaitForSeconds(10.0f);
        else
            yield return new WaitForSeconds(2.0f);

        splashImage.GetComponent<UISprite>().spriteName = "splashscreen_02";
        yield return new WaitForSeconds(0.3f);
        Application.LoadLevel("PlayerStaging");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
