/*
 * Registers itself as Game.Current, loads and saves quality and sound options in PlayerPrefs, and
 * switches control between the main menu and the current level. LevelVisible and MenuVisibe take
 * "true" or "false" strings. Hiding is deferred through the deactivateLevel and deactivateMenu
 * flags, which Update applies on a later frame. Update also opens or closes the menu on the Menu
 * or M key and shares the score on F.
 */
using UnityEngine;
using System;
using Facebook.Unity;
using Assets.Scripts.Data;

public class Game : MonoBehaviour {
	private static string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    private static string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";

	/// <summary>
	/// Shared by every method here. While no level is loaded it is null, which several methods
	/// check before touching it.
	/// </summary>
	internal static Level currentLevel = null;

    public MenuMain mainMenu;
    public static bool isGameLoaded;
    public static bool isLevelLoaded;
    public PlayerCamera playerCamera;
    public GameAudio audio;
    /// <summary>
    /// Quality index, mapped to a QualitySettings level in RaiseOptionsChanged and to
    /// playerCamera.texSize in Start.
    /// </summary>
    internal int optQuality;
    public LevelUICamera levelUICamera;
    public UIRoot levelUI;
    public UILabel scoreLabel;
    /// <summary>
    /// When set before Awake, the game object deactivates itself during Awake.
    /// </summary>
    public static bool loadInactive;
    public UIWidget scoreWidget;
    public UILabel scoreWidgetLabel;
    /// <summary>
    /// Set by LevelVisible("false") and consumed once by Update.
    /// </summary>
    internal bool deactivateLevel;
    internal bool deactivateMenu;
    internal bool optSoundEnabled = true;
	
	public Game()
	{
		// Set in the constructor, so the most recently constructed instance becomes Current.
		Game.Current = this;
	}
	
	public static Game Current = null;

    public event EventHandler OptionsChanged;

    protected internal void RaiseOptionsChanged()
    {
        Debug.Log("Options Changed...");

        // Maps 0 to quality level 1, 1 to 2 and 2 to 3; any other value, negatives included, gives
        // level 4. For example, optQuality 2 selects level 3.
        switch (this.optQuality)
        {
            case 0:
                QualitySettings.SetQualityLevel(1);
            break;
            case 1:
                QualitySettings.SetQualityLevel(2);
            break;
            case 2:
                QualitySettings.SetQualityLevel(3);
            break;
            default:
                QualitySettings.SetQualityLevel(4);
            break;
        }

        this.audio.OptChanged();

        if (currentLevel != null)
           currentLevel.levelAudio.enabled = this.optSoundEnabled;

       if (currentLevel != null)
            currentLevel.gameObject.SetActive(false);

        // Subscribers are notified last, after quality, audio and level state are already applied.
        if (OptionsChanged != null)
        {
            OptionsChanged(this, EventArgs.Empty);
        }
    }

    public void ShareToFacebook(string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string pictureParameter = "http://studio.example/talsavel/talsavel_icon.png",string redirectParameter = "")
    {
        // new Uri throws UriFormatException for a string that is not a valid absolute URI, before
        // FB.ShareLink is reached.
        Uri link = new Uri(linkParameter);
        Uri pic = new Uri(pictureParameter);
        FB.ShareLink(link, nameParameter, captionParameter, pic);
    }

    public void OptionsSave()
    {
        Debug.Log("Options Save...");
        PlayerPrefs.SetInt("Quality", this.optQuality);
        // PlayerPrefs has no bool type, so sound is stored as 1 or 0.
        PlayerPrefs.SetInt("SoundEnabled", (this.optSoundEnabled)?1:0);

        // Saving also applies the options at once through RaiseOptionsChanged.
        this.RaiseOptionsChanged();
    }

    public void Awake()
    {
        FB.Init(FACEBOOK_APP_ID, true, true, true, false, true, null, null, null);

        if (Game.loadInactive)
            base.gameObject.SetActive(false);

        isGameLoaded = true;

        // Options load in Awake so that optQuality is set before Start reads it.
        this.OptionsLoad();
    }

