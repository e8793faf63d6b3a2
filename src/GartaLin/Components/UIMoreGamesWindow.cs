using UnityEngine.UI;

namespace GartaLin.Components {
	/// <summary>
	/// The more-games window (its game links are UIGameLinkButtons); the close button hides it.
	/// </summary>
	public class UIMoreGamesWindow : BaseWindow {
		public static UIMoreGamesWindow instance;

		public Button closeButton;

		public override void Awake () {
			base.Awake();

			instance = this;
			closeButton.onClick.AddListener(Hide);

			if(!isShown) {
				gameObject.SetActive(false);
			}
		}
	}
}
