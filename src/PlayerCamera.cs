/*
 * Renders the player's camera and the main-menu camera into off-screen textures and shows both on
 * two quads in front of a separate orthographic blend camera. Start builds the blend camera, moves
 * the colour-grading effect onto it and sets up both quads. CreateRenderTexture sizes and rebuilds
 * the textures from the screen size and Game.Current.optQuality. Options changes and screen
 * resizes both call it. Each Update, menuLevel sets the crossfade weight on the two quad
 * materials. OnRenderImage blends the level UI camera's texture into this camera's image.
 */
using UnityEngine;
using System;

public class PlayerCamera : MonoBehaviour
{
    public Player player;
    internal bool hasPlayer = false;
    /// <summary>
    /// rendTex receives this camera's view and menuTex receives the main menu camera's view.
    /// CreateRenderTexture destroys and rebuilds both.
    /// </summary>
    internal RenderTexture rendTex, menuTex;

    //textureSize, 1 = Medium, 2 = Small, 3 = Smallest, else highest res posible
    public int texSize = 0;

    /// <summary>
    /// These starting values are overwritten the first time CreateRenderTexture gets past its cam
    /// check.
    /// </summary>
    internal int texWidth = 1024, texHeight = 1024;

    /// <summary>
    /// Update compares these with the current screen size. Starting at 0 makes the first Update
    /// build the textures.
    /// </summary>
    private int prevScrWidth = 0, prevScrHeight = 0;
    /// <summary>
    /// These hold the size of the last texture built, so CreateRenderTexture can skip a rebuild
    /// when the computed size has not changed.
    /// </summary>
    private int prevTexWidth = 0, prevTexHeight = 0;

    public Material drawMaterial, menuMaterial;

    [Range(0, 1)]
    public float menuLevel = 1;

    private Camera cam, blendCam;
    private GameObject camObj;
    private int mainTextureParam;
    private int levelParam;
    private GameObject menuRendObj;
    public LevelUICamera LevelUiCamera;
    public Material blendMaterial;
    internal AmplifyColorEffect colEff;
    public Texture2D menuLUT, levelLUT;
    public Texture2D menuMask, levelMask;
    public bool amplifyColorEnabled = true;
    public bool useLevelColorAmlify = false;
    /// <summary>
    /// This is the last applied state of useLevelColorAmlify. Starting false means no LUT swap
    /// happens until the flag first turns true.
    /// </summary>
    private bool prevUseLevCol = false;

    public bool enableDebug = true;

    void Start()
    {
        // Every options change reruns the quality mapping and may rebuild the textures.
        Game.Current.OptionsChanged += CurrentOnOptionsChanged;

        //set parent
        transform.parent = Game.Current.transform;

        //store ids
        mainTextureParam = Shader.PropertyToID("_Main");
        levelParam = Shader.PropertyToID("_Level");

        //get camera
        cam = this.GetComponent<Camera>();

        //create new object
        camObj = new GameObject(name + "_BlendCam");

        //set parent
        camObj.transform.parent = transform.parent;

        //set layer
        camObj.layer = LayerMask.NameToLayer("BlendCamera");

        //set position
        camObj.transform.position = new Vector3(50, 0, 0);

        //add camera component
        blendCam = camObj.AddComponent<Camera>();

        //set orthographic
        blendCam.orthographic = true;
        blendCam.useOcclusionCulling = false;

        //set tag
        blendCam.tag = "MainCamera";

        //set mask
        blendCam.cullingMask = (1 << LayerMask.NameToLayer("BlendCamera"));

        //clear flag
        blendCam.clearFlags = CameraClearFlags.SolidColor;

        //set parent
        blendCam.transform.parent = Game.Current.transform;

        //blend cam properties
        blendCam.backgroundColor = new Color(0, 0, 0, 1);
        // With near -1 and far 1, the quads placed at the camera's own position still fall inside
        // its clip range.
        blendCam.nearClipPlane = -1;
        blendCam.farClipPlane = 1;

        //check options
        var cEff = this.GetComponent<AmplifyColorEffect>();
        // The effect's quality, LUT and mask are copied from this camera's component, and then
        // that component is destroyed. Colour grading then runs only on the blend camera, and
        // colEff is the copy FixedUpdate and the options handler adjust.
        if (amplifyColorEnabled)
        {
            colEff = camObj.AddComponent<AmplifyColorEffect>();
            colEff.QualityLevel = cEff.QualityLevel;
            colEff.LutTexture = cEff.LutTexture;
            colEff.MaskTexture = cEff.MaskTexture;

            Destroy(cEff);
        }

        //zero
        camObj.transform.localEulerAngles = Vector3.zero;

        //add debug bits
        if (enableDebug)
        {
            // The FPS graph is attached but starts disabled.
            var g = camObj.AddComponent<FPSGraphC>();
            g.enabled = false;
            g.graphMultiply = 1;
            g.graphPosition = new Vector2(1f, 1f);
            g.androidMaterial = Resources.Load<Material>("FPSGraph/FPSGraph-AndroidMaterial");
        }

        //add mesh and mesh renderer
        var meshFilter = camObj.AddComponent<MeshFilter>();

        //assign quad
        var meshQuad = Resources.Load<Mesh>("Meshes/Quad");
        // The quad on the blend camera object shows rendTex through drawMaterial.
        // CreateRenderTexture scales this object to the screen aspect.
        meshFilter.mesh = meshQuad;

        //rend
        var meshRend = camObj.AddComponent<MeshRenderer>();
        meshRend.material = drawMaterial;
        meshRend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRend.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        meshRend.receiveShadows = false;
        meshRend.useLightProbes = false;

        // This second quad sits at the same spot on the blend camera layer and shows menuTex
        // through menuMaterial.
        menuRendObj = new GameObject(name + "_MenuRend");

        //set parent
        menuRendObj.transform.parent = blendCam.transform;
        menuRendObj.transform.localPosition = new Vector3();
        menuRendObj.transform.rotation = new Quaternion();

        //set layer
        menuRendObj.layer = camObj.layer;

        //add mesh and mesh renderer
        var fMeshFilter = menuRendObj.AddComponent<MeshFilter>();
        fMeshFilter.mesh = meshQuad;

        //rend
        var fMeshRend = menuRendObj.AddComponent<MeshRenderer>();
        fMeshRend.material = menuMaterial;
        fMeshRend.useLightProbes = false;
        fMeshRend.receiveShadows = false;
        fMeshRend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
    }

