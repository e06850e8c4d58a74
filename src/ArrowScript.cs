using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour; attaching it changes nothing.
/// </summary>
public class ArrowScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
