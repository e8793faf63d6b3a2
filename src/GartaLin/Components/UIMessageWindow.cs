using UnityEngine.UI;

namespace GartaLin.Components {
	/// <summary>
	/// A message with one button that dismisses it; the object is inactive while dismissed.
	/// </summary>
	public class UIMessageWindow : BaseWindow {
		public static UIMessageWindow instance;

		public Text messageText;
		public Button okButton;

		public override void Awake () {
			base.Awake();

			instance = this;
			okButton.onClick.AddListener(Hide);

			if(!isShown) {
				gameObject.SetActive(false);
			}
		}

		public void ShowDialog (string message) {
			messageText.text = message;
			Show();
		}
	}
}
