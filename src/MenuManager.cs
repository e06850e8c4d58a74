using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    private static MenuManager instance;
    public static MenuManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MenuManager>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Loads the race; the menu is build index 0, the race 1.
    /// </summary>
    public void btnStart()
    {
        SceneManager.LoadScene(1);
    }
}
