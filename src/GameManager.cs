using UnityEngine;

/// <summary>
/// Shows the race's end and saves its reward for the level being played.
/// </summary>
public class GameManager : MonoBehaviour
{
    public int ScoresOnCurrentLevel;
    public GameObject WinWindow, LoseWindow;

    /// <summary>
    /// Pays the points, keeps the level's best stars (-1 means none yet) and opens the next level.
    /// </summary>
    public void Win(int stars)
    {
        int level = PlayerPrefs.GetInt("levelCurrent");
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + ScoresOnCurrentLevel);
        if (stars > PlayerPrefs.GetInt("levelStars" + level, -1))
        {
            PlayerPrefs.SetInt("levelStars" + level, stars);
        }
        PlayerPrefs.SetInt("levelOpened_" + (level + 1), 1);
        WinWindow.SetActive(true);
    }

    public void Lose()
    {
        LoseWindow.SetActive(true);
    }
}
