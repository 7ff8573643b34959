/*
 * Runs the main menu as a state machine driven by an Animator on mainMenu. Button handlers set
 * activeMenu, selectedMenu, action and selectedClub, then start an animation. MenuContainer
 * reports states such as "Show:Clubs", "Hide:Main" or "Title" through OnStateChanged, and
 * MainMenu_OnStateChanged finishes each transition, e.g. rebuilding the player list once the old
 * one has hidden, or quitting or starting the level once the menu has hidden. inAnimation blocks
 * input while a transition runs; Update clears it once the current animation is past 90%, and the
 * NextPlayerDone state clears it directly. Club and player data come from WPData loaded at Start.
 */
using UnityEngine;
using System;

using Unity.JalvoDor.Utils;
using Unity.JalvoDor.UIData;
using Assets.Scripts.Data;

public class MenuMain : MonoBehaviour {
	/// <summary>
	/// Pending request, such as a main-menu button name, "Game" or "Exit"; read when the main menu
	/// finishes hiding to decide whether to quit or start the level.
	/// </summary>
	internal	string			action = string.Empty;
	
	public	MenuContainer		mainMenu;
	public	UILabel				mainLabel;
	
	internal	WPData			data = new WPData();
	
	/// <summary>
	/// Panel the menu is showing or moving to; the click handlers set it before their animation
	/// runs.
	/// </summary>
	internal	string			activeMenu = "Main";
	
	public	MenuList			clubsMenuList;
	
	internal	string			selectedClub = string.Empty;
	internal	WPData.Club		selClub;
	
	
	public	MenuList			playersMenuList;
	
	/// <summary>
	/// Panel last reported fully shown by a "Show:" state; some handlers clear it so that no branch
	/// keyed on it matches.
	/// </summary>
	internal	string			selectedMenu = string.Empty;
	
	/// <summary>
	/// Index into selClub.players of the player in the info panel, or -1 before any is chosen.
	/// </summary>
	internal	int				selectedPlayer = -1;
	
	public	MenuList			playerInfoMenuList;
	
	public	UIWidget			closeButtonWidget;
	
	
	private	bool				firstStart = true;
	
	public	Camera				menuCamera;
	private	UICamera			uiCamera;
	
	/// <summary>
	/// Starts true so input is blocked until the first animation finishes; handlers return early
	/// while it is set.
	/// </summary>
	internal	bool			inAnimation = true;
	internal	string			inAnimationName = string.Empty;
	private	bool			prevInAnimation;
	
	public	UILabel				clubTitleLabel;
	
	private Animator			mmAn;
	
	/// <summary>
	/// Short name hash of the last animation counted as finished, or -1.
	/// </summary>
	private int 				prevAnimHash = -1;
	
	private bool				playerInfoChanged;
	
	public	UISprite[]			clubColorSprites = new UISprite[0];
	public	UIButton[]			clubColorButtons = new UIButton[0];
	
	public	UI2DSprite			clubLogoSprite;
	
	public	GameObject			menuBackRenderer;
	
	void Start() {
		mmAn = mainMenu.GetComponent<Animator>();
		uiCamera = menuCamera.GetComponent<UICamera>();
		
		this.mainMenu.OnStateChanged += new ObjectEventHandler(MainMenu_OnStateChanged);
		
		// Loads club data, then each club's logo from Resources, with spaces in the name turned
		// into underscores: "Red Stars" looks up "Logos/Logo_Red_Stars". A missing sprite leaves
		// logo null, which SelectClub checks.
		this.data.ReadXml("wp_data");
		foreach(WPData.Club club in this.data.clubs) {
			club.logo = Resources.Load<Sprite>("Logos/Logo_" + club.props["name"].Replace(' ', '_'));
		}
		
		// Only the item list is cleared here; AddItem then appends one entry per club in data
		// order.
		this.clubsMenuList.items.Clear();
		foreach(WPData.Club club in this.data.clubs) {
			clubsMenuList.AddItem(club.props["name"]);
		}
		
		// Each player entry is removed and destroyed, so the players list stays empty until a club
		// is chosen.
		while(this.playersMenuList.items.Count > 0) {
			MenuListItem item = this.playersMenuList.items[0];
			this.playersMenuList.items.RemoveAt(0);
			Destroy(item.gameObject);
		}
		
		this.playersMenuList.scrollView.ResetPosition();
		
		Game.Current.OptionsChanged += new EventHandler(Current_OptionsChanged);
	}

