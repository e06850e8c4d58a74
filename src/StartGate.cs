using UnityEngine;

public class StartGate : MonoBehaviour {

    /// <summary>
    /// Assigned in the Inspector; this component never reads them.
    /// </summary>
    public Transform[] startPosition;
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
