using UnityEngine;
using UnityEngine.UI;

namespace GartaLin.Components {
	/// <summary>
	/// Sits on a ScrollRect's object and centres an item of its content when sent "CenterOnItem".
	/// </summary>
	public class UIScrollCenter : MonoBehaviour {
		void CenterOnItem (RectTransform item) {
			ScrollRect scrollRect = GetComponent<ScrollRect>();
			RectTransform content = scrollRect.content;

			// The content scrolls over the width it has beyond the view; the item's x is taken
			// from the content's left edge (its pivot is the centre).
			float viewWidth = GetComponent<RectTransform>().sizeDelta.x;
			float range = content.sizeDelta.x - viewWidth;
			if(range <= 0) {
				scrollRect.horizontalNormalizedPosition = 0;
				return;
			}

			float x = item.position.x - (content.position.x - content.sizeDelta.x * 0.5f);
			scrollRect.horizontalNormalizedPosition = Mathf.Clamp01((x - viewWidth * 0.5f) / range);
		}
	}
}
