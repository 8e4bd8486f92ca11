/*
 * Two seconds after Start, it sets both labels to clamp their content and widens the narrower one
 * to match the wider one.
 */
using UnityEngine;
using System.Collections;

public class ResizeBtns : MonoBehaviour {

	public GameObject b1;
	public GameObject b2;
	// Use this for initialization
	void Start () {
		StartCoroutine(clampContent());
	}
	
	IEnumerator clampContent() {
		yield return new WaitForSeconds(2);
		// Example: b1 at 120 and b2 at 90 sets b2 to 120; equal widths take the else branch, so b1
		// is set to b2's equal width.
		if (b1.GetComponent<UIWidget>().width > b2.GetComponent<UIWidget>().width) {	
			b1.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ClampContent;
			b2.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ClampContent;
			b2.GetComponent<UILabel>().width = b1.GetComponent<UIWidget>().width;
		} else {
			b1.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ClampContent;
			b2.GetComponent<UILabel>().overflowMethod = UILabel.Overflow.ClampContent;
			b1.GetComponent<UILabel>().width = b2.GetComponent<UIWidget>().width;
		}
	}
}
