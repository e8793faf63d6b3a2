/*
 * In Awake, resolves both path fields through PathUtils.GetPath; when an Image is present and a
 * file exists at the resolved path, it loads the sprite from the resolved ce_path through
 * SplashPlayer.
 */
using UnityEngine;

using UnityEngine.UI;

namespace GartaLin.Components {
    public class UIFileSprite : MonoBehaviour {
        public string path;
        public string ce_path;

        private Image image;

        public UIFileSprite() {
        }

        public void Awake() {
            image = GetComponent<Image>();
            
            string pathWithLang = PathUtils.GetPath(path);
            string pathWithLangCE = PathUtils.GetPath(ce_path);

            if (image != null && System.IO.File.Exists(pathWithLang)) {
                image.sprite = SplashPlayer.GetSprite(pathWithLangCE);
            }
        }
    }
}
