/*
 * Shows a loading screen that starts loading the MainMenu scene in the background and switches to
 * it once the fill bar has nearly filled. Start triggers the sequence right away; two chained
 * coroutines wait 1.5 s and then 0.4 s before the load begins; Update then drives the bar and
 * releases scene activation.
 */
using UnityEngine;
using System.Collections;

public class GameStartScript : MonoBehaviour
{
    private bool startingGame =false;

    private AsyncOperation sceneLoadingOperation;

    public UnityEngine.UI.Image loadingBar;

    private float menuLoadTime;

    void Start()
    {

        this.StartGame();
        
    }

    public void StartGame()
    {
        // This guard makes repeated StartGame calls do nothing, so only one load sequence ever
        // runs.
        if (startingGame)
        {
            return;
        }
        
           this.StartCoroutine(LoadLevelGame(1.5f));

        startingGame = true;
    }

    IEnumerator LoadLevelGame(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    
        this.StartCoroutine(LoadLevelAsync());
    }
    

    IEnumerator LoadLevelAsync()
    {
        yield return new WaitForSeconds(0.4f);
        sceneLoadingOperation = Application.LoadLevelAsync("MainMenu");
        // Holding activation keeps the scene from switching until Update sees the bar past 0.9.
        sceneLoadingOperation.allowSceneActivation = false;
        // menuLoadTime accumulates the seconds spent in this loop, counted once per frame.
        while (!sceneLoadingOperation.isDone || sceneLoadingOperation.progress < 0.9f)
        {
            menuLoadTime += Time.deltaTime;
            yield return 0;
        }
    }

    void Update()
    {
        if (sceneLoadingOperation != null)
        {
            // The bar chases progress plus 0.2 at 0.5 units per second, so it never jumps even
            // when progress does. For example, a progress of 0.5 gives a target of 0.7, and an
            // empty bar needs 1.4 s to reach it.
            loadingBar.fillAmount = Mathf.MoveTowards(loadingBar.fillAmount, sceneLoadingOperation.progress + 0.2f, Time.deltaTime * 0.5f);
            // Activation waits on the bar and not on progress, so the scene switches only after
            // the animation has visibly passed 0.9.
            if (loadingBar.fillAmount > 0.9f)
                sceneLoadingOperation.allowSceneActivation = true;
        }
    }
}
