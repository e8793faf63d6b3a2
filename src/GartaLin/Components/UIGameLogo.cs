/*
 * In Awake, prefers a logo_ce.png inside the folder from TranslationsDataBase.GetLocPath.
 * Otherwise, if a file exists at the resolved path, it loads the resolved ce_path through
 * SplashPlayer. Without an Image nothing happens.
 */
using UnityEngine;

using UnityEngine.UI;
using System.IO;

namespace GartaLin.Components {
	public class UIGameLogo : MonoBehaviour {
		public string path;
		public string ce_path;
		private Image image;
		
		public UIGameLogo () {
		}

		public void Awake() {
			image = GetComponent<Image>();
			
			if(image != null) {				
				string loc_path = TranslationsDataBase.GetLocPath();
				
				string cename = "logo_ce.png";
				
				string ce_fpath = Path.Combine(loc_path, cename);
				
				if(File.Exists(ce_fpath)) {
					image.sprite = SplashPlayer.GetSprite(ce_fpath);
				} else {
					string pathWithLang = PathUtils.GetPath(path);

					if(File.Exists(pathWithLang)) {
                        image.sprite = SplashPlayer.GetSprite(PathUtils.GetPath(ce_path));
					}
				}
			}
		}
	}
}
