using UnityEngine;
using UnityEngine.EventSystems;

namespace GartaLin.Components {
	/// <summary>
	/// Pressed while the pointer holds it (the map scrolls meanwhile).
	/// </summary>
	public class UIRollButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		public bool isPressed;

		public void OnPointerDown (PointerEventData eventData) {
			isPressed = true;
		}

		public void OnPointerUp (PointerEventData eventData) {
			isPressed = false;
		}
	}
}
