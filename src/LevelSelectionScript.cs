/*
 * Shows a grid of 20 level buttons and unlocks as many as the saved level count. It then loads one
 * of two scenes: "City" straight from the Start button in City mode, or "Levels" after a button on
 * the levels panel is picked. StartGame runs the load only once, after a delay. Update fills the
 * loading bar and lets the new scene activate once the bar passes 0.9.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour
{
	public GameObject LevelsPanel, LocksParent, Loading;
	private int selectedLevel;

	private Button[] locks;
	private Image[] locks_Img;
	string selectedMode = "City", levelname="City";

	bool startingGame;
	AsyncOperation sceneLoadingOperation;

	public Image loadingBar;
	float menuLoadTime;


	void Start()
	{
        
        selectedMode = "City";
		Time.timeScale = 1;
		locks = new Button[20];
        locks_Img = new Image[20];

		// A missing key counts as 1, so the first level always stays unlocked. C_Level is set to
		// this count as the default pick; for example, T_Levels 3 gives C_Level 3.
		int Total_Levels = PlayerPrefs.GetInt("T_Levels", 1);
		print(Total_Levels);
		selectedLevel = Total_Levels - 1;
		PlayerPrefs.SetInt("C_Level", selectedLevel + 1);

		for (int i = 0; i < 20; i++)
		{
			locks[i] = LocksParent.transform.GetChild(i).gameObject.GetComponent<Button>();
			// Each child of LocksParent must have a second child (index 1) that holds the lock
			// Image.
			locks_Img[i] = LocksParent.transform.GetChild(i).transform.GetChild(1).gameObject.GetComponent<Image>();
		}
		for (int i = 0; i < 20; i++)
		{
			locks[i].enabled = false;
			locks_Img[i].color = new Color(1f, 1f, 1f, 1f);
		}
		for (int i = 0; i < Total_Levels; i++)
		{
			locks[i].enabled = true;
			// Alpha 0 hides the lock image on unlocked levels, and alpha 1 above shows it on the
			// rest. The count is assumed to be at most 20.
			locks_Img[i].color = new Color(1f, 1f, 1f, 0f);
		}
	}
	public void BackClicked()
	{
		Application.LoadLevel("MainMenu");
	}

	public void CityClicked()
	{
		selectedMode = "City";
	}
	public void LevelsClick()
	{
		selectedMode = "Levels";
	}

	public void StartClicked()
	{
		if (selectedMode == "City")
		{
			levelname = "City";
			StartGame();
		}
		else
		{
			LevelsPanel.SetActive(true);
		}
	}

    public void SelectLevel(int level)
	{
		
		// The zero-based button index is stored one-based, and the level scene reads it back as
		// child index C_Level - 1.
		PlayerPrefs.SetInt("C_Level", level + 1);
		levelname = "Stunts";
		StartGame();
	}
	public void StartGame()
	{
		Loading.SetActive(true);
		// The loading panel is shown on every click, but the coroutine starts only once.
		if (startingGame)
			return;
		StartCoroutine(LoadLevelGame(1.5f));
        startingGame = true;
	}



	IEnumerator LoadLevelGame(float waitTime)
	{

		yield return new WaitForSeconds(waitTime);

        StartCoroutine(LoadLevelAsync());

	}

	IEnumerator LoadLevelAsync()
	{
		yield return new WaitForSeconds(0.4f);
		if (levelname == "City")
		{
            sceneLoadingOperation = Application.LoadLevelAsync("City");
         

		}
		else
		{
			sceneLoadingOperation = Application.LoadLevelAsync("Levels");
         

		}
         // While activation is held back, progress stops at 0.9, so the bar in Update decides when
         // the scene switches.
         sceneLoadingOperation.allowSceneActivation = false;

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
			// The target is progress + 0.2, at 0.5 per second. At progress 0.9 the bar needs at
			// least 1.8 s from empty to pass 0.9.
			loadingBar.fillAmount = Mathf.MoveTowards(loadingBar.fillAmount, sceneLoadingOperation.progress + 0.2f, Time.deltaTime * 0.5f);
			if (loadingBar.fillAmount > 0.9f)
			{
				sceneLoadingOperation.allowSceneActivation = true;
			}
		}
	}


}