    void OnEnable()
    {
        // On the first enable this runs before Start assigns cam, so CreateRenderTexture returns
        // early. The first Update then builds the textures.
        CurrentOnOptionsChanged(this, EventArgs.Empty);
    }

    void OnDisable()
    {
        
    }

    void CurrentOnOptionsChanged(object sender, EventArgs eventArgs)
    {
        //quality
        if (colEff != null)
        {
            // The effect is on only at optQuality 2 or 3, and only 3 gets Standard quality.
            colEff.enabled = Game.Current.optQuality > 1;

            if (Game.Current.optQuality == 3)
                colEff.QualityLevel = AmplifyColor.Quality.Standard;
            else
                colEff.QualityLevel = AmplifyColor.Quality.Mobile;
        }

        // texSize is 3 - optQuality. For example, 0 gives 3 (60% scale), 1 gives 2 (80%), 2 gives
        // 1 (90%), and 3 gives 0 (full screen size).
        texSize = (4 - (Game.Current.optQuality + 1));

        CreateRenderTexture(false);
    }

    void FixedUpdate()
    {
        // The LUT and mask are swapped only when the flag differs from its last applied value, not
        // on every step.
        if (prevUseLevCol != useLevelColorAmlify && colEff != null)
        {
            prevUseLevCol = useLevelColorAmlify;

            if (useLevelColorAmlify)
            {
                colEff.LutTexture = levelLUT;
                colEff.MaskTexture = levelMask;
            }
            else
            {
                colEff.LutTexture = menuLUT;
                colEff.MaskTexture = menuMask;
            }
        }
    }

    void Update()
    {
        // A resolution change recomputes texSize and rebuilds if the resulting texture size
        // differs.
        if (prevScrWidth != Screen.width || prevScrHeight != Screen.height)
        {
            prevScrWidth = Screen.width;
            prevScrHeight = Screen.height;

            texSize = (4 - (Game.Current.optQuality + 1));
            CreateRenderTexture(false);
        }

        // The two weights always sum to 1. For example, menuLevel 0.25 gives the player quad 0.75
        // and the menu quad 0.25.
        drawMaterial.SetFloat(levelParam, 1 - menuLevel);
        menuMaterial.SetFloat(levelParam, menuLevel);
    }

