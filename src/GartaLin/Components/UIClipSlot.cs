/*
 * Shows or hides the whole slot, or swaps between its "enabled" and "disabled" children;
 * ToggleEnabled looks those children up again if Awake has not run, as on an object that was never
 * active.
 */
using UnityEngine;

namespace GartaLin.Components {
	public class UIClipSlot : MonoBehaviour {
		
		/// <summary>
		/// These fields hide the inherited Behaviour.enabled property inside this class.
		/// </summary>
		GameObject enabled;
		GameObject disabled;
		
		public UIClipSlot () {
		}
		
		public void Awake() {
			enabled = transform.Find("enabled").gameObject;
			disabled = transform.Find("disabled").gameObject;
		}
		
		public void ToggleVisible(bool flag) {
			gameObject.SetActive(flag);
		}
		
		public void ToggleEnabled(bool flag) {
			if(enabled == null || disabled == null) {
				enabled = transform.Find("enabled").gameObject;
				disabled = transform.Find("disabled").gameObject;
			}
			
			if(enabled != null && disabled != null) {
				enabled.SetActive(flag);
				disabled.SetActive(!flag);
			}
		}
	}
}
