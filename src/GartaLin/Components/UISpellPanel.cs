/*
 * Loads spell icons from Resources by the lower-cased spell name.
 */
using UnityEngine;
using GartaLin.Classes;

namespace GartaLin.Components {
	public class UISpellPanel : MonoBehaviour {
		public static UISpellPanel instance;

		public void Awake () {
			instance = this;
		}

		/// <summary>
		/// For example, FREEZE loads "Icons/Spells/freeze".
		/// </summary>
		public Sprite GetSpellSprite (eSpellType spellType) {
			return Resources.Load<Sprite>("Icons/Spells/" + spellType.ToString().ToLower());
		}
	}
}
