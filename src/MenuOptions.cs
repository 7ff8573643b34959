/*
 * Binds the options panel to Game.Current. Start copies the stored sound and quality settings into
 * the toggle and popup, and the change handlers write them back. Quality is stored as the selected
 * entry's index in the popup list.
 */
using UnityEngine;
using System;

public class MenuOptions : MonoBehaviour {
	public	UIPopupList	qualityPopupList;
	public	UILabel		qualityLabel;
	public	UIToggle	soundToggle;
	
	public	void OnQualitySelectChange() {
		Game.Current.optQuality = qualityPopupList.items.IndexOf(qualityPopupList.value);

		qualityLabel.text = qualityPopupList.value;
	}
	
	public	void OnSoundEnabledChange() {
		Game.Current.optSoundEnabled = soundToggle.value;
	}
	
	void OnEnable() {
	}
	
	// Use this for initialization
	void Start () {
		soundToggle.value = Game.Current.optSoundEnabled;
		
		// optQuality must be a valid index into the popup's items.
		qualityPopupList.value = qualityPopupList.items[Game.Current.optQuality];
		qualityLabel.text = qualityPopupList.value;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
