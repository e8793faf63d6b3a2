/*
 * Fires the Animator's "play" trigger at random intervals between minTime and maxTime seconds,
 * counting down each frame and drawing a new interval whenever one runs out.
 */
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Components {
	public class UIAnimal : MonoBehaviour {
		private Animator _cachedAnimator;

		public float currentTime;
		public float minTime = 2;
		public float maxTime = 5;
		
		public UIAnimal() { }

		public void Awake() {
			_cachedAnimator = GetComponent<Animator>();

			ResetTime();
		}

		void ResetTime() {
			currentTime = Random.Range(minTime, maxTime);
		}

		public void Update() {
			if(currentTime > 0) {
				currentTime -= Time.deltaTime;
				if(currentTime <= 0) {
					ResetTime();

					_cachedAnimator.SetTrigger("play");
				}
			}
		}
	}
}
