using UnityEngine;
using GartaLin.Classes;

namespace GartaLin.Components {
	public class UISpellPanel : MonoBehaviour {
		public static UISpellPanel instance;

		public void Awake () {
			instance = this;
		}

		/// <summary>
		/// The icon "Icons/Spells/&lt;type&gt;", e.g. "Icons/Spells/freeze".
		/// </summary>
		public Sprite GetSpellSprite (eSpellType spellType) {
			return Resources.Load<Sprite>("Icons/Spells/" + spellType.ToString().ToLower());
		}
	}
}
