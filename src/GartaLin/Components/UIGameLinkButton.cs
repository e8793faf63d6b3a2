/*
 * Opens url through Application.OpenURL on click unless it is null or empty; SetupTexture turns a
 * texture into the Image's sprite.
 */
using uFrame.Kernel;
using UnityEngine;

using UnityEngine.UI;

namespace GartaLin.Components {
    public class UIGameLinkButton : MonoBehaviour {
        public string url;

        public UIGameLinkButton() { }

        private void Awake() {
            GetComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        void OnButtonClick() {
            if (!string.IsNullOrEmpty(url)) {
                Application.OpenURL(url);
            }
        }

        public void SetupTexture(Texture2D texture) {
            // The sprite covers the whole texture, and Vector2.zero puts its pivot at the
            // bottom-left corner.
            Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), Vector2.zero);
            GetComponent<Image>().sprite = sprite;
        }
    }
}
