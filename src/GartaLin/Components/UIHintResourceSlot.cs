/*
 * One icon-and-number cell of a resource hint, filled by UIHintResources through its setters.
 */
using GartaLin.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UIHintResourceSlot : MonoBehaviour
	{
		private Image icon;

		private Text text;

		public void Awake()
		{
			// GetComponentInChildren searches this object first, then its children, and takes the
			// first match.
			this.icon = base.GetComponentInChildren<Image>();
			this.text = base.GetComponentInChildren<Text>();
		}

		public void SetIcon(string path)
		{
			this.icon.sprite = SpriteDatabase.GetSprite(path);
		}

		public void SetText(string text)
		{
			this.text.text = text;
		}

		public void SetTextColor(Color color)
		{
			this.text.color = color;
		}
	}
}
