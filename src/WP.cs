using UnityEngine;

/// <summary>
/// One waypoint. Rivals read NextWp and their lane point in childPosition; the player counts it only
/// while it is the player's active waypoint.
/// </summary>
public class WP : MonoBehaviour
{
    public GameObject NextWp;
    public Transform[] childPosition;
    bool activeForPlayer;

    public void ActivateForPlayer(bool active)
    {
        activeForPlayer = active;
    }

    /// <summary>
    /// The player's last waypoint finishes the race; any other counts a checkpoint and hands
    /// activity to the next one.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!activeForPlayer || !other.CompareTag("Player"))
        {
            return;
        }
        activeForPlayer = false;
        if (gameObject == GeneralController.Instance.dinoLastWP)
        {
            GeneralController.Instance.PlayerFinish();
        }
        else
        {
            GeneralController.Instance.CheckPoint();
            NextWp.GetComponent<WP>().ActivateForPlayer(true);
        }
    }
}
