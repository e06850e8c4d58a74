/*
 * Each frame, shows both buttons while at least one listed menu object is active and hides them
 * when none are, skipping null entries.
 */
using UnityEngine;


namespace MivoNor {
	public class ShowHide : MonoBehaviour {
		public GameObject[] menu;
		public GameObject btn1;
		public GameObject btn2;
		private bool	anyMenuOpen;

		// Update is called once per frame
		void Update () {
			// Reset every frame so the flag reflects only the current menu states.
			anyMenuOpen = false;
			foreach (GameObject m in menu) {
				if (m != null && m.activeSelf) {
					anyMenuOpen = true;
				}
			}

			if (anyMenuOpen) {
				if (btn1 != null && btn1.activeSelf == false) {
					btn1.SetActive (true);
				}
				if (btn2 != null && btn2.activeSelf == false) {
					btn2.SetActive (true);
				}
			} else {
				if (btn1 != null && btn1.activeSelf == true) {
					btn1.SetActive (false);
				}
				if (btn2 != null && btn2.activeSelf == true) {
					btn2.SetActive (false);
				}
			}
		}
	}
}
