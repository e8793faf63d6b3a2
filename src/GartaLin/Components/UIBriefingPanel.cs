/*
 * A briefing window that deactivates itself once the kernel loads and is opened with
 * ShowWithCallback, which fills the header, description and goal slots from fixed child paths.
 * Show fades the alpha in with iTween and pushes the "ui-briefing" input context; Hide stops the
 * tween and pops the context, so each Show needs one matching Hide. Close publishes
 * BriefingEndEvent, plays a sound, hides the panel, then runs the stored callback once.
 */
using UnityEngine;
using uFrame.Kernel;

using UnityEngine.UI;

namespace GartaLin.Components {
	/// <summary>
	/// An empty message that Close publishes so listeners learn the briefing has ended.
	/// </summary>
	public class BriefingEndEvent {
		public BriefingEndEvent (){
		}
	}
	
	public class UIBriefingPanel : BaseWindow {
		private InputService inputService;
		System.Action closeCallback;
		
		public UIBriefingPanel () {
		}

		public override void Awake () {
			base.Awake();
		}
		
		public override void KernelLoaded () {
			base.KernelLoaded();
			
			inputService = uFrameKernel.Container.Resolve<InputService>();
			
			gameObject.SetActive(false);
		}

		public override void Show () {
			gameObject.SetActive(true);

			group.alpha = 0.0f;
			
			// iTween sends each value from 0 to 1 over 0.2 seconds to an OnAlphaUpdate message on
			// this object.
			iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "onupdate", "OnAlphaUpdate", "time", 0.2f));
			group.interactable = true;
			group.blocksRaycasts = true;
			
			inputService.Push("ui-briefing");
		}
		
		public void ShowWithCallback(System.Action callback, string header, string description, string[] goals) {
			closeCallback = callback;
			
			// header
			transform.Find("main_container/header_text").GetComponentInChildren<Text>().text = header;
			
			// description
			transform.Find("main_container/container/discription").GetComponentInChildren<Text>().text = description;

			Transform goalsContainer = transform.Find("main_container/container/goals");
			
			// Goal slots beyond the goals given are hidden, and a later call with more goals shows
			// them again.
			for(int i = 0; i < goalsContainer.childCount; i++) {
				Transform child = goalsContainer.GetChild(i);

				if(i < goals.Length) {
					child.gameObject.SetActive(true);
					Text childText = child.GetComponentInChildren<Text>();
					childText.text = goals[i];
				} else {
					child.gameObject.SetActive(false);
				}
			}
			
			Show();
		}

		public override void Hide () {
			iTween.Stop(gameObject);
			
			group.alpha = 0.0f;
			group.interactable = false;
			group.blocksRaycasts = false;
			
			inputService.Pop();
		}
		
		public void Close() {
			Publish(new BriefingEndEvent());
			
			GartaLin.Services.SoundManager.GetInstance().PlaySound("assign");
			Hide();
			
			// The callback is cleared after it runs, so a second Close does not run it again.
			if(closeCallback != null) {
				closeCallback();
				closeCallback = null;
			}
		}
	}
}
