/*
 * Sets a tooltip's icon from SpriteDatabase by sprite name and its text to the TR._ translation of
 * a key; Setup relies on Awake having found the "icon/Image" and "back/Text" children.
 */
using UnityEngine;

using UnityEngine.UI;
using GartaLin.Utils;

namespace GartaLin.Components {
    public class UIDialogueTooltip : MonoBehaviour {
        private Image icon;
        private Text text;

        public UIDialogueTooltip() { }

        public void Awake() {
            icon = transform.Find("icon/Image").GetComponent<Image>();
            text = transform.Find("back/Text").GetComponent<Text>();
        }

        public void Setup(string icon, string text) {
            this.icon.sprite = SpriteDatabase.GetSprite(icon);
            this.text.text = TR._(text);
        }
    }
}