	/// <summary>
	/// Hides the menu background at the lowest quality, index 0 as stored by MenuOptions, and shows
	/// it at any other.
	/// </summary>
	void Current_OptionsChanged(object sender, System.EventArgs e) {
		if(Game.Current.optQuality < 1) {
			menuBackRenderer.SetActive(false);
		}
		else {
			menuBackRenderer.SetActive(true);
		}
	}

	private void MainMenu_OnStateChanged(object sender) {
		MenuContainer menuContainer = (MenuContainer)sender;
		string state = menuContainer.lastState;
		
		Debug.Log("Main Menu State: " + state);
		
		if(action.Length > 0) {
			Debug.Log("Action: " + this.action);
		}
		
		// The info panel swaps to the next player partway through the PlayerInfoNext animation,
		// and NextPlayerDone ends the input lock; both return before the Show/Hide handling.
		if(state == "NextPlayerInfo") {
			this.OnAnimationPlayerNext();
			this.playerInfoChanged = true;
			return;
		}
		else
		if(state == "NextPlayerDone") {
			inAnimation = false;
			return;
		}
		else
		if(state == "PlayerInfoStart") {
			// PlayerInfoStart only resets the scroll position, because it matches none of the
			// later branches.
			this.playerInfoMenuList.scrollView.ResetPosition();
		}
		
		Animator anim = mainMenu.GetComponent<Animator>();
		
		if(state.StartsWith("Show:")) {
			// Strips the five-character "Show:" prefix, so "Show:Clubs" gives "Clubs".
			string stateName = state.Substring(5);
			if(this.inAnimationName == stateName) {
				this.inAnimationName = string.Empty;
			}
			
			if(stateName == "Main") {
				// Checked before selectedMenu is overwritten below, so options are saved when
				// returning from the options panel to Main.
				if(this.selectedMenu == "Options") {
					Game.Current.OptionsSave();
				}
				
				// After ShowMenu clears activeMenu, the first Show:Main restores it to Main.
				if(this.activeMenu == string.Empty) {
					this.activeMenu = "Main";
				}
				
				this.selectedMenu = "Main";
				
				if(this.action == "Game" && Game.Current.audio.menuAudio.isPlaying == false) {
					Game.Current.audio.GoToState("MenuIn", 0f);
				}
				
				if(this.action == "Game" || this.action == "Exit") {
				
					if(action == "Exit") {
						Game.Current.audio.GoToState("MenuOut", 0f);
					}
				
				}
				else
				if(this.selectedMenu == string.Empty) {
					this.selectedClub = string.Empty;
					this.selectedMenu = "Main";
					this.action = string.Empty;
				
					if(this.activeMenu == "Main") {
						this.inAnimation = true;
						anim.Play("Show", 0, 1f);
					}
				}
			}
			else
			if(stateName == "Clubs") {
				this.selectedMenu = "Clubs";
			}
			else
			if(stateName == "Players") {
				this.selectedMenu = "Players";
				this.action = string.Empty;
			}
			else
			if(stateName == "PlayerInfo") {
				this.selectedMenu = "PlayerInfo";
			}
			else
			if(stateName == "Options") {
				this.selectedMenu = "Options";
			}
		}
		else
		if(state.StartsWith("Hide:")) {
			string stateName = state.Substring(5);
			if(this.inAnimationName == stateName) {
				this.inAnimationName = this.activeMenu;
			}
			
			if(stateName == "Main") {
				
				// Exit quits once the main menu has fully hidden: on Android and iOS by disposing
				// the thread objects and killing the current process, elsewhere through
				// Application.Quit.
				if(action == "Exit") {
					Debug.Log("Application quit...");
					
					if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						System.Diagnostics.ProcessThreadCollection threadsToKill = System.Diagnostics.Process.GetCurrentProcess().Threads;
						foreach(System.Diagnostics.ProcessThread thread in threadsToKill) {
							thread.Dispose();
						}

						System.Diagnostics.Process.GetCurrentProcess().Kill(); 
					}
					else {
						Application.Quit();
					}
				}
				else
				if(action == "Game") {
					// Three ways to start play: an existing but inactive level is switched on and
					// faded in; with no level at all, the Level scene is loaded additively; an
					// already loaded level is faded in and Reset. The first and last paths zero
					// both scores, refresh the score display and enable the player camera.
					if(Game.isLevelLoaded == false) {
						if(Game.currentLevel != null) {
							Game.currentLevel.gameObject.SetActive(true);
							
							Debug.Log("Activate level...");
							
							inAnimation = true;
							Game.Current.GetComponent<Animator>().Play("LevelFadeIn", 0, 0f);
							
							Game.currentLevel.levelAudio.FadeIn();
							
							if(Game.currentLevel != null) {
								Game.currentLevel.scoreKeeper = 0;
								Game.currentLevel.scorePlayer = 0;
								
								Game.currentLevel.player.playerCamera.GetComponent<Camera>().enabled = true;
								Game.currentLevel.UpdateScore();
							}
						}
						else {
							Debug.Log("Load level...");
							
							Game.isGameLoaded = true;
							UnityEngine.SceneManagement.SceneManager.LoadScene("Level", UnityEngine.SceneManagement.LoadSceneMode.Additive);
						}
					}
					else {
						Debug.Log("Activate level...");
						
						inAnimation = true;
						Game.Current.GetComponent<Animator>().Play("LevelFadeIn", 0, 0f);
						if(Game.Current.optSoundEnabled) {
							Game.currentLevel.levelAudio.FadeIn();
						}
						
						if(Game.currentLevel != null) {
							Game.currentLevel.player.playerCamera.GetComponent<Camera>().enabled = true;
							Game.currentLevel.scoreKeeper = 0;
							Game.currentLevel.scorePlayer = 0;
							Game.currentLevel.UpdateScore();
							Game.currentLevel.Reset();
						}
					}
				}
			}
			else
			if(stateName == "Players") {
				playersMenuList.scrollView.ResetPosition();

				Debug.Log("SM: " + selectedMenu + ", AM: " + activeMenu + ", SC: " + selectedClub);

				if(selectedMenu == "Clubs" && activeMenu == "Players") {
					// cista izlaska (zatvoreni izbor)
				}
				else
				if(selectedMenu == "Players" && activeMenu == "Clubs") {
					if(selectedClub.Length > 0) {
						activeMenu = "Players";
						
						SelectClub(selectedClub);
					}
				}
			}
			else
			if(stateName == "Clubs") {
				// Hiding the clubs panel returns to the main menu.
				activeMenu = "Main";
			}
		}
		else
		if(state == "Title") {
			// Main and Clubs get a fixed title. Every panel other than Main shows the close
			// button, and panels other than Main and Clubs keep the current title text.
			switch(activeMenu) {
			case "Main":
				mainLabel.text = "MENU";
				break;

			case "Clubs":
				mainLabel.text = "TEAMS";
				closeButtonWidget.gameObject.SetActive(true);
				break;

			default:
				closeButtonWidget.gameObject.SetActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// Applies a club's colors and logo, rebuilds the players list from its players in data order,
	/// and plays the Players animation from the start. OnPlayerClick relies on that order to map an
	/// item's index back to a player.
	/// </summary>
	private void SelectClub(string club) {
		Debug.Log("Select Club: " + club);
		
		Animator anim = mainMenu.GetComponent<Animator>();

		selClub = data.FindClub(club);

		Color clubColor = selClub.color;
		Color clubColorHover = selClub.colorLight;

		foreach(UISprite clubColorSprite in clubColorSprites) {
			clubColorSprite.color = clubColor;
		}
		
		foreach(UIButton clubColorButton in this.clubColorButtons) {
			clubColorButton.defaultColor = clubColor;
			clubColorButton.hover = clubColorHover;
		}
		
		playersMenuList.gameObject.SetActive(true);

		playersMenuList.scrollView.ResetPosition();
		// The grid is disabled while its children are replaced and re-enabled after the new items
		// are in.
		playersMenuList.scrollGrid.enabled = false;
		clubTitleLabel.text = club;
		
		while(this.playersMenuList.items.Count > 0) {
			MenuListItem item = playersMenuList.items[0];
			this.playersMenuList.items.RemoveAt(0);
			Destroy(item.gameObject);
		}
		
		foreach(WPData.Player p in selClub.players) {
			this.playersMenuList.AddItem(p.props["name"]);
		}
		
		this.playersMenuList.scrollGrid.enabled = true;
		
		this.playerInfoChanged = true;
		this.playersMenuList.scrollView.ResetPosition();
		
		this.playersMenuList.gameObject.SetActive(true);
		
		this.inAnimation = true;
		anim.Play("Players", 0, 0f);
		
		if(this.selClub.logo != null) {
			this.clubLogoSprite.sprite2D = this.selClub.logo;
			this.clubLogoSprite.gameObject.SetActive(true);
		}
		else {
			this.clubLogoSprite.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Fills the info panel for selClub.players[playerIndex]: the title shows the name, and one row
	/// is added for each other property. playerIndex must lie within the club's player list.
	/// </summary>
	private	void SelectPlayer(int playerIndex) {
		WPData.Player player = this.selClub.players[playerIndex];
		this.selectedPlayer = playerIndex;
		
		this.playerInfoMenuList.scrollGrid.enabled = false;
		
		Vector3 pos = this.playerInfoMenuList.scrollGrid.transform.position;
		// Aligns the info grid vertically, in world space, with the players list's template item.
		pos.y = playersMenuList.itemTemplate.transform.position.y;
		this.playerInfoMenuList.scrollGrid.transform.position = pos;
		
		UILabelTyper labelTyper = this.playerInfoMenuList.listTitleLabel.GetComponent<UILabelTyper>();
		// A UILabelTyper gets the name as its source text, with its position reset to 0; otherwise
		// the label text is set directly.
		if(labelTyper != null) {
			labelTyper.position = 0.0f;
			labelTyper.orText = player.props["name"];
		}
		else {
			this.playerInfoMenuList.listTitleLabel.text = player.props["name"];
		}
		
		
		while(this.playerInfoMenuList.items.Count > 0) {
			MenuListItem item = this.playerInfoMenuList.items[0];
			this.playerInfoMenuList.items.RemoveAt(0);
			Destroy(item.gameObject);
		}
				
		foreach(string pk in player.props.Keys) {
			if(pk == "name") {
				continue;
			}
			
			playerInfoMenuList.AddItem(player.props[pk]);
			
			MenuListItem item = playerInfoMenuList.items[playerInfoMenuList.items.Count - 1];
			// AddItem first writes the value into label; here it is replaced by the localized
			// property key, and the value goes to labelInfo.
			item.label.text = this.data.GetLangString(pk);

			string iValue = player.props[pk];
			
			// If a yyyy-mm-dd date appears anywhere in the value, with year 1901-2999, month 1-12
			// and day 1-31, the whole value becomes that date as d.M.yyyy: "born 1990-07-05" shows
			// "5.7.1990". Other values are shown unchanged.
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(iValue, @"(\d\d\d\d)\-(\d\d)\-(\d\d)");
			
			if(m.Success) {
				int y = System.Convert.ToInt32(m.Groups[1].Value);
				int month = System.Convert.ToInt32(m.Groups[2].Value);
				int d = System.Convert.ToInt32(m.Groups[3].Value);
				
				if(y > 1900 & y < 3000 & (month > 0 & month < 13) & (d > 0 & d < 32)) {
					DateTime dtm = new System.DateTime(y, month, d);
					iValue = dtm.ToString("d.M.yyyy");
				}
			}
			
			item.labelInfo.text = iValue;
		}
		
		playerInfoMenuList.scrollGrid.enabled = true;
	}
	
	public void OnClubClick(MenuList list, MenuListItem item) {
		if(this.inAnimation) {
			return;
		}
		
		Debug.Log("CLUB CLICK (" + list.items.IndexOf(item) + "): " + item.label.text);

		if(this.inAnimation) {
			Debug.Log("In Animation: " + this.inAnimation + ", Name: " + this.inAnimationName);
			return;
		}

		Animator anim = this.mainMenu.GetComponent<Animator>();
		
		// When the players panel is shown, a different club first hides it, and the new club is
		// built when Hide:Players arrives. From the clubs panel, the new club is built at once.
		// Clicking the shown club again closes its players panel and clears the selection.
		if(item.text != this.selectedClub) {
			this.selectedClub = item.text;

			if(this.selectedMenu == "Players" && this.activeMenu == "Players") {
				this.activeMenu = "Clubs";
				this.inAnimation = true;
				anim.Play("PlayersOut", 0, 0f);
			}
			else
			if(this.selectedMenu == "Clubs") {
				this.activeMenu = "Players";
				this.SelectClub(this.selectedClub);
			}
		}
		else {
			this.activeMenu = "Clubs";
			this.selectedMenu = string.Empty;
			this.selectedClub = string.Empty;
			this.inAnimation = true;
			anim.Play("PlayersOut", 0);
		}
	}
	
	public void OnPlayerClick(MenuList list, MenuListItem item) {
		if(this.inAnimation) {
			return;
		}
		
		Debug.Log("PLAYER CLICK (" + list.items.IndexOf(item) + "): " + item.label.text);
		
		Animator anim = this.mainMenu.GetComponent<Animator>();

		this.activeMenu = "PlayerInfo";
		this.selectedMenu = string.Empty;
		this.action = string.Empty;
		
		// The item's position in the list is the player index, matching the order in which
		// SelectClub added the players.
		this.SelectPlayer(list.items.IndexOf(item));
		
		this.inAnimation = true;
		this.playerInfoMenuList.scrollView.ResetPosition();
		
		anim.Play("PlayerInfo", 0);
		this.playerInfoChanged = true;
	}
	
	/// <summary>
	/// Steps back one level from activeMenu: Clubs and Options go to Main, Players to Clubs,
	/// PlayerInfo to Players. On Main it hides the whole menu, with action set to Exit when no
	/// level exists and to Game otherwise; Hide:Main then carries the action out.
	/// </summary>
	public	void OnCloseClick() {
		if(this.inAnimation) {
			Debug.Log("In Animation: " + this.inAnimation + ", Name: " + this.inAnimationName);
			return;
		}

		Animator anim = this.mainMenu.GetComponent<Animator>();
		
		if(this.activeMenu == "Clubs") {
			this.inAnimation = true;
			anim.Play("ClubsOut", 0);
			
			this.activeMenu = "Main";
		}
		else
		if(this.activeMenu == "Options") {
			this.inAnimation = true;
			anim.Play("OptionsOut", 0);
			
			this.activeMenu = "Main";
		}
		else
		if(this.activeMenu == "Players") {
			this.inAnimation = true;
			anim.Play("PlayersOut", 0);
			
			this.activeMenu = "Clubs";
			this.selectedClub = string.Empty;
		}
		else
		if(this.activeMenu == "Main") {
			if(Game.currentLevel == null) {
				this.action = "Exit";
			}
			else {
				this.action = "Game";
			}

			this.activeMenu = "Main";
			this.inAnimation = true;
			anim.Play("Hide", 0);
		}
		else
		if(this.activeMenu == "PlayerInfo") {
			this.inAnimation = true;
			this.action = "PlayerInfoOut";
			this.activeMenu = "Players";
			anim.Play("PlayerInfoOut", 0);
		}
	}
	
	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape acts as the close button only while idle and only while that button is
			// visible.
			if(this.inAnimation == false && this.activeMenu.Length > 0 && this.closeButtonWidget.gameObject.activeSelf) {
				this.OnCloseClick();
			}
		}
		
		if(this.inAnimation) {
			// Resetting prevAnimHash to -1 whenever the state is at or before 90% lets the same
			// state, played again later, unlock input again.
			AnimatorStateInfo aniInfo = this.mmAn.GetCurrentAnimatorStateInfo(0);
			
			// An animation counts as finished once past 90% of its length; a state hash equal to
			// the last finished one is not counted again until that state is seen running anew.
			if(aniInfo.normalizedTime <= 0.9f) {
				this.prevAnimHash = -1;
			}
			else if(aniInfo.shortNameHash != this.prevAnimHash) {
				this.prevAnimHash = aniInfo.shortNameHash;
				this.inAnimation = false;
			}
		}
		
		if(this.prevInAnimation != this.inAnimation) {
			this.prevInAnimation = this.inAnimation;

			if(this.inAnimation) {
				// While animating, the UI camera takes events only on the "None" layer, so menu
				// clicks are dropped; when idle it listens to the "Menu" layer again. The mask
				// changes only when the flag flips.
				this.uiCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("None");
			}
			else {
				this.uiCamera.eventReceiverMask = 1 << LayerMask.NameToLayer("Menu");			
			}
		}

		if(this.playerInfoChanged) {
			this.playerInfoChanged = false;
		}
	}
	
	void OnDisable() {
		// Update does not run while the object is disabled, so the lock is cleared here and a
		// re-enabled menu accepts input.
		this.inAnimation = false;
		this.inAnimationName = string.Empty;
	}
	
	public	void ShowMenu() {
		if(this.inAnimation) {
			Debug.Log("In Animation: " + this.inAnimation + ", Name: " + this.inAnimationName);
			return;
		}

		this.mainMenu.gameObject.SetActive(true);
		Animator anim = this.mainMenu.GetComponent<Animator>();
		
		// An empty activeMenu tells Show:Main to set it back to Main once the menu has appeared.
		this.activeMenu = string.Empty;
		this.inAnimation = true;
		anim.Play("Show", 0, 0);
	}
	
	/// <summary>
	/// Hides the menu with the given action, which Hide:Main then carries out; unlike the click
	/// handlers, it does not check inAnimation first.
	/// </summary>
	public	void CloseWithAction(string act) {
		this.inAnimation = true;
		this.activeMenu = "Main";
		this.action = act;
		
		Animator anim = this.mainMenu.GetComponent<Animator>();
		anim.Play("Hide", 0);
		
		if(this.action == "Game") {
			Game.Current.audio.GoToState("MenuOut", 0f);
		}
	}
	
	/// <summary>
	/// Handles main-menu buttons by GameObject name, only while idle and only after Show:Main has
	/// set selectedMenu to Main. InfoButton opens an external page, and OptionsButton and Clubs
	/// open their panels. Other names hide the menu, with the name kept in action for Hide:Main;
	/// Game also switches the audio to MenuOut.
	/// </summary>
	public void MenuItemClick(GameObject buttonItem) {
		if(this.inAnimation) {
			Debug.Log("In Animation: " + this.inAnimation + ", Name: " + this.inAnimationName);
			return;
		}
	
		Debug.Log(this.selectedMenu);
		
		if(this.selectedMenu != "Main") {
			return;
		}
	
		Animator anim = this.mainMenu.GetComponent<Animator>();
		this.action = buttonItem.name;
		
		if(this.action == "InfoButton") {
			Application.OpenURL("http://game-info.example/android_info.html");
		}
		else
		if(this.action == "OptionsButton") {
			this.inAnimation = true;
			anim.Play("Options", 0, 0f);
			
			this.activeMenu = "Options";
		}
		else
		if(action == "Clubs" && activeMenu == "Main") {
			this.inAnimation = true;
			anim.Play("Clubs", 0);
			activeMenu = "Clubs";
		}
		else
		if(action == "Exit") {
			this.inAnimation = true;
			this.activeMenu = "Main";
			anim.Play("Hide", 0);
		}
		else {
			this.inAnimation = true;
			this.activeMenu = "Main";
			anim.Play("Hide", 0);
			
			if(this.action == "Game") {
				Game.Current.audio.GoToState("MenuOut", 0f);
			}
		}
	}
	
	/// <summary>
	/// Starts PlayerInfoNext: the NextPlayerInfo state swaps in the next player, and NextPlayerDone
	/// unlocks input.
	/// </summary>
	public	void OnNextItemClick() {
		if(this.inAnimation) {
			return;
		}
		
		Debug.Log("Dalje...");
		
		Animator anim = this.mainMenu.GetComponent<Animator>();
		this.inAnimation = true;
		this.playerInfoMenuList.scrollView.ResetPosition();
		anim.Play("PlayerInfoNext", 0, 0f);
	}
	
	public	void OnAnimationPlayerNext() {
		// Wraps to the first player after the last: with 5 players, index 4 goes to 0.
		this.selectedPlayer++;
		if(this.selectedPlayer >= this.selClub.players.Count) {
			this.selectedPlayer = 0;
		}
		
		this.SelectPlayer(this.selectedPlayer);
		
		this.playerInfoMenuList.scrollView.ResetPosition();
	}
}
