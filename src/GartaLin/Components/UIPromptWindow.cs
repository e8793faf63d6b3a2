using UnityEngine.UI;

namespace GartaLin.Components {
	/// <summary>
	/// Asks to confirm a purchase in a shop; each button hides the window and then calls its callback.
	/// </summary>
	public class UIPromptWindow : BaseWindow {
		public static UIPromptWindow instance;

		public Text messageText;
		public Text priceText;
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

		public void ShowPromptInShop (string text, string price, System.Action ok, System.Action cancel) {
			messageText.text = text;
			priceText.text = price;
			okCallback = ok;
			cancelCallback = cancel;
			Show();
		}
	}
}
