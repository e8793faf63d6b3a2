using UnityEngine;
using UnityEngine.UI;
using uFrame.Kernel;

namespace GartaLin.Components {
	/// <summary>
	/// A spell's tutorial; an input frame stays pushed while it is shown, and the close button pops it.
	/// </summary>
	public class UISpellTutorialWindow : BaseWindow {
		public Image icon;
		public Text headerText;
		public Text descriptionText;
		public Button closeButton;

		public override void Awake () {
			base.Awake();

			closeButton.onClick.AddListener(Close);

			if(!isShown) {
				gameObject.SetActive(false);
			}
		}

		public void ShowAdvanced (Sprite sprite, string headerKey, string descriptionKey) {
			icon.sprite = sprite;
			headerText.text = TR._(headerKey);
			descriptionText.text = TR._(descriptionKey);

			Show();

			uFrameKernel.Container.Resolve<InputService>().Push("ui-spell-tutorial");
		}

		void Close () {
			uFrameKernel.Container.Resolve<InputService>().Pop();

			Hide();
		}
	}
}
