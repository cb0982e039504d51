/*
 * Treats each child as one level and that level's children as its checkpoints in order. Start
 * activates only the level saved in C_Level. EnableNextPoint turns on the checkpoint at the shared
 * index point and stores the one before it as the last checkpoint.
 */
using UnityEngine;

public class LevelsHandlerScript : MonoBehaviour
{
	public static int point = 0;
	private int currentLevel;
	public static Transform lastCheckPointPosition;
	// Use this for initialization
	void Start ()
	{
		currentLevel = PlayerPrefs.GetInt("C_Level");
		InitializeLevels ();
		point = 0;
	}

	public void InitializeLevels ()
	{
		DeactiveAllLevels ();
		// C_Level is one-based, so level 1 is child 0.
		transform.GetChild (currentLevel - 1).gameObject.SetActive (true);
	}

	public void EnableNextPoint ()
	{
		transform.GetChild (currentLevel - 1).transform.GetChild (point).gameObject.SetActive (true);
		if (point != 0) {
			// The first checkpoint has no earlier one, so nothing is stored for it.
			lastCheckPointPosition = transform.GetChild (currentLevel - 1).transform.GetChild (point - 1).gameObject.transform;
		}
		print("NEXT"+point);
		
	}

	void DeactiveAllLevels ()
	{
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (false);
		}
	}

	
}
