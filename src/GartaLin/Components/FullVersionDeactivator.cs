using UnityEngine;

namespace GartaLin.Components {
	/// <summary>
	/// An object that goes once the full version is bought: at its start when it is owned (UIGlobalMapWindow
	/// turns them off after a purchase made while the map is open).
	/// </summary>
	public class FullVersionDeactivator : MonoBehaviour {
		public void Start() {
			if(PlayerPrefs.GetInt("full_version", 0) > 0) {
				gameObject.SetActive(false);
			}
		}
	}
}
