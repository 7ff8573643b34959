/*
 * Replaces Unity's log handler with one that appends each message to a label, dropping the oldest
 * line once more than 40 are held.
 */
using UnityEngine;
using System;

public class LogLabel : MonoBehaviour, ILogHandler {

	UILabel label;
	int nlines = 0;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel> ();
		Debug.logger.logHandler = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LogFormat (LogType logType, UnityEngine.Object context, string format, params System.Object[] args) {
		 
		label.text += string.Format (format, args) + "\n";
		nlines ++;
		if (nlines > 40) {
			int index = label.text.IndexOf ('\n');
			// If the text starts with a newline, index is 0 and nothing is removed, yet the count
			// still drops.
			if (index > 0) {
				label.text = label.text.Substring (index + 1);
			}
			nlines --;
		}
	}

	public void LogException (Exception exception, UnityEngine.Object context) {
		LogFormat (LogType.Exception, context, "{0}", exception);
	}
}
