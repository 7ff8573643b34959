using UnityEngine;

using Unity.JalvoDor.Utils;
using Unity.JalvoDor.UIData;

public class MenuListItem : MonoBehaviour {
	internal	string		text;
	
	internal	UIWidget	widget;
	
	public	UILabel			label;
	public	UILabel			labelInfo;
	
	void OnDisable() {
		// Destroys only the widget component, not the item's GameObject.
		Destroy(this.widget);
	}
}
