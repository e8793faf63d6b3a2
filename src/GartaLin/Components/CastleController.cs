using UnityEngine;
using uFrame.Kernel;
using GartaLin.Classes;

namespace GartaLin.Components {
	/// <summary>
	/// The castle's star account: stars earned on the map less the stars spent on items. The spent
	/// count (int "castle_stars_spent") and the bought items (bool "castle_&lt;item&gt;") are kept in the profile.
	/// </summary>
	public class CastleController : uFrameComponent {
		public static CastleController instance;

		const string spentKey = "castle_stars_spent";

		public void Awake () {
			instance = this;
		}

		public int Rest {
			get {
				UserProfile profile = GetProfile();
				return UIGlobalMapWindow.GetStarsCount(profile) - profile.GetStorageInt(spentKey);
			}
		}

		public bool IsUnlocked (string item) {
			return GetProfile().GetStorageObject<bool>("castle_" + item);
		}

		/// <summary>
		/// Spends the price and unlocks the item; false when it is bought already or the rest is short.
		/// </summary>
		public bool TryBuy (string item, int price) {
			int rest = Rest;
			if(IsUnlocked(item) || price > rest) {
				return false;
			}

			UserProfile profile = GetProfile();
			profile.storage[spentKey] = profile.GetStorageInt(spentKey) + price;
			profile.storage["castle_" + item] = true;
			UserProfileManager.GetInstance().Save();

			Publish(new UpdateStarRestEvent() { rest = rest - price });
			return true;
		}

		public void ShowFX (Vector3 position) {
			Publish(new PlayFXCmd() { fxName = "fx-castle-item", position = position, timeout = 2.0f });
		}

		UserProfile GetProfile () {
			return UserProfileManager.GetInstance().GetCurrentProfile(true);
		}
	}
}
