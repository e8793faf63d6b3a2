/*
 * Shows the flag sprite for the current language when the button starts or when UpdateSprite is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UILanguageButton : MonoBehaviour
	{
		public Sprite[] sprites;

		public Image image;

        public void Start()
		{
			this.UpdateSprite();
		}

		public void UpdateSprite()
		{
			for (int i = 0; i < this.sprites.Length; i++)
			{
				Sprite sprite = this.sprites[i];
				// Sprites are matched by asset name against the language code; with no match, the
				// image keeps its current sprite.
				if (sprite.name == TranslationsDataBase.lang)
				{
					this.image.sprite = sprite;
					break;
				}
			}
		}
	}
}
