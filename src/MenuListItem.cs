using UnityEngine;

using Unity.JalvoDor.Utils;
using Unity.JalvoDor.UIData;

public class MenuListItem : MonoBehaviour {
	internal	string		text;
	
	internal	UIWidget	widget;
	
	public	UILabel			label;
	public	UILabel			labelInfo;
	
	void OnDestroy() {
		// Destroys the item's widget along with the item.
		Destroy(this.widget);
	}
}
