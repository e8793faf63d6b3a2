using UnityEngine;
using uFrame.Kernel;

namespace GartaLin.Components {
	/// <summary>
	/// A window shown and hidden through its object and its CanvasGroup (the object's own when not set).
	/// </summary>
	public class BaseWindow : uFrameComponent {
		public CanvasGroup group;

		/// <summary>
		/// Set by Show and Hide, so a window that hides itself in Awake stays open when Show woke it.
		/// </summary>
		protected bool isShown;

		public virtual void Awake () {
			if(group == null) {
				group = GetComponent<CanvasGroup>();
			}
			if(group == null) {
				group = gameObject.AddComponent<CanvasGroup>();
			}
		}

		public virtual void Show () {
			isShown = true;
			gameObject.SetActive(true);

			group.alpha = 1.0f;
			group.interactable = true;
			group.blocksRaycasts = true;
		}

		public virtual void Hide () {
			isShown = false;

			group.alpha = 0.0f;
			group.interactable = false;
			group.blocksRaycasts = false;

			gameObject.SetActive(false);
		}

		/// <summary>
		/// A button's answer: hides the window, then calls the callback given with it.
		/// </summary>
		protected void Close (System.Action callback) {
			Hide();

			if(callback != null) {
				callback();
			}
		}

		/// <summary>
		/// iTween's onupdate target for fades.
		/// </summary>
		public void OnAlphaUpdate (float alpha) {
			group.alpha = alpha;
		}
	}
}
