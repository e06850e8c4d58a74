/*
 * Public actions that add shop money, wipe saved preferences and reload the scene, or mark levels
 * 0–9 opened.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NotFinalVersionAddMoney : MonoBehaviour
{

	public void AddMoney(int count)
	{
		ShopManager.Instance.GiveHimSomeMoney (count);
	}
	public void ClearPlayerPrefs(){
		PlayerPrefs.DeleteAll ();
		SceneManager.LoadScene(Application.loadedLevel);
	}
	public void OpenLevel()
	{
		for (int i=0; i<10; i++) {
			PlayerPrefs.SetInt ("levelOpened_" + i, 1);
		}
	}
}
