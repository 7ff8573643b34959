/*
 * Registers one builder per scene name and holds the small helpers that every builder uses. Obj
 * makes and places an object, Label, Button and Audio each add one component with its content, and
 * List assembles a menu list. BuildMain ties the menu pages to one animator: each page is a
 * UIPanel whose alpha the container's states fade. Program treats a page at alpha 0 as hidden, so
 * what can be seen and clicked follows the state played last.
 */
using UnityEngine;

/// <summary>
/// Builds the Splash, Main and Level scenes in code, wired as the Unity scenes were: the objects
/// and components the scripts expect, their public fields, and the animator states whose events
/// call what the scripts already handle. Scene data only.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        // These names are what EngineHost.LoadScene is given, and Program starts with "Splash".
        EngineHost.RegisterScene("Splash", BuildSplash);
        EngineHost.RegisterScene("Main", BuildMain);
        EngineHost.RegisterScene("Level", BuildLevel);
    }

    /// <summary>
    /// The parent is set without keeping world position, so x, y and z are offsets from the parent;
    /// with no parent they are the position itself.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static UILabel Label(string name, Transform parent, string text)
    {
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The button gets a UILabel holding its own name, so a click command can find it either by
    /// object name or by that text. The delegate's parameter slots come from the first method with
    /// that name found on target's type or its bases. When there is at least one slot, the first is
    /// filled with value, or with the button's GameObject when value is null.
    /// </summary>
    static UIButton Button(string name, Transform parent, MonoBehaviour target, string method, object value = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<UILabel>().text = name;
        UIButton button = go.AddComponent<UIButton>();
        var call = new EventDelegate(target, method);
        if (call.parameters.Length > 0)
            call.parameters[0].value = value ?? go;
        button.onClick.Add(call);
        return button;
    }

    static AudioSource Audio(GameObject go, string clip)
    {
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(clip);
        return source;
    }

    static void BuildSplash()
    {
        GameObject splashObj = Obj("Splash");
        Progress progress = Obj("Progress", splashObj.transform).AddComponent<Progress>();
        progress.progCont = Obj("Bar", progress.transform).transform;
        Splash splash = splashObj.AddComponent<Splash>();
        splash.progress = progress;
        Animator anim = splashObj.AddComponent<Animator>();
        // SplashIntro ends with DoMainLoad and SplashHide ends with SplashFinished, while
        // SplashProgressHide sends no events.
        EngineHost.State(anim, "SplashIntro", 1).Event(1, "DoMainLoad");
        EngineHost.State(anim, "SplashProgressHide", 0.5f);
        EngineHost.State(anim, "SplashHide", 0.5f).Event(1, "SplashFinished");
    }

    static void BuildMain()
    {
        GameObject gameObj = Obj("Game");
        Game game = gameObj.AddComponent<Game>();
        Animator gameAnim = gameObj.AddComponent<Animator>();

        GameObject camObj = Obj("PlayerCamera");
        camObj.AddComponent<Camera>();
        PlayerCamera playerCamera = camObj.AddComponent<PlayerCamera>();
        camObj.AddComponent<AmplifyColorEffect>();
        // LookAtObject starts disabled, so its LateUpdate does not turn the camera until something
        // enables it.
        camObj.AddComponent<LookAtObject>().enabled = false;
        playerCamera.drawMaterial = new Material();
        playerCamera.menuMaterial = new Material();
        playerCamera.blendMaterial = new Material();
        playerCamera.menuLUT = new Texture2D(16, 16) { name = "MenuLUT" };
        playerCamera.levelLUT = new Texture2D(16, 16) { name = "LevelLUT" };
        game.playerCamera = playerCamera;

        GameObject audioObj = Obj("GameAudio");
        GameAudio gameAudio = audioObj.AddComponent<GameAudio>();
        gameAudio.menuAudio = Audio(audioObj, "MenuMusic");
        Animator audioAnim = audioObj.AddComponent<Animator>();
        EngineHost.State(audioAnim, "MenuIn", 2).Curve(gameAudio, "menuLevel", 0, 1);
        EngineHost.State(audioAnim, "MenuOut", 2).Curve(gameAudio, "menuLevel", 1, 0);
        game.audio = gameAudio;

        EngineHost.State(gameAnim, "Idle", 1, true);
        // The two level fades mirror each other. LevelFadeIn sends OnAnimLUTLevel at the start and
        // LevelVisible "true" at the end, bringing menuLevel from 1 to 0. LevelFadeOut sends
        // OnAnimLUTMenu, then MenuVisibe "true" and LevelVisible "false" at its end, and takes
        // menuLevel back to 1.
        EngineHost.State(gameAnim, "LevelFadeIn", 1).Event(0, "OnAnimLUTLevel").Event(1, "LevelVisible", "true").Curve(playerCamera, "menuLevel", 1, 0);
        EngineHost.State(gameAnim, "LevelFadeOut", 1).Event(0, "OnAnimLUTMenu").Event(1, "MenuVisibe", "true").Event(1, "LevelVisible", "false").Curve(playerCamera, "menuLevel", 0, 1);

        GameObject menuCamObj = Obj("MenuCamera");
        menuCamObj.AddComponent<Camera>();
        menuCamObj.AddComponent<UICamera>();

        GameObject menuObj = Obj("MainMenu");
        MenuMain menu = menuObj.AddComponent<MenuMain>();
        menu.menuCamera = menuCamObj.GetComponent<Camera>();
        menu.menuBackRenderer = Obj("MenuBack", menuObj.transform);
        game.mainMenu = menu;

        GameObject containerObj = Obj("MenuContainer", menuObj.transform);
        MenuContainer container = containerObj.AddComponent<MenuContainer>();
        Animator menuAnim = containerObj.AddComponent<Animator>();
        container.animator = menuAnim;
        container.showState = "Show";
        container.hideState = "Hide";
        menu.mainMenu = container;
        menu.mainLabel = Label("Title", containerObj.transform, string.Empty);
        menu.closeButtonWidget = Button("Close", containerObj.transform, menu, "OnCloseClick").GetComponent<UILabel>();

        UIPanel mainPage = Obj("MainPage", containerObj.transform).AddComponent<UIPanel>();
        // All five main buttons call MenuItemClick, and Button passes each its own GameObject if
        // that method takes a parameter.
        foreach (string name in new[] { "Clubs", "OptionsButton", "InfoButton", "Game", "Exit" })
            Button(name, mainPage.transform, menu, "MenuItemClick");

        UIPanel clubsPage = Obj("ClubsPage", containerObj.transform).AddComponent<UIPanel>();
        menu.clubsMenuList = List("ClubsList", clubsPage.transform, menu, "OnClubClick", false);

        UIPanel playersPage = Obj("PlayersPage", containerObj.transform).AddComponent<UIPanel>();
        menu.clubTitleLabel = Label("ClubTitle", playersPage.transform, string.Empty);
        menu.clubLogoSprite = Obj("ClubLogo", playersPage.transform).AddComponent<UI2DSprite>();
        menu.playersMenuList = List("PlayersList", playersPage.transform, menu, "OnPlayerClick", false);

        UIPanel infoPage = Obj("PlayerInfoPage", containerObj.transform).AddComponent<UIPanel>();
        // The info list gets no click target and asks for info rows, so its template carries an
        // Info label and no button.
        menu.playerInfoMenuList = List("PlayerInfoList", infoPage.transform, null, null, true);
        UILabelTyper typer = Obj("PlayerName", infoPage.transform).AddComponent<UILabelTyper>();
        menu.playerInfoMenuList.listTitleLabel = typer.GetComponent<UILabel>();
        UIButton next = Button("Next", infoPage.transform, menu, "OnNextItemClick");
        // Two sprites share the name ClubColor, one on the players page and one on the info page.
        menu.clubColorSprites = new[] { Obj("ClubColor", playersPage.transform).AddComponent<UISprite>(), Obj("ClubColor", infoPage.transform).AddComponent<UISprite>() };
        menu.clubColorButtons = new[] { next };

        UIPanel optionsPage = Obj("OptionsPage", containerObj.transform).AddComponent<UIPanel>();
        MenuOptions options = optionsPage.gameObject.AddComponent<MenuOptions>();
        options.qualityPopupList = Obj("Quality", optionsPage.transform).AddComponent<UIPopupList>();
        // The command "select Quality High" sets this list's value, which runs
        // OnQualitySelectChange through onChange.
        options.qualityPopupList.items.AddRange(new[] { "Low", "Medium", "High", "Ultra" });
        options.qualityPopupList.onChange.Add(new EventDelegate(options, "OnQualitySelectChange"));
        options.qualityLabel = Label("QualityLabel", optionsPage.transform, string.Empty);
        options.soundToggle = Obj("Sound", optionsPage.transform).AddComponent<UIToggle>();
        // "toggle Sound" flips this toggle, which runs OnSoundEnabledChange.
        options.soundToggle.onChange.Add(new EventDelegate(options, "OnSoundEnabledChange"));

        const float t = 0.5f;
        // Each state sends StateChanged with a tag such as "Show:Main" or "Title" and fades pages
        // through their alpha; Show fades the main page in from 0 and Hide fades it out.
        EngineHost.State(menuAnim, "Show", t).Event(1, "StateChanged", "Show:Main").Event(1, "StateChanged", "Title").Curve(mainPage, "alpha", 0, 1);
        EngineHost.State(menuAnim, "Hide", t).Event(1, "StateChanged", "Hide:Main").Curve(mainPage, "alpha", 1, 0);
        EngineHost.State(menuAnim, "Clubs", t).Event(0, "StateChanged", "Title").Event(1, "StateChanged", "Show:Clubs").Curve(mainPage, "alpha", 1, 0).Curve(clubsPage, "alpha", 0, 1);
        EngineHost.State(menuAnim, "ClubsOut", t).Event(1, "StateChanged", "Hide:Clubs").Event(1, "StateChanged", "Show:Main").Event(1, "StateChanged", "Title").Curve(clubsPage, "alpha", 1, 0).Curve(mainPage, "alpha", 0, 1);
        // Players fades only the players page in and leaves the clubs page at its alpha.
        // PlayerInfo later fades both out while raising the info page and the typer's position,
        // and PlayerInfoOut brings both back.
        EngineHost.State(menuAnim, "Players", t).Event(1, "StateChanged", "Show:Players").Curve(playersPage, "alpha", 0, 1);
        EngineHost.State(menuAnim, "PlayersOut", t).Event(1, "StateChanged", "Hide:Players").Event(1, "StateChanged", "Show:Clubs").Curve(playersPage, "alpha", 1, 0);
        EngineHost.State(menuAnim, "PlayerInfo", t).Event(0, "StateChanged", "PlayerInfoStart").Event(1, "StateChanged", "Show:PlayerInfo").Curve(typer, "position", 0, 1)
            .Curve(clubsPage, "alpha", 1, 0).Curve(playersPage, "alpha", 1, 0).Curve(infoPage, "alpha", 0, 1);
        EngineHost.State(menuAnim, "PlayerInfoOut", t).Event(1, "StateChanged", "Hide:PlayerInfo").Event(1, "StateChanged", "Show:Players")
            .Curve(infoPage, "alpha", 1, 0).Curve(clubsPage, "alpha", 0, 1).Curve(playersPage, "alpha", 0, 1);
        // PlayerInfoNext fades no page: it replays the typer from 0 to 1, sending NextPlayerInfo
        // halfway and NextPlayerDone at the end.
        EngineHost.State(menuAnim, "PlayerInfoNext", t).Event(0.5f, "StateChanged", "NextPlayerInfo").Event(1, "StateChanged", "NextPlayerDone").Curve(typer, "position", 0, 1);
        EngineHost.State(menuAnim, "Options", t).Event(1, "StateChanged", "Show:Options").Curve(mainPage, "alpha", 1, 0).Curve(optionsPage, "alpha", 0, 1);
        EngineHost.State(menuAnim, "OptionsOut", t).Event(1, "StateChanged", "Show:Main").Event(1, "StateChanged", "Title").Curve(optionsPage, "alpha", 1, 0).Curve(mainPage, "alpha", 0, 1);
        // Every page starts at alpha 0, so Program's Visible hides all menu labels until a state
        // raises a page, as Show does for the main page.
        foreach (UIPanel page in new[] { mainPage, clubsPage, playersPage, infoPage, optionsPage })
            page.alpha = 0;

        GameObject uiCamObj = Obj("LevelUICamera");
        game.levelUICamera = uiCamObj.AddComponent<LevelUICamera>();
        uiCamObj.AddComponent<UICamera>();
        GameObject levelUI = Obj("LevelUI");
        levelUI.AddComponent<UIPanel>();
        game.levelUI = levelUI.AddComponent<UIRoot>();
        game.scoreLabel = Label("Score", levelUI.transform, string.Empty);
        game.scoreWidget = Obj("EndWidget", levelUI.transform).AddComponent<UIWidget>();
        game.scoreWidgetLabel = Label("EndScore", game.scoreWidget.transform, string.Empty);
        // The end widget holds these two buttons, and each calls its own handler on Game.
        Button("Dalje", game.scoreWidget.transform, game, "OnDaljeClick");
        Button("Dijeli", game.scoreWidget.transform, game, "OnDijeliClick");
    }

    /// <summary>
    /// Builds a list object with two children, a row template and a Grid. The template is a sibling
    /// of the Grid, not its child, so the grid's layout never moves it. notify is also stored as
    /// mainMenu, which is null when notify is not a MenuMain, as for the info list.
    /// </summary>
    static MenuList List(string name, Transform parent, MonoBehaviour notify, string method, bool infoRows)
    {
        GameObject listObj = Obj(name, parent);
        GameObject template = Obj(name + "Template", listObj.transform);
        GameObject grid = Obj("Grid", listObj.transform);
        MenuList list = listObj.AddComponent<MenuList>();
        list.mainMenu = notify as MenuMain;
        list.clickNotify = notify;
        list.clickNotifyMethod = method;
        list.scrollView = listObj.AddComponent<UIScrollView>();
        list.scrollGrid = grid.AddComponent<UIGrid>();
        // Rows are 40 apart here, against 200 when cellHeight is left at its default.
        list.scrollGrid.cellHeight = 40;
        list.itemTemplate = template.AddComponent<UIWidget>();
        MenuListItem item = template.AddComponent<MenuListItem>();
        item.label = Label("Label", template.transform, string.Empty);
        if (infoRows)
            item.labelInfo = Label("Info", template.transform, string.Empty);
        else
            template.AddComponent<UIButton>().onClick.Add(new EventDelegate(list, "OnItemClick"));
        return list;
    }
}
