/*
 * Runs a level scene. It registers itself as Game.currentLevel, keeps the player and keeper
 * scores, and wires UI, audio, camera and water quality to the shared Game object. Start either
 * builds a Game object itself when run alone in the editor, loads Main additively, or hooks into
 * an existing Game, then subscribes to option changes. isBussy blocks menu clicks and goals until
 * OnJobEnded clears it, so the level waits for animations to report their end through that method.
 * Update turns mouse clicks or short taps into screen fractions and opens the main menu when the
 * top-left button area is hit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class Level : MonoBehaviour {

	public Player player;
	public Keeper keeper;
	public Animator goalAnimator;
	/// <summary>
	/// Set in OnEnable, Start and OnGoal; only OnJobEnded clears it.
	/// </summary>
	internal bool isBussy = false;
	public UnityStandardAssets.Water.Water water;
	public int scorePlayer = 0;
	public int scoreKeeper = 0;
	public Cloth goalCloth;
	public LevelAudio levelAudio;
	internal bool uiUpdate = false;

	void Awake () {

		Game.currentLevel = this;
	}

	public static bool loadInactive = false;


	/// <summary>
	/// At 20 points for either side, shows the result widget with two-digit scores (7 and 20 become
	/// "07 : 20") and stops shooting. Setting uiUpdate makes Update refresh the UI texture every
	/// frame from then on.
	/// </summary>
	public void UpdateScore () {
		Game.Current.scoreLabel.text = scorePlayer + " : " + scoreKeeper;
		Debug.Log ("Update Score...");
		// Refreshes the UI camera texture only while the level UI is active.
		if (Game.Current.levelUI.gameObject.activeSelf) {
			Game.Current.levelUI.gameObject.SetActive (true);
			Game.Current.levelUICamera.UpdateTexture ();
		}
		if (scorePlayer >= 20 || scoreKeeper >= 20) {

			Game.Current.scoreWidgetLabel.text = (scorePlayer.ToString().Length == 1 ? "0" + scorePlayer.ToString() : scorePlayer.ToString()) + " : " + (scoreKeeper.ToString().Length == 1 ? "0" + scoreKeeper.ToString() : scoreKeeper.ToString());
			Game.Current.scoreWidget.gameObject.SetActive (true);

			uiUpdate = true;
			player.canShoot = false;
			daljeAction = string.Empty;
		}
	}

	internal string daljeAction = string.Empty;
	Vector3 orPlayerPos;
	Quaternion orPlayerRot;
	Touch myTouch;
	bool touchDown = false;

	/// <summary>
	/// Restores the starting state: replays the init animation, resets player and keeper, zeroes
	/// both scores, and puts the character back at the local pose recorded in Start.
	/// </summary>
	public void Reset () {
		Debug.Log ("Level Reset...");
		player.gameObject.GetComponent<Animator> ().Play ("LevelPlayerInit", 0, 0);
		player.Reset ();
		keeper.DoReset ();
		scoreKeeper = 0;
		scorePlayer = 0;
		UpdateScore ();

		player.characterAnimator.gameObject.transform.localPosition = orPlayerPos;
		player.characterAnimator.gameObject.transform.localRotation = orPlayerRot;
	}

	void OnEnable () {
		isBussy = true;
		if (player.playerCamera == null) {
			player.playerCamera = Game.Current.playerCamera;
		}
		if (!Game.isGameLoaded) {
			SceneManager.LoadScene ("Main", LoadSceneMode.Additive);
		}
		if (Game.Current.levelUI != null) {
			Game.Current.levelUI.gameObject.SetActive (true);
		}
		UpdateScore ();
	}


	void OnDisable () {
		if (Game.Current.levelUI != null) {
			Game.Current.levelUI.gameObject.SetActive (false);
		}
	}

	void Start () {

		// Requires a loaded scene named "Level" so new objects are created there.
		SceneManager.SetActiveScene (SceneManager.GetSceneByName ("Level"));
		player.gameObject.GetComponent<Animator> ().Play ("LevelPlayer", 0, 0);
		Game.currentLevel = this;
		Game.isLevelLoaded = true;

		if (!Game.isGameLoaded) {
			// In the editor the level can run alone: it creates a Game object, hands it the player
			// camera, and sets up render texture, water camera and fade-in itself.
			if (Application.isEditor) {

				this.gameObject.SetActive (true);

				var go = new GameObject ("Game");
				Game game = go.AddComponent<Game> ();
				game.playerCamera = player.playerCamera;
				Game.Current = game;

				if (Game.Current.playerCamera == null) {
					Game.Current.playerCamera = player.playerCamera;
				}

				water.camera = Game.Current.playerCamera.GetComponent<Camera> ();

				Game.Current.playerCamera.player = player;
				Game.Current.playerCamera.CreateRenderTexture(false);
				Game.Current.playerCamera.menuLevel = 0f;
				Game.Current.playerCamera.hasPlayer = true;
				Animator a = Game.Current.GetComponent<Animator> ();
				if (a != null) {
					a.Play ("LevelFadeIn", 0);
				}
				isBussy = true;
			} else {
				// Outside the editor, it hides the level, destroys its own camera and loads Main
				// additively.
				this.gameObject.SetActive (false);
				DestroyImmediate (player.playerCamera.gameObject);
				Application.LoadLevelAdditive ("Main");
			}
		} else {
			// A Game already exists, so its camera takes over the water reflection and the player,
			// and the fade-in plays at normal speed.
			this.gameObject.SetActive (false);

			water.camera = Game.Current.playerCamera.GetComponent<Camera> ();

			Game.Current.playerCamera.player = player;
			Game.Current.playerCamera.CreateRenderTexture(false);
			Game.Current.playerCamera.menuLevel = 0f;
			Game.Current.GetComponent<Animator> ().speed = 1f;
			Game.Current.GetComponent<Animator> ().Play ("LevelFadeIn", 0);
			isBussy = true;
		}

		// Subscribes first and then applies the current options once, so quality settings hold
		// from the first frame.
		Game.Current.OptionsChanged += CurrentOnOptionsChanged;
		Game.Current.playerCamera.LevelUiCamera = Game.Current.levelUICamera;
		CurrentOnOptionsChanged (this, System.EventArgs.Empty);

		Game.Current.levelUICamera.UpdateTexture ();
		// Recorded after setup so that Reset can restore this local pose.
		orPlayerPos = player.characterAnimator.gameObject.transform.localPosition;
		orPlayerRot = player.characterAnimator.gameObject.transform.localRotation;
	}

	/// <summary>
	/// Maps optQuality to effects. Goal cloth is on only above 1. Quality 0 gives simple water with
	/// 128 textures, and 1 to 3 give reflective water with 256, 512 and 1024. Any other value
	/// leaves mode and size unchanged. Water is disabled during the change and re-enabled after.
	/// </summary>
	private void CurrentOnOptionsChanged (object sender, System.EventArgs eventArgs) {
		int oq = Game.Current.optQuality;
		goalCloth.enabled = oq > 1;
		water.enabled = false;
		switch (oq) {
		case 0:
			water.waterMode = UnityStandardAssets.Water.Water.WaterMode.Simple;
			water.textureSize = 128;
			break;
		case 1:
			water.waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
			water.textureSize = 256;
			break;
		case 2:
			water.waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
			water.textureSize = 512;
			break;
		case 3:
			water.waterMode = UnityStandardAssets.Water.Water.WaterMode.Reflective;
			water.textureSize = 1024;
			break;
		}
		water.enabled = true;
	}

	/// <summary>
	/// Hit box in screen fractions with y growing upward, so it is the top-left corner: a click at
	/// (50, 1000) on 1920×1080 gives (0.026, 0.926) and returns true.
	/// </summary>
	private bool TestMenuClickPos(Vector2 spos)
	{
		if ((spos.x > 0.015f & spos.x < 0.082f) && (spos.y > 0.868f & spos.y < 0.969f))
		{
			return true;
		}
		return false;
	}
		
	void Update () {
		
		bool clicked = false;
		Vector2 mpos = Vector2.zero;

		if (Input.GetMouseButtonDown(0))
		{
			mpos = new Vector2 (Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
			clicked = true;
		}

		// A tap counts only with exactly one touch, when the same finger ends less than 5 pixels
		// from where it began.
		if (Input.touchCount == 1) {
			
			Touch t = Input.touches[0];
			if (t.phase == TouchPhase.Began) {
				myTouch = t;
				touchDown = true;
			} else if (t.phase == TouchPhase.Ended) {
				touchDown = false;
				if (t.fingerId == myTouch.fingerId) {
					float dist = Vector2.Distance (t.position, myTouch.position);
					if (dist < 5f) {
						mpos = new Vector2 (t.position.x / Screen.width, t.position.y / Screen.height);
						clicked = true;
					}
				}
			}
		}

		if (clicked && TestMenuClickPos (mpos) && !isBussy) {
			MenuMain mm = Game.Current.mainMenu;

			// Opens the menu only when it is hidden, not animating and no submenu is active; the
			// level fades out and shooting stops first.
			if (!Game.Current.mainMenu.gameObject.activeSelf && !mm.inAnimation && mm.activeMenu == string.Empty) {
				if (!mm.gameObject.activeSelf) {
					
					if (Game.currentLevel != null) {
						Game.currentLevel.player.canShoot = false;
					}
					Game.Current.GetComponent<Animator> ().Play ("LevelFadeOut", 0, 0);
					Game.currentLevel.levelAudio.FadeOut ();
				}

				mm.gameObject.SetActive (true);
				player.canShoot = false;
			}
		}

		if (uiUpdate) {
			Game.Current.levelUICamera.UpdateTexture ();
		}
	}

	/// <summary>
	/// Ignored while busy; otherwise it scores, cues the goal sound and stays busy until the goal
	/// animation ends its job.
	/// </summary>
	public  void OnGoal () {
		if (isBussy) {
			return;
		}
		levelAudio.goal = true;
		wasGoal = true;
		scorePlayer ++;
		UpdateScore ();
		isBussy = true;
		goalAnimator.gameObject.SetActive (true);
		goalAnimator.Play ("Goal", 0, 0);
	}


	internal bool wasGoal = false;

	/// <summary>
	/// Any finished job clears busy; "GoalEffects" also resets the keeper.
	/// </summary>
	public  void OnJobEnded (string job) {
		isBussy = false;
		switch (job) {
		case "GoalEffects":
			keeper.DoReset ();
			break;
		}
	}
}
