/*
 * Renders the level UI into a screen-sized render texture only on request. UpdateTexture enables
 * the camera and UI panel. OnPostRender lets the first render after a request pass, then disables
 * both after the next render. OnPreRender clears the target to the camera background colour before
 * every render.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class LevelUICamera : MonoBehaviour {
	
	int prevScWidth = -1;
	int prevScHeight = -1;
		
	internal RenderTexture renderTex;
		
	public Material blendMaterial;
	
	internal Camera cam;
	bool firstClear = false;
	Color cCamCol;
	
	/// <summary>
	/// Rebuilds the texture at the current screen size, detaching and destroying the old one first,
	/// then refreshes the score if the level is active.
	/// </summary>
	internal void CreateRenderTexture () {
		prevScWidth = Screen.width;
		prevScHeight = Screen.height;
		if (renderTex != null) {
			cam.targetTexture = null;
			DestroyImmediate (renderTex);
			
		}
		renderTex = new RenderTexture (Screen.width , Screen.height, 0, RenderTextureFormat.ARGB32);
		
		GetComponent<Camera> ().targetTexture = renderTex;
		
		if (Game.currentLevel != null) {
			if (Game.currentLevel.gameObject.activeSelf) {
				Game.currentLevel.UpdateScore ();
			}
		}
	}


	bool updateTexture = false;

	public void UpdateTexture () {
		Game.Current.levelUI.GetComponent<UIPanel>().enabled = true;
		updateTexture = true;
		if (cam != null) {
			cam.enabled = true;
		}
	}
	
	void FixedUpdate () {
		
	}
	
	void OnPreRender () {
		RenderTexture lastRT = RenderTexture.active;
		RenderTexture.active = cam.targetTexture;

		GL.Clear (false, true, cam.backgroundColor);
		RenderTexture.active = lastRT;
		
	}
	
	void OnPostRender () {
		// The first post-render after a request only clears the flag, so at least one more frame
		// renders before the camera and panel switch off.
		if (updateTexture) {
			updateTexture = false;
			return;
		}
		if (cam != null) {
			if (cam.enabled) {
				cam.enabled = false;
				Game.Current.levelUI.GetComponent<UIPanel>().enabled = false;
			}
		}
	}
	
	void Awake () {
		cam = GetComponent<Camera> ();
		CreateRenderTexture ();

	}
	
	void Update () {
		
	}
}
