using UnityEngine;

public class SkinChanging : MonoBehaviour {

	public GameObject[] materialplaces;
	public Material[] materials;

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Only the first slot's renderer receives materials[i].
	/// </summary>
	public void SetMaterial(int i)
	{
		materialplaces[0].GetComponent<SkinnedMeshRenderer>().material = materials[i];
	}

	// Update is called once per frame
	void Update () {
	
	}
}
