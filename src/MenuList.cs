/*
 * Builds a scrolling list of menu entries by cloning a template item into an NGUI grid, and routes
 * item clicks to a method looked up by name through reflection. Each added item is recorded in
 * items and named after this GameObject with a three-digit counter, e.g. "_Item_001". It is also
 * passed to its button's click handler as a parameter. The grid's BoxCollider is regrown after
 * each addition so it reaches the newest item. MenuMain fills and empties these lists at runtime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

using Unity.JalvoDor.Utils;
using Assets.Scripts.Data;

public class MenuList : MonoBehaviour {
	public	MenuMain			mainMenu;

	public	UIWidget			itemTemplate;
	
	public	UIScrollView		scrollView;
	public	UIGrid				scrollGrid;
	
	public	UILabel				listTitleLabel;
	
	public	MonoBehaviour		clickNotify;
	public	string				clickNotifyMethod;
	
	public	UILabelTyperMultiController	typerMultiController;
	
	internal	List<MenuListItem>	items = new List<MenuListItem>();

	public	string[]			itemNames = new string[0];
	
	internal	string				clickedItemName = string.Empty;
	
	private bool firstStart = true;
	
	void Start() {
		if(this.firstStart) {
			this.firstStart = false;
		}
		else {
			return;
		}
		
		// The template is hidden before any cloning, and the inspector itemNames are added only if
		// the template was still active at Start.
		if(this.itemTemplate.gameObject.activeSelf == true) {
			this.itemTemplate.gameObject.SetActive(false);
			foreach(string name in this.itemNames) {
				this.AddItem(name);
			}
		}
	}
	
	public void AddItem(string title) {
		UIWidget item = (Instantiate(this.itemTemplate.gameObject)).GetComponent<UIWidget>();
		
		item.gameObject.SetActive(true);
		item.transform.localPosition = Vector3.zero;
		this.scrollGrid.AddChild(item.transform);
		
		UIButton button = item.GetComponent<UIButton>();
		
		item.transform.localScale = this.itemTemplate.transform.localScale;
		item.transform.localRotation = new Quaternion();
		
		MenuListItem menuItem = item.gameObject.GetComponent<MenuListItem>();
		menuItem.text = title;
		menuItem.widget = item;
		menuItem.label.text = title;
		this.items.Add(menuItem);
		menuItem.gameObject.name = this.gameObject.name + "_Item_" + this.items.Count.ToString("000");
		
		if(button != null) {
			// The template's button needs at least one onClick entry with a parameter; that
			// parameter is set to this item so the click handler receives it.
			button.onClick[0].parameters[0].value = menuItem;
		}
		
		if(this.typerMultiController != null) {
			this.typerMultiController.multiTypers = new UILabelTyperMulti[this.items.Count];
			for(int i = 0; i < this.items.Count; i++) {
				this.typerMultiController.multiTypers[i] = this.items[i].gameObject.GetComponent<UILabelTyperMulti>();
			}
		}
		
		BoxCollider collider = this.scrollGrid.GetComponent<BoxCollider>();
		if(collider != null) {
			Vector3 size = collider.size;
			// The collider spans from the grid origin down to the bottom of the newest item: an
			// item at y -120 with a 40-high collider at scale 1 gives height 160 and center -80.
			size.y = Mathf.Abs(menuItem.transform.localPosition.y);
			
			BoxCollider itemCollider = menuItem.GetComponent<BoxCollider>();
			if(itemCollider != null) {
				size.y += itemCollider.size.y * Mathf.Abs(menuItem.transform.localScale.y);
			}
			else {
				size.y += Mathf.Abs(menuItem.transform.localScale.y);
			}
			
			Vector3 center = collider.center;
			center.y = size.y * -0.5f;
			
			collider.size = size;
			collider.center = center;
		}
	}
	
	public void OnItemClick(MenuListItem item) {
		Debug.Log("Item Click: " + item);
		
		this.clickedItemName = item.label.text;
				
		if(this.clickNotify != null) {
			// clickNotifyMethod is either a method name on clickNotify, or "Component.Method" to
			// call a method on another component of the same GameObject, which must exist there.
			// The method must take (MenuList, MenuListItem); if none matches, the click is
			// ignored.
			string[] methodTypeName = this.clickNotifyMethod.Split('.');
			
			string typeName = this.clickNotifyMethod;
			Type type = this.clickNotify.GetType();
			object clickNotifyObject = this.clickNotify;
			if(methodTypeName.Length == 2) {
				clickNotifyObject = this.clickNotify.gameObject.GetComponent(methodTypeName[0]);
				type = clickNotifyObject.GetType();
				typeName = methodTypeName[1];
			}
			
			MethodInfo itemMethod = type.GetMethod(typeName, 
				new Type[] {typeof(MenuList), typeof(MenuListItem)});
			
			if(itemMethod != null) {
				itemMethod.Invoke(clickNotifyObject, new object[] {this, item});
			}
		}
	}
}
