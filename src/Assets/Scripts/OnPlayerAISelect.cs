/*
 * When clicked, forwards this button's pos to SaveGam.selectPlayerCanvas on BackgroundImg.
 */
using UnityEngine;


public class OnPlayerAISelect : MonoBehaviour {
    public int pos{ get; set; }

    public static int currentPos = 0;
    private static GameObject selectedPawn;

    void OnClick()
    {
        GameObject.Find("BackgroundImg").GetComponent<SaveGam>().selectPlayerCanvas(pos);
    }
}
