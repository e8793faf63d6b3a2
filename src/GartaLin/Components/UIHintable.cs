/*
 * Shows a translated hint while the pointer is over this element: after delay seconds the hint
 * group fades in, and leaving the element stops the fade and hides it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UIHintable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public CanvasGroup hintGroup;

		public Text hintText;

		public string text;

		public float delay;

		/// <summary>
		/// Alpha rises by this much per second; 3 gives a fade of about a third of a second.
		/// </summary>
		public float showSpeed = 3f;

		public void Awake()
		{
			// Starts hidden regardless of how the prefab was saved.
			this.HideHint();
		}

		public void HideHint()
		{
			// Stopping coroutines cancels a pending delay or fade, so the hint cannot reappear
			// after the pointer leaves.
			base.StopAllCoroutines();
			this.hintGroup.alpha = 0f;
			this.hintGroup.gameObject.SetActive(false);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			base.StartCoroutine(this._ShowHint());
		}

		public IEnumerator _ShowHint()
		{
			this.hintGroup.gameObject.SetActive(true);
			this.hintText.text = TR._(this.text);
			yield return new WaitForSeconds(this.delay);
			float t = 0f;
			while (t < 1f)
			{
				t += Time.deltaTime * this.showSpeed;
				this.hintGroup.alpha = t;
				yield return null;
			}
			// The last step can push t past 1, so alpha is clamped to exactly 1 here.
			this.hintGroup.alpha = 1f;
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			this.HideHint();
		}
	}
}
