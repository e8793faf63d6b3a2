/*
 * Shows one level goal in the HUD and links pointer input to that goal's highlight callbacks.
 * UpdateState refreshes the text and, on the first time the goal is seen complete, plays a
 * completion animation and publishes an effect. While the pointer hovers, Update forwards timer
 * ticks to the goal, and a press sends an extra tick at once.
 */
using GartaLin;
using GartaLin.Classes;
using GartaLin.Classes.Goals;
using GartaLin.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GartaLin.Components
{
	public class UIGoalEntity : Entity, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
	{
		public BaseGoal goal;

		/// <summary>
		/// Only consulted while hovered. The goal is ticked each time Tick() returns true.
		/// </summary>
		private Timer cTimer = new Timer(1f, -1);

		private Text header;

		private Image normal;

		private Image check;

		private Image mark;

		private bool isHighlight;

		private RectTransform rectTransform;

		/// <summary>
		/// Latches after the first completion, so the effect is published only once even though
		/// UpdateState can be called again.
		/// </summary>
		private bool isAlreadyCompleted;

		public override void Awake()
		{
			base.Awake();
			// The child paths must exist in the prefab; Find returns null otherwise, and
			// GetComponent then throws.
			this.header = base.transform.Find("Text").GetComponent<Text>();
			this.normal = base.transform.Find("Image/normal").GetComponent<Image>();
			this.check = base.transform.Find("Image/checked").GetComponent<Image>();
			this.mark = base.transform.Find("Text/mark-image").GetComponent<Image>();
			this.rectTransform = base.GetComponent<RectTransform>();
		}

		public void UpdateState()
		{
			this.header.text = this.goal.GetDescription();
			if (this.goal.IsComplete())
			{
				base.GetComponent<Animator>().SetBool("isComplete", true);
				if (!this.isAlreadyCompleted)
				{
					base.Publish(new PlayFXCmd
					{
						fxName = "fx-level-target",
						position = this.normal.transform.position
					});
				}
				this.isAlreadyCompleted = true;
			}
		}

		public void Update()
		{
			// Forces unit scale every frame, undoing any scaling applied by parents or animations.
			this.rectTransform.localScale = Vector3.one;
			if (this.isHighlight && this.cTimer.Tick())
			{
				this.goal.OnHighlightTick();
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			this.isHighlight = true;
			this.goal.OnHighlightStart();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			this.isHighlight = false;
			this.goal.OnHighlightStop();
		}

		/// <summary>
		/// A press while hovering ticks immediately instead of waiting for the timer.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			if (this.isHighlight)
			{
				this.goal.OnHighlightTick();
			}
		}
	}
}
