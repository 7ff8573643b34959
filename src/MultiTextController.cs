/*
 * Copies text into every listed Text component when it changes, checked each physics step, also in
 * edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MultiTextController : MonoBehaviour {

	public Text[] texts = new Text[0];
	public string text = string.Empty;
	string prevText = " ";
	void Start () {
	
	}

	void FixedUpdate () {
		if (prevText != text) {
			prevText = text;
			foreach (Text t in texts) {
				t.text = text;
			}
		}
	}
}
