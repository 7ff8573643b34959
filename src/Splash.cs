/*
 * Drives a splash screen that additively loads the Main scene and then the Level scene, reporting
 * combined progress to a Progress bar. Once both loads finish it plays a hide animation. After
 * minDuration seconds from Start it plays the final hide. SplashFinished then marks the level
 * loaded, activates the game object and destroys the splash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    private float startTime;

    public float minDuration = 5;
    public Progress progress;
    private bool isLoading;
    private AsyncOperation mainLoadOp, levelLoadOp;
    private string loadOp = string.Empty;
    private Animator anim;
    private bool loaded = false;

    void Start()
    {
        anim = GetComponent<Animator>();
        anim.SetLayerWeight(1, 0);
        startTime = Time.time;
    }

    void DoMainLoad()
    {
        Debug.Log("Load Main Async...");

        // Game.loadInactive is set before the first load starts.
        Game.loadInactive = true;
        loadOp = "Main";
        mainLoadOp = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
        isLoading = true;
    }

    void FixedUpdate()
    {
        if (isLoading)
        {
            //do progress stuff
            if (loadOp == "Main")
            {
                // The Main load fills the first half of the bar (0 to 0.5) and the Level load
                // fills the second half.
                progress.progress = mainLoadOp.progress * 0.5f;

                if (mainLoadOp.isDone)
                {
                    loadOp = "Level";
                    // The Level load starts only after Main reports isDone, so the two loads run
                    // one after another.
                    levelLoadOp = SceneManager.LoadSceneAsync("Level", LoadSceneMode.Additive);
                }
            }
            else
            {
                if (levelLoadOp.isDone)
                {
                    progress.progress = 1;
                    isLoading = false;
                    loaded = true;

                    // The progress-hide animation plays once. loaded then keeps the final hide
                    // pending.
                    anim.Play("SplashProgressHide", 0, 0f);
                }
                else
                    progress.progress = 0.5f + levelLoadOp.progress * 0.5f;
            }

        }
        else
        {
            //check time
            if (loaded && Time.time - startTime > minDuration)
            {
                anim.Play("SplashHide", 0, 0f);
                // Clearing loaded makes SplashHide play only once.
                loaded = false;
            }
        }
    }

    void SplashFinished()
    {
        Debug.Log("Splash Finished");

        // The game object is activated only after isLevelLoaded is set.
        Game.isLevelLoaded = true;

        Game.Current.gameObject.SetActive(true);

        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