    public void OptionsLoad()
    {
        Debug.Log("Options Load...");
        // With no stored prefs, quality defaults to 2 and sound to on.
        this.optQuality = PlayerPrefs.GetInt("Quality", 2);
        this.optSoundEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) == 1;
        this.audio.OptChanged();
    }

    // Use this for initialization
    void Start () {
        // Quality 0 gives texSize 3, quality 2 gives 1, and quality 3 gives 0.
        this.playerCamera.texSize = 3 - this.optQuality;
        this.scoreWidget.gameObject.SetActive(false);
        this.levelUICamera.UpdateTexture();
        this.levelUICamera.GetComponent<UICamera>().useMouse = true;
        this.levelUICamera.GetComponent<UICamera>().useTouch = true;
    }

    void OnEnable()
    {
        // Runs on every enable, including each reactivation, so the render texture is recreated
        // each time.
        if (this.playerCamera != null)
            this.playerCamera.CreateRenderTexture(true);
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Sharing needs a level, because OnDijeliClick reads its scores.
        if (Input.GetKeyDown(KeyCode.F) && currentLevel != null)
        {
            OnDijeliClick();
        }

        // The flag is cleared first so the request is handled once. This relies on currentLevel
        // still being set, as it was when LevelVisible raised the flag.
        if (this.deactivateLevel == true)
		{
			this.deactivateLevel = false;
            if (currentLevel.gameObject.activeSelf == true)
			    currentLevel.gameObject.SetActive(false);
		}

        // Deferred hide requested by MenuVisibe("false"). It also ends any animation state before
        // deactivating.
        if (this.deactivateMenu == true)
        {
            this.deactivateMenu = false;
            this.mainMenu.inAnimation = false;
            if (this.mainMenu.gameObject.activeSelf == true)
                this.mainMenu.gameObject.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown ( KeyCode.M)) 
		{
            Debug.Log ("Active Menu: " + this.mainMenu.activeMenu + ", In Anim: " + this.mainMenu.inAnimation);
            // Opens the menu only when no submenu is active and none is animating. If the menu was
            // hidden, the level fades out, shooting stops and level audio fades first.
            if (this.mainMenu.inAnimation == false && this.mainMenu.activeMenu == string.Empty)
            {
                if (this.mainMenu.gameObject.activeSelf == false)
                {
                    Game.Current.GetComponent<Animator>().Play("LevelFadeOut", 0, 0f);
                    if (currentLevel != null)
                    {
                        currentLevel.player.canShoot = false;
                        currentLevel.levelAudio.FadeOut();
                    }
                }

                this.mainMenu.gameObject.SetActive(true);
            }
            else if (this.mainMenu.activeMenu == "Main" && this.mainMenu.inAnimation == false && this.mainMenu.gameObject.activeSelf == true)
            {
                // A press while the Main menu is idle closes it with the "Game" action.
                this.mainMenu.action = "Game";
                this.mainMenu.CloseWithAction("Game");
            }
 		}
	}

	public void LevelVisible(string isVisible)
	{
        Debug.Log("Level visible: " + isVisible);
		if (currentLevel == null)
			return;
		// Only the exact string "true" shows the level; any other value hides it.
		if (isVisible == "true")
		{
            playerCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Skybox;
            // Wiring runs only when the level is inactive, so repeated "true" calls do not rebind
            // the camera, water and look-at target.
            if (currentLevel.gameObject.activeSelf == false)
            {
                this.mainMenu.inAnimation = false;
				currentLevel.gameObject.SetActive(true);
				Game.Current.playerCamera.player = currentLevel.player;
				Game.Current.playerCamera.hasPlayer = true;
                currentLevel.water.camera = this.playerCamera.GetComponent<Camera>();
                currentLevel.water.enabled = true;
                LookAtObject camLA = Game.Current.playerCamera.gameObject.GetComponent <LookAtObject>();
                camLA.targetObject = currentLevel.player.camTarget;
                camLA.enabled = true;
				this.mainMenu.activeMenu = string.Empty;
				this.mainMenu.gameObject.SetActive(false);
            }

		}
		else
		{
            playerCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
			Game.Current.playerCamera.hasPlayer = false;
			currentLevel.water.enabled = false;
			currentLevel.water.camera = Game.Current.playerCamera.GetComponent<Camera>();
			// Actual deactivation waits for Update, through deactivateLevel.
			if (currentLevel.gameObject.activeSelf == true)
         		deactivateLevel = true;
		}
	}
	
	/// <summary>
	/// Showing resets the menu state, activates the menu and calls ShowMenu, but only if it was
	/// hidden. Hiding clears the state now and leaves SetActive(false) to Update.
	/// </summary>
	public void MenuVisibe(string isVisible)
	{
		if (isVisible == "true") 
		{
            if (this.mainMenu.gameObject.activeSelf == false)
            {
			    this.mainMenu.activeMenu = string.Empty;
			    this.mainMenu.inAnimation = false;
                this.mainMenu.inAnimationName = string.Empty;
			    this.mainMenu.gameObject.SetActive (true);
                this.mainMenu.ShowMenu();
            }
		}
		else 
		{
			if (this.mainMenu.gameObject.activeSelf == true) {
				this.deactivateMenu = true;
				this.mainMenu.activeMenu = string.Empty;
                this.mainMenu.inAnimationName = string.Empty;
                this.mainMenu.inAnimation = false;
			}
		}
	}
	
	void OnAnimLUTLevel()
	{
        Debug.Log("Anim LUT Level");
		// Called by name, as is OnAnimLUTMenu below, and switches the camera's useLevelColorAmlify
		// flag on for the level.
		this.playerCamera.useLevelColorAmlify = true;
	}
	
	void OnAnimLUTMenu()
	{
        Debug.Log("Anim LUT Menu");
		this.playerCamera.useLevelColorAmlify = false;
	}

    public void OnDaljeClick()
    {
        // Resets both scores to 0, re-enables shooting and UI touch and mouse input, and refreshes
        // the score. Then, if daljeAction is "menu", it opens the menu the same way the menu key
        // does.
        this.scoreWidget.gameObject.SetActive(false);
        currentLevel.uiUpdate = false;
        currentLevel.player.canShoot = true;
		currentLevel.scorePlayer = 0;
		currentLevel.scoreKeeper = 0;
        Game.Current.levelUICamera.UpdateTexture();
        this.levelUICamera.gameObject.GetComponent<UICamera>().useTouch = true;
        this.levelUICamera.gameObject.GetComponent<UICamera>().useMouse = true;
        Game.Current.levelUICamera.UpdateTexture();
		currentLevel.UpdateScore();

        if (currentLevel.daljeAction == "menu")
        {
            MenuMain menu = Game.Current.mainMenu;
            if (Game.Current.mainMenu.gameObject.activeSelf == false && menu.inAnimation == false && menu.activeMenu == string.Empty)
            {
                if (menu.gameObject.activeSelf == false)
                {
                    if (currentLevel != null)
                        currentLevel.player.canShoot = false;
                    Game.Current.GetComponent<Animator>().Play("LevelFadeOut", 0, 0f);
                    currentLevel.levelAudio.FadeOut();
                }

                menu.gameObject.SetActive(true);
            }
        }
    }

    public void OnDijeliClick()
    {
        // The score text is scorePlayer then scoreKeeper, for example 3:2, so currentLevel must
        // not be null.
        this.ShareToFacebook(
            "http://studio.example/android_talsavel.html",
            "TALSAVEL Polo Rezultat " + currentLevel.scorePlayer.ToString() + ":" + currentLevel.scoreKeeper.ToString(),
            "TALSAVEL Polo Rezultat " + currentLevel.scorePlayer.ToString() + ":" + currentLevel.scoreKeeper.ToString(),
            "TALSAVEL Polo rezultat igrice...",
            "http://studio.example/imgs/1891/1/s04.png");
    }
}
