/*
 * A window, hidden in Awake and reachable through the static instance, that fills its title and
 * description from a colon-separated string and then shows itself.
 */
using UnityEngine;
using uFrame.Kernel;
using UnityEngine.UI;

namespace GartaLin.Components {
	public class UIAchievementsPanel : BaseWindow {
		public static UIAchievementsPanel instance;

		public Text titleText;
		public Text descriptionText;

		public UIAchievementsPanel() {
		}

		public override void Awake () {
			base.Awake();
			
			gameObject.SetActive(false);
			
			instance = this;
		}

		public void ShowAdvanced(string achievementText) {
			// With no colon the old texts stay; "A:B:C" shows title A and description B.
			string[] achievementTextParts = achievementText.Split(new char[]{':'});
			if(achievementTextParts.Length > 1) {
				titleText.text = achievementTextParts[0];
				descriptionText.text = achievementTextParts[1];
			}

			Show();
		}
	}
}
