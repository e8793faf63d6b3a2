// Stand-in for Unity's uGUI (UnityEngine.UI, UIBehaviour, CanvasGroup) and UnityEngine.Events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnDestroy() { }
	}
}

namespace UnityEngine
{
	// Unity keeps CanvasGroup in UnityEngine (BaseWindow sees it through `using UnityEngine;` only).
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		private Material m_Material;
		public Color color = Color.white;
		public virtual Material material
		{
			// Unless set, each Graphic here makes and keeps its own Material, whereas Unity
			// returns the shared default material.
			get { return m_Material ?? (m_Material = new Material((Material)null)); }
			set { m_Material = value; }
		}
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
		public FontStyle fontStyle = FontStyle.Normal;
	}

	public class Button : UIBehaviour, IPointerClickHandler
	{
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && enabled && gameObject.activeInHierarchy && GroupsAllowInput()) onClick.Invoke();
		}

		/// <summary>As the engine: a CanvasGroup on this object or a parent that is not interactable refuses the click.</summary>
		private bool GroupsAllowInput()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && !group.interactable) return false;
			}
			return true;
		}
	}

	public class Slider : UIBehaviour, IPointerUpHandler
	{
		public float value;
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		/// <summary>
		/// A plain field here that moves no content, whereas Unity's property scrolls the content
		/// when set.
		/// </summary>
		public float horizontalNormalizedPosition;
	}

	public class AspectRatioFitter : UIBehaviour
	{
		public float aspectRatio = 1f;
	}
}
