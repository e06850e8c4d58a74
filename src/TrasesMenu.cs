using UnityEngine;

/// <summary>
/// One track in the shop's list, with its lock and stars.
/// </summary>
public class TrasesMenu : MonoBehaviour
{
    public GameObject lockImage;
    public GameObject[] stars;

    public void IsOpen(bool open)
    {
        lockImage.SetActive(!open);
    }

    /// <summary>
    /// Shows the first count stars; -1 and 0 show none.
    /// </summary>
    public void OpenStar(int count)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < count);
        }
    }
}
