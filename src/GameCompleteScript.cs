/*
 * Handles the level-end buttons (next, restart and home), each resetting timeScale to 1 around a
 * scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteScript : MonoBehaviour
{
    public void NextClicked()
    {
        

        Time.timeScale = 1;

        // C_Level is advanced and stored before the reload. Past level 10, MainMenu is also
        // requested.
        int n = PlayerPrefs.GetInt("C_Level");
        n++;
        PlayerPrefs.SetInt("C_Level", n);
        Application.LoadLevel(Application.loadedLevel);
        if (n > 10)
        {
            Application.LoadLevel("MainMenu");
        }
    }

    public void RestartClicked()
    {
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;
    }
    public void HomeClicked()
    {
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
}