    public void CreateRenderTexture(bool forceRecreate = false)
    {
        // This returns before cam is assigned in Start, without touching the screen-size records.
        if (cam == null)
            return;

        prevScrWidth = Screen.width;
        prevScrHeight = Screen.height;

        //set main texture RenderTexture size
        if (texSize == 1)
        {
            // Scaled screen sizes go through SizeForResolution, but the full-size branch below
            // uses the raw screen size.
            texWidth = Unity.JalvoDor.Utils.Misc.SizeForResolution(Screen.width * 0.9f);
            texHeight = Unity.JalvoDor.Utils.Misc.SizeForResolution(Screen.height * 0.9f);
        }
        else if (texSize == 2)
        {
            texWidth = Unity.JalvoDor.Utils.Misc.SizeForResolution(Screen.width * 0.8f);
            texHeight = Unity.JalvoDor.Utils.Misc.SizeForResolution(Screen.height * 0.8f);
        }
        else if (texSize == 3)
        {
            texWidth = Unity.JalvoDor.Utils.Misc.SizeForResolution(Screen.width * 0.6f);
            texHeight = Unity.JalvoDor.Utils.Misc.SizeForResolution(Screen.height * 0.6f);
        }
        else
        {
            texWidth = Screen.width;
            texHeight = Screen.height;
        }

        // The minimum width rises with quality: 640, 768, 1024, and 1280 for 3 or any other value.
        int minRes = 1280;

        if (Game.Current.optQuality == 0)
            minRes = 640;
        else if (Game.Current.optQuality == 1)
            minRes = 768;
        else if (Game.Current.optQuality == 2)
            minRes = 1024;

        //raise the tex width to the minimum resolution if it is less
        if (texWidth < minRes)
        {
            // Only the width is checked. When it is raised, the height is derived from the screen
            // aspect, so 1024 on a 16:9 screen passes 576 to SizeForResolution.
            texWidth = minRes;
            texHeight = Unity.JalvoDor.Utils.Misc.SizeForResolution(texWidth / ((float)Screen.width / Screen.height));
        }

        //test if we need to recreate textures
        if (!forceRecreate && prevTexWidth == texWidth && prevTexHeight == texHeight)
            return;

        // Code from here on runs only when the size changed or forceRecreate is set. The UI camera
        // stays inactive until its own texture is rebuilt at the end.
        if (LevelUiCamera != null)
            LevelUiCamera.gameObject.SetActive(false);

        //destroy previous ones
        if (rendTex != null)
        {
            // Targets are detached before DestroyImmediate so no camera keeps rendering into a
            // destroyed texture.
            cam.targetTexture = null;
            DestroyImmediate(rendTex);
        }

        //destroy menu texture
        if (menuTex != null)
        {
			// Once destroyed, menuTex compares equal to null under Unity's object equality, so the
			// block below rebuilds it.
			Game.Current.mainMenu.menuCamera.targetTexture = null;
            DestroyImmediate(menuTex);
        }

        rendTex = new RenderTexture(texWidth, texHeight, 24, RenderTextureFormat.ARGB32);
        rendTex.useMipMap = false;
        rendTex.generateMips = false;
		// Anti-aliasing is 4x at quality 3, 2x at quality 2, and none otherwise. The menu texture
		// uses the same rule.
		if (Game.Current.optQuality == 3)
			rendTex.antiAliasing = 4;
		else if (Game.Current.optQuality == 2)
			rendTex.antiAliasing = 2;
		else
			rendTex.antiAliasing = 1;
        rendTex.depth = 24;
        Debug.Log("Player Camera Texture: " + rendTex.width + ", " + rendTex.height);

        drawMaterial.SetTexture(mainTextureParam, rendTex);

        prevTexWidth = texWidth;
        prevTexHeight = texHeight;

        //resize the render quad
        if (camObj != null)
        {
            // The quad is 10 units high and 10 × aspect wide. For example, 1920×1080 gives 17.78 ×
            // 10.
            camObj.transform.localScale = new Vector3(((float)Screen.width / Screen.height) * 10, 10, 1);

            //revert camera settings
            cam.tag = "Untagged";
            // This camera now draws into rendTex, and its tag is cleared because the blend camera
            // carries MainCamera.
            cam.targetTexture = rendTex;
        }

        //create texture
        if (menuTex == null)
        {
            // The menu texture always matches the full screen size, with no quality scaling.
            menuTex = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
            menuTex.useMipMap = false;
            menuTex.generateMips = false;

            if (Game.Current.optQuality == 3)
                menuTex.antiAliasing = 4;
            else if (Game.Current.optQuality == 2)
                menuTex.antiAliasing = 2;
            else
                menuTex.antiAliasing = 1;

            Game.Current.mainMenu.menuCamera.targetTexture = menuTex;

            menuMaterial.SetTexture(mainTextureParam, menuTex);
        }

        if (LevelUiCamera != null)
        {
            // The UI camera rebuilds its texture after this one and is then reactivated.
            LevelUiCamera.CreateRenderTexture();
            LevelUiCamera.gameObject.SetActive(true);
        }

        if (player != null)
        {
            // The player's level score display is refreshed after every rebuild.
            player.level.UpdateScore();
        }
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        // Until a level is loaded, no blit is done here.
        if (!Game.isLevelLoaded)
            return;

        //add
        if (LevelUiCamera != null && LevelUiCamera.enabled)
        {
            //blit level ui camera to source
            Graphics.Blit(LevelUiCamera.renderTex, src, blendMaterial);
        }

        // The level UI texture is first blended into src and then src is blended to the screen,
        // both through blendMaterial.
        Graphics.Blit(src, dest, blendMaterial);
    }
}
