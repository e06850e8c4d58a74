/*
 * Scales button x positions by the screen aspect ratio over the design ratio w/h, always from
 * positions captured once in Awake, so repeated runs on U don't compound.
 */
using UnityEngine;

public class Resizer : MonoBehaviour
{

		public GameObject[] btn;
		private Vector3[] vbtn;
		public float w = 4.0f;
		public float h = 3.0f;
		private float cw;
		private float ch;
		private float k = 1.0f;
		private float ck;


		public void ResizeGUI ()
		{
				k = w / h; //k - your initial aspect ratio
				cw = Screen.width;
				ch = Screen.height;
				ck = cw / ch;
				for (int i = 0; i < btn.Length; i++) {
						// With a 4:3 design on a 16:9 screen, x grows by 1.78/1.33, about 1.33.
						btn [i].transform.position = new Vector3 (vbtn [i].x * ck / k, vbtn [i].y, vbtn [i].z);
				}
				
		}

		public void Awake ()
		{
				vbtn = new Vector3[btn.Length];
				for (int i = 0; i < btn.Length; i++)
						vbtn [i] = btn [i].transform.position;
				ResizeGUI ();
		}

		public void Update ()
		{
				if (Input.GetKeyDown (KeyCode.U)) {
						ResizeGUI ();
				}
		}
}
