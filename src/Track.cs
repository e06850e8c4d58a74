using UnityEngine;

/// <summary>
/// The data of one track: its first and last waypoints, start and food points, and how many
/// checkpoints the player passes before the finish.
/// </summary>
public class Track : MonoBehaviour
{
    public GameObject startWPoint, finishWPoint;
    public Transform[] startPosition;
    public Transform[] foodPosition;
    public Transform foodParrent;
    public int totalCheckPoint;
}
