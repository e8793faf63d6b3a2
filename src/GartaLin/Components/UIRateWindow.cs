using UnityEngine.UI;

namespace GartaLin.Components {
	/// <summary>
	/// Asks for a rating; each button hides the window and then calls its callback.
	/// </summary>
	public class UIRateWindow : BaseWindow {
		public static UIRateWindow instance;

		public Button okButton;
		public Button cancelButton;

		System.Action okCallback;
		System.Action cancelCallback;

		public override void Awake () {
			base.Awake();

			instance = this;
			okButton.onClick.AddListener(() => Close(okCallback));
			cancelButton.onClick.AddListener(() => Close(cancelCallback));

			if(!isShown) {
				gameObject.SetActive(false);
			}
		}

		public void ShowRate (System.Action ok, System.Action cancel) {
			okCallback = ok;
			cancelCallback = cancel;
			Show();
		}
	}
}
