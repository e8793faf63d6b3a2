/*
 * Keeps the Text's authored string from Awake as the source, so each Translate call, the first at
 * Start, translates that string and not earlier output.
 */
using UnityEngine;

using UnityEngine.UI;
using uFrame.Kernel;

namespace GartaLin.Components {
	public class TextTranslated : uFrameComponent {

		string _original;
		private Text text;
		
		public TextTranslated () {
		}

		public void Awake() {
			text = GetComponent<Text>();
			if(text != null)
				_original = text.text;
		}

		public void Start() {
			Translate();
		}

		public void Translate() {
			if(text != null)
				text.text = TR._(_original);
		}
	}
}
